/*
 * Drives the technique step panel. SetData stores the id and level and looks up the current and
 * next-step WuGongData. UpdateUI recomputes the next step and refreshes the material progress, the
 * skill values, the buttons, the lock panel and the red point. Max step is detected when
 * GetNextStepWuGongData returns the same object. Advancing uses silver and materials, a paid
 * gift-bag purchase, or a one-key request when the server allows it.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;

// WuXueStepPanel, WuXueUpgradePanel, WuXuePanel 两两沟通
public class WuXueStepPanel : MonoBehaviour
{
    // hud 对象
    public RedPoint RedPoint;

    private int _curLv;
    private int _wuGongId;

    private WuGongData _wuGongData;
    /// <summary>
    /// The next step as looked up in SetData. UpdateUI writes the same lookup into _nextWuGongData,
    /// which the button handlers read.
    /// </summary>
    private WuGongData _wuGongNextData;
    
    public GameObject StepMaterialItemRoot;
    public GameObject ProgressRoot;
    public UI2DSprite StepItemSprite;
    public UILabel CanStepFlag;
    public UI2DSprite StepItemQualitySprite;
    public UILabel CurNeedItemLbl;
    public UI2DSprite CurNeedItemProgressSprite;
    public UI2DSprite StepBtnSprite;
    public UI2DSprite MaxStepBtnSprite;
    public GameObject BtnRoot;
    public GameObject CostSilverRoot;
    public UILabel NoEnoughMaterialLbl;
    public UILabel StepCostSilverLbl;
    public UILabel StepMaxLbl;
    public GameObject MaxStepTipsRoot;
    public WuXueLockPanel WuXueLockPanel;
    private WuGongData _nextWuGongData;
    
    public ParticleSystem StepFx;

    public Animator FireLauch;
    public ParticleSystem FireLoop;
    public ParticleSystem TuoWei;
    public Transform StartPos;
    public Transform EndPos;

    private HudWuXue _manager;
    public GameObject SkillValueRoot;
    public UILabel CurDamageRateLbl;
    public UILabel NextDamageRateLbl;
    public UILabel CurBuffRateLbl;
    public UILabel NextBuffRateLbl;
    public UILabel CurUpgradeLvLbl;
    public UILabel NextUpgradeLvLbl;
    public GameObject Arrow1;
    public GameObject Arrow2;
    public GameObject Arrow3;
    
    private BuyData _buyData;
    private GiftBagData _giftBagData;
    private List<Vector2> _rewards;

    public GameObject OneKeyStepBtn;
    
    /// <summary>
    /// Returns the next step as last computed by UpdateUI. It is null until UpdateUI has run.
    /// </summary>
    public WuGongData NextWuGongData
    {
        get { return _nextWuGongData; }
    }
    

    // Use this for initialization
    public void Init(HudWuXue manager)
    {
        _manager = manager;
        
        // Must run before UpdateUI, because the purchase price label reads _buyData.
        InitGiftBagData();
        this.WuXueLockPanel.Init(this);
        // The one-key button is set only once server control data exists.
        OnServerControl();
    }

    public void SetData(int wuGongId , int curLv)
    {
        _curLv = curLv;
        _wuGongId = wuGongId;
        _wuGongData = DataManager.WuGongData.GetObject(wuGongId);
        _wuGongNextData = DataManager.GetNextStepWuGongData(_wuGongData);
    }

    public void UpdateUI()
    {
        _nextWuGongData = DataManager.GetNextStepWuGongData(_wuGongData);

     

        UpdateMaterialsProgressDisplay();
        UpdateSkillEnergyDisplay();


        // Buttons hide at max step and for unlearned techniques. UpdateMaterialsProgressDisplay
        // also sets BtnRoot, and this later write wins.
        if (_nextWuGongData == _wuGongData || _wuGongData.Step == 0)
        {
            BtnRoot.SetActive(false);
        }
        else
        {
            BtnRoot.SetActive(true);
        }

        if (_wuGongData.Step == 0)
        {
            this.WuXueLockPanel.SetData(_wuGongId, _curLv);
            this.WuXueLockPanel.gameObject.SetActive(true);
        }
        else
        {
            this.WuXueLockPanel.gameObject.SetActive(false);
        }

        // 红点处理
        RedPointManager.Instance.SetRedPoint(this.RedPoint, RedPointType.武学_升阶, _wuGongData.Id);
    }

    public void UpdateMaterialsProgressDisplay()
    {
        // At max step the material item and progress bar are hidden, the buttons are tinted black,
        // and the max-step tip is shown.
        if (_nextWuGongData == _wuGongData)
        {
            StepMaterialItemRoot.gameObject.SetActive(false);
            ProgressRoot.SetActive(false);
            StepItemSprite.sprite2D = null;
            
            CurNeedItemLbl.text = "0/0";
            CurNeedItemProgressSprite.fillAmount = 1f;
            CanStepFlag.gameObject.SetActive(false);

            // 已经满了
            // 升阶按钮变灰


            BtnRoot.gameObject.SetActive(false);
            CostSilverRoot.gameObject.SetActive(false);
            // The black tint greys out both buttons; the other branch restores white.
            StepBtnSprite.color = Color.black;
            MaxStepBtnSprite.color = Color.black;
            StepMaxLbl.gameObject.SetActive(false);

            MaxStepTipsRoot.gameObject.SetActive(true);
        }
        else
        {
            BtnRoot.gameObject.SetActive(true);
            StepMaterialItemRoot.gameObject.SetActive(true);
            ProgressRoot.SetActive(true);
            // The material and the amount needed come from the next step's row. The held count is
            // read from the bag and is 0 when the item is absent.
            NewItemData stepMaterialItemData = DataManager.NewItemData.GetObject(_nextWuGongData.UpgradeStepItemId2);
            StepItemSprite.sprite2D = Common.GetSpriteFromResources(ResourceType.Textures + "/Goods/" + stepMaterialItemData.IconName);
            StepItemSprite.MakePixelPerfect();

            int curMaterialsCount = 0;
            if (ProxyUser.Instance.RecLogin.UserInfo.Bag.ContainsKey(_nextWuGongData.UpgradeStepItemId2))
            {
                curMaterialsCount = ProxyUser.Instance.RecLogin.UserInfo.Bag[_nextWuGongData.UpgradeStepItemId2];
            }
            int needMaterialCount = _nextWuGongData.UpgradeStepItemNumber2;
            CurNeedItemLbl.text = curMaterialsCount.ToString() + "/"+ needMaterialCount.ToString();
            // The float cast avoids integer division, which would give 0 for 3/5. Here 3 held of 5
            // needed gives 0.6, and holding more than needed gives a value above 1.
            CurNeedItemProgressSprite.fillAmount = (float)curMaterialsCount / needMaterialCount;

            // A full bar restarts the launch animation from frame 0 on every refresh. Otherwise
            // both fire effects are stopped and hidden.
            if (CurNeedItemProgressSprite.fillAmount >= 1f)
            {
                FireLauch.gameObject.SetActive(true);
                FireLauch.Play("Fire_Anim", 0, 0f);
                FireLoop.gameObject.SetActive(false);
            }
            else
            {
                FireLauch.gameObject.SetActive(false);
               FireLoop.Stop(true);
                FireLoop.gameObject.SetActive(false);
            }

            CanStepFlag.gameObject.SetActive(curMaterialsCount >= needMaterialCount ? true : false);
            // The ready label reads "can learn" at Step 0 and "can advance" otherwise.
            if (_wuGongData.Step == 0)
            {
                CanStepFlag.text = "可学习";
            }
            else
            {
                CanStepFlag.text = "可进阶";
            }
                
            // The frame around the material icon follows the material's quality.
            StepItemQualitySprite.sprite2D = Common.GetItemQualityKuang((QUALITY_EMUM)stepMaterialItemData.ItemQuality);



            CostSilverRoot.gameObject.SetActive(true);
            // Without enough material the not-enough label replaces the silver cost. With enough,
            // the cost shown is the next step's UpgradeStepItemNumber1.
            if (NextWuGongData.UpgradeStepItemNumber2 > Common.GetItemNumber(_wuGongData.UpgradeStepItemId2))
            {
                // 材料不足时不显示二合一进阶
                NoEnoughMaterialLbl.gameObject.SetActive(true);
                CostSilverRoot.gameObject.SetActive(false);
            }
            else
            {
                // 材料足够时显示二合一进阶
                NoEnoughMaterialLbl.gameObject.SetActive(false);
                CostSilverRoot.gameObject.SetActive(true);
                StepCostSilverLbl.text = _nextWuGongData.UpgradeStepItemNumber1.ToString();
            }

            // Price is stored in hundredths, so 600 is shown as 6.
            StepMaxLbl.text = "花费" + (_buyData.Price / 100f) + "元立即购买";
            StepMaxLbl.gameObject.SetActive(true);
            StepBtnSprite.color = Color.white;
            MaxStepBtnSprite.color = Color.white;
            
            MaxStepTipsRoot.gameObject.SetActive(false);
        }
    }

    public void UpdateSkillEnergyDisplay()
    {
        // There are three layouts. At max step only the current values show, shifted to (36, -4).
        // An unlearned technique hides the whole block. Otherwise current and next values show,
        // joined by arrows.
        if (_nextWuGongData == _wuGongData)
        {
            // 满阶的时候不显示下阶
            SkillValueRoot.transform.localPosition = new Vector3(36f, -4f, 0f);
            Arrow1.SetActive(false);
            Arrow2.SetActive(false);
            Arrow3.SetActive(false);
            NextDamageRateLbl.gameObject.SetActive(false);
            NextBuffRateLbl.gameObject.SetActive(false);
            NextUpgradeLvLbl.gameObject.SetActive(false);

            SkillValueRoot.gameObject.SetActive(true);
        }
        else if (_wuGongData.Step == 0)
        {
            SkillValueRoot.gameObject.SetActive(false);
        }
        else
        {
            // 还有下阶
            SkillValueRoot.transform.localPosition = Vector3.zero;
            Arrow1.SetActive(true);
            Arrow2.SetActive(true);
            Arrow3.SetActive(true);
            NextDamageRateLbl.gameObject.SetActive(true);
            NextBuffRateLbl.gameObject.SetActive(true);
            NextUpgradeLvLbl.gameObject.SetActive(true);
            SkillValueRoot.gameObject.SetActive(true);
        }

        // Attack rates are fractions shown as rounded percents, so 1.25 becomes 125%.
        int curDamageRate = Mathf.RoundToInt(_wuGongData.AttackRate * 100);
        int nextDamageRate = 0;
        nextDamageRate = Mathf.RoundToInt(_wuGongNextData.AttackRate * 100);

        // The current label takes one color when a next value stands beside it and another when it
        // stands alone. The buff and level lines repeat this rule.
        if (NextDamageRateLbl.gameObject.activeSelf)
        {
            CurDamageRateLbl.color = new Color(98f / 255f, 51f / 255f, 35f / 255f); 
        }
        else
        {
            CurDamageRateLbl.color = new Color(205f / 255f, 40f / 255f, 13f / 255f); 
        }

        CurDamageRateLbl.text = curDamageRate.ToString() + "%";
        NextDamageRateLbl.text = nextDamageRate.ToString() + "%";

        
        // 获取初始Buff时间
        float initBuffTime = 0;
        // Collects the skill's nonzero component ids. Only the first is used: its first buff's
        // duration becomes the base buff time.
        List<int> skillCompIds = null;
        SkillData skillData = DataManager.SkillData.GetObject(_wuGongData.SkillId, false);
        if(skillData != null)
        {
            skillCompIds = new List<int>();
            if(skillData.Comp1 != 0)
            {
                skillCompIds.Add(skillData.Comp1);
            }
            if (skillData.Comp2 != 0)
            {
                skillCompIds.Add(skillData.Comp2);
            }
            if (skillData.Comp3 != 0)
            {
                skillCompIds.Add(skillData.Comp3);
            }
            if (skillData.Comp4 != 0)
            {
                skillCompIds.Add(skillData.Comp4);
            }
        }

        if (skillCompIds != null)
        {
            SkillCompData skillCompData = DataManager.SkillCompData.GetObject(skillCompIds[0], false);
            BuffParamBase buffParam = BuffFactory.Instance.CreateBuffParam((BuffType)skillCompData.BuffType1, skillCompData.BuffParam1);
            initBuffTime = buffParam.BuffTime;
        }

        // 升级后Buff时间 = 初始值 + 加成
        float curBuffRate = initBuffTime + _wuGongData.UpgradeBuffAdd;
        float nextBuffRate = initBuffTime + _nextWuGongData.UpgradeBuffAdd;

        if (NextBuffRateLbl.gameObject.activeSelf)
        {
            CurBuffRateLbl.color = new Color(98f / 255f, 51f / 255f, 35f / 255f);
        }
        else
        {
            CurBuffRateLbl.color = new Color(205f / 255f, 40f / 255f, 13f / 255f);
        }

        CurBuffRateLbl.text = curBuffRate + " 秒";
        NextBuffRateLbl.text = nextBuffRate + " 秒";

        if (NextUpgradeLvLbl.gameObject.activeSelf)
        {
            CurUpgradeLvLbl.color = new Color(98f / 255f, 51f / 255f, 35f / 255f);
        }
        else
        {
            CurUpgradeLvLbl.color = new Color(205f / 255f, 40f / 255f, 13f / 255f);
        }
        // Shows the level caps of the current step and the next step.
        CurUpgradeLvLbl.text = _wuGongData.UpgradeLvLimit.ToString() + " 级";
        NextUpgradeLvLbl.text = _wuGongNextData.UpgradeLvLimit.ToString() + " 级";
        
    }

    public void InitGiftBagData()
    {
        // Uses the first WuGongMaxStep gift bag. Its BuyId gives the price record, and its Reward
        // string gives the items set on ProxyUser before purchase.
        _giftBagData = DataManager.GetGiftBagData(GiftBagType.WuGongMaxStep, false, false)[0];
        _buyData = DataManager.GetBuyDataByID(_giftBagData.BuyId);
        _rewards = Common.GetRewardItemsByStr(_giftBagData.Reward);
    }

    public void Invoke_UpgradeStepOrStudy()
    {
        // Checks run in order: max step, then silver, then material. Only when all pass is the
        // step request sent.
        if (_nextWuGongData == _wuGongData)
        {
            HudTips.Instance.PlayTip("当前已经满阶", 1f, 0f);
            return;
        }

        if (_nextWuGongData.UpgradeStepItemNumber1 > ProxyUser.Instance.RecLogin.UserInfo.Silver)
        {
            // 金钱不够
            HudBuyGoldOrSilver hudBuyGoldOrSilver = HudManager.Instance.OpenHud(HudType.HudBuyGoldOrSilver, true) as HudBuyGoldOrSilver;
            // The buy-silver hud gets the shortfall: a cost of 500 with 320 held opens it for 180.
            hudBuyGoldOrSilver.SetData(2, _nextWuGongData.UpgradeStepItemNumber1 - ProxyUser.Instance.RecLogin.UserInfo.Silver, SystemType.WuXueSystem);
            return;
        }

        if (_nextWuGongData.UpgradeStepItemNumber2 > Common.GetItemNumber(_wuGongData.UpgradeStepItemId2))
        {
            // 材料不够,进入可以获取道具的途径
            Common.OpenItemPathHud(_nextWuGongData.UpgradeStepItemId2, _nextWuGongData.UpgradeStepItemNumber2, HudType.HudWuXue);
            return;
        }

        // The first flag is false here, while ReqingWuGongFastMaxStep passes true.
        ProxyUser.Instance.ReqWuGongStep(_wuGongId, false, true);
    }

    public void Invoke_UpgradeMaxStep()
    {
        if (_nextWuGongData == _wuGongData)
        {
            HudTips.Instance.PlayTip("当前已经满阶", 1f, 0f);
            return;
        }
        // Rewards are placed on ProxyUser before payment starts, and ProxyUser's success and
        // failure handlers are passed. No completion callback is given.
        ProxyUser.Instance.RmbRewards = _rewards;
        // 调用收费系统
        PGIAPManager.sharedInstance.BuyItemTrigger(_buyData.Id, new EventResultWithPayItem(ProxyUser.Instance.BuyByRmbSuccess), new EventResultWithPayItem(ProxyUser.Instance.BuyByRmbFailed), null);
    }

    public void Invoke_GetPath()
    {
        // At max step this shows a tip; otherwise it opens the sources for the next step's
        // material.
        if (_nextWuGongData == _wuGongData)
        {
            HudTips.Instance.PlayTip("当前已经满阶", 1f, 0f);
            return;
        }

        // 进入可以获取道具的途径
        Common.OpenItemPathHud(_nextWuGongData.UpgradeStepItemId2, _nextWuGongData.UpgradeStepItemNumber2, HudType.HudWuXue);
    }
    
    public void ReqingWuGongFastMaxStep()
    {
        ProxyUser.Instance.ReqWuGongStep(_wuGongId, true, true);
    }

    public void OnBuySuccess()
    {

    }

    public void OnServerControl()
    {
        // Without server control data the button keeps its current state.
        if (ProxyUser.Instance.RecServerControl == null)
        {
            return;
        }

        if (ProxyUser.Instance.RecServerControl.SwitchControl.OneKeyFullLv != 0)
        {
            OneKeyStepBtn.SetActive(true);
        }
        else
        {
            OneKeyStepBtn.SetActive(false);
        }
    }

    public void PlayStepFx()
    {
        // The trail starts at StartPos and tweens to EndPos over one second. PlayEquipItemFx then
        // hides it and plays the step effect, which StepFxFinishCallBack later hides.
        TuoWei.gameObject.transform.position = StartPos.position;
        TuoWei.gameObject.SetActive(true);
        TuoWei.Play(true);
        TuoWei.transform.DOMove(EndPos.position, 1).OnComplete(PlayEquipItemFx);
    }

    public void PlayEquipItemFx()
    {
        TuoWei.gameObject.SetActive(false);
        StepFx.Play(true);
    }

    public void StepFxFinishCallBack()
    {
        this.StepFx.gameObject.SetActive(false);
    }
}
