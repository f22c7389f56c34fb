/*
 * Builds a new fight mode object for the requested FightModeType and sets that type on it. Unknown
 * types log an error and get a KOF mode instead, so callers never receive null.
 */
using UnityEngine;

public class FightModeFactory
{

    public static FightModeBase CreateFightMode(FightModeType fightModeType)
    {
        FightModeBase fightMode = null;
        if (fightModeType == FightModeType.ThreeVSThree)
        {
            fightMode = new FightMode3vs3();
            fightMode.FightModeType = FightModeType.ThreeVSThree;
        }
        else if (fightModeType == FightModeType.KOF)
        {
            fightMode = new FightModeKOF();
            fightMode.FightModeType = FightModeType.KOF;
        }
        else if (fightModeType == FightModeType.SingleTest)
        {
            fightMode = new FightModeSingleTest();
            fightMode.FightModeType = FightModeType.SingleTest;
        }
        else 
        {
            Debug.LogError("没有找到对应的战斗模式");
            // This fallback branch does not assign FightModeType, unlike the matched branches.
            fightMode = new FightModeKOF();
        }

        return fightMode;
    }

}
