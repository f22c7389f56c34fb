/// <summary>
/// Sets LastAttack, the trigger for the final AOE attack, when a boss not owned by the local user
/// dies; everything else is left to LevelModeBase.
/// </summary>
public class LevelModeChallenge : LevelModeBase
{
    public LevelModeChallenge()
    {
        
    }

    public override void CharacterDie(CharacterBase attackCharacter, CharacterBase dieCharacter)
    {
        base.CharacterDie(attackCharacter, dieCharacter);
    }

    //计算最后aoe攻击的条件
    public override void CalLasetAttack(CharacterBase dieCharacter)
    {
        // 已经激活BOSS秒杀技能==》返回
        if (this.LastAttack)
        {
            return;
        }

        if(dieCharacter.OneCharacterData.UserId != ProxyUser.Instance.UserId)
        {
            if (this.LastAttack == false && dieCharacter.IsBoss)
            {
                this.LastAttack = true;
            }
        }

        // This call runs after the flag is set, so the base already sees it as true.
        base.CalLasetAttack(dieCharacter);
    }
}
