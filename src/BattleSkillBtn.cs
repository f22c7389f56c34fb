using UnityEngine;

/// <summary>
/// One skill button of the fight hud. Pressing it starts its skill through the character's
/// network controller (turned towards the joystick when it is held); the normal-attack button
/// chains the normal skills while the combo link is open. The cooldown display is drawn by the
/// skill's SkillBtnBehavior through the widgets below.
/// </summary>
public class BattleSkillBtn : MonoBehaviour
{
    public UI2DSprite IconTexture;
    public UI2DSprite cooldownmask;
    public UILabel cooltime;
    public Transform FxCD;
    public TweenAlpha FxCDTweenAlpha;
    public AudioSource SoundClip;
    public GameObject LockRoot;

    private HudBattleTest _hud;
    private bool _normal;
    private SkillData _skillData;
    private bool _enable = true;
    private bool _unlock = true;
    private bool _pressing;
    private bool _pressTriggered;
    private bool _canLink;
    private int _linkSkillId;

    public CharacterBase Character { get; set; }

    public SkillBtnBehaviorBase SkillBtnBehavior { get; set; }

    public bool Enable
    {
        get { return _enable && _unlock; }
    }

    public void Init(HudBattleTest hud, CharacterBase character, bool normal, SkillData skillData)
    {
        _hud = hud;
        Character = character;
        _normal = normal;
        _skillData = skillData;
        _pressing = false;
        _canLink = false;
        gameObject.SetActive(true);
        if (skillData == null)
        {
            SkillBtnBehavior = null;
            return;
        }
        if (IconTexture != null && !string.IsNullOrEmpty(skillData.IconName))
        {
            IconTexture.sprite2D = Common.GetSpriteFromResources(ResourceType.Textures + "/Skill/" + skillData.IconName);
        }
        SkillBtnBehavior = character.SkillCtrl.GetSkillBtnBehavior(skillData.Id);
        if (SkillBtnBehavior != null)
        {
            SkillBtnBehavior.SetManagerUI(this);
            SkillBtnBehavior.UpdateUI();
        }
        RefreshUI();
    }

    public void SetEnable(bool enable)
    {
        _enable = enable;
        if (!enable)
        {
            _pressing = false;
        }
    }

    public void SetBtnUnlock(bool unlock)
    {
        _unlock = unlock;
        if (LockRoot != null)
        {
            LockRoot.SetActive(!unlock);
        }
        RefreshUI();
    }

    public void RefreshUI()
    {
        if (SkillBtnBehavior != null)
        {
            SkillBtnBehavior.UpdateDisplay();
        }
        else if (IconTexture != null)
        {
            IconTexture.color = Enable ? Color.white : Color.black;
        }
    }

    /// <summary>
    /// The cooldown is over: the ready effect plays.
    /// </summary>
    public void NotifySkillCanUse()
    {
        if (FxCD != null)
        {
            FxCD.gameObject.SetActive(true);
        }
        if (FxCDTweenAlpha != null)
        {
            FxCDTweenAlpha.enabled = true;
            FxCDTweenAlpha.ResetToBeginning();
            FxCDTweenAlpha.PlayForward();
        }
    }

    /// <summary>
    /// A normal skill ended inside its link window: held down, the button goes on with the next one.
    /// </summary>
    public void OnRoleNormalSkillEndLink(int skillId)
    {
        _canLink = true;
        _linkSkillId = skillId;
        if (_pressing)
        {
            UseSkill();
        }
    }

    /// <summary>
    /// The link window closed: the next press starts the combo again.
    /// </summary>
    public void OnRoleNormalSkillEnd()
    {
        _canLink = false;
    }

    /// <summary>
    /// The role may move again inside the link window; a released button ends the combo.
    /// </summary>
    public void OnRoleNormalSkillMove()
    {
        if (!_pressing)
        {
            _canLink = false;
        }
    }

    void OnPress(bool isDown)
    {
        _pressing = isDown;
        if (isDown)
        {
            _pressTriggered = true;
            UseSkill();
        }
    }

    /// <summary>
    /// A click without a press before it (a tap reported only as a click) also uses the skill.
    /// </summary>
    void OnClick()
    {
        if (!_pressTriggered)
        {
            UseSkill();
        }
        _pressTriggered = false;
    }

    private void UseSkill()
    {
        if (!Enable || Character == null || _skillData == null)
        {
            return;
        }
        if (SkillBtnBehavior != null && SkillBtnBehavior.CoolDown)
        {
            return;
        }
        int skillId = _skillData.Id;
        if (_normal)
        {
            skillId = NextNormalSkillId();
        }
        bool flipped = Character.Flipped;
        if (_hud != null && _hud.IsControlMoveDir)
        {
            flipped = _hud.SkillFlipped;
        }
        if (Character.NetWorkCtrl.TriggerSkill(skillId, flipped))
        {
            if (_normal)
            {
                _canLink = false;
            }
            else if (_hud != null && _hud.WuGongSkillBtn == this)
            {
                // A technique fired: the button moves on to the next equipped one.
                _hud.ChangeNextWuGong(true);
            }
        }
    }

    private int NextNormalSkillId()
    {
        int[] normalSkillIds = Character.SkillCtrl.NormalSkillIds;
        if (normalSkillIds == null || normalSkillIds.Length == 0)
        {
            return _skillData.Id;
        }
        if (_canLink)
        {
            for (int i = 0; i < normalSkillIds.Length; i++)
            {
                if (normalSkillIds[i] == _linkSkillId)
                {
                    return normalSkillIds[(i + 1) % normalSkillIds.Length];
                }
            }
        }
        return normalSkillIds[0];
    }
}
