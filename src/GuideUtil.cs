/*
 * Stores guide completion through PlayerPrefsUtil under the Guide_ prefix followed by the id, so
 * guide 12 uses Guide_12; any nonzero value counts as passed.
 */
using UnityEngine;

public class GuideUtil : MonoBehaviour
{
    public static bool IsPassGuide(int guideId)
    {
        return PlayerPrefsUtil.GetInt(PlayerPrefsEnum.Guide_.ToString() + guideId) == 0 ? false : true;
    }

    public static void SetGuidePass(int guideId)
    {
        PlayerPrefsUtil.SetInt(PlayerPrefsEnum.Guide_.ToString() + guideId, 1);
    }
}
