using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Grid of all hero cards with selection highlight, neighbor navigation and voice line playback.
/// </summary>
public class XiaKeLeftPanel : MonoBehaviour
{
	private HudXiaKe _manager;

	public GameObject Grid;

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
		AddGuideBtn(123, 101);
		AddGuideBtn(134, 102);
	}

	public void UpdateUI(bool sort = false)
	{
		// Cards are created only on first fill; afterwards existing cards are reordered, so
		// AllCardInfos must keep the same keys or the lookup throws.
		if (AllHeroCards == null || AllHeroCards.Count == 0)
		{
			AllHeroCards = new Dictionary<byte, Card>();
			int num = 0;
			foreach (KeyValuePair<byte, CardInfo> allCardInfo in _manager.AllCardInfos)
			{
				Card component = (Object.Instantiate(GameRunningData.Instance.Load(ResourceType.Hud + "/Items/Card") as GameObject) as GameObject).GetComponent<Card>();
				component.transform.parent = Grid.transform;
				component.transform.localScale = new Vector3(1.4f, 1.4f, 1.4f);
				component.Init(DataManager.CharacterData.GetObject(allCardInfo.Key), allCardInfo.Value.CardStar, allCardInfo.Value.WeaponId, allCardInfo.Value.SkinId);
				RedPointManager.Instance.SetRedPoint(component.RedPoint, RedPointType.侠客_升星, allCardInfo.Value.CardId);
				// Four cards per row, 94 apart horizontally and 80 down; the sixth card (index 5)
				// sits at (94, -80).
				component.transform.localPosition = new Vector3(num % 4 * 94, num / 4 * -80, 0f);
				AllHeroCards.Add(allCardInfo.Value.CardId, component);
				num++;
			}
		}
		else
		{
			// Rebuilt in AllCardInfos order because enumeration follows insertion order, which
			// drives NextCard and layout.
			Dictionary<byte, Card> dictionary = new Dictionary<byte, Card>();
			foreach (KeyValuePair<byte, CardInfo> allCardInfo2 in _manager.AllCardInfos)
			{
				dictionary.Add(allCardInfo2.Key, AllHeroCards[allCardInfo2.Key]);
			}
			AllHeroCards = dictionary;
			int num2 = 0;
			foreach (KeyValuePair<byte, CardInfo> allCardInfo3 in _manager.AllCardInfos)
			{
				AllHeroCards[allCardInfo3.Key].transform.localPosition = new Vector3(num2 % 4 * 94, num2 / 4 * -80, 0f);
				AllHeroCards[allCardInfo3.Key].UpdateUI(allCardInfo3.Value);
				num2++;
			}
		}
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
		// Guide buttons are attached only to heroes present in the grid.
		if (!AllHeroCards.ContainsKey(cardId))
		{
			Debug.LogError("AddGuideBtn : 没有找到CardId");
			return;
		}
		GuideBtn guideBtn = AllHeroCards[cardId].GetComponent<GuideBtn>();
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

	public Card NextCard(bool fan = false)
	{
		List<Card> list = new List<Card>();
		foreach (KeyValuePair<byte, Card> allHeroCard in AllHeroCards)
		{
			list.Add(allHeroCard.Value);
		}
		Card card = null;
		foreach (KeyValuePair<byte, Card> allHeroCard2 in AllHeroCards)
		{
			// Matched by reference, so SelectCardInfo must be the same object a card holds; if
			// none matches, IndexOf gives -1 and forward lands on index 0.
			if (allHeroCard2.Value.CardInfo == SelectCardInfo)
			{
				card = allHeroCard2.Value;
				break;
			}
		}
		int index = list.IndexOf(card);
		if (!fan)
		{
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
		if (_isPlaying && AudioManager.SoundAudioSource != null)
		{
			AudioManager.SoundAudioSource.Stop();
		}
		CharacterData characterData = DataManager.CharacterData.GetObject(cardId);
		_maxclipIndex = characterData.AudioClipNum;
		// Cycles 1..AudioClipNum, wrapping to 1; the first play after start uses clip 2 because
		// the index starts at 1.
		_playIndex++;
		if (_playIndex > _maxclipIndex || _playIndex < 1)
		{
			_playIndex = 1;
		}
		// The "_Talk_0" prefix yields names like "_Talk_03"; indexes from 10 on give "_Talk_010".
		_path = ResourceType.Sounds + "/Heros/Dialogue/" + characterData.ModelName + "_Talk_0" + _playIndex;
		AudioClip audioClip = GameRunningData.Instance.Load(_path) as AudioClip;
		if (audioClip != null)
		{
			_length = audioClip.length;
		}
		else
		{
			// A missing clip gives length 0, so Update clears the playing flag on the next frame.
			_length = 0f;
		}
		AudioManager.PlaySoundOnlyOne(_path, _length, 1f);
		_isPlaying = true;
		_timming = 0f;
	}

	private void Update()
	{
		// Tracks elapsed time so the next voice request stops a clip still playing.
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
