/*
 * Base fields inherited by each Rec response class: Result, ErrMsg and an int-to-int Attach map.
 */
using System.Collections.Generic;

public class RecWebBase
{
    public int Result;
    public string ErrMsg;
    public Dictionary<int, int> Attach;
}
