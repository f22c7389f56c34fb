/*
 * Holds the player's persistent game state behind a replaceable singleton and supplies the
 * encrypted PlayerPrefs storage it uses. Gold and gem counts are clamped properties, music and
 * sound volumes go to PlayerPrefsUtil on every access, and Save and Load hand the bulk save to
 * ProxyGameStaticData. Any value can also be stored under a key in two ways: as a DES-encrypted
 * string through SaveData and LoadData, or as a BinaryFormatter object, Base64-encoded and then
 * encrypted, through Save<T> and Load<T>. Each loader returns the caller's default when the key is
 * empty.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;




[Serializable]
public class GameStaticData
{
    public GameStaticData()
    {
        GoldSize = 0;
        GemSize = 0;

        WeaponFragments = new Dictionary<int, Fragment>();
        HeroFragments = new Dictionary<int, Fragment>();
    }

    #region 单例模式
    private static GameStaticData m_pIns = null;



    /// <summary>
    /// Created lazily on first access; the public setter lets any caller swap in another instance,
    /// which all later readers then see.
    /// </summary>
    public static GameStaticData Instance
    {
        get
        {
            if (m_pIns == null)
            {
                if (m_pIns == null)
                {
                    m_pIns = new GameStaticData();
                }
            }
            return m_pIns;
        }
        set { m_pIns = value; }
    }

    #endregion

    public int GoldSize
    {
        get { return _GoldSize; }
        // Values above 99,999,999 are stored as that cap, so 100,000,000 becomes 99,999,999;
        // negative values are kept as given.
        set
        {
            if (value > 99999999)
            {
                value = 99999999;
            }
            _GoldSize = value;
        }
    }



    public int GemSize
    {
        get { return _GemSize; }
        // Capped at 999,999, so 1,200,000 is stored as 999,999.
        set
        {
            if (value > 999999)
            {
                value = 999999;
            }
            _GemSize = value;
        }

    }

    /// <summary>
    /// Not backed by a field: each read goes to PlayerPrefsUtil with a default of 0.7, and the
    /// setter writes only when the value differs from the stored one.
    /// </summary>
    public float musicVolume
    {
        get
        {
            return PlayerPrefsUtil.GetFloat(PlayerPrefsEnum.Music.ToString(), 0.7f, false);
        }
        set
        {
            if(this.musicVolume != value)
            {
                PlayerPrefsUtil.SetFloat(PlayerPrefsEnum.Music.ToString(), value,false);
            }

        }
    }

    /// <summary>
    /// Same scheme as musicVolume, with a default of 1.0.
    /// </summary>
    public float soundVolume
    {
        get
        {
            return PlayerPrefsUtil.GetFloat(PlayerPrefsEnum.Sound.ToString(), 1.0f, false);
        }
        set
        {
            if (this.soundVolume != value)
            {
                PlayerPrefsUtil.SetFloat(PlayerPrefsEnum.Sound.ToString(), value, false);
            }

        }
    }

	public Dictionary<int, Fragment> HeroFragments { get; set; }

	public Dictionary<int, Fragment> WeaponFragments { get; set; }
    private int _GoldSize;
    private int _GemSize;


	public static void Save()
	{
		ProxyGameStaticData.Instance.SaveGameData ();
	}

	/// <summary>
	/// After the proxy load, the LevelTiralRoleCount entry is overwritten with an empty dictionary,
	/// so it starts empty after every Load.
	/// </summary>
	public static void Load()
	{
		ProxyGameStaticData.Instance.LoadGameData ();

		GameStaticData.Save<Dictionary<int, int>>("LevelTiralRoleCount",new Dictionary<int,int>());
	}


    #region 序列化函数
    /// <summary>
    /// 序列化
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="obj"></param>
    /// <returns></returns>
    private static string Serialize<T>(T obj)
    {
        // Any serialization failure, such as a type not marked Serializable, is logged and yields
        // an empty string, which Save<T> then encrypts and stores.
        try
        {
            IFormatter formatter = new BinaryFormatter();
            MemoryStream stream = new MemoryStream();
            formatter.Serialize(stream, obj);
            stream.Position = 0;
            byte[] write = new byte[stream.Length];
            stream.Read(write, 0, write.Length);
            stream.Flush();
            stream.Close();
            return Convert.ToBase64String(write);
        }
        catch (Exception e)
        {
            Debug.LogError("Load失败,原因:" + e.Message);
            return string.Empty;
        }
    }
    /// <summary>
    /// 反序列化
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="objdef"></param>
    /// <param name="str"></param>
    /// <returns></returns>
    private static T Desrialize<T>(T objdef, string str)
    {
        T res = default(T);
        // Text that is not valid Base64, or a stream that does not hold a T, returns objdef
        // instead of throwing.
        try
        {
            IFormatter formatter = new BinaryFormatter();
            byte[] temp = Convert.FromBase64String(str);
            MemoryStream stream = new MemoryStream(temp);
            res = (T)formatter.Deserialize(stream);
            stream.Flush();
            stream.Close();
        }
        catch (Exception e)
        {
            Debug.LogError("反序列化失败,原因:" + e.Message);
            return objdef;
        }
        return res;
    }
    #endregion
    #region 其他 数据存储

    /// <summary>
    /// 存储一个值
    /// </summary>
    /// <param name="key"></param>
    /// <param name="value"></param>
    public static void SaveData(string key, string value)
    {
        PlayerPrefs.SetString(key, PGText.EncryptDES(value, PlayerPrefsEnum.PGSoulGear.ToString()));
    }
    //读取缓存值
    public static string LoadData(string key, string defaultValue)
    {
        string result = PlayerPrefs.GetString(key, string.Empty);
        // A missing key reads back as empty and returns defaultValue without decrypting.
        if (string.IsNullOrEmpty(result))
            return defaultValue;

        //解密
        result = PGText.DecryptDES(result, "PGSoulGear");

        return result;

    }

    public static void SaveData(string key, int value)
    {
        SaveData(key, value.ToString());
    }
    public static int LoadData(string key, int defaultValue)
    {
        int iValue = defaultValue;
        string value = LoadData(key, string.Empty);
        // Text that does not parse as a number falls back to defaultValue: "12" gives 12, while
        // "abc" gives the default.
        if (!int.TryParse(value, out iValue))
            iValue = defaultValue;
        return iValue;
    }

    public static void SaveData(string key, bool value)
    {
        SaveData(key, value ? 1 : 0);
    }

    public static bool LoadData(string key, bool defaultValue)
    {
        int defaultV = defaultValue ? 1 : 0;
        int state = LoadData(key, defaultV);
        // Only a stored 1 reads as true; 0, 2 or any other number reads as false.
        return state == 1 ? true : false;
    }

    #endregion

    #region 通用存储第二种
    /// <summary>
    /// 保存
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="key"></param>
    /// <param name="obj"></param>
    public static void Save<T>(String key, T obj)
    {
        string value = Serialize<T>(obj);
        PlayerPrefs.SetString(key, PGText.EncryptDES(value, PlayerPrefsEnum.PGSoulGear.ToString()));
    }
    /// <summary>
    /// 读取
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="key"></param>
    /// <param name="obj"></param>
    /// <returns></returns>
    public static T Load<T>(String key, T obj)
    {
        // A missing key logs a message and returns the passed-in obj as the default.
        string value = PlayerPrefs.GetString(key);
        if (string.IsNullOrEmpty(value))
        {
            Debug.Log(key + " data is null!");
            return obj;
        }
        //解密
        string result = PGText.DecryptDES(value, "PGSoulGear");

        return Desrialize<T>(obj, result);
    }
    #endregion

}
