/*
 * Left grid of character cards. UpdateUI creates one Card per entry of the manager's AllCardInfos
 * when AllHeroCards is null or empty, laying them out four per row. On later calls it reorders and
 * re-lays out the existing cards in AllCardInfos order, then highlights the card matching
 * SelectCardInfo. NextCard steps through the cards cyclically in dictionary order.
 * PlayCardSpeeking rotates through a character's voice lines, and Update tracks when the current
 * clip's length has passed.
 */
using System.Collections.Generic;
using UnityEngine;

public class XiaKeLeftPanel : MonoBehaviour
{
	private HudXiaKe _manager;

	public GameObject Grid;

	/// <summary>
	/// Keyed by card id. Its order follows AllCardInfos after each rebuild, and NextCard uses that
	/// order.
	/// </summary>
	public Dictionary<byte, Card> AllHeroCards;

	private List<CardInfo> _levelS;

	private List<CardInfo> _levelA;

	private List<CardInfo> _levelB;

	private List<CardInfo> _levelC;

	private CardInfo _selectCardInfo;

	private int _maxclipIndex;

	private string _path;

	private float _length;

	private float _timming;

	private bool _isPlaying;

	/// <summary>
	/// Starts at 1, so the first clip played is number 2 unless the character has fewer than two
	/// clips.
	/// </summary>
	private int _playIndex = 1;

	public CardInfo SelectCardInfo
	{
		get
		{
			return _selectCardInfo;
		}
		set
		{
			_selectCardInfo = value;
		}
	}

	public void Init(HudXiaKe manager)
	{
		_manager = manager;
		UpdateUI();
		// Attaches fixed guide ids to two fixed cards. A missing card only logs an error.
		AddGuideBtn(123, 101);
		AddGuideBtn(134, 102);
	}

	public void UpdateUI(bool sort = false)
	{
		if (AllHeroCards == null || AllHeroCards.Count == 0)
		{
			AllHeroCards = new Dictionary<byte, Card>();
			int slot = 0;
			foreach (KeyValuePair<byte, CardInfo> allCardInfo in _manager.AllCardInfos)
			{
				Card card = (Object.Instantiate(GameRunningData.Instance.Load(ResourceType.Hud + "/Items/Card") as GameObject) as GameObject).GetComponent<Card>();
				card.transform.parent = Grid.transform;
				card.transform.localScale = new Vector3(1.4f, 1.4f, 1.4f);
				card.Init(DataManager.CharacterData.GetObject(allCardInfo.Key), allCardInfo.Value.CardStar, allCardInfo.Value.WeaponId, allCardInfo.Value.SkinId);
				RedPointManager.Instance.SetRedPoint(card.RedPoint, RedPointType.侠客_升星, allCardInfo.Value.CardId);
				// Four columns 94 units apart, rows 80 units down. For example, slot 5 lands in
				// column 1, row 1, at (94, -80).
				card.transform.localPosition = new Vector3(slot % 4 * 94, slot / 4 * -80, 0f);
				AllHeroCards.Add(allCardInfo.Value.CardId, card);
				slot++;
			}
		}
		else
		{
			// Rebuilding the dictionary makes its enumeration order follow AllCardInfos. Each key
			// needs a card created earlier.
			Dictionary<byte, Card> reordered = new Dictionary<byte, Card>();
			foreach (KeyValuePair<byte, CardInfo> cardInfo in _manager.AllCardInfos)
			{
				reordered.Add(cardInfo.Key, AllHeroCards[cardInfo.Key]);
			}
			AllHeroCards = reordered;
			int slot = 0;
			foreach (KeyValuePair<byte, CardInfo> cardInfo in _manager.AllCardInfos)
			{
				AllHeroCards[cardInfo.Key].transform.localPosition = new Vector3(slot % 4 * 94, slot / 4 * -80, 0f);
				// Existing cards are refreshed with the latest card info rather than recreated.
				AllHeroCards[cardInfo.Key].UpdateUI(cardInfo.Value);
				slot++;
			}
		}
		// Without a selection, highlights keep their previous state.
		if (SelectCardInfo == null)
		{
			return;
		}
		foreach (KeyValuePair<byte, Card> allHeroCard in AllHeroCards)
		{
			if (SelectCardInfo.CardId == allHeroCard.Key)
			{
				allHeroCard.Value.SelectFx.SetActive(true);
			}
			else
			{
				allHeroCard.Value.SelectFx.SetActive(false);
			}
		}
	}

	public void AddGuideBtn(byte cardId, int guideBtnId)
	{
		if (!AllHeroCards.ContainsKey(cardId))
		{
			Debug.LogError("AddGuideBtn : 没有找到CardId");
			return;
		}
		GuideBtn guideBtn = AllHeroCards[cardId].GetComponent<GuideBtn>();
		// An existing GuideBtn is reused, so repeated calls only overwrite its id.
		if (guideBtn == null)
		{
			guideBtn = AllHeroCards[cardId].gameObject.AddComponent<GuideBtn>();
		}
		guideBtn.GuideBtnId = guideBtnId;
	}

	public void OnSelectCardItem(CardInfo cardInfo)
	{
		SelectCardInfo = cardInfo;
		UpdateUI();
	}

	/// <summary>
	/// Finds the card whose CardInfo equals SelectCardInfo and returns its neighbour in dictionary
	/// order, wrapping at both ends. If none matches, IndexOf gives -1, so forward returns the
	/// first card and backward the last.
	/// </summary>
	public Card NextCard(bool fan = false)
	{
		List<Card> list = new List<Card>();
		foreach (KeyValuePair<byte, Card> allHeroCard in AllHeroCards)
		{
			list.Add(allHeroCard.Value);
		}
		Card card = null;
		foreach (KeyValuePair<byte, Card> heroCard in AllHeroCards)
		{
			if (heroCard.Value.CardInfo == SelectCardInfo)
			{
				card = heroCard.Value;
				break;
			}
		}
		int index = list.IndexOf(card);
		if (!fan)
		{
			// For example, with three cards and the selection at index 2, forward wraps to index
			// 0.
			index++;
			if (index >= list.Count)
			{
				index = 0;
			}
		}
		else
		{
			index--;
			if (index < 0)
			{
				index = list.Count - 1;
			}
		}
		return list[index];
	}

	public void PlayCardSpeeking(byte cardId)
	{
		// A clip still marked as playing is stopped before the next one starts.
		if (_isPlaying && AudioManager.SoundAudioSource != null)
		{
			AudioManager.SoundAudioSource.Stop();
		}
		CharacterData characterData = DataManager.CharacterData.GetObject(cardId);
		_maxclipIndex = characterData.AudioClipNum;
		// Steps to the next clip and wraps past AudioClipNum. For example, with 3 clips the order
		// from index 3 goes 1, 2, 3, 1.
		_playIndex++;
		if (_playIndex > _maxclipIndex || _playIndex < 1)
		{
			_playIndex = 1;
		}
		_path = ResourceType.Sounds + "/Heros/Dialogue/" + characterData.ModelName + "_Talk_0" + _playIndex;
		AudioClip audioClip = GameRunningData.Instance.Load(_path) as AudioClip;
		if (audioClip != null)
		{
			_length = audioClip.length;
		}
		else
		{
			// A clip that does not load gets length 0, so Update clears _isPlaying on the next
			// frame.
			_length = 0f;
		}
		AudioManager.PlaySoundOnlyOne(_path, _length, 1f);
		_isPlaying = true;
		_timming = 0f;
	}

	private void Update()
	{
		// _isPlaying stays true until the elapsed time reaches the clip length.
		if (_isPlaying && _timming < _length)
		{
			_timming += Time.deltaTime;
		}
		else
		{
			_isPlaying = false;
		}
	}
}
