/*
 * Runs a director plot as a chain of character actions. Trigger hides the battle HUD root, opens
 * the director HUD, stops the role's movement and halts AI, then plays the plot's entries one at a
 * time. Each entry resolves its actor code to one or more characters, builds a state from the
 * entry's event type and parameter, and starts it. The first character's state moves the chain on
 * when it finishes, or at once when RightNowToNext is positive. Update ticks every state flagged
 * Using, and End restores HUDs and AI, fires the end callback and chains to the last entry's next
 * plot id.
 */
using UnityEngine;

using DG.Tweening;
using System.Collections.Generic;

public class PlotDirector : PlotBase
{
    /// <summary>
    /// Filled by Trigger from _plotDatas, in the same order.
    /// </summary>
    List<PlotDirectorData> _directorDatas;
    /// <summary>
    /// Index of the entry now playing; -1 before the first, so the first PlayNextPlot moves it to
    /// 0.
    /// </summary>
    int _curDirectorIndex = -1;
    /// <summary>
    /// Every state created during this plot, kept so Update can tick them; the list is only emptied
    /// in Init, and finished states stay in it but are skipped through their Using flag.
    /// </summary>
    List<StateBase> _states = new List<StateBase>();
    public PlotDirector()
    {

    }
    public override void Init(string param = "")
    {
        base.Init(param);
        _plotType = PlotType.PlotDirector;
        // Clearing here means a reused instance starts without states left from an earlier run.
        _states.Clear();
    }

    public override bool Trigger(int plotId,Callback endCallback)
    {
        // Everything below runs only when the base trigger returns true; otherwise nothing is
        // opened or stopped.
        if (base.Trigger(plotId,endCallback))
        {
            HudBattleTest battleHud = HudManager.Instance.GetHud(HudType.HudBattleTest) as HudBattleTest;
            if (battleHud != null)
            {
                battleHud.RootOffset.SetActive(false);
            }
            HudManager.Instance.OpenHud(HudType.HudPlotDirector,true);
            HudManager.Instance.CloseHud(HudType.HudSingle, false);
            if (CharacterManager.Instance.Role != null)
            {
                // The role is frozen before any state runs, so the scripted states are the only
                // thing moving it.
                CharacterManager.Instance.Role.MoveCtrl.ChangeMoveState(MoveState.NotMove, true);
                CharacterManager.Instance.Role.MoveCtrl.EndMove(true);
            }
            // Stops the AI of every live spawned character and of both partner slots for the
            // length of the plot.
            AI(false);
            _directorDatas = new List<PlotDirectorData>();
            for(int i = 0;i<_plotDatas.Count;i++)
            {
                _directorDatas.Add(_plotDatas[i] as PlotDirectorData);
            }
            // Reset to -1 so that PlayNextPlot lands on entry 0.
            _curDirectorIndex = -1;
            PlayNextPlot();
            return true;
        }
        else
        {
            return false;
        }
    }

    public override void Update()
    {
        base.Update();
        if (_states != null)
        {
            for (int i = 0; i < _states.Count; i++)
            {
                // Null entries are skipped, and only states still flagged Using are ticked.
                if(_states[i]!= null)
                {
                    if(_states[i].Using)
                    _states[i].Update();
                }
            }
        }
    }

    public override void End()
    {   
        // Cleanup order: base end first, then AI and HUDs are restored, then the callback fires,
        // and the next plot is triggered last, so it starts after this plot has been torn down.
        base.End();
        AI(true);
        HudBattleTest battleHud = HudManager.Instance.GetHud(HudType.HudBattleTest) as HudBattleTest;
        if (battleHud != null)
        {
            battleHud.RootOffset.SetActive(true);
        }
        HudManager.Instance.CloseHud(HudType.HudPlotDirector, true);
        HudManager.Instance.OpenHud(HudType.HudSingle, true);
        if(EndCallback!= null)
        {
            EndCallback();
            // Cleared so that a second End call does not fire the callback again.
            EndCallback = null;
        }
        // Only the last entry's NextPlotId is read for chaining; zero or a negative value means no
        // follow-up plot.
        if(_plotDatas != null && _plotDatas.Count> 0 && _plotDatas[_plotDatas.Count-1].NextPlotId >0)
        {
            PlotManager.Instance.TriggerPlot(_plotDatas[_plotDatas.Count - 1].NextPlotId, null);
        }

    }

    /// <summary>
    /// Past the last entry it ends the plot. If an entry cannot start because no actor was found,
    /// it recurses straight to the next one, so unresolved entries are skipped. Example: with 3
    /// entries the index goes 0, 1, 2, then 3 &gt; 2 calls End.
    /// </summary>
    public void PlayNextPlot()
    {
        _curDirectorIndex++;
        if (_curDirectorIndex > _directorDatas.Count -1)
        {
            End();
        }
        else
        {
            if (!TriggerPlot(_curDirectorIndex))
            {
                PlayNextPlot();
            }
        }
    }

    /// <summary>
    /// Actor codes -2 and 0 mean the player role, -3 and -4 mean partner slots 0 and 1, and any
    /// other value is matched against spawner data ids, taking every active character of the
    /// matching spawners. It returns false when the list stays empty, and true once states are
    /// started.
    /// </summary>
    bool TriggerPlot(int index)
    {
        PlotDirectorData _curData = _directorDatas[index];
        List<CharacterBase> chars = new List<CharacterBase>();
        if(_curData.Actor == -2 || _curData.Actor == 0 )
        {
            chars.Add(CharacterManager.Instance.Role);
        }
        else if(_curData.Actor == -3)
        {
            chars.Add(CharacterManager.Instance.GetPartnerCharacter(0));
        }
        else if(_curData.Actor == -4)
        {
            chars.Add(CharacterManager.Instance.GetPartnerCharacter(1));
        }
        else if(_curData.Actor != 0)
        {
            // Spawner lookup works only when the current fight mode is a FightModeSingleTest;
            // otherwise chars stays empty and the entry is skipped.
            FightModeSingleTest fightMode = FightManager.Instance.CurFightMode as FightModeSingleTest;
            if (fightMode != null)
            {
                Dictionary<int, List<LevelCharSpawner>>.Enumerator em = fightMode.LevelManager.LevelMode.LevelCharSpawners.GetEnumerator();
                while (em.MoveNext())
                {
                    foreach (LevelCharSpawner sp in em.Current.Value)
                    {
                        if (sp.Data.Id == _curData.Actor)
                        {
                            if (sp.Characters != null)
                            {
                                for (int i = 0; i < sp.Characters.Count; i++)
                                {
                                    // Only characters whose game object is active are included.
                                    if (sp.Characters[i].gameObject.activeSelf)
                                        chars.Add(sp.Characters[i]);
                                }
                            }
                        }
                    }
                }
            }
        }

        // Logs the actor code and reports failure, so PlayNextPlot moves on to the next entry.
        if (chars == null || chars.Count == 0)
        {
            Debug.LogError("没有找到对应角色 : " + _curData.Actor);
            return false;
        }

        // One state data object is shared by all characters of the entry: the type comes from
        // EventType and the parameter from EventParam.
        AIStateData data = new AIStateData();
        data.StateType = (int)_curData.EventType;
        data.StateParam = _curData.EventParam;
        for (int i = 0; i < chars.Count; i++)
        {
            // Only the first character's state drives the chain; the states of the other
            // characters run without an end callback.
            if (i == 0)
            {
                StateBase _state = StateFactory.Instance.CreateState(data, chars[i]);
                // With RightNowToNext positive, the callback runs before this state triggers, so
                // the next entry starts first, through the recursion. Example: for entries A
                // (RightNowToNext 1) and B, B's states are triggered and added before A's state is
                // triggered and added.
                if (_curData.RightNowToNext > 0)
                {
                    StateEndCallback();
                    _state.Trigger();
                }
                else
                {
                    // Otherwise the state calls StateEndCallback when it finishes, which plays the
                    // next entry.
                    _state.Trigger(new Callback(StateEndCallback));
                }
                _states.Add(_state);
            }
            else
            {
                StateBase _state = StateFactory.Instance.CreateState(data, chars[i]);
                _state.Trigger();
                _states.Add(_state);
            }
        }
        return true;
    }

    /// <summary>
    /// End callback handed to the first character's state; it only advances the chain.
    /// </summary>
    public void StateEndCallback()
    {
        PlayNextPlot();
    }

    /// <summary>
    /// true calls ResetStateAI and false calls StopAI on every live character of all spawners and
    /// on both partner slots. It needs the current fight mode to be a FightModeSingleTest, because
    /// the cast result is used directly.
    /// </summary>
    public void AI(bool active)
    {
        FightModeSingleTest fightMode = FightManager.Instance.CurFightMode as FightModeSingleTest;
        Dictionary<int, List<LevelCharSpawner>>.Enumerator em = fightMode.LevelManager.LevelMode.LevelCharSpawners.GetEnumerator();
        while (em.MoveNext())
        {
            foreach (LevelCharSpawner sp in em.Current.Value)
            {
                foreach (CharacterBase curCh in sp.Alivecharacters)
                {
                    if (curCh != null)
                    {
                        if (active)
                        {
                            curCh.CharAICtrl.ResetStateAI();
                        }
                        else
                        {
                            curCh.CharAICtrl.StopAI();
                        }
                    }
                }
            }
        }

        CharacterBase partnerChr1 = CharacterManager.Instance.GetPartnerCharacter(0);
        CharacterBase partnerChr2 = CharacterManager.Instance.GetPartnerCharacter(1);
        if (active)
        {
            if (partnerChr1 != null)
            {
                partnerChr1.CharAICtrl.ResetStateAI();
            }
            if (partnerChr2 != null)
            {
                partnerChr2.CharAICtrl.ResetStateAI();
            }
        }
        else
        {
            if (partnerChr1 != null)
            {
                partnerChr1.CharAICtrl.StopAI();
            }
            if (partnerChr2 != null)
            {
                partnerChr2.CharAICtrl.StopAI();
            }
        }
    }
}
