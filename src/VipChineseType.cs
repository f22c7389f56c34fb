/// <summary>
/// Display names of VipType, value for value; a VipType is cast to it for labels.
/// </summary>
public enum VipChineseType
{
    非VIP = 0,
    白银VIP = 1,
    黄金VIP = 2,
    钻石VIP = 3
}
