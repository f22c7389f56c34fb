/*
 * Reports five player stats. HttpRequest tags the message type and calls the base, and
 * CreateRequest appends attack, defence, health, combat power and level as form fields.
 */
using BestHTTP;

public class ReqAttackDefenceHealth : ReqWebBase
{
    public int Attack;
    public int Defence;
    public int Health;
    public int CombatPower;
    public int Lv;
    public override void HttpRequest()
    {
        this.WebMsgType = WEB_MSG_TYPE.REQ_ATTACK_DEFENCE_HEALTH;
        base.HttpRequest();
    }

    public override HTTPRequest CreateRequest()
    {
        HTTPRequest retRequest = base.CreateRequest();
        retRequest.AddField("attack", Attack.ToString());
        retRequest.AddField("defence", this.Defence.ToString());
        retRequest.AddField("health", this.Health.ToString());
        // CombatPower goes out under the short key cp rather than under its field name.
        retRequest.AddField("cp", this.CombatPower.ToString());
        retRequest.AddField("lv", this.Lv.ToString());
        return retRequest;
    }
}


public class RecAttackDefenceHealth : RecWebBase
{

}
