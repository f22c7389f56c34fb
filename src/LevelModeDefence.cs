/// <summary>
/// Defence mode waits 3 seconds between waves. It sets LastAttack, the final AOE trigger, when a
/// character not owned by the local user dies during the last wave and every spawner group of that
/// wave reports all over.
/// </summary>
public class LevelModeDefence : LevelModeBase
{
    public LevelModeDefence()
    {

    }

    public override void Init(LevelManager manager)
    {
        _nextWaveDelay = 3.0f;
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

    //计算最后aoe攻击的条件：当前波是最后一波。所有分组的怪物都已经死亡。
    public override void CalLasetAttack(CharacterBase dieCharacter)
    {
        // 已经激活BOSS秒杀技能==》返回
        if (this.LastAttack)
        {
            return;
        }

        if (dieCharacter.OneCharacterData.UserId != ProxyUser.Instance.UserId)
        {
            //当前波是最后一波
            if (this.IsLastWave())
            {
                // The flag ends true only if every group of the current wave returns true, because
                // the first group still running resets it to false and stops the loop. An empty
                // group list never enters the loop, so the flag stays false.
                bool isAllOver = false;
                //遍历所有分组
                for (int i = 0; i < _levelCharSpawners[_curWaveIndex].Count; i++)
                {
                    if(_levelCharSpawners[_curWaveIndex][i].IsAllOver(true))
                    {
                        isAllOver = true;
                    }
                    else
                    {
                        isAllOver = false;
                        break;
                    }
                }

                if (this.LastAttack == false && isAllOver)
                {
                    this.LastAttack = true;
                }
            }
        }

        base.CalLasetAttack(dieCharacter);
    }
}
