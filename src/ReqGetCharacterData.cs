/*
 * Fetches character data with a request that adds no fields. The reply's Character_Data holds hero
 * unlock, upgrade, purchase and guide state, plus fragments for each hero.
 */
using System.Collections.Generic;
using BestHTTP;


public class ReqGetCharacterData : ReqWebBase
{
    public override void HttpRequest()
    {
        this.WebMsgType = WEB_MSG_TYPE.REQ_GET_CHARACTER_DATA;
        base.HttpRequest();
    }
}


public class RecGetCharacterData : RecWebBase
{
    public Character_Data gamedata;
}

public class Character_Data
{
    public List<int> NewHeroUnlockedShow;

    public Dictionary<int, int> HerosUpgradesFlag;

    public List<int> CharactersBuyFlag;
    public int LevelHeroId;
    public int HeroId;
    public int HeroLevel;
    public List<int> FinishedGuideZoneID;

    public int BuyHeroID;

    /// <summary>
    /// Keyed by int with a Fragment per entry, the same shape GameData uses for HeroFragments.
    /// </summary>
    public Dictionary<int, Fragment> HeroFragments;
}
