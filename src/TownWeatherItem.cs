/*
 * Makes a town object follow the weather state: each item registers with TownWeatherManager in
 * Start and unregisters in OnDestroy, and the manager calls SetByWeather on every registered item.
 * Each WeatherItemShow entry holds the objects and sprite colour for one WeatherType.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class TownWeatherItem : MonoBehaviour
{
    public List<UI2DSprite> MainSprites;
    public List<WeatherItemShow> WeatherItemShows;
    public bool UpdateOnEnable;

    SystemBtn _systemBtn;

    public SystemBtn SystemBtn
    {
        get
        {
            return _systemBtn;
        }
    }
    void Start ()
    {
        TownWeatherManager.Instance.AddWeatherItem(this);

        // Applies the manager's current weather at once instead of waiting for its next change;
        // the flag is checked in Start, not OnEnable.
        if (UpdateOnEnable)
        {
            SetByWeather(TownWeatherManager.Instance.WeatherType);
        }
        if (_systemBtn == null)
        {
            _systemBtn = this.GetComponent<SystemBtn>();
        }
    }

    void OnDestroy()
    {
        TownWeatherManager.Instance.RemoveWeatherItem(this);
    }

    public void SetByWeather(WeatherType weatherType)
    {
        // The matching entry is activated and every other entry deactivated; if none matches, all
        // Shows lists are hidden and no colour changes.
        for (int i = 0; i < WeatherItemShows.Count; i ++)
        {
            if (WeatherItemShows[i].WeatherType == weatherType)
            {
                WeatherItemShows[i].SetActive(this, true);
            }
            else
            {
                WeatherItemShows[i].SetActive(this);
            }
        }
    }


}

[System.Serializable]
public class WeatherItemShow
{
    public WeatherType WeatherType;
    public Color MainSpriteColor;
    public List<GameObject> Shows;

    public void SetActive(TownWeatherItem townWeatherItem, bool active = false)
    {
        for (int i = 0; i < Shows.Count; i ++)
        {
            Shows[i].SetActive(active);
        }

        // Sprites are recoloured only for the active entry and, when a SystemBtn is present, only
        // if its system is unlocked or may open while locked; otherwise they keep their colour.
        bool change = true;
        if (townWeatherItem.SystemBtn != null)
        {
            if (Common.CanOpenHudWhenLock(townWeatherItem.SystemBtn.SystemType)
                || SystemUtil.IsUnlockSystem(townWeatherItem.SystemBtn.SystemType) == true)
            {
                change = true;
            }
            else
            {
                change = false;
            }
        }
        

        if (change && active)
        {
            for(int i = 0;i < townWeatherItem.MainSprites.Count; i ++)
            {
                townWeatherItem.MainSprites[i].color = MainSpriteColor;
            }
        }
    }
};
