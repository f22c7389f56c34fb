/*
 * Holds one lottery row: its LotteryId, GiftBagId, picture, title and ShowLevel, and offers a copy
 * through ICloneable.
 */
using System;

public class LotteryData : DataBase, ICloneable
{
    [CsvColumn]
    public int Id { get; set; }

    [CsvColumn]
    public int LotteryId { get; set; }

    [CsvColumn]
    public int GiftBagId { get; set; }

    [CsvColumn]
    public string Pic { get; set; }

    [CsvColumn]
    public string Title { get; set; }

    [CsvColumn]
    public int ShowLevel { get; set; }

    #region ICloneable 成员

    /// <summary>
    /// MemberwiseClone gives a shallow copy; every property here is an int or a string, so the
    /// copy's values for them stand alone.
    /// </summary>
    public LotteryData Clone()
    {
        return (LotteryData)MemberwiseClone();
    }

    /// <summary>
    /// Forwards to the typed Clone so both entry points return the same copy.
    /// </summary>
    object ICloneable.Clone()
    {
        return Clone();
    }
    #endregion

}
