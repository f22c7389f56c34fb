/*
 * Extends RecWebBase with a MaxPayUser map from integer keys to strings.
 */
using System.Collections.Generic;

public class RecMaxPayUser : RecWebBase
{

    public Dictionary<int, string> MaxPayUser;
    public RecMaxPayUser()
    {
    }

}
