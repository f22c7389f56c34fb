/*
 * Tints the town scene for Day, Dusk or Night. InitWeather must run first: it fills
 * _colorCollection, mapping each type to its colour list, then shows Day. ShowWeather applies
 * colour entries 0 to 3 to four sprite groups, activates the JianBianLst entry whose index equals
 * the weather's enum value, and leaves only that time of day's object group active.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class WeatherTownScript : MonoBehaviour
{
    public List<UI2DSprite> CommonTownsSprites;
    public List<UI2DSprite> FirstTownsSprites;
    public List<UI2DSprite> SecondTownsSprites;
    public List<UI2DSprite> ThirdTownsSprites;

    public List<UI2DSprite> JianBianLst;

    public List<Color> DayColorLst;
    public List<Color> DuskColorLst;
    public List<Color> NightColorLst;

    //阴影颜色
    public List<UI2DSprite> TownShadows;

    //其它可移动特效
    public List<GameObject> DayTimeObjs;
    public List<GameObject> DuskTimeObjs;
    public List<GameObject> NightTimeObjs;

    WeatherType _weatherType;

    public WeatherType WeatherType
    {
        get
        {
            return _weatherType;
        }
    }

    Dictionary<WeatherType, List<Color>> _colorCollection = new Dictionary<WeatherType, List<Color>>();

    public void InitWeather()
    {
        //为了解决第一次就显示伏羲殿效果
        for (var i = 0; i < JianBianLst.Count; i++)
        {
            JianBianLst[i].gameObject.SetActive(false);
        }
        
        // Filled only when empty, since adding an existing key to a Dictionary throws; repeated
        // InitWeather calls keep the first lists.
        if (_colorCollection == null || _colorCollection.Count <= 0)
        {
            _colorCollection.Add(WeatherType.Day, DayColorLst);
            _colorCollection.Add(WeatherType.Dusk, DuskColorLst);
            _colorCollection.Add(WeatherType.Night, NightColorLst);
        }

        ShowWeather(WeatherType.Day);
    }

    public void ShowWeather(WeatherType weatherType)
    {
        _weatherType = weatherType;

        // Each colour list needs at least 4 entries: 0 for common sprites, 1 to 3 for the first,
        // second and third town groups. A type missing from _colorCollection, such as None, throws
        // KeyNotFoundException here.
        foreach (var c in CommonTownsSprites)
        {
            c.color = _colorCollection[_weatherType][0];
        }

        foreach (var c in FirstTownsSprites)
        {
            c.color = _colorCollection[_weatherType][1];
        }

        foreach (var c in SecondTownsSprites)
        {
            c.color = _colorCollection[_weatherType][2];
        }

        foreach (var c in ThirdTownsSprites)
        {
            c.color = _colorCollection[_weatherType][3];
        }

        for (var i = 0; i < JianBianLst.Count; i ++ )
        {
            // Depends on the enum's integer values matching the list order; an index equal to no
            // weather value stays hidden.
            if((int)_weatherType == i)
            {
                JianBianLst[i].gameObject.SetActive(true);
            }
            else
            {
                JianBianLst[i].gameObject.SetActive(false);
            }
        }

        //处理Dusk和Night由哪个图片显示
        if (_weatherType == WeatherType.Day)
        {
            // Each branch hides the other two groups before showing its own, so only one
            // time-of-day group stays active.
            foreach (var d in DuskTimeObjs)
            {
                d.SetActive(false);
            }
            foreach (var d in NightTimeObjs)
            {
                d.SetActive(false);
            }
            foreach (var d in DayTimeObjs)
            {
                d.SetActive(true);
            }
        }
        else if (_weatherType == WeatherType.Dusk)
        {
            foreach (var d in DayTimeObjs)
            {
                d.SetActive(false);
            }
            foreach (var d in NightTimeObjs)
            {
                d.SetActive(false);
            }
            foreach (var d in DuskTimeObjs)
            {
                d.SetActive(true);
            }
        }
        else if (_weatherType == WeatherType.Night)
        {
            foreach (var d in DayTimeObjs)
            {
                d.SetActive(false);
            }
            foreach (var d in DuskTimeObjs)
            {
                d.SetActive(false);
            }
            foreach (var d in NightTimeObjs)
            {
                d.SetActive(true);
            }
        }
    }
}
