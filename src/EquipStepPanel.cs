/*
 * Drives the step-up view for the selected equipment. SetData looks up the EquipData, and UpdateUI
 * works out _canStep from the material count, tints the button and starts or stops the launch
 * animation. Invoke_Step checks silver and then materials before asking ProxyUser for the step.
 * After HudEquip hears that the step succeeded it calls PlayStepFx. Its tween ends in
 * PlayEquipItemFx, which refreshes HudEquip and plays the tile effect.
 */
using UnityEngine;
using DG.Tweening;

public class EquipStepPanel : MonoBehaviour
{

    private HudEquip _manager;

    public RedPoint RedPoint;

    public UILabel CostLbl;
    public UISlider ProgressSlider;
    public UILabel ProgressLbl;

    public UI2DSprite StepBtnSprite;
    public UI2DSprite MaterialSprite;
    public UI2DSprite BianKuangSprite;

    EquipData _equipData;
    bool _canStep;

    NewItemData _itemData;

    public ParticleSystem StepFx;

    public Animator FireLauch;
    public ParticleSystem FireLoop;
    public ParticleSystem TuoWei;
    public Transform StartPos;
    public Transform EndPos;

    public void Init(HudEquip manager)
    {
        _manager = manager;

        TuoWei.gameObject.SetActive(false);
    }

    public void SetData(int equipId)
    {
        _equipData = DataManager.EquipData.GetObject(equipId);
        
        UpdateUI();
    }

    public void UpdateUI()
    {
        //判空
        if (_equipData == null)
        {
            return;
        }

        CostLbl.text = _equipData.StepGoldCost.ToString();

        // _itemData is cleared first so that a previous equipment's material is not reused. With
        // no material id, the else branch below shows 0/0.
        _itemData = null;
        if (_equipData.UpgradeStepItemId != 0)
        {
            _itemData = DataManager.NewItemData.GetObject(_equipData.UpgradeStepItemId);

        }
        else //最大级装备
        {
            _canStep = false;
            StepBtnSprite.color = Color.black;
        }

        if (_itemData != null)
        {
            int currentNum = ProxyUser.Instance.GetPackageItemNumber(_itemData.ID);
            int needNum = _equipData.UpgradeStepItemNumber;

            //进度条
            ProgressLbl.text = currentNum.ToString() + "/" + needNum.ToString();
            // The float ratio fills the bar. With 3 owned and 5 needed it is 0.6, below 1, so
            // _canStep becomes false.
            ProgressSlider.value = (float)currentNum / (float)needNum;

            //是否进阶
            if (ProgressSlider.value < 1f)
            {
                _canStep = false;
                StepBtnSprite.color = Color.black;
            }
            else
            {
                _canStep = true;
                StepBtnSprite.color = Color.white;
            }

            //材料显示
            BianKuangSprite.sprite2D = Common.GetItemQualityKuang((QUALITY_EMUM)_itemData.ItemQuality);
            MaterialSprite.sprite2D = Common.GetSpriteFromResources(ResourceType.Textures + "/Goods/" + _itemData.IconName);

            //播放火箭发动机的声音
            if( _canStep )
            {
                // Fire_Anim replays from time 0 on each refresh. EquipStepFxEvent.OnFireLauchEnd
                // hands over to FireLoop, which the other branch stops and hides.
                FireLauch.gameObject.SetActive(true);
                FireLauch.Play("Fire_Anim", 0, 0f);
            }
            else
            {
                FireLauch.gameObject.SetActive(false);
                FireLoop.Stop( true );
                FireLoop.gameObject.SetActive(false);
            }
        }
        else
        {
            ProgressLbl.text = "0/0";
            ProgressSlider.value = 0;
            MaterialSprite.sprite2D = null;
            _canStep = false;
            StepBtnSprite.color = Color.black;
        }

        RedPointManager.Instance.SetRedPoint(this.RedPoint, RedPointType.装备_升阶, _equipData.Id);
    }

    /// <summary>
    /// 进阶按钮事件
    /// </summary>
    public void Invoke_Step()
    {
        //钱不足
        if (ProxyUser.Instance.RecLogin.UserInfo.Silver < _equipData.StepGoldCost)
        {
            // Silver is checked before materials. A cost of 500 with 200 silver opens the buy
            // window for the missing 300.
            HudBuyGoldOrSilver hud = HudManager.Instance.OpenHud(HudType.HudBuyGoldOrSilver, true, null, true) as HudBuyGoldOrSilver;
            hud.SetData(2, _equipData.StepGoldCost - ProxyUser.Instance.RecLogin.UserInfo.Silver, SystemType.EquipSystem);
            return;
        }

        //材料不足
        if (!_canStep)
        {
            // Without enough material the button acts like the + button and opens the item source
            // window.
            Invoke_AddMaterials();
            return;
        }

        //升阶
        ProxyUser.Instance.ReqEquipStep(_equipData.Id);
    }

    /// <summary>
    /// +号按钮添加材料
    /// </summary>
    public void Invoke_AddMaterials()
    {
        if (_equipData.UpgradeStepItemId == 0)
        {
            HudTips.Instance.PlayTip("已经满级");
            return;
        }

        if (ProxyUser.Instance.GetPackageItemNumber(_itemData.ID) >= _equipData.UpgradeStepItemNumber)
        {

        }

        // Opens the item source window for the material and the needed count, tagged with
        // HudEquip's HudType.
        Common.OpenItemPathHud(_equipData.UpgradeStepItemId, _equipData.UpgradeStepItemNumber, _manager.HudType);
    }

    public void PlayStepFx()
    {
        //向装备框播放
        TuoWei.gameObject.transform.position = StartPos.position;
        TuoWei.gameObject.SetActive(true);
        TuoWei.Play( true );
        // The trail flies linearly from StartPos to EndPos in 0.7 seconds. HudEquip's data and
        // effects are refreshed only when it completes, so the stats change as it lands.
        TuoWei.gameObject.transform.DOMove(EndPos.position, 0.7f).SetEase(Ease.Linear).OnComplete(
            () =>
            {
                {
                    PlayEquipItemFx();
                }
            });
    }

    public void PlayEquipItemFx()
    {
        TuoWei.gameObject.SetActive(false);
        StepFx.Play(true);
        //刷新左边装备
        _manager.UpdateTotalAddValue();
        // Refreshing HudEquip reloads every tile and both panels with the new step before the
        // effect plays on the selected tile.
        _manager.OnRefreshData();

        _manager.PlayEquipItemUpFx();
    }

    public void StepFxFinishCallBack()
    {
        StepFx.gameObject.SetActive(false);
    }
}
