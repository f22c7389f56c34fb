/// <summary>
/// NewItemData.ItemType values of the blood bottle and medicine items, which get a round effect
/// on the level result. ItemType has no such items; these numbers are outside its ranges.
/// </summary>
public enum BackBagType
{
    BloodRoundBottle = 1001,
    BloodRoundMeds = 1002
}
