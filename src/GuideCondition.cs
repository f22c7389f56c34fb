
//引导条件，能否开启引导
public class GuideCondition
{
    /// <summary>
    /// Condition ids 1 and 2 pass only while the player's Stage table lacks key 6 or key 4
    /// respectively; any other id, 0 included, always passes.
    /// </summary>
    public static bool PassGuideCondition(int conditionId)
    {
        switch (conditionId)
        {
            case 1:
                if (!ProxyUser.Instance.RecLogin.UserInfo.Stage.ContainsKey(6))
                {
                    return true;
                }
                break;
            case 2:
                if (!ProxyUser.Instance.RecLogin.UserInfo.Stage.ContainsKey(4))
                {
                    return true;
                }
                break;
            default:
                return true;
        }
        return false;
    }
}
