/*
 * Holds the town's current WeatherType and pushes it to every registered TownWeatherItem. The type
 * comes from server time, recomputed in Start and on GET_SERVER_TIME_SUCCESS and ONLY_SHOW_MAIN,
 * and SetWeather then lets the player's stage progress override it. Awake sets the static instance
 * so items can register from their own Start.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class TownWeatherManager : MonoBehaviour
{
    static TownWeatherManager _instance;

    public static TownWeatherManager Instance
    {
        get
        {
            return _instance;
        }
    }

    void Awake()
    {
        _instance = this;
    }

    void Start()
    {
        InitWeather();
        Broadcast.BroadcastMsg.Instance.AddListener(MSG_HUD.GET_SERVER_TIME_SUCCESS.ToString(), new Broadcast.Callback(InitWeather));
        Broadcast.BroadcastMsg.Instance.AddListener(MSG_HUD.ONLY_SHOW_MAIN.ToString(), new Broadcast.Callback(InitWeather));
    }

    void OnDestroy()
    {
        Broadcast.BroadcastMsg.Instance.ReleaseListener(MSG_HUD.GET_SERVER_TIME_SUCCESS.ToString(), new Broadcast.Callback(InitWeather));
        Broadcast.BroadcastMsg.Instance.ReleaseListener(MSG_HUD.ONLY_SHOW_MAIN.ToString(), new Broadcast.Callback(InitWeather));
    }

    WeatherType _tempWeatherType;

    public void InitWeather()
    {
        int tempHour = ServerTime.Instance.GetTime().Hour;
        // Hours 6 to 18 are Day, the rest Night: 5 gives Night, 6 gives Day, 19 gives Night.
        if(tempHour > 5 && tempHour < 19)
        {
            _tempWeatherType = WeatherType.Day;
        }
        else
        {
            _tempWeatherType = WeatherType.Night;
        }

        // The comparison uses the stored type, which may be the stage-adjusted one, so an override
        // can make later calls apply again; the initial None makes the first call apply.
        if (_tempWeatherType==_weatherType)
        {
            return;
        }

        _weatherType = _tempWeatherType;


        SetWeather(_weatherType);
    }


    WeatherType _weatherType = WeatherType.None;

    public WeatherType WeatherType
    {
        get
        {
            return _weatherType;
        }
    }

    public List<TownWeatherItem> TownWeatherItem = new List<TownWeatherItem>();

    public void SetWeather(WeatherType weatherType)
    {
        _weatherType = weatherType;

        if (ProxyUser.Instance.RecLogin.UserInfo != null)
        {
            // Stage progress wins over the clock: stage 1 without stage 2 forces Day, stage 2
            // without stage 3 forces Night, otherwise the clock value stays.
            if (ProxyUser.Instance.RecLogin.UserInfo.Stage.ContainsKey(1) && !ProxyUser.Instance.RecLogin.UserInfo.Stage.ContainsKey(2))
            {
                _weatherType = WeatherType.Day;
            }
            else if (ProxyUser.Instance.RecLogin.UserInfo.Stage.ContainsKey(2) && !ProxyUser.Instance.RecLogin.UserInfo.Stage.ContainsKey(3))
            {
                _weatherType = WeatherType.Night;
            }
        }

        foreach (var item in TownWeatherItem)
        {
            item.SetByWeather(_weatherType);
        }
    }

    public void AddWeatherItem(TownWeatherItem item)
    {
        // Duplicates are ignored, so an item is updated once per SetWeather.
        if (!TownWeatherItem.Contains(item))
        {
            TownWeatherItem.Add(item);
        }
    }

    public void RemoveWeatherItem(TownWeatherItem item)
    {
        if (TownWeatherItem.Contains(item))
        {
            TownWeatherItem.Remove(item);
        }
    }
}
