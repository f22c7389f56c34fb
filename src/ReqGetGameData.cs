/*
 * Fetches game data with a request that adds no fields; its reply wraps a GameStaticData. Also
 * defines GameData, which clamps gold and gem totals and keeps music and sound volumes in
 * PlayerPrefsUtil instead of in fields.
 */
using System.Collections.Generic;
using BestHTTP;
using UnityEngine;


public class ReqGetGameData : ReqWebBase
{
    public override void HttpRequest()
    {
        this.WebMsgType = WEB_MSG_TYPE.REQ_GET_GAME_DATA;
        base.HttpRequest();
    }
}

public class RecGetGameData : RecWebBase
{
    public GameStaticData gamedata;
}

public class GameData
{
    private int _GoldSize;
    public int GoldSize
    {
        get { return this._GoldSize; }
        set
        {
            // Only the upper bound is enforced. Setting 100000000 stores 99999999, while negative
            // values pass through unchanged.
            if (value > 99999999)
            {
                value = 99999999;
            }

            this._GoldSize = value;
        }
    }

    private int _GemSize;

    public int GemSize
    {
        get { return this._GemSize; }
        set
        {
            // Same rule with a lower cap: 1000000 becomes 999999.
            if (value > 999999)
            {
                value = 999999;
            }

            this._GemSize = value;
        }
    }


    public float musicVolume
    {
        get
        {
            // Each read goes to PlayerPrefsUtil, with 0.7f passed as the fallback argument.
            return PlayerPrefsUtil.GetFloat(PlayerPrefsEnum.Music.ToString(), 0.7f);
        }
        set
        {
            // Compares against the stored value, so assigning the current volume skips the write.
            if (musicVolume != value)
            {
                PlayerPrefsUtil.SetFloat(PlayerPrefsEnum.Music.ToString(), value);
            }
        }
    }

    public float soundVolume
    {
        get
        {
            return PlayerPrefsUtil.GetFloat(PlayerPrefsEnum.Sound.ToString(), 1.0f);
        }
        set
        {
            if (soundVolume != value)
            {
                PlayerPrefsUtil.SetFloat(PlayerPrefsEnum.Sound.ToString(), value);
            }
        }
    }

    public Dictionary<int, Fragment> HeroFragments { get; set; }
    public Dictionary<int, Fragment> WeaponFragments { get; set; }

    public string m_ServerTime { get; set; }
}
