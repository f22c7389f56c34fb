/*
 * Binds one character to a FightCharacterPanel in single test mode and passes on health, defeat
 * and energy refreshes. AddCharacter also refreshes the partner heads after the first full update.
 */
using UnityEngine;

public class SingleCharUIInfo : MonoBehaviour
{
    private HudSingle _manager;
    private CharacterBase _character;

    public FightCharacterPanel FightCharacterPanel;

    public CharacterBase Character
    {
        get { return _character; }
    }

    public void Init(HudSingle manager)
    {
        _manager = manager;
        this.FightCharacterPanel.Init();
    }

    public void AddCharacter(CharacterBase character)
    {
        _character = character;
        this.FightCharacterPanel.AddCharacter(character);
        UpdateUI();
        this.FightCharacterPanel.UpdateSinglePartnerHeadsPanel();
    }

    public void UpdateUI()
    {
        FightModeSingleTest mode = FightManager.Instance.CurFightMode as FightModeSingleTest;
        UpdateHealthUI();
        // Outside single test mode the owning HUD closes and the energy refresh is skipped.
        if (mode != null)
        {
            this.FightCharacterPanel.UpdateUI();
        }
        else
        {
            HudManager.Instance.CloseHud(_manager.HudType);
            return;
        }

        UpdateEnergyPointUI();
    }

    /// <summary>
    /// change is passed through so a hit can shake and flash the bar.
    /// </summary>
    public void UpdateHealthUI(bool change = false)
    {
        this.FightCharacterPanel.UpdateHealthUI(change);
    }

    public void OnCharacterLose()
    {
        this.FightCharacterPanel.OnCharacterLose();
    }

    public void UpdateEnergyPointUI()
    {
        this.FightCharacterPanel.UpdateEnergyPointUI();
    }
}
