/*
 * Ties one KOF team slot to a fighter. The main FightCharacterPanel shows the active character,
 * and the OtherHead panels show the same user's other characters, marked defeated when the mode
 * lists them as dead. Init must run before UpdateUI, because the close path uses the stored HUD.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class KOFCharUIInfo : MonoBehaviour
{
    private HudKOF _manager;
    private CharacterBase _character;

    public FightCharacterPanel FightCharacterPanel;
    public List<FightCharacterPanel> OtherHead;

    public CharacterBase Character
    {
        get { return _character; }
    }

    public void Init(HudKOF manager)
    {
        _manager = manager;
        this.FightCharacterPanel.Init();
        foreach (var item in OtherHead)
        {
            item.Init();
        }
    }

    public void AddCharacter(CharacterBase character)
    {
        _character = character;
        this.FightCharacterPanel.AddCharacter(character);
        UpdateUI();
    }

    public void UpdateUI()
    {
        FightModeKOF mode = FightManager.Instance.CurFightMode as FightModeKOF;

        UpdateHealthUI();
        // Outside KOF mode the owning HUD is closed and the energy refresh is skipped.
        if (mode != null)
        {
            this.FightCharacterPanel.UpdateUI();

            // The other characters fill OtherHead in order, skipping the active one's id, so
            // OtherHead needs an entry for each other character.
            List<byte> otherCharIds = mode.GetAllCharacterIds(_character);
            int i = 0;
            foreach (byte id in otherCharIds)
            {
                if (id != _character.CharacterData.Id)
                {
                    OtherHead[i].AddCharacter(DataManager.CharacterData.GetObject(id));
                    if (mode.DieCharacters.ContainsKey(_character.OneCharacterData.UserId) && mode.DieCharacters[_character.OneCharacterData.UserId].Contains(id))
                    {
                        OtherHead[i].OnCharacterLose();
                    }
                    i++;
                }
            }
        }
        else
        {
            HudManager.Instance.CloseHud(_manager.HudType);
            return;
        }

        UpdateEnergyPointUI();
    }

    public void UpdateHealthUI()
    {
        this.FightCharacterPanel.UpdateHealthUI();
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
