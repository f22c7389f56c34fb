/*
 * Applies remote movement messages to characters. A move or move-end message turns positions from
 * hundredths into world units and passes them to a per-character SyncPositionPlayer, which drives
 * the character's move controller toward that point, keeping the current z, and forwards
 * completion to an optional callback. Messages from the local user are ignored in client-sync
 * mode, and characters using a skill are left alone. ProxyCharMove also keeps a per-character
 * queue of points drained one at a time by CharMovingLogic and a record of move ends;
 * ClearSyncMove and End drop all three maps.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;

/// <summary>
/// One reusable request per character: its fields are overwritten for each new target, and Trigger
/// starts the move.
/// </summary>
public class SyncPositionPlayer
{
    public CharacterBase Character;
    public Vector3 LastSyncPosition;
    public bool NeedSyncPosition;
    public float SyncPositionSpeed = 1.0f;
    public bool SyncPositionStopToEnd = false;

    private bool _moving = false;

    public bool SyncMoveBySkill;

    public Callback<object, object> MoveCallback;
    public object MoveCallbackParam1;
    public object MoveCallbackParam2;

    public void MovingTo()
    {
        // Only x and y follow the sync position; z stays at the character's current value.
        Character.MoveCtrl.MovingTo(new Vector3(LastSyncPosition.x, LastSyncPosition.y, Character.transform.position.z), new Callback<object, object>(MoveCallBack),
            MoveCallbackParam1, MoveCallbackParam2, SyncPositionSpeed, SyncPositionStopToEnd,true);
        _moving = true;
    }

    public void Init()
    {
        _moving = false;
    }

    public void Trigger()
    {
        MovingTo();
    }

    public void Update()
    {
    }

    /// <summary>
    /// Completion handler passed to the move controller: it clears the moving and skill flags,
    /// calls the caller's callback with the move's parameters, then drops the callback so it fires
    /// once per trigger.
    /// </summary>
    public void MoveCallBack(object param1, object param2)
    {
        _moving = false;
        SyncMoveBySkill = false;
        if (MoveCallback != null)
        {
            MoveCallback(param1, param2);
        }
        MoveCallback = null;
    }
}

public class ProxyCharMove : ProxyBase
{
    private static ProxyCharMove _instance;

    /// <summary>
    /// One player per character, created on its first sync and reused afterwards.
    /// </summary>
    private Dictionary<CharacterBase, SyncPositionPlayer> _syncPlayer = new Dictionary<CharacterBase, SyncPositionPlayer>();
    //用于缓存移动点的池
    private Dictionary<CharacterBase, List<Vector3>> _movingPosPools = new Dictionary<CharacterBase, List<Vector3>>();
    /// <summary>
    /// true once a move end has been handled for a character; MoveEndCallback adds false only when
    /// no entry exists.
    /// </summary>
    private Dictionary<CharacterBase, bool> _moveEnds = new Dictionary<CharacterBase, bool>();

    private Vector3 _tempPos;

    public static ProxyCharMove Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new ProxyCharMove();
            }
            return _instance;
        }
    }

    public override void AddListener()
    {
        base.AddListener();
        Broadcast.BroadcastMsg.Instance.AddListener<MsgBase>(MSG_TYPE.REC_CHAR_MOVE.ToString(), OnCharMove);
        Broadcast.BroadcastMsg.Instance.AddListener<MsgBase>(MSG_TYPE.REC_CHAR_MOVE_END.ToString(), OnCharMoveEnd);
    }

    public override void ReleaseListener()
    {
        base.ReleaseListener();
        Broadcast.BroadcastMsg.Instance.ReleaseListener<MsgBase>(MSG_TYPE.REC_CHAR_MOVE.ToString(), OnCharMove);
        Broadcast.BroadcastMsg.Instance.ReleaseListener<MsgBase>(MSG_TYPE.REC_CHAR_MOVE_END.ToString(), OnCharMoveEnd);
    }

    public override void End()
    {
        ClearSyncMove();
        base.End();
    }

    /// <summary>
    /// The maps are replaced with new empty ones rather than cleared.
    /// </summary>
    public void ClearSyncMove()
    {
        _syncPlayer = new Dictionary<CharacterBase, SyncPositionPlayer>();
        _movingPosPools = new Dictionary<CharacterBase, List<Vector3>>();
        _moveEnds = new Dictionary<CharacterBase, bool>();
    }

    /// <summary>
    /// Does nothing for a null character. Otherwise it creates the player on first use, overwrites
    /// every setting including the callback, and starts the move at once.
    /// </summary>
    public void TriggerSyncPlayer(CharacterBase character, Vector3 lastSyncPosition, float syncPositionSpeed,
        bool syncPositionStopToEnd, bool syncMoveBySkill,Callback<object,object> moveCallback,object moveCallbackParam1, object moveCallbackParam2)
    {
        if (character != null)
        {
            if(_syncPlayer == null)
            {
                _syncPlayer = new Dictionary<CharacterBase, SyncPositionPlayer>();
            }
            if (!_syncPlayer.ContainsKey(character))
            {
                SyncPositionPlayer player = new SyncPositionPlayer();
                player.Init();
                _syncPlayer.Add(character, player);
            }
            _syncPlayer[character].Character = character;
            _syncPlayer[character].LastSyncPosition = lastSyncPosition;
            _syncPlayer[character].SyncPositionSpeed = syncPositionSpeed;
            _syncPlayer[character].SyncPositionStopToEnd = syncPositionStopToEnd;
            _syncPlayer[character].SyncMoveBySkill = syncMoveBySkill;

            _syncPlayer[character].MoveCallback = moveCallback;
            _syncPlayer[character].MoveCallbackParam1 = moveCallbackParam1;
            _syncPlayer[character].MoveCallbackParam2 = moveCallbackParam2;

            _syncPlayer[character].Trigger();
        }
    }

    public void OnCharMove(MsgBase msg)
    {
        RecCharMove data = msg as RecCharMove;
        // In MoveClintSync mode the local user's own move messages are ignored.
        if (data.UserId == ProxyUser.Instance.UserId && ConfigManager.Instance.MoveSyncType == MoveSyncType.MoveClintSync)
        {
            return;
        }
        if(CharacterManager.Instance.AllCharacters.ContainsKey(data.UserId))
        {
            CharacterBase character = CharacterManager.Instance.GetCharacter(data.UserId,data.CharId);
            if (character != null && !character.UsingSkill())
            {
                // Example: PosX 1250 and PosY -300 become (12.5, -3, 0), moved at speed 1 without
                // stop-to-end or callback.
                TriggerSyncPlayer(character, new Vector3(data.PosX / 100f, data.PosY / 100f, 0), 1, false,false, null, null, null);
            }
        }
    }


    /// <summary>
    /// Each call handles at most one point: the first character with a non-empty queue has its
    /// first point sent, unless it or the skill system is busy, and that point is removed either
    /// way before the loop stops. Points are therefore dropped while a skill is in use.
    /// </summary>
    public void CharMovingLogic()
    {
        foreach (KeyValuePair<CharacterBase, List<Vector3>> item in _movingPosPools)
        {
            if (item.Value != null && item.Value.Count != 0)
            {
                if (item.Key != null && !item.Key.UsingSkill() && !ProxySkill.Instance.MovingBecauseSkill)
                {
                    TriggerSyncPlayer(item.Key, item.Value[0], 1.0f, false, false, null, null, null);
                }
                item.Value.RemoveAt(0);
                break;
            }
            else
            {
                if (_moveEnds.ContainsKey(item.Key) && _moveEnds[item.Key])
                {
                    continue;
                }
            }
        }
    }

    public void OnCharMoveEnd(MsgBase msg)
    {
        RecCharMoveEnd data = msg as RecCharMoveEnd;
        if (ConfigManager.Instance.MoveSyncType == MoveSyncType.MoveClintSync && data.UserId == ProxyUser.Instance.UserId)
        {
            return;
        }

        CharacterBase character = CharacterManager.Instance.GetCharacter(data.UserId, data.CharId);
        if (character != null && !character.UsingSkill()&& !ProxySkill.Instance.MovingBecauseSkill)
        {
            _tempPos = new Vector3(data.PosX / 100f, data.PosY / 100f, 0);
            // A move end uses speed 3 with stop-to-end set, and passes the character as param1 so
            // MoveEndCallback can record it.
            TriggerSyncPlayer(character, _tempPos, 3.0f, true, false, MoveEndCallback, character, null);
            // Replacing the map drops the queued points of every character, not only this one.
            _movingPosPools = new Dictionary<CharacterBase, List<Vector3>>();
            // Added only when absent, so an earlier value for this character is kept.
            if (!_moveEnds.ContainsKey(character))
            {
                _moveEnds.Add(character, true);
            }
        }

    }

    public void MoveEndCallback(object param1, object param2)
    {
        CharacterBase _param1 = param1 as CharacterBase;
        // Uses only the first parameter; an existing entry is never overwritten.
        if (!_moveEnds.ContainsKey(_param1))
        {
           _moveEnds.Add(_param1, false);
        }
    }

    public override void Update()
    {
        base.Update();
        // Characters that compare equal to null are skipped. SyncPositionPlayer.Update has an
        // empty body, so movement progress comes from the move controller.
        foreach (KeyValuePair<CharacterBase, SyncPositionPlayer> item in _syncPlayer)
        {

            if (item.Key == null)
            {
                continue;
            }

            if (item.Value != null)
            {
                item.Value.Update();
            }
        }
    }
}
