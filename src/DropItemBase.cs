/*
 * Drives a pickup item that lands on the ground and then flies to the player. Drop stores the item
 * and its pool path and resets state through Init. When the drop is animated, it picks a nearby
 * ground line and launches the object through Gravity2, whose finish callback turns on
 * height-based scaling. Each frame, Update keeps depth and scale in step with position, and every
 * fifteenth frame it checks whether the role is close enough to start pulling the item in. Once
 * the item is within 0.4 units of the role, it goes back to the pool through DropItemManager, and
 * the active fight mode, if any, is credited with its id and count.
 */
using UnityEngine;

public class DropItemBase : WorldGoods
{
    public ItemType ItemType;
    public Gravity2 _gravity2;
    private float _radius = 0.8f;
    private float _planePosY;
    private float _timing = 0;
    private int _itemId;
    private int _itemNum;
    public int FixedItemId = 0;
    public int FixedItemNum = 0;
    private string _path;
    public CharacterBase Character;
    private FightModeSingleTest _fightModeSingleTest;
    public int ItemId { get { return _itemId; } }
    public string path
    {
        get { return _path; }
    }
    private bool _drop = false;
    /// <summary>
    /// Lets an item placed with FixedItemId set drop itself in place, without animation, on its
    /// first Update. _drop stops repeats until AdsorbOver clears it.
    /// </summary>
    public void DropLogic()
    {
        if (_drop)
        {
            return;
        }
        if (FixedItemId != 0)
        {
            Drop(ResourceType.Model.ToString() + "/" + ItemType.ToString(), transform.position, FixedItemId,  FixedItemNum, false);
        }
    }
    private bool _init = false;
    private bool _dropAnim = false;
    public void Init()
    {
        _adsorbeDistance = _defaultAdsorbeDistance;
        _adsorbeDistanceY = _defaultAdsorbeDistanceY;

        _fightModeSingleTest = FightManager.Instance.CurFightMode as FightModeSingleTest;

        InitScaleLimit();
        InitAdsorbe();
        _drop = false;
    }
    public void Drop(string path, Vector3 initPos, int itemId, int number, bool dropAnim = true)
    {
        _path = path;
        _itemId = itemId;
        _itemNum = number;
        _dropAnim = dropAnim;
        Init();
        transform.position = initPos;
        if (Character != null)
        {
            // Without a Character the ground line starts at the spawn height.
            _planePosY = Character.PlanePosY;
        }
        else
        {
            _planePosY = initPos.y;
        }

        if (dropAnim)
        {
            // The ground line is jittered by up to _radius (0.8) either way, then clamped into the
            // scene's movement range.
            _planePosY = Random.Range(_planePosY - _radius, _planePosY + _radius);
            if (_planePosY > SceneManager.Instance.MoveRange.yMax)
            {
                _planePosY = SceneManager.Instance.MoveRange.yMax;
            }
            else if (_planePosY < SceneManager.Instance.MoveRange.yMin)
            {
                _planePosY = SceneManager.Instance.MoveRange.yMin;
            }
            float dropSpeed = 0;
            if (_gravity2 != null)
            {
                // Extra upward speed is added only when the ground line sits above the spawn
                // point, enough to climb that height. With g = -18 and a 1-unit rise, sqrt(|2 ×
                // -18 × 1|) = 6, so the vertical launch speed is drawn from 6 to 11. The g read
                // here is the value from before the next assignment.
                if (_planePosY > initPos.y)
                {
                    dropSpeed = Mathf.Sqrt(Mathf.Abs(2 * _gravity2.g * (_planePosY - initPos.y)));
                }
                _gravity2.g = -18;
                _gravity2.Play(_planePosY, new Vector2(Random.Range(-4f, 4f), Random.Range(dropSpeed, dropSpeed + 5f)), null, DropCallback);
            }
        }
        // Resetting the timer restarts the 0.8-second wait before AdsorbeLogic may start pulling.
        _timing = 0;
        _startAdsorbe = false;
        _adsorbing = false;
        _drop = true;
    }
    /// <summary>
    /// Gravity2 calls this when the arc ends. From then on ScaleLimitLogic rescales every frame,
    /// where before it ran once, forced from Init.
    /// </summary>
    public void DropCallback()
    {
        NeedLimitScale = true;
    }
    void Update()
    {
        DropLogic();
        _timing += Time.deltaTime;
        BufferZ();
        ScaleLimitLogic();
        // Proximity checks run only every fifteenth frame, while the pull itself moves every
        // frame. After a win in FightModeSingleTest, both ranges grow by 5: from 3 to 8
        // horizontally and from 1 to 6 vertically.
        if (Time.frameCount % 15 == 0)
        {
            AdsorbeLogic();
            if (_fightModeSingleTest != null && _fightModeSingleTest.LevelManager.LevelMode.Win)
            {
                if (_adsorbeDistance != _defaultAdsorbeDistance + 5f)
                {
                    _adsorbeDistance = _defaultAdsorbeDistance + 5f;
                }
                if (_adsorbeDistanceY != _defaultAdsorbeDistanceY + 5f)
                {
                    _adsorbeDistanceY = _defaultAdsorbeDistanceY + 5f;
                }
            }
        }
        if (_adsorbing)
        {
            Adsorbing();
        }
    }

    public override void BufferZ()
    {
        if (!_dropAnim)
        {
            return;
        }
        Vector3 pos = transform.position;
        // Depth follows the ground line, not the current height, so an item in mid-arc already has
        // the z of where it lands.
        pos.z = _planePosY * 100f;
        transform.position = pos;
    }

    #region 缩放
    private float scaleFactor = 1f;
    protected float _scaleParamA;
    protected float _scaleParamB;
    public bool NeedLimitScale = false;
    protected void InitScaleLimit()
    {
        // A and B form a line through (MoveLimitX1, MoveLimitY1) and (MoveLimitX2, MoveLimitY2)
        // that maps height to scale. For example, limits 0 and 10 mapped to 1 and 0.5 give A =
        // -0.05 and B = 1, so height 4 scales to 0.8.
        _scaleParamA = (Common.MoveLimitY2 * scaleFactor - Common.MoveLimitY1 * scaleFactor) / (Common.MoveLimitX2 - Common.MoveLimitX1);
        _scaleParamB = Common.MoveLimitY1 * scaleFactor - _scaleParamA * Common.MoveLimitX1;
        ScaleLimitLogic(true);
    }
    private float _depthScale = 0f;
    protected void ScaleLimitLogic(bool force = false)
    {
        if (!NeedLimitScale && force == false)
        {
            return;
        }
        _depthScale = (_scaleParamA * this.transform.position.y + _scaleParamB) * scaleFactor;
        transform.localScale = new Vector3(_depthScale, _depthScale, _depthScale);

    }
    #endregion

    #region 吸附
    private float _defaultAdsorbeDistance = 3f;
    private float _defaultAdsorbeDistanceY = 1f;
    private float _adsorbeDistance = 3f;
    private float _adsorbeDistanceY = 1f;
    private bool _startAdsorbe = false;
    private bool _adsorbing = false;
    public float AdsorbeSpeed = 17;
    public void InitAdsorbe()
    {
        _startAdsorbe = false;
        _adsorbing = false;
    }
    public void AdsorbeLogic()
    {
        // The vertical test compares ground lines rather than current heights, so it also holds
        // while the item is mid-arc.
        if (_timing <= 0.8f)
        {
            return;
        }
        if (CharacterManager.Instance.Role == null)
        {
            return;
        }
        if (_startAdsorbe == false)
        {
            if (Mathf.Abs(CharacterManager.Instance.Role.PlanePosY - _planePosY) <= _adsorbeDistanceY)
            {
                if (Mathf.Abs(CharacterManager.Instance.Role.GetMiddlePosition2D().x - transform.position.x) <= _adsorbeDistance)
                {
                    Adsorbe();
                }
            }
        }
    }
    private Vector2 _adsorbeDir = Vector2.zero;
    public void Adsorbe()
    {
        _startAdsorbe = true;
        _adsorbing = true;
    }

    public void Adsorbing()
    {
        // The direction is recomputed each frame, so the item follows a moving role at
        // AdsorbeSpeed units per second.
        _adsorbeDir = (CharacterManager.Instance.Role.GetMiddlePosition2D() - (Vector2)transform.position).normalized;
        transform.Translate(_adsorbeDir * AdsorbeSpeed * Time.deltaTime, Space.World);
        if (Vector2.Distance(this.transform.position, CharacterManager.Instance.Role.GetMiddlePosition2D()) <= 0.4f)
        {
            AdsorbOver();
        }
    }
    public void AdsorbingFixed()
    {
        if (Vector2.Distance(this.transform.position, CharacterManager.Instance.Role.GetMiddlePosition2D()) <= 0.4f)
        {
            AdsorbOver();
        }
    }
    /// <summary>
    /// Clearing _drop at the end lets a reused pooled object be dropped again.
    /// </summary>
    void AdsorbOver()
    {
        _adsorbing = false;
        DropItemManager.Instance.ReturnDropItem(this);
        if (FightManager.Instance.CurFightMode != null)
        {
            FightManager.Instance.CurFightMode.GetDropItem(_itemId, _itemNum);
        }
        AudioManager.PlaySound(AudioManager.AdsorbCoinPath, 0.1f, 1f);
        _drop = false;
    }
    #endregion

}
