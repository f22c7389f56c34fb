/*
 * Fires a pooled bullet from the caster toward the nearest character and deals damage when the
 * bullet's collider touches a valid target. Trigger reads the bullet name and speed, borrows the
 * bullet, aims it, and hands it HitCallback; it also stores a clone of the caster's current skill
 * data. HitCallback filters by self, depth and target type, then attacks through the caster and
 * ends the bullet. The bullet, the caster and the skill-data clone are fields, so a later Trigger
 * on the same instance replaces them.
 */
using UnityEngine;

public class AttackBehaviorBullet : AttackBehaviorBase
{
    // 投掷物
    private CharacterBase thisCharacter;
    /// <summary>
    /// Bullet borrowed by the most recent Trigger.
    /// </summary>
    private BulletBase _bullet;

    /// <summary>
    /// Result of CurSkillData.Clone() taken when the bullet is fired and passed to every Attack
    /// from this bullet; it keeps the last value if the current skill data is null at a later
    /// Trigger.
    /// </summary>
    private SkillData _forceSkillData;

    public AttackBehaviorBullet()
    {
        
    }

    public override void Init(TransBehaviorBase transBehavior)
    {
        base.Init(transBehavior);
    }

    public override void Trigger()
    {
        base.Trigger();

        thisCharacter = TranBehavior.SkillCompCtrl.SkillCtrl.Character;
        
        // Param format "bulletName;speed", e.g. "Arrow;20" gives bullet "Arrow" at speed 20; a
        // null or empty split keeps the defaults "Thrower2" and 15.
        string[] param = Util.GetStringArrayFromString(TranBehavior.SkillCompCtrl.Data.AttackBehaviorParam, ';');
        string bulletName = "Thrower2";
        float speed = 15f;
        if ( param != null && param.Length > 0)
        {
            bulletName = param[0];
            if (param.Length > 1)
            {
                // Invariant culture so "1.5" parses the same on any device locale.
                speed = float.Parse(param[1], System.Globalization.CultureInfo.InvariantCulture);
            }
        }

        string bulletURL = ResourceType.Model + "/Bullet/" + bulletName;
        GameObject bulletObj = PoolManager.Instance.BorrowResource(bulletURL, true);
        _bullet = bulletObj.GetComponent<BulletBase>();

        Transform targetTran = null;
        // May be null when no other character is found; the bullet then gets a null target
        // transform.
        CharacterBase target = CharacterManager.Instance.GetNearestCharacter(thisCharacter);
        if (target != null)
        {
            targetTran = target.transform;
        }

        Transform startTran = thisCharacter.GetBulletPoint();

        // Height of the bullet point above the caster's ground plane, not its world Y.
        float startPosY = startTran.transform.position.y - thisCharacter.PlanePosY;

        // Passes the caster's flip state and X scale so the bullet faces the same way as the
        // caster.
        _bullet.Init(bulletURL, startTran, targetTran, startPosY, thisCharacter.Flipped, new Callback<Collider2D, BulletBase>(HitCallback), thisCharacter.transform.localScale.x, speed);
        _bullet.Trigger();

        if (TranBehavior.SkillCompCtrl.SkillCtrl.CurSkillData != null)
        {
            _forceSkillData = TranBehavior.SkillCompCtrl.SkillCtrl.CurSkillData.Clone();
        }
    }

    public override void Update()
    {
        base.Update();
    }

    public override void End()
    {
        base.End();
    }

    /// <summary>
    /// Colliders without an AnimaController, or whose controller has no character, are ignored.
    /// </summary>
    public void HitCallback(Collider2D collider2d, BulletBase bullet)
    {
        AnimaController hitUnit = collider2d.gameObject.GetComponent<AnimaController>();

        CharacterBase touchedCharacter = null;
        if (hitUnit != null)
        {
            touchedCharacter = hitUnit.Character;
        }

        if (touchedCharacter != null)
        {
            // The bullet passes through its own caster.
            if (touchedCharacter == thisCharacter)
            {
                return;
            }
            // Allowed depth gap is (AttackBehaviorDepth - 15) / 100; e.g. a depth of 45 allows a Z
            // difference of 0.3 between target and bullet.
            if (Mathf.Abs(touchedCharacter.ReallyPosZ - bullet.ReallyPosZ) > (_tranBehavior.SkillCompCtrl.Data.AttackBehaviorDepth - 15) / 100f)
            {
                return;
            }
            if (Common.IncludeCharacterType((EffectTargetType)_tranBehavior.SkillCompCtrl.Data.EffectTargetType, thisCharacter.OneCharacterData.SceneCharacterData.CharacterType, touchedCharacter.OneCharacterData.SceneCharacterData.CharacterType))
            {
                thisCharacter.Attack(touchedCharacter, _tranBehavior.SkillCompCtrl, bullet.transform.position, _forceSkillData);
                // Only a target passing every check ends the bullet; rejected touches return
                // without ending it.
                bullet.End();
            }
        }
    }
}
