/// <summary>
/// How a VIP bonus of the week login reward is added: AddNum adds the value, AddRate adds that
/// share of the base amount. 0 in the table means no bonus.
/// </summary>
public enum VIPRewardAddType
{
    AddNum = 1,
    AddRate = 2
}
