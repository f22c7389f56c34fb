/*
 * Runs one configured spawner of level characters, from trigger through spawning to reporting its
 * wave finished. Init loads the spawner row by id and resets per-cycle state; Update does nothing
 * until Using is set true and a main role exists. Update then computes a spawn center once and
 * calls Trigger when the role comes close enough. Trigger builds the positions and delay list, and
 * SpawnLogic releases one Spawn per delay. CharacterDie and CharacterDisappear test IsAllOver and
 * then either re-run Init for a repeat or call NotifyAllDie, which broadcasts, calls End and
 * informs the level mode.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using Broadcast;

public class LevelCharSpawner 
{
    /// <summary>
    /// Level mode that receives OnWaveAllDie; its Defence type makes Update trigger without any
    /// distance check.
    /// </summary>
    private LevelModeBase _levelMode;

    /// <summary>
    /// Row fetched in Init from the spawner id; almost every method reads it, so Init must run
    /// before anything else.
    /// </summary>
    private CharacterSpawnerData _data;   

    /// <summary>
    /// Set once the spawner has triggered; IsAllOver needs it true, so an untriggered spawner with
    /// no alive characters does not count as finished.
    /// </summary>
    private bool _spawn = false;

    private Vector2 _spawnCenter;

    /// <summary>
    /// Spawn adds to the alive list and CharacterDie removes from it; End swaps in a new empty
    /// list, while _characters keeps every spawned character until the next Init.
    /// </summary>
    private List<CharacterBase> _alivecharacters;
    private List<CharacterBase> _characters;

    /// <summary>
    /// Cleared by Init and End so that the spawn center is recomputed on the next Update after
    /// either.
    /// </summary>
    private bool _initUpdate;

    private bool _using;

    /// <summary>
    /// Keeps the appear-finish listener from being registered twice; Init adds it and End releases
    /// it.
    /// </summary>
    private bool _addListener;

    private bool _init;

    /// <summary>
    /// Spawn positions indexed by spawn index, rebuilt on every Trigger.
    /// </summary>
    private List<Vector2> _spawnPoss = new List<Vector2>();

    /// <summary>
    /// Seconds to wait before each spawn, counted from the previous spawn; its count decides how
    /// many spawns one trigger makes.
    /// </summary>
    private List<float> _appearDelays = new List<float>();

    private int _spawnerId;

    /// <summary>
    /// Counts repeats; Init leaves it alone, and it goes into each spawned character's UserId.
    /// </summary>
    private int _repeatTimes;

    /// <summary>
    /// Stops a spawner outside wave control from reporting its wave done more than once per Init.
    /// </summary>
    private bool _reportedAllDie;

    private bool _firstSpawner;

    /// <summary>
    /// One dictionary reused by every Spawn call; it is cleared first, so each character gets only
    /// this spawner's passive skills.
    /// </summary>
    private Dictionary<PassiveSkillType, string> _tempPassiveSkillParams = new Dictionary<PassiveSkillType, string>();

    private bool _startSpawn;

    private float _spawnTiming;

    private int _curSpawnIndex;

    /// <summary>
    /// 生成器对应出战关卡模式
    /// </summary>
    public LevelModeBase LevelMode { get { return _levelMode; } }

    /// <summary>
    /// 配表数据
    /// </summary>
    public CharacterSpawnerData Data { get { return _data; } }

    /// <summary>
    /// 是否已经触发生成
    /// </summary>
    public bool IsSpawn { get { return _spawn; } set { _spawn = value; } }

    /// <summary>
    /// 存活的角色
    /// </summary>
    public List<CharacterBase> Alivecharacters { get { return _alivecharacters; } }

    /// <summary>
    /// 生成的角色
    /// </summary>
    public List<CharacterBase> Characters { get { return _characters; } }

    /// <summary>
    /// 是否已经开始运作
    /// </summary>
    public bool Using { get { return _using; } set { _using = value; } }

    /// <summary>
    /// Resets the per-cycle state and reloads the row, but leaves _using false, so callers set
    /// Using to true afterwards. _repeatTimes and _firstSpawner carry over between cycles.
    /// </summary>
    public void Init(LevelModeBase levelMode, int spawnerId)
    {
        _startSpawn = false;
        _spawn = false;
        _curSpawnIndex = 0;

        _levelMode = levelMode;
        _data = DataManager.CharacterSpawnerData.GetObject(spawnerId);
        _spawnerId = spawnerId;
        _alivecharacters = new List<CharacterBase>();
        _characters = new List<CharacterBase>();

        _initUpdate = false;
        _using = false;

        // During a repeat the listener from the previous cycle is still registered, so this branch
        // is skipped.
        if (_addListener == false)
        {
            BroadcastMsg.Instance.AddListener<CharacterBase>(MSG_HUD.CHARACTER_APPEAR_FINISH.ToString(), OnAddCharacter);

            _addListener = true;
        }

        _reportedAllDie = false;
    }

    /// <summary>
    /// Per-frame driver: it computes the center once, waits for a main role, checks the trigger and
    /// then advances spawning.
    /// </summary>
    public void Update()
    {
        if (_using == false)
        {
            return;
        }

        if (_initUpdate == false)
        {
            // RangeScreenOffset holds "x;y" fractions of the move range; for example, xMin 0,
            // width 20 and x fraction 0.5 give a center x of 10.
            float[] spawnCenterOffset = Util.GetFloatArrayFromString(_data.RangeScreenOffset, ';');
            if (_data.PosYToMainRole == 0 || CharacterManager.Instance.Role == null)
            {
                _spawnCenter = new Vector2(SceneManager.Instance.MoveRange.xMin, SceneManager.Instance.MoveRange.yMin) + new Vector2(SceneManager.Instance.MoveRange.width * spawnCenterOffset[0], SceneManager.Instance.MoveRange.height * spawnCenterOffset[1]);
            }
            else
            {
                // When PosYToMainRole is set and a role exists, the center y follows the role's
                // plane y instead of a fraction of the range.
                _spawnCenter = new Vector2(SceneManager.Instance.MoveRange.xMin, 0) + new Vector2(SceneManager.Instance.MoveRange.width * spawnCenterOffset[0], CharacterManager.Instance.Role.PlanePosY);
            }

            _initUpdate = true;
        }

        if (CharacterManager.Instance.Role == null && Time.frameCount % 10 == 0)
        {
            CharacterManager.Instance.Role = CharacterManager.Instance.Role;
        }
        // Nothing below, spawning included, runs while there is no main role.
        if (CharacterManager.Instance.Role == null)
        {
            return;
        }

        if (_spawn == false)
        {
            // A non-repeating spawner outside wave control reports its wave done before it even
            // triggers; it passes false, so End keeps _using true and spawning can still happen.
            if (_data.JoinWaveControl == false && _reportedAllDie == false) 
            {
                if (_data.RepeatAppear == 0)
                {
                    NotifyAllDie(false);
                    _reportedAllDie = true;
                }
            }

            // Any one of three conditions triggers: Defence mode, the role within
            // SpawnEnemyDistance of the center, or the role's x at or past the center x. With a
            // center x of 10, a role at x 10.5 triggers however far away it is in y.
            if (_levelMode.LevelModeType == LevelModeType.Defence || Vector2.Distance(CharacterManager.Instance.Role.GetPlanePosition2D(), _spawnCenter) <= _data.SpawnEnemyDistance || CharacterManager.Instance.Role.GetPlanePosition2D().x >= _spawnCenter.x)
            {
                Trigger();
                _spawn = true;
                _firstSpawner = false;

                // When the plot ends, OnEndPlotDisplay runs and shows the boss warning for boss
                // spawners.
                PlotManager.Instance.TriggerPlot(_data.AppearPlotId, OnEndPlotDisplay);
            }
        }

        // Runs every frame, including the trigger frame, so a zero first delay spawns at once.
        SpawnLogic();
    }

    public void OnEndPlotDisplay()
    {
        if (_data.IsBoss)
        {
            HudManager.Instance.OpenHud(HudType.HudWarnning, false, null, true);
        }
    }

    /// <summary>
    /// Returns false and does nothing when the spawner is not in use. Otherwise it broadcasts the
    /// wave id, calls End and then calls the level mode. With reallyDie false the spawner stays in
    /// use.
    /// </summary>
    public bool NotifyAllDie(bool reallyDie = true)
    {
        if (_using == false)
        {
            return false;
        }

        BroadcastMsg.Instance.Broadcast(MSG_FIGHT.LEVEL_WAVE_ALL_DIE.ToString(), _data.Id);

        End(reallyDie);

        _levelMode.OnWaveAllDie();

        return true;
    }

    /// <summary>
    /// Without repeats, the spawner is over when it has triggered and has no alive characters, or
    /// at once when it is outside wave control. With repeats, noJoinCanTrue true means over at
    /// once; otherwise it needs a trigger and no alive characters.
    /// </summary>
    public bool IsAllOver(bool noJoinCanTrue = true)
    {
        if (_data.RepeatAppear == 0)
        {
            if ((_alivecharacters != null && _alivecharacters.Count == 0 && _spawn == true) || _data.JoinWaveControl == false)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        else
        {
            if (noJoinCanTrue == true)
            {
                return true;
            }
            else
            {
                if (_alivecharacters != null && _alivecharacters.Count == 0 && _spawn == true)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
        }
    }

    /// <summary>
    /// Builds the character data from the scene character row, places it at the position for this
    /// index and registers the result in both lists.
    /// </summary>
    public void Spawn(int index)
    {
        SceneCharacterData sceneCharacterData = DataManager.SceneCharacterData.GetObject(_data.SceneCharacterId);

        OneCharacterData oneCharacterData = new OneCharacterData(sceneCharacterData.CharacterId, sceneCharacterData.CharacterType, sceneCharacterData.Level);
        oneCharacterData.SceneCharacterData = sceneCharacterData;

        // For example, spawner id 12, repeat 1 and index 3 give 12*1000 + 100 + 3 = 12103.
        oneCharacterData.UserId = _data.Id* 1000 + 100 * _repeatTimes + index;

        oneCharacterData.NickName = sceneCharacterData.Name;
        oneCharacterData.UserLevel = sceneCharacterData.Level;

        // Obstacles sit exactly on their spawn point; other characters get a random vertical
        // offset between -0.05 and 0.05.
        if (DataManager.CharacterData.GetObject(sceneCharacterData.CharacterId).IsObstacle == true)
        {
            oneCharacterData.InitPos = _spawnPoss[index];
        }
        else
        {
            oneCharacterData.InitPos = _spawnPoss[index] + new Vector2(0, UnityEngine.Random.Range(-0.05f, 0.05f));
        }

        oneCharacterData.CharacterState = CharacterState.Fighting;

        // Attack, defence and health factors are packed into x, y and z.
        oneCharacterData.SpawnMeasurementRate = new Vector3((float)_data.AttackFactor, _data.DefenceFactor, _data.HealthFactor);
        oneCharacterData.HealthBarCount = _data.HealthBarCount;

        _tempPassiveSkillParams.Clear();

        // Each of the two passive skill slots is used only when its type is nonzero and its
        // parameter is not empty.
        if (_data.PassiveSkillType != 0 && !string.IsNullOrEmpty(_data.PassiveSkillParam))
        {
            _tempPassiveSkillParams.Add(_data.PassiveSkillType, _data.PassiveSkillParam);
        }
        if (_data.PassiveSkillType2 != 0 && !string.IsNullOrEmpty(_data.PassiveSkillParam2))
        {
            _tempPassiveSkillParams.Add(_data.PassiveSkillType2, _data.PassiveSkillParam2);
        }

        CharacterBase character = CharacterManager.Instance.CreateCharacter(oneCharacterData, _data.IsBoss, 0, 0, 0, this, false, true, 0, _tempPassiveSkillParams, 0, 0, true);

        // An enemy is flipped when the role stands left of it; without a role it stays unflipped.
        if (character != null && character.OneCharacterData.SceneCharacterData.CharacterType == CharacterType.Enemy)
        {
            bool characterFlippedTmp = false;
            if (CharacterManager.Instance.Role != null)
            {
                if (CharacterManager.Instance.Role.transform.position.x < character.transform.position.x)
                {
                    characterFlippedTmp = true;
                }
                else
                {
                    characterFlippedTmp = false;
                }
            }
            character.SetCharacterFlipped(characterFlippedTmp);
        }

        // A failed creation is not tracked, so it never holds IsAllOver back.
        if (character != null)
        {
            _alivecharacters.Add(character);
            if (_characters.Contains(character) == false)
            {
                _characters.Add(character);
            }
        }

        if (_data.Appear2PlotId != 0)
        {
            PlotManager.Instance.TriggerPlot(_data.Appear2PlotId, null);
        }

        // Only the first spawn after each trigger of a wave-controlled spawner sends
        // FIRST_SPAWN_APPEAR.
        if (_firstSpawner == false && _data.JoinWaveControl == true)
        {
            BroadcastMsg.Instance.Broadcast(MSG_FIGHT.FIRST_SPAWN_APPEAR.ToString());
            _firstSpawner = true;
        }
    }

    /// <summary>
    /// Builds spawn positions and delays from the row, resets the timer and starts SpawnLogic.
    /// PositionOffsets is '|'-separated; each entry is "Random" or "x;y" relative to the center.
    /// For example, "1;0|Random" gives center x + 1 with center y, and then a random point in the
    /// move range.
    /// </summary>
    public void Trigger()
    {
        _spawnPoss = new List<Vector2>();

        string[] posOffsets = Util.GetStringArrayFromString(_data.PositionOffsets, '|');
        for (int i = 0; i < posOffsets.Length; i++)
        {
            Vector2 spawnPos = Vector2.zero;

            if (posOffsets[i].Equals("Random"))
            {
                spawnPos = new Vector2(UnityEngine.Random.Range(SceneManager.Instance.MoveRange.xMin, SceneManager.Instance.MoveRange.xMax), UnityEngine.Random.Range(SceneManager.Instance.MoveRange.yMin, SceneManager.Instance.MoveRange.yMax));
            }
            else
            {
                float[] posOffsetsArray = Util.GetFloatArrayFromString(posOffsets[i], ';');

                // With PosYToMainRole set, the y offset is applied to the role's plane y instead
                // of the center y.
                if (_data.PosYToMainRole != 0 && CharacterManager.Instance.Role != null)
                {
                    spawnPos = new Vector2(posOffsetsArray[0] + _spawnCenter.x, posOffsetsArray[1] + CharacterManager.Instance.Role.PlanePosY);
                }
                else
                {
                    spawnPos = new Vector2(posOffsetsArray[0] + _spawnCenter.x, posOffsetsArray[1] + _spawnCenter.y);
                }

                // PosOffsetsByMainRole replaces both coordinates with offsets from the role's 3D x
                // and plane y, overriding the center-based result above.
                if (CharacterManager.Instance.Role != null && _data.PosOffsetsByMainRole != 0)
                {
                    spawnPos.x = CharacterManager.Instance.Role.GetPosition3D().x + posOffsetsArray[0];
                    spawnPos.y = CharacterManager.Instance.Role.PlanePosY + posOffsetsArray[1];
                }
            }

            _spawnPoss.Add(spawnPos);
        }

        _appearDelays = new List<float>();

        float[] appearDelays = Util.GetFloatArrayFromString(_data.AppearDelays, '|');
        for (int i = 0; i < appearDelays.Length; i++)
        {
            _appearDelays.Add(appearDelays[i]);
        }

        _spawnTiming = 0;
        _startSpawn = true;

        BroadcastMsg.Instance.Broadcast(MSG_FIGHT.START_SPWAWN_LEVEL_CHARACTER.ToString(), _data.Id);
    }

    /// <summary>
    /// Adds frame time and spawns the current index once its delay is reached, then resets the
    /// timer. With delays "0|0|1.5", index 0 spawns in the first frame and the recursion spawns
    /// index 1 in the same frame; index 2 waits 1.5 seconds.
    /// </summary>
    public void SpawnLogic()
    {
        if (_startSpawn == true)
        {
            _spawnTiming += Time.deltaTime;

            if (_spawnTiming >= _appearDelays[_curSpawnIndex])
            {
                Spawn(_curSpawnIndex);
                _curSpawnIndex++;
                _spawnTiming = 0;

                // After the last delay, the index resets and spawning stops until the next
                // Trigger.
                if (_curSpawnIndex >= _appearDelays.Count)
                {
                    _curSpawnIndex = 0;
                    _startSpawn = false;

                    // Reports completion here for a non-repeating spawner outside wave control if
                    // the earlier report in Update did not already happen.
                    if (_data.JoinWaveControl == false && _data.RepeatAppear == 0 && _reportedAllDie == false)
                    {
                        NotifyAllDie(false);
                        _reportedAllDie = true;
                    }
                }
                else
                {
                    if (_spawnTiming >= _appearDelays[_curSpawnIndex])
                    {
                        SpawnLogic();
                    }
                }
            }
        }
    }
    
    /// <summary>
    /// With reallyDie false, _using stays true, so Update keeps running and recomputes the center.
    /// Either way it releases the listener, stops spawning and replaces the alive list with an
    /// empty one.
    /// </summary>
    public void End(bool reallyDie = true)
    {
        if (reallyDie == true)
        {
            _using = false;
        }

        if (_addListener == true)
        {
            BroadcastMsg.Instance.ReleaseListener<CharacterBase>(MSG_HUD.CHARACTER_APPEAR_FINISH.ToString(), OnAddCharacter);

            _addListener = false;
        }

        _startSpawn = false;

        _alivecharacters = new List<CharacterBase>();

        _initUpdate = false;
    }

    /// <summary>
    /// Handler for CHARACTER_APPEAR_FINISH: a character of Role type becomes the main role, which
    /// lets Update get past its role check.
    /// </summary>
    private void OnAddCharacter(CharacterBase character)
    {
        if (character.OneCharacterData.SceneCharacterData.CharacterType == CharacterType.Role)
        {
            CharacterManager.Instance.Role = character;
        }
    }

    /// <summary>
    /// Applies the death drop and removes the character from the alive list. It then runs the scene
    /// character's die event, given as "type|param" with type parsed as an integer. When
    /// AllDieAtDie is set and the spawner is over, a repeating spawner restarts from untriggered
    /// through Init and Using; any other spawner reports its wave done and stops.
    /// </summary>
    public void CharacterDie(CharacterBase character)
    {
        Common.CharacterFightDrop(character, _data.DieDrop);

        if (_alivecharacters.Contains(character) == true)
        {
            _alivecharacters.Remove(character);
        }

        if(!string.IsNullOrEmpty(character.OneCharacterData.SceneCharacterData.TriggerEventWhenDie))
        {
            string[] triggerEventType = Util.GetStringArrayFromString(character.OneCharacterData.SceneCharacterData.TriggerEventWhenDie, '|');
            if(triggerEventType != null && triggerEventType.Length >= 2)
            {
                TriggerEventBase triggerEvent = TriggerEventFactory.CreateTriggerEvent((TriggerEventType)int.Parse(triggerEventType[0]), character);
                triggerEvent.Trigger(triggerEventType[1]);
            }
        }

        if (_data.AllDieAtDie != 0 && IsAllOver(false) == true)
        {
            if (_data.RepeatAppear != 0)
            {
                _repeatTimes++;
                Init(_levelMode, _spawnerId);
                _using = true;
            }
            else
            {
                if (NotifyAllDie() == true)
                {
                }
            }
        }
    }

    /// <summary>
    /// Same end-of-wave handling as CharacterDie, but with no AllDieAtDie check and no change to
    /// the alive list before IsAllOver is tested.
    /// </summary>
    public void CharacterDisappear(CharacterBase character)
    {
        if (IsAllOver(false) == true)
        {
            if (_data.RepeatAppear != 0)
            {
                _repeatTimes++;
                Init(_levelMode, _spawnerId);
                _using = true;
            }
            else
            {
                if (NotifyAllDie() == true)
                {
                }
            }
        }
    }
}
