/*
 * Holds the display data for one award tip: the constructor sets every field once, the getters
 * return the strings and index unchanged, and the two sprite properties load their images from
 * resources each time they are read.
 */
using UnityEngine;

public class AwardTipStruct
{
    int duanWeiIndex;
    private string AwardIconpath = string.Empty;
    private string AwardNameIconPath = string.Empty;
    private string AwardTitleName = string.Empty;
    private string AwardLevel = string.Empty;
    private string tip = string.Empty;
    /// <summary>
    /// Arguments map one-to-one onto the private fields with no validation, so null strings reach
    /// the getters unchanged.
    /// </summary>
    public AwardTipStruct(string _AwardIconpath, string _AwardNameIconPath, string _AwardTitleName, string _AwardLevel, string _tip,int _DuanWeiIndex)
    {
        AwardIconpath = _AwardIconpath;
        AwardNameIconPath = _AwardNameIconPath;
        AwardTitleName = _AwardTitleName;
        AwardLevel = _AwardLevel;
        tip = _tip;
        duanWeiIndex = _DuanWeiIndex;
    }

    /// <summary>
    /// Nothing is cached, so each read loads the sprite again; a null or empty path returns null
    /// without a lookup.
    /// </summary>
    public Sprite AwardIconSprite
    {
        get
        {
            Sprite _sprite = null;
            if (!string.IsNullOrEmpty(AwardIconpath))
            {
                _sprite = Common.GetSpriteFromResources(AwardIconpath, false);
            }
            return _sprite;
        }
    }

    /// <summary>
    /// Follows the same rule as AwardIconSprite, using the name-icon path.
    /// </summary>
    public Sprite AwardNameIconSprite
    {
        get
        {
            Sprite _sprite = null;
            if (!string.IsNullOrEmpty(AwardNameIconPath))
            {
                _sprite = Common.GetSpriteFromResources(AwardNameIconPath, false);
            }
            return _sprite;
        }
    }

    public string TitleName
    {
        get
        {
            return AwardTitleName;
        }
    }

    public string AwardLevelName
    {
        get
        {
            return AwardLevel;
        }
    }

    public string Tip
    {
        get
        {
            return tip;
        }
    }

    public int DuanWeiIndex
    {
        get
        {
            return duanWeiIndex;
        }
    }
}
