/*
 * Attacking level mode: it uses the base behaviour everywhere except last-attack detection, which
 * checks whether every spawner of the final wave is over.
 */
using Broadcast;
using UnityEngine;

public class LevelModeAttacking : LevelModeBase
{
    public LevelModeAttacking() : base()
    {

    }

    public override void Init(LevelManager manager)
    {
        base.Init(manager);
    }

    public override void Update()
    {
        base.Update();
    }

    public override void CharacterDie(CharacterBase attackCharacter, CharacterBase dieCharacter)
    {
        base.CharacterDie(attackCharacter, dieCharacter);
    }

    public override void OnWaveAllDie()
    {
        base.OnWaveAllDie();
    }

    /// <summary>
    /// Once LastAttack is set, it returns early and skips the base call as well.
    /// </summary>
    public override void CalLasetAttack(CharacterBase dieCharacter)
    {
        if (LastAttack == true)
        {
            return;
        }

        // Only deaths of characters whose UserId differs from the user's id are checked.
        if(dieCharacter.OneCharacterData.UserId != ProxyUser.Instance.UserId)
        {
            if (IsLastWave() == true)
            {
                bool deathOfTheLastWave = false;
                // If the current wave has no spawners, deathOfTheLastWave stays false and
                // LastAttack is not set.
                if (_levelCharSpawners.ContainsKey(_curWaveIndex) == true)
                {
                    for (int i = 0; i < _levelCharSpawners[_curWaveIndex].Count; i++)
                    {
                        // Passing true makes repeating spawners count as over, so only
                        // non-repeating ones can hold the last wave open.
                        if (_levelCharSpawners[_curWaveIndex][i].IsAllOver(true) == true)
                        {
                            deathOfTheLastWave = true;
                        }
                        else
                        {
                            deathOfTheLastWave = false;
                            break;
                        }
                    }
                }

                if (LastAttack == false && deathOfTheLastWave == true)
                {
                    LastAttack = true;
                }
            }
        }

        base.CalLasetAttack(dieCharacter);
    }
}
