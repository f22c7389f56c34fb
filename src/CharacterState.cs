/// <summary>
/// Character lifecycle states; Dying is 2 though listed last, so values skip declaration order.
/// </summary>
public enum CharacterState
{
    Reaady = 0,
    Fighting = 1,
    Entering = 3,
    Reviving = 4,
    Dying = 2
}
