using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// PlayerPrefs 增强工具，自行判断取存到哪里
/// </summary>
public class PlayerPrefsUtil
{
    static int _tempInt;
    /// <summary>
    /// Always sends the value to the server as a user tag. The local PlayerPrefs copy is written
    /// only when saveLocal is true.
    /// </summary>
    public static void SetInt(string key, int value, bool saveLocal = false)
    {
        if (saveLocal)
        {
            PlayerPrefs.SetInt(key, value);
        }
        ProxyUser.Instance.ReqSaveUserTags(key, value.ToString());
    }

    public static void SetFloat(string key, float value, bool saveLocal = false)
    {
        if (saveLocal)
        {
            PlayerPrefs.SetFloat(key, value);
        }
        ProxyUser.Instance.ReqSaveUserTags(key, value.ToString());
    }

    public static void SetString(string key, string value, bool saveLocal = false)
    {
        if (saveLocal)
        {
            PlayerPrefs.SetString(key, value);
        }
        ProxyUser.Instance.ReqSaveUserTags(key, value.ToString());
    }

    /// <summary>
    /// Server tags from the login data win over local storage. Local storage is read only when
    /// getLocal is true; otherwise defaultValue is returned.
    /// </summary>
    public static int GetInt(string key, int defaultValue = 0, bool getLocal = false, RecLogin recLogin = null)
    {
        _tempInt = defaultValue;
        RecLogin myRecLogin = recLogin;
        if (myRecLogin == null)
        {
            myRecLogin = ProxyUser.Instance.RecLogin;
        }

        if (myRecLogin != null && myRecLogin.UserInfo.NetWorkPlayerTags.ContainsKey(key))
        {
            // An unparsable server value yields 0 here, not defaultValue, because TryParse sets
            // its out value to 0 on failure.
            int.TryParse(myRecLogin.UserInfo.NetWorkPlayerTags[key], out _tempInt);
            return _tempInt;
        }
        else
        {
            if (getLocal)
            {
                return PlayerPrefs.GetInt(key, defaultValue);
            }
            else
            {
                return defaultValue;
            }
        }

    }




    public static float GetFloat(string key, float defaultValue = 0, bool getLocal = false, RecLogin recLogin = null)
    {
        RecLogin myRecLogin = recLogin;
        if (myRecLogin == null)
        {
            myRecLogin = ProxyUser.Instance.RecLogin;
        }

        if (myRecLogin != null && myRecLogin.UserInfo.NetWorkPlayerTags.ContainsKey(key))
        {
            // Unlike GetInt, an unparsable server value throws here.
            return float.Parse(myRecLogin.UserInfo.NetWorkPlayerTags[key]);
        }
        else
        {
            if (getLocal)
            {
                return PlayerPrefs.GetFloat(key, defaultValue);
            }
            else
            {
                return defaultValue;
            }
        }
    }



    public static string GetString(string key, string defaultValue = "", bool getLocal = false, RecLogin recLogin = null)
    {
        RecLogin myRecLogin = recLogin;
        if (myRecLogin == null)
        {
            myRecLogin = ProxyUser.Instance.RecLogin;
        }

        if (myRecLogin != null && myRecLogin.UserInfo.NetWorkPlayerTags.ContainsKey(key))
        {
            return myRecLogin.UserInfo.NetWorkPlayerTags[key];
        }
        else
        {
            if (getLocal)
            {
                return PlayerPrefs.GetString(key, defaultValue);
            }
            else
            {
                return defaultValue;
            }
        }
    }


    /// <summary>
    /// Removes the tag from the cached login data only; nothing is sent to the server here.
    /// </summary>
    public static void DeleteKey(string key, bool getLocal = false, RecLogin recLogin = null)
    {
        RecLogin myRecLogin = recLogin;
        if (myRecLogin == null)
        {
            myRecLogin = ProxyUser.Instance.RecLogin;
        }

        if (getLocal)
        {
            PlayerPrefs.DeleteKey(key);
        }
        if (myRecLogin != null && myRecLogin.UserInfo.NetWorkPlayerTags.ContainsKey(key))
        {
            myRecLogin.UserInfo.NetWorkPlayerTags.Remove(key);
        }
    }
    /// <summary>
    /// Reports true for a server tag even when getLocal is false.
    /// </summary>
    public static bool HasKey(string key, bool getLocal = false, RecLogin recLogin = null)
    {
        RecLogin myRecLogin = recLogin;
        if (myRecLogin == null)
        {
            myRecLogin = ProxyUser.Instance.RecLogin;
        }

        if (myRecLogin != null && myRecLogin.UserInfo.NetWorkPlayerTags.ContainsKey(key))
        {
            return myRecLogin.UserInfo.NetWorkPlayerTags.ContainsKey(key);
        }
        else
        {
            if (getLocal)
            {
                return PlayerPrefs.HasKey(key);
            }
            else
            {
                return false;
            }
        }

    }
}
