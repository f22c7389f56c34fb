/*
 * Holds the current level: Init loads the level row, builds its level mode, sets the fight mode's
 * resource-level flag and applies the camera filter. Update forwards to the level mode only while
 * the fight is running, and the character event methods pass straight through to it.
 */
using UnityEngine;

public class LevelManager
{
    FightModeSingleTest _fightMode;

    NewLevelData _levelData;

    LevelModeBase _levelMode;

    public FightModeSingleTest FightMode { get { return _fightMode; } }
    public NewLevelData LevelData { get { return _levelData; } }
    public LevelModeBase LevelMode { get { return _levelMode; } }

    /// <summary>
    /// The fight mode is used without a null check, so it must be provided.
    /// </summary>
    public void Init(FightModeSingleTest fightMode, int levelId)
    {
        _fightMode = fightMode;
        _levelData = DataManager.NewLevelData.GetObject(levelId);
        _levelMode = CreateLevelMode(_levelData.LevelModeType, this);

        if (_levelData.LevelSystemType == LevelSystemType.ResourcesLevel)
        {
            _fightMode.ResourceLevel = true;
        }
        else
        {
            _fightMode.ResourceLevel = false;
        }

        CameraManager.Instance.SetPreFilterType(_levelData.CameraFilterName, _levelData.CameraFilterStrength);
    }

    public void LoadLevel(int levelId)
    {

    }

    public void Update()
    {
        // A null fight mode does not block updates; only a fight mode that is not running does.
        if (_fightMode != null && _fightMode.FightRunningType != FightRunningType.Running)
        {
            return;
        }

        if (_levelMode != null)
        {
            _levelMode.Update();
        }
    }

    /// <summary>
    /// Returns null for any type other than Attacking, Defence or Challenge; the forwarding methods
    /// then do nothing because of their null checks. The type is assigned before Init, so Init can
    /// read it.
    /// </summary>
    public static LevelModeBase CreateLevelMode(LevelModeType levelModeType, LevelManager levelManager)
    {
        LevelModeBase levelMode = null;

        if (levelModeType == LevelModeType.Attacking)
        {
            levelMode = new LevelModeAttacking();
        }
        else if (levelModeType == LevelModeType.Defence)
        {
            levelMode = new LevelModeDefence();
        }
        else if (levelModeType == LevelModeType.Challenge)
        {
            levelMode = new LevelModeChallenge();
        }

        if (levelMode != null)
        {
            levelMode.LevelModeType = levelModeType;
            levelMode.Init(levelManager);
        }

        return levelMode;
    }

    public virtual void CharacterDie(CharacterBase attackCharacter, CharacterBase dieCharacter)
    {
        if (_levelMode != null)
        {
            _levelMode.CharacterDie(attackCharacter, dieCharacter);
        }
    }

    public virtual void CharacterDisappear(CharacterBase dieCharacter)
    {
        if (_levelMode != null)
        {
            _levelMode.CharacterDisappear(dieCharacter);
        }
    }

    public virtual void CharacterDamage(CharacterBase attackCharacter, CharacterBase dieCharacter)
    {
        if (_levelMode != null)
        {
            _levelMode.CharacterDamage(attackCharacter, dieCharacter);
        }
    }

    public virtual void ReallyGameStart()
    {
        if (_levelMode != null)
        {
            _levelMode.ReallyGameStart();
        }
    }
}
