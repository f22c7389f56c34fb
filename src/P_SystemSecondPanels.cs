/*
 * SystemSecondPanels holds the sub-panels of HudSystemSetting, each listed in Panels with an index
 * and a title. OpenPanel opens the one with the matching index, records it as current, retitles,
 * and closes every other. Invoke_Close asks the current panel to close; only when that returns
 * true does it show the manager's main panel and hide this object. SystemSecondPanelBase supplies
 * default show and hide, which AccountManagePanel overrides to step back through its child views
 * first.
 */
using UnityEngine;
using System.Collections.Generic;

//////////////////////////////////////////////////////////
/// 系统管理 系统面板 系统管理-二级面板管理基类
////////////////////////////////////////////////////////// 
public class SystemSecondPanels : MonoBehaviour
{
    public AccountManagePanel AccountManagePanel;

    public List<SystemSecondPanelStru> Panels;

    public UILabel Title;

    private HudSystemSetting _manager;
    private SystemSecondPanelBase _curPanel;

    public HudSystemSetting Manager
    {
        get { return _manager; }
    }

    /// <summary>初始化</summary>
    public void Init(HudSystemSetting manager)
    {
        _manager = manager;

        for (int i = 0; i < Panels.Count; i++)
        {
            Panels[i].Panel.Init(this);
        }
    }

    /// <summary>打开面板，根据索引</summary>
    public void OpenPanel(int index)
    {
        for (int i = 0; i < Panels.Count; i++)
        {
            // With duplicate indices, each match opens and the last becomes current. With no
            // match, every panel closes and _curPanel keeps its previous value.
            if (index == Panels[i].Index)
            {
                Panels[i].Panel.OpenPanel();
                _curPanel = Panels[i].Panel;
                ChangeTitle(Panels[i].Name);
            }
            else
            {
                Panels[i].Panel.ClosePanel();
            }
        }
    }

    /// <summary>关闭面板</summary>
    public void Invoke_Close()
    {
        // _curPanel is null until OpenPanel has matched an index at least once.
        if (_curPanel.ClosePanel())
        {
            _manager.MainPanel.SetActive(true);
            gameObject.SetActive(false);
        }
    }

    /// <summary>修改面板名称</summary>
    public void ChangeTitle(string name)
    {
        Title.text = name;
    }

    /// <summary>管理控制成功监听函数</summary>
    public void OnServerControlSuccess()
    {
        if (_curPanel != null)
        {
            _curPanel.OnServerControlSuccess();
        }
    }
}

/////////// -- 二级设置基类 -begin//////////////////

public class SystemSecondPanelBase : MonoBehaviour
{
    protected SystemSecondPanels _manager;

    /// <summary>初始化</summary>
    public virtual void Init(SystemSecondPanels manager)
    {
        _manager = manager;
    }

    /// <summary>打开面板</summary>
    public virtual void OpenPanel()
    {
        gameObject.SetActive(true);
    }

    /// <summary>关闭面板</summary>
    public virtual bool ClosePanel()
    {
        gameObject.SetActive(false);
        return true;
    }

    /// <summary>管理控制成功监听函数</summary>
    public virtual void OnServerControlSuccess()
    {
    }
}

/// <summary>
/// Serializable so Unity can store and edit the Panels list entries in the inspector.
/// </summary>
[System.Serializable]
public class SystemSecondPanelStru
{
    /// <summary>面板索引</summary>
    public int Index;

    /// <summary>面板名</summary>
    public string Name;

    /// <summary>面板</summary>
    public SystemSecondPanelBase Panel;
}
/////////// -- 二级设置基类 -end//////////////////
