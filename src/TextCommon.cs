/*
 * Maps each blacklist type to its notice text; the login and CP entries share the same general
 * message.
 */
using UnityEngine;
using System.Collections.Generic;

public class TextCommon
{
    public static Dictionary<BlackListType, string> BlackListTips = new Dictionary<BlackListType, string>() 
    { 
        { BlackListType.CouldLogin, "您在黑名单中,请联系客服" },
        { BlackListType.ThreeVsThree, "您在黑名单(武林大会)中,请联系客服" },
        { BlackListType.OneVsOne, "您在黑名单(华山论剑)中,请联系客服" },
        { BlackListType.CP, "您在黑名单中,请联系客服" },
    };
}
