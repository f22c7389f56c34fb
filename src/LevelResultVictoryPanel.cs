/*
 * Fills the level victory panel and times its effects. SetData returns previously shown items,
 * then builds new ones. Pooled reward items show silver and gold, and pooled drop items show
 * everything else. Star-condition items are instantiated and destroyed on each call. Init resets
 * _timing, and Update uses it to show the title after 0.1 seconds and to play the first-pass
 * effect once at Delay. ReturnResource must run before items are rebuilt, so pooled objects are
 * not lost or shown twice.
 */
using UnityEngine;
using DG.Tweening;
using System;
using System.Collections.Generic;

public class LevelResultVictoryPanel : MonoBehaviour 
{
	public float Delay = 1.45f;
	/// <summary>
	/// Per-item step for staggering star effects; item i waits StarFxInterval * (i+1).
	/// </summary>
	private float StarFxInterval = 0.15f;

	public GameObject LevelRewardRoot;

	public GameObject MayDropRoot;


	private List<NewItem2> _rewardItems = new List<NewItem2>();
	private List<NewItem> _dropItems = new List<NewItem>();
	private List<LevelConditionItem> _conditionItems;
	public GameObject ConditionRoot;

	public FirstPassLevelEffect FirstPassLevelEffect;
	/// <summary>
	/// False means the first-pass effect is still pending; Update plays it and sets this back to
	/// true.
	/// </summary>
	private bool _firstPassLevelEffect;

	private List<GameObject> _roundItems = new List<GameObject>();

	private NewLevelData _data;
	private List<LevelStarConditionType> _levelStarConditionTypes;

	private float _timing = 0;

	public GameObject Fx;
	public GameObject FirstPassLvFx;

	public Animator TitleAnim;
	public GameObject AwardsRoot;
    #region 更新

    public void Init( HudLevelResult manager )
    {
		// The effect starts at zero scale, so it stays invisible until played.
		FirstPassLevelEffect.PanelEffect.Trans.localScale = Vector3.zero;
		_firstPassLevelEffect = true;
		TitleAnim.gameObject.SetActive(false);
		Fx.SetActive(false);
        // Resetting _timing restarts the title and effect timeline in Update.
        _timing = 0;
    }

	public void SetData(int levelId, List<LevelStarConditionType> passLevelStarTypes = null, bool firstPass = false)
	{
		_data = DataManager.NewLevelData.GetObject (levelId);
		_firstPassLevelEffect = true;
		Dictionary< int, StageInfo> dictStage = ProxyUser.Instance.RecLogin.UserInfo.Stage;
		StageInfo stage;
		// If the user's stage dictionary already holds this level id, the flag is set to false, so
		// Update plays FirstPassLevelEffect once Delay has passed.
		if(dictStage.TryGetValue(_data.Id, out stage))
		{
			_firstPassLevelEffect = false;
		}
		// StarConditions is a ';'-separated list of ints, and each int is cast to
		// LevelStarConditionType.
		int[] starCondtions = Util.GetIntArrayFromString (_data.StarConditions, ';');
		_levelStarConditionTypes = new List<LevelStarConditionType>();
		for (int i = 0; i < starCondtions.Length; ++i) {
			_levelStarConditionTypes.Add((LevelStarConditionType)starCondtions[i]);
		}

		ReturnResource();

		if (FirstPassLvFx != null) {
			FirstPassLvFx.gameObject.SetActive (firstPass);
		}

		List<LevelRewardItemData> itemDatas = new List<LevelRewardItemData>();
		itemDatas = ProxyUser.Instance.LevelRewardItemDatas;

		// Only silver and gold entries that are not first-pass become Item2 rows. Each row also
		// gets the summed first-pass amount of the same id. For example, Silver 100 plus a
		// first-pass Silver 50 gives Init(Silver, 100, 50). Rows are spaced 200 apart.
		for (int i = 0; i < itemDatas.Count; ++i) {
			if(itemDatas[i].ItemId != (int)ItemType.Silver && itemDatas[i].ItemId != (int)ItemType.Gold){
				continue;
			}
			if(!itemDatas[i].FirstPass)
			{
				int firstItemNum = 0;
				for(int j=0;j<itemDatas.Count;++j)
				{
					if(itemDatas[j].ItemId == itemDatas[i].ItemId && itemDatas[j].FirstPass)
						firstItemNum += itemDatas[j].ItemNum;
				}

				GameObject go = PoolManager.Instance.BorrowResource(ResourceType.Hud+"/Items/Item2",true);
				NewItem2 item = go.GetComponent<NewItem2>();
				item.Init(itemDatas[i].ItemId,itemDatas[i].ItemNum,firstItemNum);
				item.transform.parent = LevelRewardRoot.transform;
				item.transform.localPosition = new Vector3(_rewardItems.Count*200,0,0);
				item.transform.localScale = new Vector3 (1.2f, 1.2f, 1.2f);
				_rewardItems.Add (item);
			}
		}
		
		// Every entry other than silver or gold becomes a drop item.
		for (int i = 0; i < itemDatas.Count; ++i) {
			if(itemDatas[i].ItemId == (int)ItemType.Silver || itemDatas[i].ItemId == (int)ItemType.Gold)
			{
				continue;
			}

            GameObject go;
            NewItemData newItemdata = DataManager.NewItemData.GetObject(itemDatas[i].ItemId);
            go = PoolManager.Instance.BorrowResource(ResourceType.Hud + "/Items/Item", true);

            NewItem item = go.GetComponent<NewItem>();
			item.m_alignment = AlignMentType.OnlyPicAndNum;
			item.Init(itemDatas[i].ItemId, itemDatas[i].ItemNum, itemDatas[i].FirstPass);
			// A quantity of 1 hides the number label.
			if(itemDatas[i].ItemNum == 1)
			{
				item.m_numLabel.gameObject.SetActive(false);
			}
			item.transform.parent = MayDropRoot.transform;
			item.transform.localPosition = new Vector3(_dropItems.Count*142.5f, 0, 0);
			item.transform.localScale = new Vector3 (1.5f, 1.5f, 1.5f);
			_dropItems.Add (item);

			// Blood round bottles and meds get an extra RoundEffectItem child. It is tracked in
			// _roundItems so that ReturnResource can destroy it.
			if(newItemdata.ItemType == (int)BackBagType.BloodRoundBottle ||
			   newItemdata.ItemType == (int)BackBagType.BloodRoundMeds){
				GameObject roundItem = PoolManager.Instance.BorrowResource(ResourceType.Hud+"/Items/RoundEffectItem",true);
				roundItem.transform.parent = item.transform;
				roundItem.transform.localPosition = Vector3.zero;
				roundItem.transform.localScale = Vector3.one;
				_roundItems.Add(roundItem);
			}
		}
		//适应多个道具
		float newDelt = 142.5f;
		if (_dropItems != null) {
			if (_dropItems.Count >= 4) {
				newDelt = 97;
			}
		}
		if (_dropItems != null)
		{
			for(int i=0; i<_dropItems.Count; ++i)
			{
				_dropItems[i].transform.localPosition = new Vector3(i*newDelt, 0, 0);
			}
		}


		if(_conditionItems!=null)
		{
			for(int i=0;i<_conditionItems.Count;++i)
			{
				Destroy(_conditionItems[i].gameObject);
			}
			_conditionItems.Clear();
		}

		if(_conditionItems == null || _conditionItems.Count == 0)
		{
			_conditionItems = new List<LevelConditionItem>();
			for(int i=0;i<_levelStarConditionTypes.Count;++i)
			{
				// These are created with Instantiate, not borrowed from the pool, so they are
				// destroyed rather than returned.
				LevelConditionItem item = (Instantiate(GameRunningData.Instance.Load(ResourceType.Hud.ToString()+"/Items/LevelStarConditionItem", 0) as GameObject) as GameObject).GetComponent<LevelConditionItem>();
				item.Init(_levelStarConditionTypes[i], true);
				item.transform.parent = ConditionRoot.transform;
                item.transform.localScale = Vector3.one;                                     // 子背包拉伸问题
                item.transform.localPosition = new Vector3(i*142 , 0, 0);
				_conditionItems.Add(item);
			}
		}
		// Passed conditions play their effect with staggered delays (0.15, 0.30, 0.45 s for i = 0,
		// 1, 2). Unpassed ones play with delay 0 and false.
		for(int i=0; i<_conditionItems.Count; ++i)
		{
			if(passLevelStarTypes!=null && passLevelStarTypes.Contains(_conditionItems[i].LevelStarConditionType))
			{
				_conditionItems[i].PlayBoomFx(StarFxInterval * (i+1), true);
			}
			else
			{
				_conditionItems[i].PlayBoomFx(0, false);
			}
		}
        // AwardsRoot is placed at local x = 850. After 1.5 seconds it tweens over 1.2 seconds with
        // InOutElastic easing to world position zero, since DOMove sets world position.
        AwardsRoot.transform.localPosition = new Vector3(850, 0, 0);
        DG.Tweening.Core.TweenerCore<Vector3, Vector3, DG.Tweening.Plugins.Options.VectorOptions> tweener = AwardsRoot.transform.DOMove(Vector3.zero, 1.2f);
		tweener.SetEase(Ease.InOutElastic);
		tweener.SetDelay(1.5f);
	}

	public void UpdateConditionItemsDisplay(List<LevelStarConditionType> passLevelStarTypes = null)
	{
		if(passLevelStarTypes==null || passLevelStarTypes.Count==0)
		{
			return;
		}


	}

	public void ReturnResource()
	{
        // Round effects are destroyed, because their RoundEffectItem instances are not handed back
        // to the pool. They are cleared first because they are parented under pooled drop items.
        for(int i=0; i<_roundItems.Count; ++i)
        {
            Destroy(_roundItems[i]);
        }
        _roundItems.Clear();

		for(int i=0; i<_rewardItems.Count; ++i)
		{
			// Each pooled item is returned under the same resource path it was borrowed with.
			PoolManager.Instance.ReturnResource(ResourceType.Hud+"/Items/Item2",_rewardItems[i].gameObject,true);

		}
		_rewardItems.Clear();

		for(int i=0; i<_dropItems.Count; ++i)
		{
			PoolManager.Instance.ReturnResource(ResourceType.Hud+"/Items/Item",_dropItems[i].gameObject,true);

		}
		_dropItems.Clear();



	}

    #endregion



    #region 交互
    public void OpenPanel( )
    {
		gameObject.SetActive(true);
		// Music is paused before the victory sound plays.
		AudioManager.Instance.PauseMusic(true);
		AudioManager.PlaySound(AudioManager.VictoryPath, 0.1f, 1);

    }

    public void ClosePanel()
    {
        gameObject.SetActive(false);
    }
	#endregion



	// Update is called once per frame
	void Update () {
		_timing += Time.deltaTime;
		// Once _timing exceeds 0.1, this block runs on every later frame, re-activating the title
		// and calling Play("Title") again.
		if (_timing > 0.1f) {
			TitleAnim.gameObject.SetActive (true);
			TitleAnim.Play ("Title");
		}
		// With the default Delay of 1.45, the pending effect plays once, and the flag then blocks
		// repeats until Init or SetData resets it.
		if (_timing >= Delay) {
			if (!_firstPassLevelEffect) {
				FirstPassLevelEffect.Play ();
				_firstPassLevelEffect = true;
			}
		}
	}
}
