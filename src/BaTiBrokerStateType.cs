/// <summary>
/// BaTi phases, from create through use and vertigo to disappearing.
/// </summary>
public enum BaTiBrokerStateType
{
    None = 0,
    Create = 1,
    Creating = 2,
    StartUse = 3,
    Using = 4,
    StartVertigo = 5,
    Vertigoing = 6,
    StartDisappear = 7,
    Disappearing = 8
}
