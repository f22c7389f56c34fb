/*
 * Adds an actor id, an EventType, a parameter string and an int to the plot base, and supports
 * shallow copies through ICloneable.
 */
using System;

public class PlotDirectorData : PlotDataBase,ICloneable
{
    public PlotDirectorData()
    { 
    }

    /// <summary>
    /// Forwards to the typed Clone, so both routes give the same copy.
    /// </summary>
    object ICloneable.Clone()
    {
        return this.Clone();
    }
    [CsvColumn]
    public int  Actor
    {
        get;
        set;
    }
    [CsvColumn]
    public StateType EventType
    {
        get;
        set;
    }
    [CsvColumn]
    public string EventParam
    {
        get;
        set;
    }
    [CsvColumn]
    public int RightNowToNext
    {
        get;
        set;
    }

    public PlotDirectorData Clone()
    {
        return (PlotDirectorData)this.MemberwiseClone();
    }

   
    public override string ToString()
    {
        // EventType is written as its int value, which makes eight comma-separated fields in all.
        return base.ToString() + string.Format(",{0},{1},{2},{3}", Actor, (int)EventType, EventParam, RightNowToNext);
    }
}
