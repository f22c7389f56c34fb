/*
 * Edits one plot's sequence of director steps. Init gathers the rows of
 * DataManager.PlotDirectorData that share _curPlotId, and Show turns each row into a StateBase
 * node laid out in a grid under StateRoot, which Update redraws every frame. The menu callbacks
 * built in Change call RefreshData first, so edits made in the node widgets are copied back into
 * the rows, then edit _datas and rebuild the nodes through Show. _datas and _states are kept
 * index-aligned: the node at position i stands for row i, and every edit path relies on that.
 * Invoke_SavePlot hands _datas to SaveEditorData.SavePlotDirectorData.
 */
using UnityEngine;
using System.Collections.Generic;

public class PlotDirectorEditController : MonoBehaviour
{
    public UIInput AddDescriptInput;
    public UILabel CurInfoLbl;
    /// <summary>
    /// Plot whose rows Init loads; plot selection, creation and deletion change it before calling
    /// Init again.
    /// </summary>
    public int _curPlotId = 40000;
    /// <summary>
    /// Rows of the plot being edited, in display order; index i matches _states[i].
    /// </summary>
    List<PlotDirectorData> _datas;
    /// <summary>
    /// Node widgets built by Show, one per row of _datas; null until the first Show.
    /// </summary>
    List<StateBase> _states;
    public Transform StateRoot;
    StateBase _doubleClickState;
    // Use this for initialization
    void Start()
    {
        Init();
    }
    /// <summary>
    /// Filters the whole table by _curPlotId and keeps table order, so node order follows row order
    /// in DataManager; an id with no rows gives an empty list and no nodes.
    /// </summary>
    public void Init()
    {
        _datas = new List<PlotDirectorData>();
        for (int i = 0; i < DataManager.PlotDirectorData.Objects.Count; i++)
        {
            if (DataManager.PlotDirectorData.Objects[i].PlotId == _curPlotId)
            {
                _datas.Add(DataManager.PlotDirectorData.Objects[i]);
            }
        }
        Show(_datas);
    }
    /// <summary>
    /// Rebuilds every node from scratch: old nodes are destroyed first, then one node is made per
    /// row, so unsaved edits in the nodes must be pulled back with RefreshData before this runs.
    /// </summary>
    public void Show(List<PlotDirectorData> datas)
    {
        this._datas = datas;
        // _states is null on the first call, before any node exists.
        if (this._states != null)
        {
            if (this._states.Count != 0)
            {
                for (int i = 0; i < _states.Count; i++)
                {
                    _states[i].DestroyThis();
                }
            }
        }
        this._states = new List<StateBase>();
        for (int i = 0; i < _datas.Count; i++)
        {
            // The row's event type and parameter string are wrapped in an AIStateData so
            // StateFactory can build a node from them.
            AIStateData _data = new AIStateData();
            _data.StateType = (int)_datas[i].EventType;
            _data.StateParam = _datas[i].EventParam;
            var state = StateFactory.Instance.CreateState(_data, null, null);
            state.StateParam.Parent = this.StateRoot.transform;
            // Grid of 8 columns 80 units apart, with rows 180 units down; for example, row index
            // 10 lands at column 2, row 1, which is (160, -180).
            state.Position.x = (i % 8) * 80;
            state.Position.y = (i / 8) * -180;
            // Dragging is off, so positions come only from the row index.
            state.StateParam.CanDrage = false;
            this._states.Add(state);
        }
        // The header shows the first row's plot id and description; with no rows it keeps its old
        // text.
        if (_datas.Count > 0)
            CurInfoLbl.text = "剧情Id:" + _datas[0].PlotId + "      " + _datas[0].Descript;
    }
    // Update is called once per frame
    void Update()
    {
        // Each node draws itself every frame; nothing is drawn before the first Show.
        if (_states != null && _states.Count > 0)
        {
            foreach (StateBase state in _states)
            {
                state.OnGUI();
            }
        }
    }
    public void OnMouseDoubleClick(StateBase state)
    {
        this._doubleClickState = state;
    }
    /// <summary>
    /// Builds and opens the context menu for one node. Each callback captures the node and finds
    /// its position again with _states.IndexOf. That works because RefreshData, which runs first,
    /// does not rebuild _states, and _states still lines up with _datas.
    /// </summary>
    public void Change(StateBase state)
    {
        StateBase _State = state;
        List<GUIMenuData> _menuDataList = new List<GUIMenuData>();
        GUIMenuData _menuLevelTop = new GUIMenuData();
        _menuLevelTop.Descript = "添加状态";
        _menuLevelTop.callBack = () =>
        {
            //填充数据
            RefreshData();

            //添加数据
            PlotDirectorData data = _datas[_states.IndexOf(_State)].Clone();
            // The clone of the clicked row takes its Id and PlotId and is inserted at the clicked
            // position, which pushes the clicked row one place later.
            if (_datas.Count > 0)
            {
                data.Id = _datas[_states.IndexOf(_State)].Id;
                data.PlotId = _datas[_states.IndexOf(_State)].PlotId;
            }
            _datas.Insert(_states.IndexOf(_State), data);

            // Ids after the new row shift up by one so they stay consecutive. For example, Ids
            // 5,6,7 with the middle node clicked become 5,6,6,7 after the insert and 5,6,7,8 after
            // this loop.
            if (_states.IndexOf(_State) < _datas.Count - 1)
            {
                for (int i = _states.IndexOf(_State) + 1; i < _datas.Count; i++)
                {
                    _datas[i].Id = _datas[i].Id + 1;
                }
            }

            Show(_datas);
            SingleGameGUIController.Instance.StateNGUIMenu.gameObject.SetActive(false);
        };
        _menuDataList.Add(_menuLevelTop);
        // Nodes of type 0 (AIBehaviorNothing) get neither a delete entry nor type-change entries, so the
        // sequence's end markers can't be removed or retyped.
        if (_State.AIStateData.StateType != 0 && _State.AIStateData.StateType != (int)StateType.AIBehaviorNothing)
        {
            GUIMenuData _menuDelete = new GUIMenuData();
            _menuDelete.Descript = "删除状态";
            _menuDelete.callBack = () =>
            {
                //填充数据
                RefreshData();
                //删除数据
                _datas.RemoveAt(_states.IndexOf(_State));
                // Rows from the removed index onward move down one Id. For example, Ids 5,6,7,8
                // with index 1 deleted become 5,7,8, then 5,6,7.
                if (_states.IndexOf(_State) < _datas.Count - 1)
                {
                    for (int i = _states.IndexOf(_State); i < _datas.Count; i++)
                    {
                        _datas[i].Id = _datas[i].Id - 1;
                    }
                }
                Show(_datas);
                SingleGameGUIController.Instance.StateNGUIMenu.gameObject.SetActive(false);
            };
            _menuDataList.Add(_menuDelete);
        }

        // Each StateType value becomes an entry whose Typee holds the target type; the callback
        // reads it back from the captured _menuData.
        foreach (StateType _type in System.Enum.GetValues(typeof(StateType)))
        {
            if (_State.AIStateData.StateType == 0 || _State.AIStateData.StateType == (int)StateType.AIBehaviorNothing)
                continue;

            GUIMenuData _menuData = new GUIMenuData();
            _menuData.Typee = (int)_type;
            _menuData.Descript = ((StateChineseType)_type).ToString();
            _menuData.callBack = () =>
            {
                //填充数据
                RefreshData();
                //转换数据
                int index = _states.IndexOf(_State);
                // The row is replaced by a fresh one that keeps only Id and PlotId and takes the
                // new type with its default parameter string. Descript, Actor and the other fields
                // of the old row are not carried over.
                PlotDirectorData _oldData = _datas[index];
                _datas.RemoveAt(index);

                PlotDirectorData _newData = new PlotDirectorData();
                StateParamBase stateData = StateFactory.Instance.CreateStateParam((StateType)_menuData.Typee);

                _newData.Id = _oldData.Id;
                _newData.PlotId = _oldData.PlotId;
                _newData.EventType = (StateType)_menuData.Typee;
                _newData.EventParam = stateData.ToString();
                _datas.Insert(index, _newData);
                Show(_datas);
                SingleGameGUIController.Instance.StateNGUIMenu.gameObject.SetActive(false);
            };
            _menuDataList.Add(_menuData);
        }

        float height = _State.Position.y;
        // The menu opens at the node's local position plus StateRoot's local position, shifted 50
        // units right.
        SingleGameGUIController.Instance.StateNGUIMenu.Open(_menuDataList, (Vector2)_State.StateGUIItem.transform.localPosition + (Vector2)this.StateRoot.transform.localPosition + new Vector2(50, 0), "状态操作", 1);
    }

    /// <summary>
    /// Groups every table row by PlotId and offers one entry per plot, labelled with the
    /// description of its first row. Choosing one loads that plot through Init and puts its
    /// description into the input box.
    /// </summary>
    public void Invoke_SelectPlot()
    {
        List<GUIMenuData> _menuDataList = new List<GUIMenuData>();
        Dictionary<int, List<PlotDirectorData>> _dict = new Dictionary<int, List<PlotDirectorData>>();
        foreach (var _data in DataManager.PlotDirectorData.Objects)
        {
            if (!_dict.ContainsKey(_data.PlotId))
            {
                _dict.Add(_data.PlotId, new List<PlotDirectorData>());
            }
            _dict[_data.PlotId].Add(_data);
        }
        foreach (var _p in _dict)
        {
            GUIMenuData _menuData = new GUIMenuData();
            if (_p.Value == null || _p.Value.Count == 0)
                continue;

            _menuData.Typee = _p.Key;
            _menuData.Descript = _p.Value[0].Descript;
            _menuData.callBack = () =>
            {
                this._curPlotId = _menuData.Typee;
                Init();
                SingleGameGUIController.Instance.StateNGUIMenu.gameObject.SetActive(false);
                AddDescriptInput.value = _menuData.Descript;
            };
            _menuDataList.Add(_menuData);
        }
        SingleGameGUIController.Instance.StateNGUIMenu.Open(_menuDataList, new Vector2(0,170),"选择剧情",0);
    }
    /// <summary>
    /// Pulls node edits and the description input into _datas, then writes them; the tip appears
    /// only when the plot has rows.
    /// </summary>
    public void Invoke_SavePlot()
    {
        RefreshData();
        SaveEditorData.SavePlotDirectorData(_datas);

        if (_datas.Count > 0)
            HudTips.Instance.PlayTip("保存成功" + "\t剧情Id:" + _datas[0].PlotId + "\t描述:" + _datas[0].Descript);
    }
    /// <summary>
    /// Creates a new plot with one play-animation row whose PlotId and Id are one past the largest
    /// in the table. For example, a largest PlotId of 40003 and a largest Id of 120 give PlotId
    /// 40004 and Id 121. An empty table gives 1 and 1.
    /// </summary>
    public void Invoke_AddPlot()
    {
        int _maxPlotId = 0;
        int _maxId = 0;
        foreach (var _plotData in DataManager.PlotDirectorData.Objects)
        {
            if (_maxPlotId < _plotData.PlotId)
            {
                _maxPlotId = _plotData.PlotId;
            }
            if (_maxId < _plotData.Id)
            {
                _maxId = _plotData.Id;
            }
        }
        _maxPlotId += 1;
        _maxId += 1;

        // This local list shadows the field; Init then rebuilds the field from the table.
        List<PlotDirectorData> _datas = new List<PlotDirectorData>();
        PlotDirectorData _data = new PlotDirectorData();
        _data.EventType = StateType.AIBehaviorPlayAnim;
        AIBehaviorParamPlayAnim _param = new AIBehaviorParamPlayAnim();
        _data.EventParam = _param.ToString();
        _data.Id = _maxId;
        _data.PlotId = _maxPlotId;
        _datas.Add(_data);

        for (int i = 0; i < _datas.Count; i++)
        {
            DataManager.PlotDirectorData.Objects.Add(_datas[i]);
        }
        _curPlotId = _maxPlotId;
        Init();
    }
    /// <summary>
    /// Copies each node's current parameter string into the row at the same index, only when the
    /// row's type matches the node, and stamps each such row with the text of the description
    /// input. Must run before any edit that calls Show, or widget edits are lost when the nodes are
    /// destroyed.
    /// </summary>
    public void RefreshData()
    {
        foreach (var state in _states)
        {
            foreach (var data in _datas)
            {
                if ((int)data.EventType == state.AIStateData.StateType && _states.IndexOf(state)==_datas.IndexOf(data))
                {
                    data.EventParam = state.StateParam.ToString();
                    data.Descript = this.AddDescriptInput.value;
                }
            }
        }
    }
    /// <summary>
    /// Removes the current plot's rows from _datas and the table rows with the same Ids, then
    /// switches to the plot of the table's first remaining row and reloads.
    /// </summary>
    public void Invoke_Delete()
    {
        List<PlotDirectorData> delList = new List<PlotDirectorData>();
        for (int i = 0; i < _datas.Count; i++)
        {
            if (_datas[i].PlotId == this._curPlotId)
            {
                delList.Add(_datas[i]);
            }
        }
        for (int i = 0; i < delList.Count; i++)
        {
            _datas.Remove(delList[i]);
        }

        // Each removed row takes out only the first table entry with its Id, matched by Id rather
        // than by reference.
        for (int i = 0; i < delList.Count; i++)
        {
            for (int j = 0; j < DataManager.PlotDirectorData.Objects.Count; j++)
            {
                if (DataManager.PlotDirectorData.Objects[j].Id == delList[i].Id)
                {
                    DataManager.PlotDirectorData.Objects.RemoveAt(j);
                    break;
                }
            }
        }
        // With the table empty, _curPlotId is kept and Init shows nothing.
        if (DataManager.PlotDirectorData.Objects.Count > 0)
        {
            _curPlotId = DataManager.PlotDirectorData.Objects[0].PlotId;
        }
        Init();

    }

}
