/*
 * One row in the item source list, standing for an adventure or elite level where the item can
 * drop. SetData loads the level record, and UpdateUI draws the icon, the level text, the title and
 * a lock flag. A click checks that the level is open, that the player level is high enough, and
 * that the level is either the next one to play or cleared with three stars. It then closes the
 * parent HUD through the base class and opens HudLevelReady for the next level or HudMopping
 * otherwise, recording the source HUD when the new HUD is nested.
 */
using UnityEngine;

public class GoodsGetItem : GoodsGetItemBase
{

    public GameObject LockFlagObj;

    NewLevelData _levelData;
    public NewLevelData LevelData
    {
        get { return _levelData; }
    }

    public override void Init(HudGoodsGetPathBase manager)
    {
        base.Init(manager);
    }

    public void SetData(int levelId)
    {
        _levelData = DataManager.NewLevelData.GetObject(levelId, true);

        UpdateUI();
    }

    public override void UpdateUI()
    {
        IconSprite.sprite2D = Common.GetSpriteFromResources(ResourceType.Textures + "/Level/" + _levelData.IconName);
        IconSprite.MakePixelPerfect();

        if(_levelData.LevelSystemType == LevelSystemType.AdventureLevel)
        {
            // Adventure levels show the type name plus chapter and index, e.g. chapter 3, index 5
            // gives "... 3-5"; elite levels show only the index.
            DescriptLbl.text =  ((LevelSystemChineseType)_levelData.LevelSystemType).ToString()+ "  " + _levelData.ChapterId + "-" + _levelData.LevelIndex;
        }
        else if (_levelData.LevelSystemType == LevelSystemType.EliteLevel)
        {
            DescriptLbl.text =  ((LevelSystemChineseType)_levelData.LevelSystemType).ToString()+ "  " + "第" + _levelData.LevelIndex + "关";
        }

        // A nonzero CardName switch always uses Name; otherwise NameNoIp is preferred whenever it
        // is non-empty.
        if (ProxyUser.Instance.RecServerControl.SwitchControl.CardName != 0)
        {
            TitleLbl.text = _levelData.Name;
        }
        else
        {
            if (string.IsNullOrEmpty(_levelData.NameNoIp))
                TitleLbl.text = _levelData.Name;
            else
                TitleLbl.text = _levelData.NameNoIp;
        }


        // Locked when the player level is below UnlockLevel, or when the level is neither the next
        // one to play nor already recorded in Stage.
        if(_levelData.UnlockLevel > ProxyUser.Instance.RecLogin.UserInfo.Lv ||
                    (ProxyUser.Instance.GetNextLevelId(_levelData.LevelSystemType) != _levelData.Id&&
                     !ProxyUser.Instance.RecLogin.UserInfo.Stage.ContainsKey(_levelData.Id)))
        {
            LockFlagObj.SetActive(true);
        }
        else
        {
            LockFlagObj.SetActive(false);
        }
    }

    public override void Invoke_Click()
    {

        //首先要解锁，要通过，要等级达到

        //关卡不可通过
        if (ProxyUser.Instance.GetNextLevelId(_levelData.LevelSystemType) != _levelData.Id 
            && !ProxyUser.Instance.RecLogin.UserInfo.Stage.ContainsKey(_levelData.Id) && !ConfigManager.Instance.UnlockAllLevel)
        {
            HudTips.Instance.PlayTip("关卡未开启");
            return;
        }

        if (_levelData.UnlockLevel > ProxyUser.Instance.RecLogin.UserInfo.Lv && !ConfigManager.Instance.UnlockAllLevel)
        {
            HudTips.Instance.PlayTip("关卡未解锁");
            return;
        }

        // A level not cleared, or cleared with fewer than three star conditions, passes only if it
        // is the next level to play.
        if (!ProxyUser.Instance.RecLogin.UserInfo.Stage.ContainsKey(_levelData.Id)
            || (ProxyUser.Instance.RecLogin.UserInfo.Stage.ContainsKey(_levelData.Id) && ProxyUser.Instance.RecLogin.UserInfo.Stage[_levelData.Id].StarConditionType.Count < 3))
        {
            if (ProxyUser.Instance.GetNextLevelId(_levelData.LevelSystemType) != _levelData.Id)
            {
                HudTips.Instance.PlayTip("关卡三星通关才能扫荡");
                return;
            }

           
        }

        // The base click closes the parent HUD before the level HUD opens.
        base.Invoke_Click();



        HudBase levelHud = null;

        // The next level to play goes to HudLevelReady; any other level that got this far goes to
        // HudMopping.
        if (ProxyUser.Instance.GetNextLevelId(_levelData.LevelSystemType) == _levelData.Id)
        {
            //HudLevelReady
            HudLevelReady hud = null;
            hud = HudManager.Instance.OpenHud(HudType.HudLevelReady) as HudLevelReady;


            if (hud != null)
            {
                
                hud.SetData(_levelData.Id);
            }

            levelHud = hud;

        }
        else
        {
            HudMopping hud = null;
            //HudMopping           
            hud = HudManager.Instance.OpenHud(HudType.HudMopping, true) as HudMopping;

            // HudMopping receives the target item ID and needed count from the parent HUD along
            // with the level.
            hud.SetData(_manager.ItemId, _manager.NeedNumber, _levelData);
            levelHud = hud;
        }

        // A nested HUD remembers where the player came from only when a source HUD was given.
        if (levelHud != null && levelHud.HudLevelType == HudLevelType.Nest && _manager.SourceHud != HudType.None)
        {
            HudMain.Instance.NestCommonPanel.formerHud = _manager.SourceHud;
        }


    }
}
