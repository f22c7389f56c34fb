/// <summary>
/// 武学中间上面图标UI
/// </summary>
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Middle area for the selected martial art: name, description, icon and step stars. It switches
/// between the level, step and locked tabs and passes each selection on to the upgrade and step
/// sub-panels.
/// </summary>
public class WuXueMiddlePanel : MonoBehaviour
{
 
    public RedPoint RedPoint_UpgredeLv;
    public RedPoint RedPoint_UpgredeStep;
    public RedPoint RedPoint_Lock;
    public GameObject WuGongStarsRoot;
    public List<UI2DSprite> WuGongStars;
    public WuXueUpgradePanel WuXueUpgradePanel;
    public WuXueStepPanel WuXueStepPanel;

    public Animator WuXueUpgradeFx;
    /// <summary>
    /// Component on the icon currently spawned; replaced each time a new icon is spawned.
    /// </summary>
    private WuXueIcon wuXueIcon;
    private HudWuXue _manager;

    public HudWuXue Manager
    {
        get { return _manager; }
    }

    /// <summary>
    /// Gives both sub-panels the hud manager, so this must run before SetData.
    /// </summary>
    public void Init(HudWuXue manager)
    {
        _manager = manager;

        WuXueUpgradePanel.Init(_manager);
        WuXueStepPanel.Init(_manager);
    }

    public Transform UpgradePanel;
    public Transform StepPanel;
    public UILabel WuXueNameLbl;
    public UILabel WuGongDescriptLbl;
    public GameObject WuGongIconRoot;
    /// <summary>
    /// Spawned icon instance. Its name is set to the config's Icon value so that a change of icon
    /// can be detected.
    /// </summary>
    private GameObject WuGongIcon;

    private WuGongData _wuGongData;
    public WuGongData WuGongData
    {
        get { return _wuGongData; }
    }
    /// <summary>
    /// 0 is the level tab, 1 the step tab and 2 the locked tab, as SelectTab handles them.
    /// </summary>
    private int _selectTab;

    public GameObject UpgradeLvTab;
    public GameObject UpgradeStepTab;
    public GameObject LockTab;
    public GameObject UpgradeLvTabRoot;
    public GameObject UpgradeStepTabRoot;
    public GameObject LockTabRoot;
    /// <summary>
    /// Last tab chosen that was not the locked tab, restored when leaving the locked state; it
    /// starts at the step tab.
    /// </summary>
    private int _oldIndex = 1;

    public void SetData(int wuGongId, int curLv)
    {
        // The sub-panels are filled first; WuXueIconUpdateUI later reads the step panel's damage
        // and buff labels.
        WuXueUpgradePanel.SetData(wuGongId, curLv);
        WuXueStepPanel.SetData(wuGongId, curLv);

        _wuGongData = DataManager.WuGongData.GetObject(wuGongId);

        // Remembers the current tab before it may be forced to the locked tab.
        if (_selectTab != 2)
        {
            _oldIndex = _selectTab;
        }

        //未学习则没有升阶和升级
        if (_wuGongData.Step == 0 || curLv == 0)
        {
            // Step 0 or level 0 forces the locked tab.
            SelectTab(2);
        }
        else
        {
            // When leaving the locked tab, the remembered tab is restored, so an _oldIndex of 0
            // reopens the level tab.
            if (_selectTab == 2)
            {
                if (_oldIndex != 2)
                {
                    _selectTab = _oldIndex;
                }
                else
                {
                    _selectTab = 1;
                }
            }

            //之前是锁着的现在可以切换到步武学页
            SelectTab(_selectTab);
        }

        UpdateUI();
    }

    public void UpdateUI()
    {
        WuXueUpgradePanel.UpdateUI();
        WuXueStepPanel.UpdateUI();
        //更新武学
        WuXueIconUpdateUI();

        RedPointManager.Instance.SetRedPoint(RedPoint_UpgredeLv, RedPointType.武学_升级, _wuGongData.Id);
        RedPointManager.Instance.SetRedPoint(RedPoint_UpgredeStep, RedPointType.武学_升阶, _wuGongData.Id);
        // The lock tab uses the same step red-point type as the step tab.
        RedPointManager.Instance.SetRedPoint(RedPoint_Lock, RedPointType.武学_升阶, _wuGongData.Id);
    }

    public void WuXueIconUpdateUI()
    {
        WuXueNameLbl.text = _wuGongData.Name;
        // The description is a format string: {0} receives the step panel's current damage-rate
        // text and {1} its buff-rate text. The step panel must therefore be updated first.
        WuGongDescriptLbl.text = string.Format(_wuGongData.Descript, WuXueStepPanel.CurDamageRateLbl.text.ToString(), WuXueStepPanel.CurBuffRateLbl.text.ToString());

        //不同名字武学图片则移除
        if (WuGongIcon != null && WuGongIcon.name != _wuGongData.Icon)
        {
            // A different icon name destroys the old instance so a new one is spawned below; the
            // same name reuses it.
            Destroy(WuGongIcon.gameObject);
            WuGongIcon = null;
        }

        if (WuGongIcon == null)
        {
            WuGongIcon =
                (GameObject)Instantiate(
                    GameRunningData.Instance.Load(ResourceType.Fx + "/WuGong/Icon/" + _wuGongData.Icon));
            WuGongIcon.transform.parent = WuGongIconRoot.transform;
            WuGongIcon.transform.localScale = new Vector3(1, 1, 1);
            WuGongIcon.transform.localPosition = Vector3.zero;

            wuXueIcon = WuGongIcon.GetComponent<WuXueIcon>();
            // Raises the icon's sorting orders by 2 above the prefab's originals.
            wuXueIcon.SetLayer(2);

            WuGongIcon.name = _wuGongData.Icon;
        }

        if (wuXueIcon != null)
        {
            // Stars show only when the user owns this exact id. Star i is white when i < Step, so
            // Step 3 with five stars gives three white and two black.
            if (ProxyUser.Instance.RecLogin.UserInfo.WuGong.ContainsKey(_wuGongData.Id) == true)
            {
                wuXueIcon.FxRoot.SetActive(true);

                WuGongStarsRoot.gameObject.SetActive(true);
                for (int i = 0; i < WuGongStars.Count; i++)
                {
                    WuGongStars[i].gameObject.SetActive(true);
                    if (i < _wuGongData.Step)
                    {
                        WuGongStars[i].color = Color.white;
                    }
                    else
                    {
                        WuGongStars[i].color = Color.black;
                    }
                }
            }
            else
            {
                WuGongStarsRoot.gameObject.SetActive(false);
                wuXueIcon.FxRoot.SetActive(true);
            }
        }
    }

    /// <summary>
    /// 选中升级
    /// </summary>
    public void Invoke_SelectUpgradeLvTab()
    {
        // Null until SetData has run.
        if (WuGongData == null)
        {
            return;
        }

        // A step of 0 shows a "learn first" tip instead of switching tabs.
        if (WuGongData.Step == 0)
        {
            HudTips.Instance.PlayTip("请先学习", 1, 0, false);
            return;
        }

        SelectTab(0);
    }

    /// <summary>
    /// 选中升阶
    /// </summary>
    public void Invoke_SelectUpgradeStepTab()
    {
        if (WuGongData == null)
        {
            return;
        }

        if (WuGongData.Step == 0)
        {
            HudTips.Instance.PlayTip("请先学习", 1, 0, false);
            return;
        }

        SelectTab(1);
    }

    /// <summary>
    /// 选择
    /// </summary>
    /// <param name="index"></param>
    private void SelectTab(int index)
    {
        // Each tab sets which content panel, tab highlight and tab-button roots are visible. The
        // step and locked tabs both show StepPanel, and the locked tab hides both normal tab
        // roots. Any other index only stores _selectTab.
        _selectTab = index;
        if (_selectTab == 0)
        {
            UpgradePanel.gameObject.SetActive(true);
            UpgradeLvTab.gameObject.SetActive(true);
            StepPanel.gameObject.SetActive(false);
            UpgradeStepTab.gameObject.SetActive(false);
            LockTab.gameObject.SetActive(false);

            UpgradeLvTabRoot.SetActive(true);
            UpgradeStepTabRoot.SetActive(true);
            LockTabRoot.SetActive(false);
        }
        else if (_selectTab == 1)
        {
            UpgradePanel.gameObject.SetActive(false);
            UpgradeLvTab.gameObject.SetActive(false);
            StepPanel.gameObject.SetActive(true);
            UpgradeStepTab.gameObject.SetActive(true);
            LockTab.gameObject.SetActive(false);

            UpgradeLvTabRoot.SetActive(true);
            UpgradeStepTabRoot.SetActive(true);
            LockTabRoot.SetActive(false);
        }
        else if (_selectTab == 2)
        {
            UpgradePanel.gameObject.SetActive(false);
            UpgradeLvTab.gameObject.SetActive(false);
            StepPanel.gameObject.SetActive(true);
            UpgradeStepTab.gameObject.SetActive(false);
            LockTab.gameObject.SetActive(true);

            UpgradeLvTabRoot.SetActive(false);
            UpgradeStepTabRoot.SetActive(false);
            LockTabRoot.SetActive(true);
        }
    }

    /// <summary>
    /// 播放升级特效
    /// </summary>
    public void PlayUpgradeFx(bool _isOneKey)
    {
        if (!_isOneKey)
        {
            WuXueUpgradeFx.gameObject.SetActive(true);
            WuXueUpgradeFx.Play("WuXueUpgradeFx", 0, 0);
        }
        else
        {
            WuXueUpgradeFx.gameObject.SetActive(true);
            WuXueUpgradeFx.Play("WuXueUpgradeFx", 0, 0);
        }

        // After the shared effect, the upgrade panel animates its numbers.
        WuXueUpgradePanel.PlayNumberFx();
    }

    /// <summary>
    /// 播放升阶特效
    /// </summary>
    public void PlayStepFx(bool _isOneKey)
    {
        if (!_isOneKey)
        {
            WuXueUpgradeFx.gameObject.SetActive(true);
            WuXueUpgradeFx.Play("WuXueUpgradeFx", 0, 0);
        }
        else
        {
            WuXueUpgradeFx.gameObject.SetActive(true);
            WuXueUpgradeFx.Play("WuXueUpgradeFx", 0, 0);
        }

        // After the shared effect, the step panel plays its own step effect.
        WuXueStepPanel.PlayStepFx();
    }
}
