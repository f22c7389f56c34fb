/// <summary>
/// Adds a public VipType field to ReqWebBase; no request overrides are defined.
/// </summary>
public class ReqBecomeVip : ReqWebBase
{
    public int VipType;

    public ReqBecomeVip()
    {

    }
}
