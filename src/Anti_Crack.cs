/*
 * Stores integers under string keys with a random offset added, so the stored number differs from
 * the real one; SetData records a value and CheckData later confirms that a claimed value matches
 * it.
 */
using System.Collections.Generic;
using UnityEngine; 

public class Anti_Crack
{
    private static int randomNum = 15862;
    private Dictionary<string, int> IntDictionary = new Dictionary<string, int>();
    private static Anti_Crack m_pIns;

    public Anti_Crack()
    {
        // Replaces the shared static offset. Random.Range with int arguments excludes its upper
        // bound.
        randomNum = Random.Range(-2147483647, 2147483646);
    }

    public static Anti_Crack Instance
    {
        get
        {
            if (m_pIns == null || ReferenceEquals(m_pIns, null))
            {
                m_pIns = new Anti_Crack();
            }
            return m_pIns;
        }
    }
    public void SetData(string key, int value)
    {
        int _value = value + randomNum;
        if (IntDictionary.ContainsKey(key))
        {
            IntDictionary[key] = _value;
        }
        else
        {
            IntDictionary.Add(key, _value);
        }
    }

    public bool CheckData(string key,int value)
    {
        int _value = value + randomNum;
        // TryGetValue overwrites _value with the stored sum, and an unknown key skips the
        // comparison and returns true. Integer addition wraps the same way on both sides, so large
        // values still compare equal.
        if (IntDictionary.TryGetValue(key, out _value))
        {
            if (_value != value + randomNum)
            {
                return false;
            }
        }
        return true;
    }
}
