// Stand-in for the KGF utility library (not available here): the array-to-list helper.
using System.Collections.Generic;

public static class KGFUtility
{
    public static List<T> ToDynList<T>(this T[] theArray)
    {
        return new List<T>(theArray);
    }
}
