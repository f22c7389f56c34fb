/// <summary>
/// The bullet movements TransMoveFactory creates, named after their classes.
/// </summary>
public enum TransMoveType
{
    TransStraightMove = 0,
    TransAngleFollowMove = 1
}
