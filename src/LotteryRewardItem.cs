/*
 * Shows one lottery reward as a WuGong icon, a hero card or a weapon display, chosen by the item's
 * ItemType, and can black the reward out. SetData stores the item and depth and calls UpdateUI,
 * which toggles the three display roots and fills the name label. SetOverDisplay, SetColor and
 * Return then act on whichever display the stored type chose. Init should run first so the hero
 * card and weapon root are initialised.
 */
using UnityEngine;

public class LotteryRewardItem : MonoBehaviour {
    private NewItemData _data;
    private int _depth;

    public UI2DSprite DecorateObj;
    public GameObject CardObj;
    public GameObject WuGongObj;
    public LotteryWeaponShowItem WeaponRoot;

    public HeroCard HeroCard;
    public WuXueIcon WuGongIcon;
    public UILabel NameLbl;

    private Color[] _oldSpritesColor;
    public UI2DSprite[] _allSprites;
    private bool _getInitColor = false;
    public float WuGongScale = 1f;

    public void Init() {
        HeroCard.Init();
        if(WeaponRoot != null) {
            WeaponRoot.Init();
        }
        if(!_getInitColor) {
            _oldSpritesColor = new Color[_allSprites.Length];
            for(int i = 0; i < _allSprites.Length; i++) {
                _oldSpritesColor[i] = _allSprites[i].color;
            }
            _getInitColor = true;
        }
    }

    public void SetData(NewItemData data, int depth = 47) {
        _data = data;
        _depth = depth;
        UpdateUI();
    }

    public void UpdateUI() {
        // The WuGong record is found by scanning for the first entry whose UpgradeStepItemId2
        // equals the item id. With no match the method returns early, leaving the previous visuals
        // and the label position untouched.
        if(_data.ItemType == (int)ItemType.KungFuFlagmemt) {
            WuGongData wuGongData = null;
            foreach (WuGongData wgd in DataManager.WuGongData.Objects) {
                if(wgd.UpgradeStepItemId2 == _data.ID) {
                    wuGongData = wgd;
                    break;
                }
            }
            if(wuGongData == null) {
                return;
            }
            // The icon object is renamed to its Icon key, so a later call with the same key reuses
            // it; only a different key destroys the old object and instantiates a new one. The
            // name label is rebuilt only on that path, one character per line.
            if (WuGongIcon == null || WuGongIcon.name != wuGongData.Icon) {
                if (WuGongIcon != null) {
                    GameObject.Destroy(WuGongIcon.gameObject);
                    WuGongIcon = null;
                }
                GameObject wuGongIconObj = GameObject.Instantiate(GameRunningData.Instance.Load(ResourceType.Fx + "/WuGong/Icon/" + wuGongData.Icon + "_2", 0) as GameObject) as GameObject;
                WuGongIcon = wuGongIconObj.GetComponent<WuXueIcon>();
                WuGongIcon.SetLayer(1);
                WuGongIcon.transform.parent = WuGongObj.transform;
                WuGongIcon.transform.localScale = Vector3.one;
                WuGongIcon.transform.localPosition = Vector3.zero;
                WuGongIcon.name = wuGongData.Icon;

                this.NameLbl.text = string.Empty;
                for (int i = 0; i < wuGongData.Name.Length; i++) {
                    this.NameLbl.text += wuGongData.Name[i] + "\n";
                }

                WuGongIcon.gameObject.SetActive(true);
            }
            else {
                WuGongIcon.gameObject.SetActive(true);
            }
            HeroCard.gameObject.SetActive(false);
            CardObj.SetActive(false);
            if (DecorateObj != null) {
                DecorateObj.gameObject.SetActive(false);
            }
            WuGongObj.SetActive(true);
            if(WeaponRoot != null) {
                WeaponRoot.gameObject.SetActive(false);
            }
        }
        else if(_data.ItemType == (int)ItemType.CharacterFlagment) {
            // Only CardId is set on the CardInfo handed to the hero card.
            CardInfo _p_card = new CardInfo();
            _p_card.CardId = (byte)_data.ID;
            HeroCard.gameObject.SetActive(true);
            HeroCard.UpdateUI(_p_card, false, _depth, GameLayer.UI.ToString(), false);
            CardObj.SetActive(true);
            if (DecorateObj != null) {
                DecorateObj.gameObject.SetActive(true);
            }
            WuGongObj.SetActive(false);
            if (WeaponRoot != null) {
                WeaponRoot.gameObject.SetActive(false);
            }
            NameLbl.text = Common.GetNameByIp(DataManager.CharacterData.GetObject((byte)_data.ID).Name);
        }
        else if(_data.ItemType == (int)ItemType.Weapon) {
            HeroCard.gameObject.SetActive(false);
            CardObj.SetActive(false);
            if (WeaponRoot != null) {
                WeaponRoot.gameObject.SetActive(true);
                FashionData fashionData = DataManager.GetFashionDataByItemId(_data.ID);
                WeaponRoot.UpdateUI(fashionData, _depth);
                // With the CardName switch set to WithoutIp, NameNoIp is used when it is
                // non-empty, falling back to Name.
                if (ProxyUser.Instance.RecServerControl.SwitchControl.CardName == (int)SERVER_SWITCH_CARD_NAME_EMUM.WithoutIp) {
                    if (string.IsNullOrEmpty(fashionData.NameNoIp)) {
                        NameLbl.text = fashionData.Name;
                    }
                    else {
                        NameLbl.text = fashionData.NameNoIp;
                    }
                }
                else {
                    NameLbl.text = fashionData.Name;
                }
            }
            if (DecorateObj != null) {
                DecorateObj.gameObject.SetActive(true);
            }
            WuGongObj.SetActive(false);
        }
        UpdateTextNameDisplay();
    }

	/// <summary>
	/// over blacks out the icon, the decoration and the hero card, and greys the name to 0xa3 per
	/// channel, about 0.64. Not over restores white, plus the quality colour from
	/// GetFashionSmallBGColor for weapons or GetQualityColor for the other two types.
	/// </summary>
	public void SetOverDisplay(bool over) {
        if (_data == null) {
            return;
        }
		if(WuGongIcon != null) {
			if(over) {
                WuGongIcon.FxRoot.gameObject.SetActive(false);
				WuGongIcon.SetColor(new Color(0f, 0f, 0f, 1f));
			}
			else {
                WuGongIcon.FxRoot.gameObject.SetActive(true);
				WuGongIcon.SetColor(new Color(1f, 1f, 1f, 1f));
			}
		}
		if(over) {
            NameLbl.color = new Color((float)0xa3 / 255, (float)0xa3 / 255, (float)0xa3 / 255, 1f);
            if (DecorateObj != null) {
                DecorateObj.color = new Color(0f, 0f, 0f, 1f);
            }
		}
		else {
            if (DecorateObj != null) {
                DecorateObj.color = new Color(1f, 1f, 1f, 1f);
            }
            if (_data.ItemType == (int)ItemType.KungFuFlagmemt) {
                NameLbl.color = Common.GetQualityColor((QUALITY_EMUM)_data.ItemQuality);
            }
            else if (_data.ItemType == (int)ItemType.CharacterFlagment) {
                NameLbl.color = Common.GetQualityColor((QUALITY_EMUM)_data.ItemQuality);
            }
            else if (_data.ItemType == (int)ItemType.Weapon) {
                NameLbl.color = Common.GetFashionSmallBGColor((QUALITY_EMUM)_data.ItemQuality);
            }
		}

        // 特殊处理
        if (HeroCard != null && _data.ItemType == (int)ItemType.CharacterFlagment) {
            if (over) {
                HeroCard.SetDefaultMaterial("TransparentColored");
                HeroCard.ShowColor(0f, 0, Color.white, Color.black);
            }
            else {
                HeroCard.ShowColor(0f, 0, Color.white, Color.white);
            }
        }

        if(_data.ItemType == (int)ItemType.Weapon) {
            WeaponRoot.SetOverDisplay(over);
        }
	}

    /// <summary>
    /// Fixed label positions per item type; any other type keeps the current position.
    /// </summary>
    public void UpdateTextNameDisplay() {
        if (_data.ItemType == (int)ItemType.KungFuFlagmemt) {
            NameLbl.transform.localPosition = new Vector3(48f, 88f, 0f);
        }
        else if (_data.ItemType == (int)ItemType.CharacterFlagment) {
            NameLbl.transform.localPosition = new Vector3(-2f, 2.82f, 0f);
        }
        else if (_data.ItemType == (int)ItemType.Weapon) {
            NameLbl.transform.localPosition = new Vector3(0f, 288.7f, 0f);
        }
    }

    /// <summary>
    /// Returns the pooled card and clears HeroCard.card, which also makes SetColor skip the card
    /// tint afterwards.
    /// </summary>
    public void Return() {
        if(_data != null && _data.ItemType == (int)ItemType.CharacterFlagment) {
            HeroCard.ReturnCardToPool();
            HeroCard.card = null;
        }
        else if(_data != null && _data.ItemType == (int)ItemType.Weapon) {
            WeaponRoot.Return();
        }
    }

    /// <summary>
    /// Tints every UI2DSprite under WuGongObj, including inactive ones, then the live hero card
    /// through its AnimaCtrl, then each entry of _allSprites.
    /// </summary>
    public void SetColor(Color color) {
        UI2DSprite[] sps = WuGongObj.GetComponentsInChildren<UI2DSprite>(true);
        if(sps != null) {
            foreach(UI2DSprite sp in sps) {
                sp.color = color;
            }
        }
        if(HeroCard != null && HeroCard.card != null) {
            HeroCard.card.AnimaCtrl.ShowColor(0f, 1, Color.white, color, 0f, null, false);
        }

        for(int i = 0; i < _allSprites.Length; i++) {
            _allSprites[i].color = color;
        }
    }

    /// <summary>
    /// Hides only the WuGong icon; hero cards and weapons are released through Return.
    /// </summary>
    public void OnCloseHud() {
        if(WuGongIcon != null) {
            WuGongIcon.gameObject.SetActive(false);
        }
    }
}
