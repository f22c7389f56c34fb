/*
 * Shows one hero card as a head icon, stars, a level badge and a quality frame. Init stores the
 * CharacterData and builds a CardInfo, then UpdateUI refreshes every visual from them; UpdateUI
 * reads both m_data and CardInfo, so Init must run first. A click runs the optional Callback,
 * refreshes the weapon and skin ids from the user's current fashion, and broadcasts both the card
 * and its CardInfo.
 */
using UnityEngine;
using Broadcast;


public class Card : MonoBehaviour
{
	public RedPoint RedPoint;
	public GameObject[] m_stars;
	public GameObject SelectFx;
	public UI2DSprite CardLevelSprite;
	public UI2DSprite m_headicon; //英雄头像
    public UI2DSprite CardFrameLevel; //武将品质框
    private CharacterData m_data;
	public Callback Callback;
	public BoxCollider2D BoxCollider2d;

	/// <summary>
	/// Raw star level; _showStarLevel is the number of stars actually lit once the per-card bonus
	/// is added.
	/// </summary>
	private int m_starlevel;
	public int m_width;
	private int _showStarLevel;

    public CardInfo CardInfo;

	public CharacterData Data{ get { return m_data; } }

	/// <summary>
	/// Null data returns before anything changes, so the collider and earlier visuals stay as they
	/// were. The red point is hidden on every Init; call SetRedPoint afterwards to show it.
	/// </summary>
	public void Init(CharacterData data, int starlevel,int weaponId = 0,int skinId = 0)
	{
		if (data == null) {
			return;
		}
		BoxCollider2d.enabled = true;
		SelectFx.SetActive (false);
		m_data = data;
		m_starlevel = starlevel;
		// A star level of 0 gets no bonus, so an unowned card lights no stars. For example, star 2
		// with CardStarShowAdd 1 lights 3.
		_showStarLevel = m_starlevel;
		CardData _cardData = DataManager.CardData.GetObject ((int)m_data.Id) as CardData;
		if (_cardData != null && m_starlevel != 0) {
			_showStarLevel += _cardData.CardStarShowAdd;
		}

        CardInfo = new CardInfo();
        CardInfo.CardId = data.Id;
        CardInfo.CardStar = starlevel;
        CardInfo.WeaponId = weaponId;
        CardInfo.SkinId = skinId;

		UpdateUI (CardInfo);
		RedPoint.gameObject.SetActive (false);
	}

	public void SetRedPoint(RedPointType redPointType,byte id)
	{
		RedPoint.RedPointType = redPointType;
		RedPoint.gameObject.SetActive(true);
		RedPoint.SetId (id);
	}

    /// <summary>
    /// Copies the star, weapon and skin values into the existing CardInfo but keeps its CardId,
    /// then recomputes the lit star count the same way Init does.
    /// </summary>
    public void UpdateUI(CardInfo cardInfo)
    {
        m_starlevel = cardInfo.CardStar;
        CardInfo.CardStar = cardInfo.CardStar;
        CardInfo.WeaponId = cardInfo.WeaponId;
        CardInfo.SkinId = cardInfo.SkinId;
	    _showStarLevel = m_starlevel;
	    CardData _cardData = DataManager.CardData.GetObject((int) m_data.Id) as CardData;
	    if (_cardData != null && m_starlevel != 0)
	    {
	        _showStarLevel += _cardData.CardStarShowAdd;
	    }
		UpdateHeadIcon ();
		UpdateStars ();
		UpdateLevel ();
        UpdateFrameLevel();
	}

	private void UpdateHeadIcon()
	{
		if (m_data == null) {
			m_headicon.gameObject.SetActive(false);
			return;
		}
        m_headicon.gameObject.SetActive(true);
		Sprite _sprite = Common.GetSpriteFromResources (ResourceType.Textures.ToString () + "/Head/" + m_data.ModelName);
		if (_sprite != null) {
			// Height follows the sprite's aspect ratio at m_width; for example, width 80 with a
			// 100x120 sprite gives a ratio of 0.833 and a height of 96. A missing sprite leaves
			// the old one in place.
			float _ratio = (float)_sprite.rect.width/_sprite.rect.height;
			m_headicon.sprite2D = _sprite;
			m_headicon.width = m_width;
			m_headicon.height = (int)(m_width/_ratio);
		}
	}
	
	private void UpdateStars()
	{
		for (int i = 0; i < m_stars.Length; i++) {
			if (i < _showStarLevel && m_data != null) {
				m_stars [i].SetActive (true);
			}
			else {
				m_stars [i].SetActive (false);
			}
		}

        // A star level of 0 tints the head icon, level badge and frame black; any other level
        // restores white.
        if (CardInfo.CardStar == 0)
        {
            m_headicon.color = Color.black;
            CardLevelSprite.color = Color.black;
            CardFrameLevel.color = Color.black;
        }
        else
        {
            m_headicon.color = Color.white;
            CardLevelSprite.color = Color.white;
            CardFrameLevel.color = Color.white;
        }
	}

	private void UpdateLevel()
	{
		if (m_data == null) {
			CardLevelSprite.gameObject.SetActive(false);
			return;
		}
        CardLevelSprite.gameObject.SetActive(true);
        CardData _cardData = DataManager.CardData.GetObject((int) m_data.Id,true) as CardData;
        // When no card data is found, the badge keeps its previous sprite.
        if (_cardData != null)
        {
            CardLevelSprite.sprite2D = Common.LoadCardLevelSprite((CARD_LEVEL)_cardData.Level);
        }
	}

    /// <summary>
    /// 品质框
    /// </summary>
	private void UpdateFrameLevel()
	{
		if (m_data == null) {
            CardFrameLevel.gameObject.SetActive(false);
			return;
		}
        CardFrameLevel.gameObject.SetActive(true);

        CardData _cardData = DataManager.CardData.GetObject((int) m_data.Id,true) as CardData;
		if (_cardData == null) {
			return;
		}
		Sprite _sprite = null;
        // Levels 1 to 4 map to orange, purple, blue and green. Any other level leaves _sprite
        // null, so the current frame stays untouched.
        switch (_cardData.Level)
        {
            case 1:_sprite = Common.GetItemQualityKuang(QUALITY_EMUM.QUALITY_ORANGE);
                    break;
            case 2:_sprite = Common.GetItemQualityKuang(QUALITY_EMUM.QUALITY_PUREPLE);
			break;
            case 3:_sprite = Common.GetItemQualityKuang(QUALITY_EMUM.QUALITY_BLUE);
			break;
            case 4:_sprite = Common.GetItemQualityKuang(QUALITY_EMUM.QUALITY_GREEN);
			break;
        }

		if (_sprite != null) {
			float _ratio = (float)_sprite.rect.width/_sprite.rect.height;
            CardFrameLevel.sprite2D = _sprite;
            // The frame width is fixed at 60 and the sprite's own aspect ratio is applied.
            CardFrameLevel.aspectRatio = _ratio;
            CardFrameLevel.width = 60;
		}
	}

	//点击选中卡牌
	public void Invoke_Click()
	{
		// The callback runs before the fashion ids are refreshed, and the broadcasts come last, so
		// ON_SELECT_CARD_INFO listeners receive the updated weapon and skin ids.
		if (Callback != null) {
			Callback ();
        }

        if (CardInfo != null)
        {
            CardInfo.WeaponId = ProxyUser.Instance.GetCurrectFashionId(CardInfo.CardId, ItemType.Weapon);
            CardInfo.SkinId = ProxyUser.Instance.GetCurrectFashionId(CardInfo.CardId, ItemType.Skin);
        }
        BroadcastMsg.Instance.Broadcast<Card>(MSG_HUD.ON_SELECT_CARD_ITEM.ToString (), this);
        BroadcastMsg.Instance.Broadcast<CardInfo>(MSG_HUD.ON_SELECT_CARD_INFO.ToString(), CardInfo);
    }


	
}
