/*
 * Extends TaskData with an AchieveValue list of ints, null until assigned.
 */
using System.Collections.Generic;

public class LinkTaskData : TaskData
{
    [CsvColumn]
    public List<int> AchieveValue { get; set; }
}
