using UnityEngine;

public class TransBehaviorFactory
{
    /// <summary>
    /// Every TransBehaviorType runs as the base behaviour (the table names no other kind).
    /// </summary>
    public static TransBehaviorBase CreateTransBehavior(TransBehaviorType type, SkillCompController skillCompCtrl)
    {
        TransBehaviorBase transBehavior = new TransBehaviorBase();
        transBehavior.Init(skillCompCtrl);
        return transBehavior;
    }
}
