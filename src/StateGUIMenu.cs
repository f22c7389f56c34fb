/*
 * Shows a list of GUIMenuData entries as an IMGUI window: Open stores the list and its corner,
 * OnGUI shows the window while entries remain, and DoWindow draws one 100 by 30 button per entry,
 * from 20 down.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using Object = UnityEngine.Object;

/// <summary>
/// IMGUI绘制状态界面
/// </summary>
public class StateGUIMenu
{
    private float _curH = 0;
    private float _curV = 20;
    private float _v = 30;
    private float _h = 100;

    private List<GUIMenuData> _datas = new List<GUIMenuData>();
    public Rect Position = new Rect(0, 0, 100, 100);

    public void Open(List<GUIMenuData> datas, Vector2 position)
    {
        _datas = datas;

        Position.x = position.x;
        Position.y = position.y;
    }

    public void Update()
    {
        
    }

    public void OnGUI()
    {
        if (_datas != null && _datas.Count != 0)
        {
            Position.width = _curH + _h;
            // The height uses the cursor left by the previous DoWindow, so three entries give 20 +
            // 90 + 30 = 140 from the second frame on.
            Position.height = _curV + _v;
            Position = GUI.Window(100, Position, DoWindow, "更改类型");
        }
    }

    private void DoWindow(int windowId)
    {
        _curH = 0;
        _curV = 20;
        _v = 30; _h = 100;

        for (int i = 0; i < _datas.Count; i++)
        {
            if(GUI.Button(new Rect(_curH, _curV, _h, _v), _datas[i].Descript)){
                Debug.LogError("执行回调");
                _datas[i].callBack.Invoke();
                // Clearing the stored list, which is the caller's list, hides the window on the
                // next OnGUI.
                _datas.Clear();
                break;
            }
            _curV += _v;
        }
    }
}
