/*
 * Maps an AttackBehaviorType to its concrete attack class and initialises it with the given
 * transition behavior. A type matching none of the four cases returns null without Init, so
 * callers must handle null.
 */
using UnityEngine;

public class AttackBehaviorFactory : MonoBehaviour
{
    public static AttackBehaviorBase CreateAttackBehavior(AttackBehaviorType type, TransBehaviorBase transBehavior)
    {
        AttackBehaviorBase attackBehavior = null;
        if (type == AttackBehaviorType.Bullet)
        {
            attackBehavior = new AttackBehaviorBullet();
        }
        if (type == AttackBehaviorType.Colliderr)
        {
            attackBehavior = new AttackBehaviorCollider();
        }
        if (type == AttackBehaviorType.Normal)
        {
            attackBehavior = new AttackBehaviorNormal();
        }
        if (type == AttackBehaviorType.AttackPoint)
        {
            attackBehavior = new AttackBehaviorPoint();
        }

        // Init is skipped when nothing was created.
        if (attackBehavior != null)
        {
            attackBehavior.Init(transBehavior);
        }

        return attackBehavior;
    }
}
