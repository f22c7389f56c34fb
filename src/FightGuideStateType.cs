/// <summary>
/// Steps of the fight tutorial from start to over, alternating a move-to step with each skill step,
/// plus BaTi, WuXue and member change steps.
/// </summary>
public enum FightGuideStateType
{
    None = 0,
    FightGuideStart = 1,
    FightGuideOver = 2,
    FightGuideMoveToNormalSkill = 3,
    FightGuideNormalSkill = 4,
    FightGuideMoveToSkill1 = 5,
    FightGuideSkill1 = 6,
    FightGuideMoveToSkill2 = 7,
    FightGuideSkill2 = 8,
    FightGuideMoveToSkill3 = 9,
    FightGuideSkill3Fail = 10,
    FightGuideSkill3 = 11,
    FightGuideBaTi = 12,
    FightGuideMoveToWuXue = 13,
    FightGuideWuXue = 14,
    FightGuideChangeMember = 15
}
