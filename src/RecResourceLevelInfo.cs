/*
 * Extends RecWebBase with a list of entries holding type, lasttime and leftnum.
 */
using System.Collections.Generic;

public class RecResourceLevelInfo : RecWebBase
{
    public List<RescouceLevelInfo> info;

    public RecResourceLevelInfo()
	{
	}
}

public class RescouceLevelInfo
{
    public int type;
    public string lasttime;
    public int leftnum;
}
