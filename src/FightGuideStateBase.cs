/*
 * Base for each guide step. Trigger stores the owning FightGuide, zeroes the timer, calls the
 * virtual AddListener and then fetches the battle HUDs; End calls ReleaseListener.
 */
using UnityEngine;


public class FightGuideStateBase
{
    protected FightGuideStateType _stateType;
    protected FightGuide _fightGuide;
    /// <summary>
    /// Seconds since Trigger, advanced by Update through Time.deltaTime.
    /// </summary>
    protected float _timing;
    protected HudBattleTest _hudBattleTest;

    protected HudSingle _hudSingle;
    public void Init(FightGuideStateType stateType)
    {
        _stateType = stateType;
    }
    public virtual void Trigger(FightGuide fightGuide)
    {
        _fightGuide = fightGuide;
        _timing = 0;
        AddListener();
        // The HUDs are fetched after AddListener, so subclasses use them only after base.Trigger
        // returns, as the steps shown here do.
        _hudBattleTest = HudManager.Instance.GetHud(HudType.HudBattleTest) as HudBattleTest;
        _hudSingle = HudManager.Instance.GetHud(HudType.HudSingle) as HudSingle;
    }
    public virtual void Update()
    {
        _timing += Time.deltaTime;
    }
    public virtual void End()
    {
        ReleaseListener();
       
    }

    public virtual void AddListener(){
       
    }
    public virtual void ReleaseListener(){

        
    }
}
