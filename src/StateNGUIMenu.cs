/*
 * Shows a popup of GUIMenuData entries as NGUI buttons. Open moves the menu, returns the previous
 * buttons to a pool, takes one button per entry from the pool or instantiates BtnPrefab, wires
 * each label and callback, lays them out in columns of 11, and sizes the background to match.
 * LateUpdate hides the menu on release of the middle button or of the button chosen by clickIndex.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using Object = UnityEngine.Object;

public class StateNGUIMenu : MonoBehaviour
{
    public GameObject Root;

    private float _curH = 0;
    private float _curV = 20;
    private float _v = 30;
    private float _h = 100;

    public StateGUIButton BtnPrefab;
    public UILabel TitleLbl;
    public UISprite Background;


    public List<StateGUIButton> AllGUIButtons;


    private List<GUIMenuData> _datas = new List<GUIMenuData>();
    public Rect Position = new Rect(0, 0, 100, 100);

    private List<StateGUIButton> _guiBtnsPool = new List<StateGUIButton>();
    private int _clickIndex = 1;

    public void Open(List<GUIMenuData> datas, Vector2 position, string title = "状态修改", int clickIndex = 1, bool worldPos = false)
    {
        _datas = datas;
        _clickIndex = clickIndex;

        Position.x = position.x;
        Position.y = position.y;

        // A null or empty list returns here, so the previous buttons stay as they were.
        if (_datas != null && _datas.Count != 0)
        {

            Position.width = _curH + _h;
            Position.height = _curV + _v;
            TitleLbl.text = title;

            if (worldPos)
            {
                transform.position = position;
            }
            else
            {
                transform.localPosition = position;
            }
        }
        else
        {
            return;
        }
        //对象池 
        if(AllGUIButtons != null)
        {
            foreach(var btn in AllGUIButtons)
            {
                _guiBtnsPool.Add(btn);
                btn.gameObject.SetActive(false);
            }

            AllGUIButtons.Clear();
        }

        if(AllGUIButtons == null || AllGUIButtons.Count == 0)
        {
            AllGUIButtons = new List<StateGUIButton>();
            for (int i = 0; i < _datas.Count; i++)
            {
                StateGUIButton btn = null;
                if(_guiBtnsPool != null && _guiBtnsPool.Count != 0)
                {
                    btn = _guiBtnsPool[0];
                    _guiBtnsPool.RemoveAt(0);
                }
                else
                {
                    btn = (Object.Instantiate(BtnPrefab.gameObject) as GameObject).GetComponent<StateGUIButton>();
                }
                btn.gameObject.SetActive(false);
                btn.transform.parent = Root.transform;
                btn.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
                AllGUIButtons.Add(btn);
            }
        }

        _curH = 0;
        _curV = -40;
        _v = 30; _h = 100;

        for (int i = 0; i < AllGUIButtons.Count; i++)
        {
            AllGUIButtons[i].Init(null, new Vector2(_curH, _curV));
            AllGUIButtons[i].SetDescript(_datas[i].Descript);
            AllGUIButtons[i].ClickCallback(datas[i].callBack);
            AllGUIButtons[i].gameObject.SetActive(true);
            // Sets the column of the next button. The 11th button (i = 10) sits at column 0, y =
            // -40 - 300 = -340, and the 12th starts column 1 at (100, -40).
            _curH = (float)((i + 1) / 11) * _h;

            if ((i+1) % 11 == 0)
            {
                _curV = -40;
            }
            else
            {
                _curV -= _v;
            }

        }

        // Example: 12 entries give 116.5 × 1 + 61 = 177 wide and, being over 11, a fixed height of
        // 366; 5 entries give a height of 30 × 5 + 25 = 175.
        Background.width = (int)(116.5f * (_datas.Count / 11)) + 61;

        if (_datas.Count > 11)
        {
            Background.height = 366;
        }
        else
        {
            Background.height = (int)(_v * _datas.Count) + 25;
        }
        gameObject.SetActive(true);
    }

    public void LateUpdate()
    {
        int index = 0;
        // clickIndex 1 closes the menu on left-button release; any other value closes it on
        // right-button release.
        if(_clickIndex == 1)
        {
            index = 0;
        }
        else
        {
            index = 1;
        }
        if (Input.GetMouseButtonUp(2) || Input.GetMouseButtonUp(index))
        {
            gameObject.SetActive(false);
        }
    }

    public void OnGUI()
    {

    }
}

/// <summary>
/// One menu entry. Typee carries the state type picked in the retype menu.
/// </summary>
public class GUIMenuData
{
    public int Typee;
    public string Descript;
    public Callback callBack;
}
