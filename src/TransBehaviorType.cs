/// <summary>
/// SkillCompData.TransChangeType as read by TransBehaviorFactory. The code names no value; 0 is
/// the table's empty cell.
/// </summary>
public enum TransBehaviorType
{
    None = 0
}
