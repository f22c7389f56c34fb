/*
 * Shows one chapter of adventure levels as map buttons and lets the player step between chapters.
 * Init1 sets both the current and the highest reachable chapter from the chapter of the user's
 * next adventure level. SetData and GoTo clamp requests to that highest chapter, while the arrow
 * handlers step by one and rely on UpdateLeftRightBtn hiding the arrows at the ends. Each UpdateUI
 * destroys the old buttons, instantiates one prefab per adventure level of the chapter with its
 * star state, sets the titles, and asks for a gold and gem refresh.
 */
using System.Collections.Generic;
using UnityEngine;

public class HudLevelMap : HudBase
{
    public GameObject LeftButton;
    public GameObject RightButton;
    public Transform MapItemsRoot;
    private CharpterChineseIndexType _curCharpterIndex;
    public UILabel CharpterText;

    private List<NewLevelData> _levelDatas;
    private int _curChapterId = 1;
    private int _maxChapterId = 1;
    public string chapterName = "地图";

    public override void Init1()
    {
        base.Init1();
        // _maxChapterId caps SetData: with the next level in chapter 3, SetData(5) shows chapter
        // 3.
        _maxChapterId = DataManager.NewLevelData.GetObject(ProxyUser.Instance.GetNextLevelId(LevelSystemType.AdventureLevel)).ChapterId;

        _curChapterId = _maxChapterId;
    }

    public override void Init()
    {
        base.Init();
        UpdateUI();
    }

    public void SetData(int chapterId)
    {
        if (chapterId > _maxChapterId)
        {
            _curChapterId = _maxChapterId;
        }
        else
        {
            _curChapterId = chapterId;
        }

        UpdateUI();
    }

    public override void AddListener()
    {
        base.AddListener();
    }

    public override void ReleaseListener()
    {
        base.ReleaseListener();
    }

    public void UpdateUI()
    {
        if (ProxyUser.Instance.RecLogin == null)
        {
            return;
        }

        // Stage holds the cleared levels, and the count of a cleared level's star conditions
        // becomes the star count shown on its button.
        var dic = ProxyUser.Instance.RecLogin.UserInfo.Stage;
        MapItemsRoot.DestroyAllChild();
        _levelDatas = DataManager.GetLevelDatasByChapter(_curChapterId);
        //generate new mapitem
        foreach (NewLevelData levelData in _levelDatas)
        {

            if (levelData.LevelSystemType != LevelSystemType.AdventureLevel)
            {
                continue;
            }

            bool isShow = false;
            int star = 0;
            // The star value encodes the button state. Cleared levels pass their star count, the
            // next level passes 0, and every other level passes -1, which the button treats as
            // locked.
            if (dic.ContainsKey(levelData.Id))
            {
                isShow = true;
                star = dic[levelData.Id].StarConditionType.Count;
            }
            else if ((ProxyUser.Instance.GetNextLevelId(LevelSystemType.AdventureLevel) == levelData.Id))
            {
                isShow = true;
                star = 0;
            }
            else if (!ConfigManager.Instance.UnlockAllLevel)
            {
                isShow = true;
                star = -1;
            }
            else if (ConfigManager.Instance.UnlockAllLevel)
            {
               isShow = true;
               star = -1;
            }

            if (isShow)
            {
                // The prefab path is Map/<chapter id>/<level index>, so level index 5 of chapter 2
                // loads Map/2/5.
                LevelMapBtnItem mapItem = ((GameObject)GameObject.Instantiate(Resources.Load<GameObject>("Map/" + levelData.ChapterId.ToString() + "/" + levelData.LevelIndex.ToString()))).GetComponent<LevelMapBtnItem>();

                mapItem.transform.parent = MapItemsRoot;
                mapItem.transform.localScale = Vector3.one;
                // The position string is split on ';' and applied only when at least two numbers
                // come back; otherwise the prefab keeps its own local position.
                float[] floatArray = Util.GetFloatArrayFromString(levelData.MapItemPos, ';');
                if (floatArray != null && floatArray.Length >= 2)
                {
                    mapItem.transform.localPosition = new Vector3(floatArray[0], floatArray[1]);
                }
                mapItem.SetData(levelData, star);
            }
        }
        UpdateLeftRightBtn();
        foreach (NewLevelData newLevelData in DataManager.NewLevelData.Objects)
        {
            if (_curChapterId == newLevelData.ChapterId)
            {
                chapterName = newLevelData.ChapterName;
                break;
            }
        }
        HudName = chapterName;
        // The chapter id is cast to the enum, and that value's name is placed inside the chapter
        // label text.
        _curCharpterIndex = (CharpterChineseIndexType)_curChapterId;
        CharpterText.text = "第" + _curCharpterIndex.ToString() + "章";
        Broadcast.BroadcastMsg.Instance.Broadcast(MSG_HUD.REFRESH_GOLD_AND_GEM.ToString());
    }

    public void UpdateLeftRightBtn()
    {
        if (_curChapterId <= 1)
        {
            LeftButton.SetActive(false);
        }
        else
        {
            LeftButton.SetActive(true);
        }

        // The right arrow shows while the current chapter is below the chapter of the next
        // adventure level. With all levels unlocked, it shows while the current chapter is below
        // the chapter of the highest adventure level id.
        if ((!ConfigManager.Instance.UnlockAllLevel) && (_curChapterId < DataManager.NewLevelData.GetObject(ProxyUser.Instance.GetNextLevelId(LevelSystemType.AdventureLevel)).ChapterId) ||
            (ConfigManager.Instance.UnlockAllLevel && (_curChapterId < DataManager.NewLevelData.GetObject(DataManager.GetMaxLevelId(LevelSystemType.AdventureLevel)).ChapterId)))
        {
            RightButton.SetActive(true);
        }
        else
        {
            RightButton.SetActive(false);
        }
    }

    public void Invoke_Left()
    {
        _curChapterId--;
        UpdateUI();
    }

    public void Invoke_Right()
    {
        _curChapterId++;
        UpdateUI();
    }

    public override void GoTo(string param)
    {
        base.GoTo(param);
        int chapterId = _maxChapterId;
        // A failed parse sets chapterId to 0, which the check below turns back into the highest
        // chapter, as it does any negative value. Values above the highest chapter are clamped by
        // SetData.
        int.TryParse(param, out chapterId);
        if (chapterId <= 0)
        {
            chapterId = _maxChapterId;
        }
        SetData(chapterId);
    }
}
