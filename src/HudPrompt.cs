/*
 * Offers to finish a resource level's remaining runs at once for gold. SetData loads the level and
 * the remaining count, and UpdateUI shows the level kind and a cost that scales with how many runs
 * are left. On commit, a player short of gold is sent to the buy HUD. Otherwise, rewards are
 * rolled once per run and sent with the pass request. The callback then reports each run and opens
 * the result HUD with the summed main reward.
 */
using System.Collections.Generic;
using Broadcast;
using UnityEngine;
public class HudPrompt:HudBase
{
    public UILabel ContentUpperLbl;//说明
    public UILabel ContentBottomLbl;//剩余次数
    public UILabel CostGoldLbl;
    private NewLevelData _data;
    private int _remindCount;// 当前关卡剩余次数
    public int YiJianCostGold=30;
    private List<LevelRewardItemData> _allRewards = new List<LevelRewardItemData>();
    public override void Init()
    {
        base.Init();
        _allRewards.Clear();
    }
    public override void AddListener()
    {
        base.AddListener();
    }
    public override void ReleaseListener()
    {
        base.ReleaseListener();
    }
    public void SetData(int levelId, int remindCount)
    {
        _data =  DataManager.NewLevelData.GetObject(levelId);
        _remindCount = remindCount;
        UpdateUI();
    }

    public void UpdateUI()
    {
        string name = string.Empty;
        // Level 1002 is labelled as experience ("经验"); every other level is labelled as silver
        // coins ("银币").
        if (_data.Id == 1002)
        {
            name = "经验";
        }
        else
        {
            name = "银币";
        }
        ContentUpperLbl.text = string.Format("快速完成{0}关卡", name);
        // NGUI color tags: the caption and the count get different colors, and [-] ends the
        // count's color.
        ContentBottomLbl.text = "[623223]完成次数:[c61300]" + _remindCount.ToString() + "[-]";
        // Cost is FAST_FINISH_COST × remaining / LIMIT_COUNT, truncated to an int; for example, a
        // cost of 100, a limit of 4 and 3 runs left gives 100 × 0.75 = 75 gold.
        int needGold = (int)(Common.GetStaticData(StaticDataEnum.RESOURCE_LEVEL_FAST_FINISH_COST) * ((float)_remindCount / Common.GetStaticData(StaticDataEnum.RESOURCE_LEVEL_LIMIT_COUNT)));
       CostGoldLbl.text = needGold.ToString(); 
    }

    public void Invoke_Commit()
    {
        // The same formula as UpdateUI is worked out again, so the charge matches the shown price.
        int needGold = (int)(Common.GetStaticData(StaticDataEnum.RESOURCE_LEVEL_FAST_FINISH_COST) * ((float)_remindCount / Common.GetStaticData(StaticDataEnum.RESOURCE_LEVEL_LIMIT_COUNT)));
      
        if (_data.Id == 1002)
         {
             // The reward sound plays on both the gold-short path and the purchase path.
             AudioManager.PlaySound(AudioManager.ResourcesExpArwardPath, 0.1f, 1.0f);
         }
         else
         {
             AudioManager.PlaySound(AudioManager.ResourcesCoinsArwardPath, 0.1f, 1.0f);
         }
         if(ProxyUser.Instance.RecLogin.UserInfo.Gold < needGold)
         {
             var buyHud = HudManager.Instance.OpenHud(HudType.HudBuyGoldOrSilver, true) as HudBuyGoldOrSilver;
             buyHud.SetData((int)ItemType.Gold, needGold,SystemType.Resource_FuBen);
             HudManager.Instance.CloseHud(HudType, false, null);
         }
         else
         {
             _allRewards.Clear();
             // Rewards are rolled separately for each remaining run and collected into one list.
             for (int i = 0; i < _remindCount; i++)
             {
                 List<LevelRewardItemData> rewards = Common.GetLevelPassReward(_data.Id, false, true);
                 _allRewards.AddRange(rewards);
             }
             // StarConditions is a ';'-separated list of ints, and each one is cast to
             // LevelStarConditionType.
             int[] infoArray = Util.GetIntArrayFromString(_data.StarConditions, ';');
             List<LevelStarConditionType> starConditionInfo = new List<LevelStarConditionType>();
             for (int i = 0; i < infoArray.Length; i++)
             {
                 starConditionInfo.Add((LevelStarConditionType) infoArray[i]);
             }

             ProxyUser.Instance.ReqPassLevel(_data.Id, starConditionInfo, Common.LevelRewardItemDatasToDict(_allRewards),new Callback(ReqPassLevelCallback), _remindCount, needGold,true);
             CollectInfoManager.TalkingDataEvent(TalkingDataEvent.Level_OneClick, _data.Id.ToString(),string.Empty,string.Empty);
             CollectInfoManager.TalkingDataEvent(TalkingDataEvent.Gold_Use, GoldUseChineseType.资源副本一键完成.ToString(),string.Empty ,string.Empty);
         }
    }

    private void ReqPassLevelCallback()
    {
        for (int i = 0; i < _remindCount; i++)
        {
            // One ReqPassResource is sent for each run completed.
            new ReqPassResource() { type = (ResourceLevelType)_data.Id }.HttpRequest();
        }

        HudLevelResult resultHudView = HudManager.Instance.OpenHud(HudType.HudLevelResult) as HudLevelResult;

        int rewardId = 0;
        int rewardNum = 0;//目前容错率只是可以出现银币和银币一扫完成的情况，如果出现银币和银币石。。。需要调整
        // The summed item id is 5 for level 1002 and 2 for any other level; other reward items are
        // left out of the total.
        if (_data.Id == 1002)
        {
            rewardId = 5;
        }
        else
        {
            rewardId = 2;
        }
        for (int i = 0; i < _allRewards.Count; i++)
        {
            if (_allRewards[i].ItemId == rewardId)
            {
                rewardNum += _allRewards[i].ItemNum;
            }
        }
       
        resultHudView.HudLevelResourceResult.OpenPanel(rewardId, rewardNum, (ResourceLevelType)(_data.Id));
        HudManager.Instance.CloseHud(HudType, false, null);
    }
}
