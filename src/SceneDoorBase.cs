using Broadcast;
using System;
using UnityEngine;

#if false // kept out of the build: Define.cs holds the built copy
public enum SceneDoorState
{
    Close,
    StartOpen,
    Open,
    Over,
}
#endif

/// <summary>
/// 场景门组件
/// 门是用做在单人挑战模式下面传送场景
/// </summary>
public class SceneDoorBase : MonoBehaviour
{
    CharacterBase _character;
    CharacterBase _target;

    SceneDoorState _sceneDoorState;

    /// <summary>
    /// A value of -1 means the door has no target; Update does nothing until a spawner match sets
    /// the index.
    /// </summary>
    int _transDoorIndex = -1;

    LevelModeBase _levelMode;

    public virtual void Init()
    {
        _character = GetComponent<CharacterBase>();
        _target = CharacterManager.Instance.Role;

        _sceneDoorState = SceneDoorState.Close;
        // The cast assumes the single-test fight mode; any other mode makes this a null
        // dereference.
        _levelMode = (FightManager.Instance.CurFightMode as FightModeSingleTest).LevelManager.LevelMode;

        if (_character.LevelSpawner == null)
        {
            return;
        }

        // Only spawners of the current wave are searched, so a door spawned in another wave keeps
        // -1.
        foreach (var item in _levelMode.LevelCharSpawners[_levelMode.CurWaveIndex])
        {
            if (_character.LevelSpawner.Equals(item))
            {
                _transDoorIndex = item.Data.TransDoorIndex;
                break;
            }
        }
    }

    bool _init;

    public void OnEnable()
    {
        // Each enable triggers Init again on the next Update, so the door rereads its target and
        // level state.
        _init = false;
        BroadcastMsg.Instance.AddListener<int, byte>(MSG_HUD.ADD_ROLE_CHARACTER.ToString(), OnAddRoleCharacter);
    }

    public void OnDisable()
    {
        _init = true;
        BroadcastMsg.Instance.ReleaseListener<int, byte>(MSG_HUD.ADD_ROLE_CHARACTER.ToString(), OnAddRoleCharacter);
    }

    public virtual void Update()
    {
        if (!_init)
        {
            Init();
            _init = true;
        }

        if (_levelMode == null)
        {
            return;
        }

        if (_transDoorIndex == -1)
        {
            return;
        }

        //门逻辑
        if (_sceneDoorState == SceneDoorState.Close)
        {
            // The door starts opening when the player is within 2 units in both depth and x.
            if (Mathf.Abs(_character.ReallyPosZ - _target.ReallyPosZ) < 2f)
            {
                if (Mathf.Abs(_character.GetPosition2D().x - _target.GetPosition2D().x) < 2f)
                {
                    _sceneDoorState = SceneDoorState.StartOpen;
                }
            }
        }
        else if (_sceneDoorState == SceneDoorState.StartOpen)
        {
            // StartOpen lasts a single frame: the open animation plays once, then the door waits
            // in Open.
            _character.AnimaCtrl.PlaySkillAnim(1, 0);
            _sceneDoorState = SceneDoorState.Open;
        }
        else if (_sceneDoorState == SceneDoorState.Open)
        {
            // The scene changes only under a tighter bound of 0.25 in depth and 1 in x, so the
            // player has to walk into the opened door.
            if (Mathf.Abs(_character.ReallyPosZ - _target.ReallyPosZ) < 0.25f)
            {
                if (Mathf.Abs(_character.GetPosition2D().x - _target.GetPosition2D().x) < 1f)
                {
                    // The door moves to Over before ChangeScene, so it cannot fire a second scene
                    // change.
                    _sceneDoorState = SceneDoorState.Over;
                    _levelMode.ChangeScene(false, _levelMode.CurWaveIndex, _transDoorIndex, false);
                }
            }
        }
    }

    public void OnAddRoleCharacter(int userId, byte characterId)
    {
        // When a role character is added, it becomes the one the door tracks.
        _target = CharacterManager.Instance.GetCharacter(userId, characterId);
    }
}
