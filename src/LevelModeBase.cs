/*
 * Runs one wave-based level: Init parses per-wave spawner ids, horizontal move ranges, map ids and
 * plot ids from the level data, builds spawners, warms effects and models, then starts wave 0. A
 * wave advances through ReadyTriggerWave, ChangeScene, an optional run to the right edge watched
 * in Update, a mask fade, ChangeSceneCallback, a timer, TriggerWave and an opening plot, after
 * which the wave's spawners are marked Using. When OnWaveAllDie finds every spawner over, a
 * closing plot runs and the next wave is readied, or OnAllWaveGG is called on the final wave.
 * Update must be called every frame; it ticks spawners, the level clock, hit combos, the time
 * limit and the slow-motion lead-in to the revive panel. GameOver decides the result once, then
 * stars, rewards and the result HUD follow.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using Broadcast;
using UnityEngine;

/// <summary>
/// Base for level modes. Most steps are virtual, so a subclass can replace any single stage of the
/// wave flow.
/// </summary>
public class LevelModeBase
{
    private LevelManager _manager;
    public LevelModeType LevelModeType;
    /// <summary>
    /// Spawners keyed by wave index. A wave whose ids are all 0 gets no key.
    /// </summary>
    protected Dictionary<int, List<LevelCharSpawner>> _levelCharSpawners;
    /// <summary>
    /// Key is the wave index; x is the left and y the right edge of the walkable horizontal range
    /// for that wave.
    /// </summary>
    protected Dictionary<int, Vector2> _moveRanges;
    /// <summary>
    /// Raw spawner ids per wave, zeros included, in the same order as RoundSpawnerIds.
    /// </summary>
    protected List<List<int>> _spawnerIds;
    protected List<List<int>> _spawnerDatas; 
    private List<GameObject> _specialPreloads = new List<GameObject>();
    /// <summary>
    /// -1 until the first TriggerWave runs; Update skips spawner ticking while it is -1.
    /// </summary>
    protected int _curWaveIndex = -1;
    protected int _waveCount;
    protected float _nextWaveDelay;
    /// <summary>
    /// Id of the pending timer that will call TriggerWave; 0 means none has been set yet.
    /// </summary>
    protected int readyTriggerWaveCallbackIndex;
    protected float _timing;

    protected int[] _mapIds;
    /// <summary>
    /// Wave whose clearing ends the level instead of readying another wave; see GetLastWaveIndex.
    /// </summary>
    private int _finishWaveIndex;
    private LevelSpawnerData _readyUseSpawnerData;
    /// <summary>
    /// True while the player must walk to the right edge of the old range before the scene actually
    /// changes.
    /// </summary>
    private bool _reallyChangeSceneByRun;
    private float _reallyChangeSceneByRunTimming;
    /// <summary>
    /// Starts at 3 when a run begins, so the Go icon shows on the first frame and then again every
    /// 3 seconds.
    /// </summary>
    private float _nextGoIconTimingWhenChangeScene;
    /// <summary>
    /// Target and source wave of the change in progress; TriggerWave reads the target once the
    /// change completes.
    /// </summary>
    private int _changeingIndex;
    private int _changeingOldIndex;
    /// <summary>
    /// When false, the level clock _timing does not advance.
    /// </summary>
    private bool _enableTimingGo = true;
    public LevelManager Manager
    {
        get { return _manager; }
    }


    public Dictionary<int, List<LevelCharSpawner>> LevelCharSpawners
    {
        get { return _levelCharSpawners; }
    }

    public int CurWaveIndex
    {
        get { return _curWaveIndex; }
    }

    public int WaveCount
    {
        get { return _waveCount; }
    }

    public float Timing
    {
        get { return _timing; }
    }

    /// <summary>
    /// Mask fade-in time for the current scene change: 0 when the target wave opens with a story
    /// plot, otherwise 0.5.
    /// </summary>
    private float _changeSceneTime = 0.5f;


    /// <summary>
    /// Must run before Update. Resets the last-attack, combo and ready-over state before anything
    /// else reads it.
    /// </summary>
    public virtual void Init(LevelManager manager)
    {
        _manager = manager;
        InitLastAttack();
        InitLianJi();
        InitLevelReadyOver();
        _gameOver      = false;
        _win           = false;
        _reallyChangeSceneByRun = false;
        _levelCharSpawners = new Dictionary<int, List<LevelCharSpawner>>();
        //1|0;0|0;0|0
        string[] spawnerIds = Util.GetStringArrayFromString(_manager.LevelData.RoundSpawnerIds, '|');
        // Example: RoundSpawnerIds "101;102|0|103" gives three waves, with wave 0 holding spawners
        // 101 and 102.
        _curWaveIndex = -1;
        _waveCount = spawnerIds.Length;
        // One map id per wave. A change of map id between two waves is what makes ChangeScene do a
        // real scene change.
        _mapIds     = Util.GetIntArrayFromString(_manager.LevelData.Maps, '|');
        _moveRanges = new Dictionary<int, Vector2>();
        // Example: "0;20|20;40" gives _moveRanges {0:(0,20), 1:(20,40)}.
        string[] tempRoundMoves = Util.GetStringArrayFromString(_manager.LevelData.RoundMoveRangeXs, '|');
        for (int i = 0; i < tempRoundMoves.Length; i++)
        {
            float[] temp_LR = Util.GetFloatArrayFromString(tempRoundMoves[i], ';');
            Vector2 temp = new Vector2(temp_LR[0], temp_LR[1]);
            _moveRanges.Add(i, temp);
        }
        SetMoveRange(0, 1101);
        // Starts wave 0. With _curWaveIndex still at -1, this asks ChangeScene for index 0, which
        // takes its first-wave branch, so _mapIds is never read at -1.
        ReadyTriggerWave(true);
        _spawnerIds = new List<List<int>>();
        for (int i = 0; i < spawnerIds.Length; i++)
        {
            // Zero ids are kept in _spawnerIds but skipped below, so in the example above wave 1
            // ("0") gets no spawner entry at all.
            int[] temp = Util.GetIntArrayFromString(spawnerIds[i], ';');
            _spawnerIds.Add(temp.ToDynList());
            for (int j = 0; j < temp.Length; j++)
            {
                if (temp[j] == 0)
                {
                    continue;
                }
                LevelCharSpawner spawner = new LevelCharSpawner();
                spawner.Init(this, temp[j]);
                if (!_levelCharSpawners.ContainsKey(i))
                {
                    _levelCharSpawners.Add(i, new List<LevelCharSpawner>());
                }
                _levelCharSpawners[i].Add(spawner);
            }
        }
        // Needs the spawners built above, because the final wave is chosen from their
        // TransDoorIndex values.
        _finishWaveIndex = GetLastWaveIndex();
        PreLoad();
        // The clock stays frozen on a guide level that has no stage record for the user (or when
        // offline), provided guides are switched on in the config.
        if (Common.GuideLevels.Contains(_manager.LevelData.Id) && (ProxyUser.Instance.RecLogin == null || !ProxyUser.Instance.RecLogin.UserInfo.Stage.ContainsKey(_manager.LevelData.Id)) && ConfigManager.Instance.GuideOpen)
        {
            _enableTimingGo = false;
        }
        else
        {
            _enableTimingGo = true;
        }
    }
    
    //测试环境直接在方法里读取 非测试环境读取服务器数据
    public virtual void PreLoad()
    {
        // Collects everything this level can show and touches each item through PoolManager or
        // GameRunningData during loading rather than in the fight.
        List<string> fxs = new List<string>();
        List<int>    spawnerIds = new List<int>();
        List<int> sceneCharacters = new List<int>();
        Dictionary<byte,SceneCharacterData> sceneCharacterDatas = new Dictionary<byte, SceneCharacterData>();
        
        // Distinct spawner ids across all waves. The 0 placeholder is collected here and skipped
        // in the next loop.
        string[] spawnerIdss = Util.GetStringArrayFromString(_manager.LevelData.RoundSpawnerIds, '|');
        for (int i = 0; i < spawnerIdss.Length; i++)
        {
            int[] temp = Util.GetIntArrayFromString(spawnerIdss[i], ';');
            for (int j = 0; j < temp.Length; j++)
            {
                if (!spawnerIds.Contains(temp[j]))
                {
                    spawnerIds.Add(temp[j]);
                }
            }
        }

        foreach (int id in spawnerIds)
        {
            if (id == 0)
            {
                continue;
            }
            CharacterSpawnerData charater = DataManager.CharacterSpawnerData.GetObject(id, true);
            if (!sceneCharacters.Contains(charater.SceneCharacterId))
            {
                sceneCharacters.Add(charater.SceneCharacterId);
            }
            // Spawners with HaveBaTiBroker set need the two named effects and the BaTi and vertigo
            // buff effects.
            if (charater.HaveBaTiBroker != 0)
            {
                if (!fxs.Contains("PoDun"))
                {
                    fxs.Add("PoDun");
                }
                if (!fxs.Contains("HuiDun"))
                {
                    fxs.Add("HuiDun");
                }
                if (!fxs.Contains(Common.BuffFxs[BuffType.BuffBaTi]))
                {
                    fxs.Add(Common.BuffFxs[BuffType.BuffBaTi]);
                }
                fxs.Add(Common.BuffFxs[BuffType.BuffVertigo]);
            }
        }

        foreach (int sceneCharacter in sceneCharacters)
        {
            // Clones are keyed by CharacterId, so two scene characters sharing a CharacterId
            // contribute only the first one met.
            SceneCharacterData temp = DataManager.SceneCharacterData.GetObject(sceneCharacter, true).Clone();
            if (!sceneCharacterDatas.ContainsKey(temp.CharacterId))
            {
                sceneCharacterDatas.Add(temp.CharacterId,temp);
            }
        }

        List<CharacterBase> characterBases = new List<CharacterBase>();
        foreach (var keyValuePair in sceneCharacterDatas)
        {
            OneCharacterData oneCharacterData = new OneCharacterData(keyValuePair.Value.CharacterId, keyValuePair.Value.CharacterType, keyValuePair.Value.Level);
            oneCharacterData.SceneCharacterData = keyValuePair.Value;
            // Each distinct character is created and destroyed at once; only its SkillCtrl is
            // kept, to read every skill's hit effect and buff type below.
            CharacterBase temp = CharacterManager.Instance.CreateCharacter(oneCharacterData, false, 0, 0, 0, null, false, false, 0, null, 0, 0, true);
            CharacterManager.Instance.DestroyCharacter(temp, true);
            characterBases.Add(temp);

        }

        List<string> effs = new List<string>();
        foreach (var characterBase in characterBases)
        {
            foreach (var kv in characterBase.SkillCtrl.SkillCompCtrls)
            {
                foreach (var controller in kv.Value)
                {
                   if (!effs.Contains(controller.Data.HitEffect))
                   {
                       effs.Add(controller.Data.HitEffect);
                   }
                   // A skill's first buff type adds that buff's effect when Common.BuffFxs maps
                   // it. BaTi also adds the same two named effects as above.
                   BuffType bufftype = (BuffType)controller.Data.BuffType1;
                   if (bufftype != BuffType.None && Common.BuffFxs.ContainsKey(bufftype))
                   {
                       if (!fxs.Contains(Common.BuffFxs[bufftype]))
                       {
                           fxs.Add(Common.BuffFxs[bufftype]);
                       }  
                   }
                   if (bufftype == BuffType.BuffBaTi)
                   {
                       if (!fxs.Contains("PoDun"))
                       {
                           fxs.Add("PoDun");
                       }
                       if (!fxs.Contains("HuiDun"))
                       {
                           fxs.Add("HuiDun");
                       }
                   }
                }
            }
        }


        foreach (var eff in effs)
        {
            if (string.IsNullOrEmpty(eff))
            {
                continue;
            }
            // Borrowed and handed straight back to the pool; the object itself is not used here.
            GameObject fx = PoolManager.Instance.BorrowResource(ResourceType.Fx + "/" + eff, true, 0);
            PoolManager.Instance.ReturnResource(ResourceType.Fx + "/" + eff,fx,true);
        }

        List<int>  equipWuGongs = new List<int>();
        // The equipped skill list comes from the login data when logged in, otherwise from the
        // test list in the config. If neither is present, the list stays empty.
        if(ProxyUser.Instance.RecLogin != null)//网络环境
        {
            equipWuGongs = ProxyUser.Instance.RecLogin.UserInfo.EquipedWuGong;
        }
        else if( ConfigManager.Instance.TestEquipWuGong.Count != 0)//测试环境
        {
            equipWuGongs = ConfigManager.Instance.TestEquipWuGong;
        }

        for (int i = 0; i < equipWuGongs.Count; i++)
        {
            WuGongData wugongData = DataManager.WuGongData.GetObject(equipWuGongs[i],true);
            // Entries with no data or no skill id are skipped. A missing effect is logged but
            // still passed back to ReturnResource.
            if (wugongData ==null || wugongData.SkillId == 0)
            {
                continue;
            }
            SkillData skillData   = DataManager.SkillData.GetObject(wugongData.SkillId, true);
            string path = ResourceType.Fx.ToString() + "/WuGong/SkillFx/" + skillData.WuGongEffect;
            GameObject _fx = PoolManager.Instance.BorrowResource(path, true, 0);
            if (_fx == null)
            {
                UnityEngine.Debug.LogError("没有找到对应的武学特效 " + skillData.WuGongEffect);
            }
            PoolManager.Instance.ReturnResource(path,_fx,true);
        }


        // Covers the buff and named effects gathered from spawners and skills. Empty names are
        // skipped as in the hit-effect loop.
        foreach (var fx in fxs)
        {
            if (string.IsNullOrEmpty(fx))
            {
                continue;
            }
            GameObject o = PoolManager.Instance.BorrowResource(ResourceType.Fx + "/" + fx, true, 0);
            PoolManager.Instance.ReturnResource(ResourceType.Fx + "/" + fx,o,true);
        }
        GuidePreLoad();
        SpecialPreload();
    }

    //一些小概率出现的关卡 做特殊预加载
    void SpecialPreload()
    {
        List<string> models = new List<string>();
        
        //医圣
        Dictionary<int, int> level_character = new Dictionary<int, int>()
        {
            {3, 90028 },//医圣
            {38,90028},//小8医圣
            {7, 90030 },//大师兄
            {29,90030},//上海-大师兄
            {37,90030},//区4-大师兄
        };

        if(level_character.ContainsKey(_manager.LevelData.Id))
        {
            // A missing scene character or character record is skipped silently, and duplicate
            // model names are loaded once.
            SceneCharacterData scene = DataManager.SceneCharacterData.GetObject(level_character[_manager.LevelData.Id],true);
            if(scene != null)
            {
                CharacterData character = DataManager.CharacterData.GetObject(scene.CharacterId, true);
                if(character != null)
                {
                    if(!models.Contains(character.ModelName))
                    {
                        models.Add(character.ModelName);
                    }
                }
            }
        }

        _specialPreloads.Clear();
        for(int i = 0;i<models.Count;i++)
        {
            _specialPreloads.Add(GameRunningData.Instance.Load(ResourceType.Model.ToString() + "/" + models[i],0) as GameObject);
        }
    }

    void GuidePreLoad()
    {
        GuideManager.Instance.FightGuidePreLoad();
    }
    //readyTrigger->reallyTrigger
    //其中第一波无Ready->Really
    public virtual void ReadyTriggerWave(bool first = false)
    {
        ChangeScene(first, _curWaveIndex,_curWaveIndex+1); 
    }

    /// <summary>
    /// Returns true only when index is above 0 and its map id differs from the old wave's map id.
    /// In that case the change waits for the run to the edge when changeSceneByProgress is true, or
    /// starts the fade at once when it is false. Index 0 or below takes the first-wave path with a
    /// street rebuild under a mask. Any other index on the same map goes straight to
    /// ChangeSceneCallback with no street rebuild or repositioning.
    /// </summary>
    public bool ChangeScene(bool first = false, int oldIndex = 0, int index = 0, bool changeSceneByProgress = true)
    {
        // Stored before branching because the deferred paths (run logic, mask callback,
        // TriggerWave) read the target from these fields.
        _changeingIndex    = index;
        _changeingOldIndex = oldIndex;
        if (index > 0 && _mapIds[index] != _mapIds[oldIndex])
        {
            if (changeSceneByProgress)
            {
                _reallyChangeSceneByRun = true;
                _reallyChangeSceneByRunTimming = 0f;
                _nextGoIconTimingWhenChangeScene = 3f;
            }
            else
            {
                ReallyChangeScene();
            }
            return true;
        }
        else if (index <= 0)
        {
            // For the first wave, the mask is opened and ChangeSceneCallback runs right away, so
            // the street is rebuilt while the mask covers it.
            HudMask mask = HudManager.Instance.OpenHud(HudType.HudMask, false, null, true) as HudMask;
            int[] roundPlot = Util.GetIntArrayFromString(_manager.LevelData.RoundPlot, '|');
            if(roundPlot != null && _changeingIndex >= 0 && _changeingIndex <= roundPlot.Length - 1 && roundPlot[index] != 0 && PlotManager.Instance.GetPlotType(roundPlot[index]) == PlotType.PlotStory)
            {
                _changeSceneTime = 0f;
            }
            else
            {
                _changeSceneTime = 0.5f;
            }
            ChangeSceneCallback(true,false,index);
            mask.ShowMask(100, 0f, 0f, _changeSceneTime, null, delegate () { }, 0f);
        }
        else
        {
            //第一波无ReadyTrigger第二波才会进来
            _changeSceneTime = 0.5f;
            ChangeSceneCallback(false,false,index);
        }
        return false;
    }

    /// <summary>
    /// Ticks only while a run-to-change is pending. It fires once the role passes one unit short of
    /// the old wave's right edge; with range (20,40) that happens at x &gt;= 39.
    /// </summary>
    private void ReallyChangeSceneByRunLogic()
    {
        if (_reallyChangeSceneByRun)
        {
            _reallyChangeSceneByRunTimming += UnityEngine.Time.deltaTime;
            _nextGoIconTimingWhenChangeScene += UnityEngine.Time.deltaTime;

            if (CharacterManager.Instance.Role.GetPlanePosition2D().x >= _moveRanges[_changeingOldIndex].y-1f)
            {
                _reallyChangeSceneByRun = false;
                // A jump index on the wave's first spawner retargets the change; the call below then
                // changes scene once.
                if (_levelCharSpawners[_curWaveIndex].Count != 0)
                {
                    if(_levelCharSpawners[_curWaveIndex][0].Data.JumpNextIndex != -1)
                    {
                        ChangeScene(false, _curWaveIndex, _levelCharSpawners[_curWaveIndex][0].Data.JumpNextIndex, true);
                    }
                }
                ReallyChangeScene();
            }     
            
            if (_nextGoIconTimingWhenChangeScene >= 3f)
            {
                _nextGoIconTimingWhenChangeScene = 0f;
                HudSingle hud = HudManager.Instance.GetHud(HudType.HudSingle) as HudSingle;
                hud.BattleGo.ShowGo();
            }
        }
    }



    /// <summary>
    /// Clears the run flag, then fades the mask. ChangeSceneCallback runs from the mask callback,
    /// with both reallyChange and changePos set, so the street swap happens while the screen is
    /// covered.
    /// </summary>
    private void ReallyChangeScene()
    {
        _reallyChangeSceneByRun = false;
        HudManager.Instance.OpenHud(HudType.HudMask, false, null, true);
        HudMask mask = HudManager.Instance.GetHud(HudType.HudMask) as HudMask;
        // Mask timings passed to ShowMask: fade in over _changeSceneTime, hold 0.2, then 0.5.
        float stayAlphaMaxTime = 0.2f;
        float changeUtilTime = 0.5f;
        int[] roundPlot = Util.GetIntArrayFromString(_manager.LevelData.RoundPlot, '|');
        // A target wave that opens with a story plot gets no fade-in (0); any other wave gets 0.5.
        if(roundPlot != null && _changeingIndex >= 0 && _changeingIndex <= roundPlot.Length - 1 && roundPlot[_changeingIndex] != 0 && PlotManager.Instance.GetPlotType(roundPlot[_changeingIndex]) == PlotType.PlotStory)
        {
            _changeSceneTime = 0f;
        }
        else
        {
            _changeSceneTime = 0.5f;
        }
        mask.ShowMask(100, _changeSceneTime, stayAlphaMaxTime, changeUtilTime, delegate() { ChangeSceneCallback(true,true,_changeingIndex); }, null, 0f);
    }

    /// <summary>
    /// 切换场景的回调
    /// </summary>
    /// <param name="reallyChange">是否是真正的切换场景</param>
    /// <param name="changePos">是否是切场景</param>
    /// <param name="index"></param>
    public void ChangeSceneCallback(bool reallyChange = false, bool changePos = false, int index = 0)
    {
        if (reallyChange)
        {
            // Rebuilds the street for the target map and clears enemies and drops. At this point
            // _curWaveIndex still names the old wave, so the spawners ended below belong to the
            // wave being left.
            StreetControl.Instance.CreateStreet(true, _mapIds[index], false);
            CharacterManager.Instance.DestroyEnemy();
            DropItemManager.Instance.DestroyItems();
            if (_levelCharSpawners.ContainsKey(_curWaveIndex))
            {
                for (int i = 0; i < _levelCharSpawners[_curWaveIndex].Count; i++)
                {
                    _levelCharSpawners[_curWaveIndex][i].IsSpawn = false;
                    _levelCharSpawners[_curWaveIndex][i].End(true);
                }

            }
        }
        // Delay before TriggerWave. Example: a normal change with repositioning waits 0.5 + 0.5 =
        // 1s, and a story-plot wave waits 0.5. The first wave, without repositioning, waits 0.5,
        // or 0 if it opens with a story plot.
        float delayTime = _changeSceneTime;
        if (changePos)
        {
            delayTime = _changeSceneTime + 0.5f;
            // Every fight character of the user stops its skill and movement. Dying characters are
            // made to disappear; the rest are placed one unit inside the new left edge, with the
            // role at y 0 and others at a random y between -0.5 and 0.5.
            if (_manager.FightMode.FightChars != null)
            {
                for (int i = 0; i < _manager.FightMode.FightChars.Count; i++)
                {
                    CharacterBase character = CharacterManager.Instance.GetCharacter(ProxyUser.Instance.UserId, _manager.FightMode.FightChars[i]);
                    if (character != null)
                    {
                        character.SkillCtrl.EndSkill(false);
                        character.MoveCtrl.ChangeMoveState(MoveState.EndMove, false);
                        if(character.OneCharacterData.CharacterState == CharacterState.Dying)
                        {
                            character.TriggerDisappear();
                        }
                        else if(character.OneCharacterData.SceneCharacterData.CharacterType == CharacterType.Role)
                        {
                            character.transform.position = new Vector3(_moveRanges[index].x + 1f, 0f);
                        }
                        else
                        {
                            character.transform.position = new Vector3(_moveRanges[index].x + 1f, UnityEngine.Random.Range(-0.5f, 0.5f));
                        }
                    }
                }
            }
            // The camera snaps to its target and the new bounds are applied only after the
            // characters are moved, so they start inside the new range.
            CameraManager.Instance.CameraFollower.ToTargetPosition();
            SetMoveRange(index, _mapIds[index]);
        }

        Broadcast.BroadcastMsg.Instance.Broadcast<int>(MSG_HUD.LEVEL_WAVE_TRIGGER.ToString(),index);
        // Removes any timer still pending, so two close changes lead to a single TriggerWave.
        if (readyTriggerWaveCallbackIndex != 0)
        {
            GameRunningData.Instance.RemoveTimer(readyTriggerWaveCallbackIndex);
        }
        readyTriggerWaveCallbackIndex = GameRunningData.Instance.Timer(delayTime, TriggerWave);
    }
    /// <summary>
    /// Commits the change: the target becomes the current wave and its bounds are applied. If
    /// TriggerPlot returns null or the wave has no plot id, the callback runs directly, so
    /// WaveAppearPlotEndCallback runs exactly once either way.
    /// </summary>
    public virtual void TriggerWave()
    {
        _curWaveIndex = _changeingIndex;
        SetMoveRange(_curWaveIndex, _mapIds[_curWaveIndex]);
        int[] roundPlot = Util.GetIntArrayFromString(_manager.LevelData.RoundPlot, '|');

        //兼容没填对剧情的id
        if (roundPlot.Length -1 >= _curWaveIndex && roundPlot[_curWaveIndex] != 0)
        {
            if (PlotManager.Instance.TriggerPlot(roundPlot[_curWaveIndex], WaveAppearPlotEndCallback, string.Empty) == null)
            {
                WaveAppearPlotEndCallback();
            }
        }
        else
        {
            WaveAppearPlotEndCallback();
        }

    }
    /// <summary>
    /// Marks every spawner of the current wave as Using, which is what lets Update tick them.
    /// Returns early when the level has no spawners at all.
    /// </summary>
    public virtual void WaveAppearPlotEndCallback()
    {
        if (_levelCharSpawners == null ||_levelCharSpawners.Count == 0)
        {
            return;
        }
        for (int i = 0; i < _levelCharSpawners[_curWaveIndex].Count; i++)
        {
            _levelCharSpawners[_curWaveIndex][i].Using = true;
        }
        FightGuide.Instance.Trigger();
    }
    /// <summary>
    /// Spawners are ticked across every wave, but only the ones marked Using. Timers and checks
    /// follow in a fixed order each frame.
    /// </summary>
    public virtual void Update()
    {
        if (_curWaveIndex != -1)
        {
            foreach (var spawnersOneWave in _levelCharSpawners)
            {
                for (int i = 0; i < spawnersOneWave.Value.Count; i++)
                {
                    if (spawnersOneWave.Value[i].Using)
                    {
                        spawnersOneWave.Value[i].Update();
                    }
                }
            }
        }
        ReallyChangeSceneByRunLogic();
        if(_enableTimingGo)
        {
            _timing += UnityEngine.Time.deltaTime;
        }
        LianJiLogic();
        // Time limit applies only while the fight is Running. Example: LimitTime 180 with _timing
        // 180.2 opens the time-out HUD and starts the ready-over sequence, which guards itself
        // against repeats.
        if(_manager.FightMode.FightRunningType == FightRunningType.Running)
        {
            if (_manager.LevelData.LimitTime - _timing <= 0f)
            {
                HudManager.Instance.OpenHud(HudType.HudKofTimeOut, false, null, true);
                TriggerLevelReadyOver();
            }
        }
        KuangJieJian();
        LevelReadyOverLogic();
    }

    private bool _levelReadyOver = false;
    private float _levelReadyOverTiming = 0f;
    private bool _resetLevelReadyOverTimeScale = false;


    public void InitLevelReadyOver()
    {
        _levelReadyOver = false;
        _levelReadyOverTiming = 0f;
        _resetLevelReadyOverTimeScale = false;
    }

    /// <summary>
    /// Starts the slow-motion lead-in to the revive panel. Repeated calls are ignored until that
    /// sequence finishes.
    /// </summary>
    public void TriggerLevelReadyOver()
    {
        if (_levelReadyOver)
        {
            return;
        }
        _levelReadyOver = true;
        _levelReadyOverTiming = 0f;
        _resetLevelReadyOverTimeScale = false;
        UnityEngine.Time.timeScale = 0.3f;
    }

    /// <summary>
    /// Uses the scaled deltaTime, so at timeScale 0.3 the first 0.5 takes about 1.67 real seconds.
    /// Normal speed returns at 0.5. At 0.8 the fight is paused, the time-out HUD closes and the
    /// revive panel opens.
    /// </summary>
    public void LevelReadyOverLogic()
    {
        if (_levelReadyOver)
        {
            _levelReadyOverTiming += UnityEngine.Time.deltaTime;

            if (!_resetLevelReadyOverTimeScale && _levelReadyOverTiming >= 0.5f)
            {
                UnityEngine.Time.timeScale = 1f;
                _resetLevelReadyOverTimeScale = true;
            }
            if (_levelReadyOverTiming >= 0.8f)
            {
                _levelReadyOver = false;
                UnityEngine.Time.timeScale = 1f;
                _manager.FightMode.SetFightRunningType(FightRunningType.CharPause, false);
                HudManager.Instance.CloseHud(HudType.HudKofTimeOut, false, null);
                //小恢复
                HudBuyTips hudBuyTips = HudManager.Instance.OpenHud(HudType.HudBuyTips, true, null, true) as HudBuyTips;
                // Declining the panel loses the level. The first success callback revives the
                // current fight mode, and the second opens the same panel again.
                hudBuyTips.SetData(VipRefreshType.RealiveRefresh, string.Empty, delegate()
                {
                    GameOver(false);
                }, BuyRealiveCallbackSuccess, BuyRmbByRealiveCallbackSuccess);
               
            }
        }
    }

    #region 复活系统
    
    //小恢复回调
    void BuyRealiveCallbackSuccess()
    {
        if (FightManager.Instance.CurFightMode != null)
        {
            FightManager.Instance.CurFightMode.Realive();
        }
    }

    //购买小恢复回调
    void BuyRmbByRealiveCallbackSuccess()
    {
        //大恢复
        HudBuyTips hudBuyTips = HudManager.Instance.OpenHud(HudType.HudBuyTips, true, null, true) as HudBuyTips;
        hudBuyTips.SetData(VipRefreshType.RealiveRefresh, string.Empty, delegate ()
        {
            GameOver(false);
        }, BuyRealiveCallbackSuccess, BuyRmbByRealiveCallbackSuccess);

    }
    public void PopRelivePanel()
    {
        
    }
    #endregion
   
    /// <summary>
    /// Horizontal bounds come from _moveRanges[index]. Vertical bounds are the street's map range
    /// shifted by the two StreetOffsetY values from the level data.
    /// </summary>
    public virtual void SetMoveRange(int index,int streetId)
    {
        Vector2 streetYRange = Common.GetMapRangeY(streetId) + new Vector2(_manager.LevelData.StreetOffsetY2, _manager.LevelData.StreetOffsetY1);//差line.Y距离
        SceneManager.Instance.SetMoveRange(_moveRanges[index], streetYRange);
    }
    /// <summary>
    /// A wave counts as cleared when every spawner reports IsAllOver(true); a wave with an empty
    /// spawner list counts as cleared at once. The closing plot, if any, runs before the wave
    /// advances.
    /// </summary>
    public virtual void HandleSpwanerAllDie()
    {
        bool isDied = true;
        for (int i = 0; i < _levelCharSpawners[_curWaveIndex].Count; i++)
        {
            if (!_levelCharSpawners[_curWaveIndex][i].IsAllOver(true))
            {
                isDied = false;
                break;
            }
        }
        if (isDied)
        {
            int[] roundDiePlot = Util.GetIntArrayFromString(_manager.LevelData.RoundDiePlot, '|');
            if (roundDiePlot.Length -1 >= _curWaveIndex && roundDiePlot[_curWaveIndex] != 0)
            {
                if (PlotManager.Instance.TriggerPlot(roundDiePlot[_curWaveIndex], WaveDisAppearPlotEndCallback, string.Empty) == null)
                {
                    WaveDisAppearPlotEndCallback();
                }
            }
            else
            {
                WaveDisAppearPlotEndCallback();
            }

        }

    }
    /// <summary>
    /// Readies the next wave unless this is the final wave. Advancing is skipped when no spawner in
    /// the wave sets JoinWaveControl and at least one has a TransDoorIndex. Example: spawners with
    /// JoinWaveControl false/false and TransDoorIndex -1/2 do not advance here.
    /// </summary>
    public void WaveDisAppearPlotEndCallback()
    {
        if (_curWaveIndex != _finishWaveIndex)
        {
            bool allDoorWithJoinWaveControl = true;
            bool hasTransDoor = false;
            for (int i = 0; i < _levelCharSpawners[_curWaveIndex].Count; i++)
            {
                if(_levelCharSpawners[_curWaveIndex][i].Data.JoinWaveControl)
                {
                    allDoorWithJoinWaveControl = false;
                }
                if(_levelCharSpawners[_curWaveIndex][i].Data.TransDoorIndex != -1)
                {
                    hasTransDoor = true;
                }
            }
            //除最后一波, 会执行此逻辑
            if (!(allDoorWithJoinWaveControl && hasTransDoor))
            {
                ReadyTriggerWave();
            }
        }
        else
        {
            OnAllWaveGG();
        }
    }


    public virtual void OnWaveAllDie()
    {
        HandleSpwanerAllDie();
    }

    public virtual void OnAllWaveGG()
    {
        
    }

    /// <summary>
    /// Removes the pending TriggerWave timer so no wave starts after the mode has ended.
    /// </summary>
    public virtual void End()
    {
        if (readyTriggerWaveCallbackIndex != 0)
        {
            UnityEngine.Debug.LogError("GameRunningData.Instance.RemoveTimer");
            GameRunningData.Instance.RemoveTimer(readyTriggerWaveCallbackIndex);
        }
    }

    /// <summary>
    /// The user's own role dying first tries to switch control to another member. Only when that
    /// fails does the time-out style ready-over start. The spawner is told in every case, and the
    /// finishing blow is checked last.
    /// </summary>
    public virtual void CharacterDie(CharacterBase attackCharacter, CharacterBase dieCharacter)
    {
        if (dieCharacter.OneCharacterData.UserId == ProxyUser.Instance.UserId)
        {
            if (dieCharacter.Equals(CharacterManager.Instance.Role))
            {
                if (_manager.FightMode.ChangeControlMember())
                {

                }
                else
                {
                    TriggerLevelReadyOver();
                }
            }
        }
        if (dieCharacter.LevelSpawner != null)
        {
            dieCharacter.LevelSpawner.CharacterDie(dieCharacter);
        }

        CalLasetAttack(dieCharacter);
    }

    /// <summary>
    /// Once LastAttack has been set, any disappearance that passes the spawner check ends the level
    /// as a win.
    /// </summary>
    public virtual void CharacterDisappear(CharacterBase disappearCharacter)
    {
        if (_levelCharSpawners == null ||_levelCharSpawners.Count == 0)
        {
            return;
        }
        if (disappearCharacter.LevelSpawner != null)
        {
            disappearCharacter.LevelSpawner.CharacterDisappear(disappearCharacter);
        }
        if (LastAttack)
        {
            GameOver(true);
        }
    }

    private int _lianjiHit;
    private float _lianjiTiming;
    private bool _isLianJiing;

    public void InitLianJi()
    {
        _lianjiHit = 0;
        _lianjiTiming = 0f;
    }

    /// <summary>
    /// A combo lapses after 2 seconds of scaled time with no hit by the role, and the hit count
    /// goes back to 0.
    /// </summary>
    public void LianJiLogic()
    {
        if (_isLianJiing)
        {
            _lianjiTiming += UnityEngine.Time.deltaTime;
            if (_lianjiTiming >= 2)
            {
                _isLianJiing = false;
                _lianjiHit = 0;
            }
        }
    }

    /// <summary>
    /// Only hits by the role count. The victim's spawner HitDrop is dropped, and the broadcast
    /// carries the new combo count, starting at 1 on the first hit.
    /// </summary>
    public virtual void CharacterDamage(CharacterBase attackCharacter, CharacterBase dieCharacter)
    {
        if (attackCharacter == CharacterManager.Instance.Role)
        {
            if (dieCharacter != null && dieCharacter.LevelSpawner != null)
            {
                Common.CharacterFightDrop(dieCharacter, dieCharacter.LevelSpawner.Data.HitDrop);
            }
            if (attackCharacter != null)
            {
                Broadcast.BroadcastMsg.Instance.Broadcast<int>(MSG_HUD.CHARACTER_HIT_BY_ROLE.ToString(), ++_lianjiHit);
                _lianjiTiming = 0f;
                _isLianJiing = true;
            }
        }
    }
    /// <summary>
    /// Restarts the level clock that the time limit and the 30-second star are measured against.
    /// </summary>
    public virtual void ReallyGameStart()
    {
        _timing = 0f;
    }


    private bool _win;
    private bool _gameOver;
    public bool Win
    {
        get { return _win; }
    }
    private List<LevelStarConditionType> _passLevelStarTypes;
    private bool _firstPassLevel;

    /// <summary>
    /// Runs once: later calls, or calls after the fight mode is already Over, return at once. A win
    /// plays PassLevelPlot and then rewards, and a loss opens the result HUD directly.
    /// </summary>
    public virtual void GameOver(bool win = true)
    {
        if (_gameOver)
        {
            return;
        }
        if (_manager.FightMode != null && _manager.FightMode.FightRunningType == FightRunningType.Over)
        {
            return;
        }
        _win = win;

        if (win)
        {
            UnityEngine.Debug.LogError("玩家赢了");
            // When no pass plot plays, TriggerPlot returns null and the rewards step runs at once.
            if (PlotManager.Instance.TriggerPlot(_manager.LevelData.PassLevelPlot, PassLevelPlotCallback, string.Empty) == null)
            {
                PassLevelPlotCallback();
            }



            if(_manager.LevelData.LevelSystemType == LevelSystemType.ResourcesLevel)
            {
                new ReqPassResource()
                {
                    type = (ResourceLevelType)_manager.LevelData.Id,
                }.HttpRequest();
            }

            if(_manager.LevelData.LevelSystemType == LevelSystemType.EliteLevel)
            {
                TaskManager.Instance.UserStatisticsFight(SystemType.EliteSystem, 1);
            }
            
        }
        else
        {
            UnityEngine.Debug.LogError("玩家输了");
            OpenHudLevelResut();
        }
        _manager.FightMode.GameOver();
        _gameOver = true;

    }

    public bool FirstPassLevel
    {
        get { return _firstPassLevel; }
    }

    /// <summary>
    /// Stars: PassLevel always, TimeRemind30Second when at least 30s of the limit remain,
    /// NotUseMedical when no medical item was used. Example: LimitTime 180 with _timing 140 leaves
    /// 40s, so that star is earned. A level with no stage record counts as a first pass.
    /// </summary>
    private void PassLevelPlotCallback()
    {
        _passLevelStarTypes = new List<LevelStarConditionType>();
        _passLevelStarTypes.Add(LevelStarConditionType.PassLevel);
        float temp = 0f;
        temp = _manager.LevelData.LimitTime - _timing;
        if (temp >= 30f)
        {
            _passLevelStarTypes.Add(LevelStarConditionType.TimeRemind30Second);
        }
        if (!_manager.FightMode.UseMedical)
        {
            _passLevelStarTypes.Add(LevelStarConditionType.NotUseMedical);
        }
        int temp_StarCount = 0;
        if (ProxyUser.Instance.RecLogin  != null && ProxyUser.Instance.RecLogin.UserInfo.Stage.ContainsKey(_manager.LevelData.Id))
        {
            int oldStarCount = ProxyUser.Instance.RecLogin.UserInfo.Stage[_manager.LevelData.Id].StarConditionType.Count;
            if (oldStarCount < _passLevelStarTypes.Count)
            {
                temp_StarCount = _passLevelStarTypes.Count;//新关卡，新满足的条件数
            }
            else
            {
                temp_StarCount = oldStarCount;//老关卡,老满足的条件
            }
            _firstPassLevel = false;
        }
        else
        {
            temp_StarCount = _passLevelStarTypes.Count;//新关卡，新满足的条件数
            _firstPassLevel = true;
            
        }

        
        List<LevelRewardItemData> rewardItems = null;
        if(_manager.FightMode!=null)
        {
            rewardItems = Common.GetLevelPassReward(_manager.LevelData.Id, _firstPassLevel, false, _manager.FightMode.DropItems);
        }else
        {
            rewardItems = Common.GetLevelPassReward(_manager.LevelData.Id, _firstPassLevel, false, null);
        }
        ProxyUser.Instance.LevelRewardItemDatas = rewardItems;

        // Reports the pass with the stars and rewards. OpenHudLevelResut is passed as the
        // completion callback, so the result HUD opens after the request.
        ProxyUser.Instance.ReqPassLevel(_manager.LevelData.Id, _passLevelStarTypes, Common.LevelRewardItemDatasToDict(rewardItems), OpenHudLevelResut, 1, 0, false);
    }
    /// <summary>
    /// Character test levels skip the result HUD and reload the level scene after 0.2s. Other
    /// levels open the result panel, and a loss on an adventure or elite level also sets
    /// LastGameFailed and logs a failure event.
    /// </summary>
    public void OpenHudLevelResut()
    {
        if (_manager.FightMode != null)
        {
            _manager.FightMode.NoNeedPosAndScaleLimit = true;
        }
        
        Broadcast.BroadcastMsg.Instance.Broadcast(MSG_HUD.OPEN_HUD_LEVEL_RESULT.ToString());
        if (_manager.LevelData.LevelSystemType == LevelSystemType.CharacterTestLevel)
        {
            GameRunningData.Instance.Invoke("LoadLevelScene", 0.2f);
            return;
        }

        HudLevelResult hudLevelResult = HudManager.Instance.OpenHud(HudType.HudLevelResult, false, null, true) as HudLevelResult;
        if (hudLevelResult != null)
        {
            hudLevelResult.OpenPanel(_win, _manager.LevelData.Id, _passLevelStarTypes, _firstPassLevel);
            if (!_win)
            {
                if (_manager.LevelData.LevelSystemType == LevelSystemType.AdventureLevel || _manager.LevelData.LevelSystemType == LevelSystemType.EliteLevel)
                {
                    GameRunningData.Instance.LastGameFailed = true;
                }
                CollectInfoManager.TalkingDataEvent(TalkingDataEvent.Level_Failed, _manager.LevelData.Id.ToString(), ((LevelSystemChineseType)_manager.LevelData.LevelSystemType).ToString(), string.Empty);
            }
        }
    }
    public virtual void GameOverDelay()
    {
    }

    public bool IsLastWave()
    {
        if (_curWaveIndex == _finishWaveIndex)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Returns the highest-keyed wave, in the ascending order the dictionary was filled, that has
    /// no spawner with a TransDoorIndex, or -1 when there is none. Waves without spawners are not
    /// keys, so they can never be the final wave.
    /// </summary>
    public int GetLastWaveIndex()
    {
        int lastDieIndex = -1;
        foreach(var waveIndex in _levelCharSpawners)
        {
            bool isTransDoorWave = false;
            foreach (var charSpawner in waveIndex.Value)
            {
                if (charSpawner.Data.TransDoorIndex != -1)
                {
                    isTransDoorWave = true;
                    break;
                }
            }
            if(!isTransDoorWave)
            {
                lastDieIndex = waveIndex.Key;
            }
        }
        return lastDieIndex;
    }

    protected bool _lastAttack;
    private bool _handleLastAttack;
    private int _lastAttackTimerIndex;
    /// <summary>
    /// Only the false-to-true change moves the fight to ReadyOver and arms _handleLastAttack.
    /// Setting false never does either.
    /// </summary>
    public bool LastAttack
    {
        get { return _lastAttack; }
        set
        {
            if (!_lastAttack && value)
            {
                if (_manager.FightMode != null)
                {
                    _manager.FightMode.SetFightRunningType(FightRunningType.ReadyOver, false);
                }
                _handleLastAttack = true;
            }
            _lastAttack = value;
        }
    }

    private void InitLastAttack()
    {
        LastAttack = false;
        _handleLastAttack = false;
        GameRunningData.Instance.RemoveTimer(_lastAttackTimerIndex);
    }

    
    /// <summary>
    /// Runs on every character death. While armed, it makes every living, non-obstacle enemy of the
    /// role commit suicide, then plays the finishing effect, which disarms it.
    /// </summary>
    public virtual void CalLasetAttack(CharacterBase dieCharacter)
    {
        if (_handleLastAttack)
        {
            foreach (var allCharacters in CharacterManager.Instance.AllCharacters)
            {
                if (allCharacters.Value != null)
                {
                    for (int i = 0; i < allCharacters.Value.Count; i++)
                    {
                        if (!allCharacters.Value[i].CharacterData.IsObstacle 
                            && allCharacters.Value[i].OneCharacterData.CharacterState != CharacterState.Dying 
                            && Common.IncludeCharacterType(EffectTargetType.Enemy, CharacterManager.Instance.Role.OneCharacterData.SceneCharacterData.CharacterType, allCharacters.Value[i].OneCharacterData.SceneCharacterData.CharacterType))
                        {
                            allCharacters.Value[i].CommitSuicide(true);
                        }
                    }
                }
            }
            TriggerLastAttack();
        }
    }

    /// <summary>
    /// Slows time to 0.28 and schedules a reset to normal speed 1s later; the camera feature also
    /// ends with ResetLastAttack. Clearing _handleLastAttack here keeps the suicides above from
    /// triggering it again.
    /// </summary>
    public virtual void TriggerLastAttack()
    {
        UnityEngine.Time.timeScale = 0.28f;
        GameRunningData.Instance.RemoveTimer(_lastAttackTimerIndex);
        _lastAttackTimerIndex = GameRunningData.Instance.Timer(1f, ResetLastAttack);

        GameObject lastFx = PoolManager.Instance.BorrowResource(ResourceType.Fx + "/EF_LastHit", true, 0);
        if (lastFx != null)
        {
            FxBase fx = lastFx.GetComponent<FxBase>();
            fx.transform.position = Vector3.zero;
            fx.transform.localScale = Vector3.one;
            fx.Init(ResourceType.Fx.ToString()+"/EF_LastHit", 0);
            fx.gameObject.SetActive(true);
        }

        CameraManager.Instance.TriggerCameraFeature(2f, 0.3f,
            0.3f, 0.3f, null, LastAttackCallback1,
            ResetLastAttack);
        _handleLastAttack = false;
        CameraManager.Instance.SetCameraFilter(CameraFilterType.Invert, true, -1f);
        CameraManager.Instance.CameraShakeZoom.End();
        CameraManager.Instance.CameraShakeZoom2.End();
    }

    void LastAttackCallback1()
    {
        CameraManager.Instance.SetCameraFilter(CameraFilterType.Invert, false, -1f);

    }




    public void ResetLastAttack()
    {
        UnityEngine.Time.timeScale = 1f;
    }


    /// <summary>
    /// Holding LeftControl and pressing F1 to F9 changes directly to waves 1 to 9, starting the
    /// mask fade at once instead of waiting for the run to the edge.
    /// </summary>
    public void KuangJieJian()
    {
        if (UnityEngine.Input.GetKey(UnityEngine.KeyCode.LeftControl) && UnityEngine.Input.GetKeyDown(UnityEngine.KeyCode.F1))
        {
            ChangeScene(false, _curWaveIndex, 1,false);
        }
        else if (UnityEngine.Input.GetKey(UnityEngine.KeyCode.LeftControl) && UnityEngine.Input.GetKeyDown(UnityEngine.KeyCode.F2))
        {
            ChangeScene(false, _curWaveIndex, 2, false);
        }
        else if (UnityEngine.Input.GetKey(UnityEngine.KeyCode.LeftControl) && UnityEngine.Input.GetKeyDown(UnityEngine.KeyCode.F3))
        {
            ChangeScene(false, _curWaveIndex, 3, false);
        }
        else if (UnityEngine.Input.GetKey(UnityEngine.KeyCode.LeftControl) && UnityEngine.Input.GetKeyDown(UnityEngine.KeyCode.F4))
        {
            ChangeScene(false, _curWaveIndex, 4, false);
        }
        else if (UnityEngine.Input.GetKey(UnityEngine.KeyCode.LeftControl) && UnityEngine.Input.GetKeyDown(UnityEngine.KeyCode.F5))
        {
            ChangeScene(false, _curWaveIndex, 5, false);
        }
        else if (UnityEngine.Input.GetKey(UnityEngine.KeyCode.LeftControl) && UnityEngine.Input.GetKeyDown(UnityEngine.KeyCode.F6))
        {
            ChangeScene(false, _curWaveIndex, 6, false);
        }
        else if (UnityEngine.Input.GetKey(UnityEngine.KeyCode.LeftControl) && UnityEngine.Input.GetKeyDown(UnityEngine.KeyCode.F7))
        {
            ChangeScene(false, _curWaveIndex, 7, false);
        }
        else if (UnityEngine.Input.GetKey(UnityEngine.KeyCode.LeftControl) && UnityEngine.Input.GetKeyDown(UnityEngine.KeyCode.F8))
        {
            ChangeScene(false, _curWaveIndex, 8, false);
        }
        else if (UnityEngine.Input.GetKey(UnityEngine.KeyCode.LeftControl) && UnityEngine.Input.GetKeyDown(UnityEngine.KeyCode.F9))
        {
            ChangeScene(false, _curWaveIndex, 9, false);
        }
    }
    /// <summary>
    /// Reviving costs 60s of level clock, clamped at 0. Example: _timing 100 becomes 40, and 45
    /// becomes 0.
    /// </summary>
    public void OnUserCharacterRealive()
    {
        _timing -= 60f;
        if (_timing < 0)
        {
            _timing = 0f;
        }
    }
}
