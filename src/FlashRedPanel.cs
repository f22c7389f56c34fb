/*
 * Follows one role's health through the UPDATE_HEALTH broadcast and toggles a red sprite.
 * AddRoleCharacter picks the role and checks it at once, OnUpdateHealth re-checks only when the
 * broadcast names that same role, and Update drives the sprite's alpha while flashing is on.
 */
using UnityEngine;

/// <summary>
/// Red screen edge of the fight hud that pulses while the controlled role's health is at or
/// below LowHealthRate.
/// </summary>
public class FlashRedPanel : MonoBehaviour
{
    public UI2DSprite RedSprite;
    public float LowHealthRate = 0.3f;
    public float FlashSpeed = 2f;

    private CharacterBase _character;
    private bool _flashing;
    private float _timing;

    public void Init()
    {
        _character = null;
        SetFlashing(false);
    }

    public void AddListener()
    {
        Broadcast.BroadcastMsg.Instance.AddListener<CharacterBase>(MSG_HUD.UPDATE_HEALTH.ToString(), OnUpdateHealth);
    }

    public void ReleaseListener()
    {
        Broadcast.BroadcastMsg.Instance.ReleaseListener<CharacterBase>(MSG_HUD.UPDATE_HEALTH.ToString(), OnUpdateHealth);
    }

    public void AddRoleCharacter(CharacterBase character)
    {
        _character = character;
        UpdateDisplay();
    }

    private void OnUpdateHealth(CharacterBase character)
    {
        if (character == _character)
        {
            UpdateDisplay();
        }
    }

    private void UpdateDisplay()
    {
        if (_character == null || _character.CharacterUnit == null || _character.CharacterUnit.MaxHealth <= 0)
        {
            SetFlashing(false);
            return;
        }
        // The cast keeps the division fractional: 30 of 100 health gives 0.3, which flashes at the
        // default LowHealthRate, while 0 health does not flash.
        float rate = (float)_character.CharacterUnit.CurHealth / _character.CharacterUnit.MaxHealth;
        SetFlashing(rate > 0 && rate <= LowHealthRate);
    }

    private void SetFlashing(bool flashing)
    {
        _flashing = flashing;
        // Resetting the timer makes each new pulse start from alpha 0.
        _timing = 0;
        if (RedSprite != null)
        {
            RedSprite.gameObject.SetActive(flashing);
        }
    }

    void Update()
    {
        if (!_flashing || RedSprite == null)
        {
            return;
        }
        _timing += Time.deltaTime;
        // PingPong climbs from 0 to 1 and back; with FlashSpeed 2 one full cycle takes one second.
        RedSprite.alpha = Mathf.PingPong(_timing * FlashSpeed, 1f);
    }
}
