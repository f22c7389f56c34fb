/*
 * Runs the in-battle tutorial as a state machine with one current step object. Trigger enters the
 * start step, whose own Trigger asks GetStartGuideStateType for the first real step from the level
 * id, saved stage progress and player preferences. Each step registers broadcast listeners when
 * triggered and, on its event, calls ChangeState. ChangeState ends the old step so its listeners
 * are released before the next step is built, given its type and triggered. Tip text per step
 * lives in FightGuideTips, and Update forwards each frame to the current step.
 */
using UnityEngine;
using System.Collections.Generic;
using Broadcast;


public class FightGuide
{
    /// <summary>
    /// The active step; null before the first Trigger and after End.
    /// </summary>
    private FightGuideStateBase _curFightGuideState;

    private static FightGuide _instance;
    /// <summary>
    /// Created on first access; Init fills the tip table before the instance is returned.
    /// </summary>
    public static FightGuide Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance =new FightGuide();
                _instance.Init();
            }
            return _instance;
        }
    }

    /// <summary>
    /// Keeps Trigger from starting the guide twice; End and Reset clear it.
    /// </summary>
    private bool _trigger;

    /// <summary>
    /// Steps read FightGuideTips[_stateType][index], so a missing type or an index past the list
    /// throws. FightGuideNormalSkill reads indexes 0 and 1.
    /// </summary>
    public Dictionary<FightGuideStateType,List<string>> FightGuideTips = new Dictionary<FightGuideStateType, List<string>>();

    public void Reset()
    {
        End();
        _trigger = false;
    }

    /// <summary>
    /// Needs the Test scene, no earlier run and guides enabled in config. _trigger is set only
    /// after ChangeState returns, and by then the start step may already have moved on to the first
    /// real step.
    /// </summary>
    public void Trigger()
    { 
        if (GameRunningData.Instance.GetLoadedLevelName() != SceneName.Test.ToString())
            return;
        if (_trigger)
        {
            return;
        }
        if (!ConfigManager.Instance.GuideOpen)
        {
            return;
        }
        End();
        ChangeState(FightGuideStateType.FightGuideStart);
        _trigger=true;
    }

    public void Init()
    {
        FightGuideTips = new Dictionary<FightGuideStateType, List<string>>()
        {
            {FightGuideStateType.FightGuideMoveToNormalSkill, new List<string>(){ @"控制摇杆[cf9f00]向右移动[-]到指定位置"}},
            {FightGuideStateType.FightGuideNormalSkill, new List<string>(){ @"好样的!就这样击败面前的敌人!",
                                                                            @"控制摇杆[cf9f00]向右移动[-]到指定位置"}},
            {FightGuideStateType.FightGuideMoveToSkill1,new List<string>(){ @"控制摇杆[cf9f00]向右移动[-]到指定位置"}},
            {FightGuideStateType.FightGuideMoveToSkill2,new List<string>(){ @"控制摇杆[cf9f00]向右移动[-]到指定位置"}},
            {FightGuideStateType.FightGuideSkill2,      new List<string>(){ @"又有新的敌人出现了!快用你所学的技能打败他们吧!"}},
            {FightGuideStateType.FightGuideMoveToSkill3,new List<string>(){ @"控制摇杆[cf9f00]向右移动[-]到指定位置"}},
            {FightGuideStateType.FightGuideBaTi, new List<string>(){ @"好机会,趁着敌人被打晕,狠狠揍他吧!"}},
        };
    }

    /// <summary>
    /// Checked in order: guides off gives Over, and a non-adventure level gives None, which leaves
    /// the start step current and doing nothing. For example, level id 1 with no stage key 1 gives
    /// FightGuideMoveToNormalSkill. Once key 1 exists, level 1 falls through, and if it matches
    /// neither guide level constant it gives Over.
    /// </summary>
    public FightGuideStateType GetStartGuideStateType()
    {
        if (!ConfigManager.Instance.GuideOpen)
        {
            return FightGuideStateType.FightGuideOver;
        }
        FightGuideStateType startType = FightGuideStateType.None;
        NewLevelData levelData =(FightManager.Instance.CurFightMode as FightModeSingleTest).LevelManager.LevelData;
        if (levelData.LevelSystemType != LevelSystemType.AdventureLevel)
        {
            startType= FightGuideStateType.None;
            return startType;
        }
        if (!ProxyUser.Instance.RecLogin.UserInfo.Stage.ContainsKey(1) && levelData.Id == 1)
        {
            startType= FightGuideStateType.FightGuideMoveToNormalSkill;
        }
        else if (!ProxyUser.Instance.RecLogin.UserInfo.Stage.ContainsKey(2) && levelData.Id == 2)
        {
            startType= FightGuideStateType.FightGuideMoveToSkill3;
        }
        else if (PlayerPrefsUtil.GetInt(PlayerPrefsEnum.WuGongGuide.ToString())==0 && levelData.Id == Common.WuGongGuideLevel &&
            ProxyUser.Instance.RecLogin.UserInfo.EquipedWuGong != null &&
            ProxyUser.Instance.RecLogin.UserInfo.EquipedWuGong.Count > 0)
        {
            // Needs the WuGong preference still at 0 and at least one equipped WuGong;
            // FightGuideWuXue sets that preference to 1.
            startType= FightGuideStateType.FightGuideMoveToWuXue;
        }
        else if (levelData.Id == Common.ChangeMemberGuideLevel)
        {
            // If the preference is already 1, or there is at most one battle card, this level goes
            // straight to Over.
            if (PlayerPrefsUtil.GetInt(PlayerPrefsEnum.ChangeMemberGuide.ToString()) == 0 &&
                ProxyUser.Instance.RecLogin.UserInfo.BattleCards != null &&
                ProxyUser.Instance.RecLogin.UserInfo.BattleCards.Count > 1)
            {
                startType = FightGuideStateType.FightGuideChangeMember;
            }else
            {
                startType = FightGuideStateType.FightGuideOver;
            }
        }
        else
        {
            startType= FightGuideStateType.FightGuideOver;
        }
        
        return startType;
    }

    /// <summary>
    /// Ends and drops the current step, releasing its listeners, and clears _trigger so Trigger can
    /// run again.
    /// </summary>
    public void End()
    {
        _trigger = false;
        if (_curFightGuideState!=null)
        {
            _curFightGuideState.End();
        }
        _curFightGuideState = null;
    }

    /// <summary>
    /// The old step ends first so its handlers stop firing. Init stores the type before Trigger
    /// because Trigger code indexes FightGuideTips by it. A step's Trigger may itself call
    /// ChangeState, as FightGuideStart does, which nests a second switch inside this one.
    /// </summary>
    public void ChangeState(FightGuideStateType type)
    {
        if (_curFightGuideState!=null)
        {
            _curFightGuideState.End();
        }
        if (type==FightGuideStateType.FightGuideStart)
            _curFightGuideState=new FightGuideStart();
        else if (type == FightGuideStateType.FightGuideOver)
            _curFightGuideState=new FightGuideOver();
        else if (type == FightGuideStateType.FightGuideMoveToNormalSkill)
            _curFightGuideState=new FightGuideMoveToNormalSkill();
        else if (type == FightGuideStateType.FightGuideNormalSkill)
            _curFightGuideState=new FightGuideNormalSkill();
        else if (type == FightGuideStateType.FightGuideMoveToSkill1)
            _curFightGuideState=new FightGuideMoveToSkill1();
        else if (type == FightGuideStateType.FightGuideSkill1)
            _curFightGuideState=new FightGuideSkill1();
        else if (type == FightGuideStateType.FightGuideMoveToSkill2)
            _curFightGuideState=new FightGuideMoveToSkill2();
        else if (type == FightGuideStateType.FightGuideSkill2)
            _curFightGuideState=new FightGuideSkill2();
        else if (type == FightGuideStateType.FightGuideMoveToSkill3)
            _curFightGuideState=new FightGuideMoveToSkill3();
        else if (type == FightGuideStateType.FightGuideSkill3Fail)
            _curFightGuideState=new FightGuideSkill3Fail();
        else if (type == FightGuideStateType.FightGuideSkill3)
            _curFightGuideState = new FightGuideSkill3();
        else if (type == FightGuideStateType.FightGuideChangeMember)
            _curFightGuideState = new FightGuideChangeMember();
        else if (type == FightGuideStateType.FightGuideMoveToWuXue)
            _curFightGuideState = new FightGuideMoveToWuXue();
        else if (type == FightGuideStateType.FightGuideWuXue)
            _curFightGuideState = new FightGuideWuXue();
        else if (type == FightGuideStateType.FightGuideBaTi)
            _curFightGuideState = new FightGuideBaTi();
        _curFightGuideState.Init(type);
        _curFightGuideState.Trigger(this);
    }

    public void Update()
    {
        if (_curFightGuideState!=null)
        {
            _curFightGuideState.Update();
        }
    }
}
