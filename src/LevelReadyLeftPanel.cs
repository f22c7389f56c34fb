/*
 * Fills the left side of the level-ready screen from a level id. It shows pooled fixed-reward
 * items, possible drops and first-clear rewards, along with the level name and the star condition
 * badges. It also shows the character limit line. UpdateUI first calls ReturnResource, so items
 * from the previous level are pooled or destroyed before new ones are borrowed. The three lists
 * are what ReturnResource needs to undo one UpdateUI.
 */
using UnityEngine;
using System.Collections.Generic;

public class LevelReadyLeftPanel : MonoBehaviour {
	public GameObject RewardDropRoot;
	public GameObject MaybeDropRoot;
	public UIGrid Grid;
	
	public UILabel LevelNameLbl;
	
	public GameObject ConditionRoot;
	private List<LevelConditionItem> _conditionItems;
	
	public UILabel CountLimit;
	
	/// <summary>
	/// These lists record what UpdateUI borrowed so ReturnResource can give the same objects back
	/// under the same pool keys.
	/// </summary>
	private List<NewItem2> _rewardItems = new List<NewItem2>();
	private List<NewItem> _dropItems = new List<NewItem>();
	private List<GameObject> _roundItems = new List<GameObject>();

	public void Init (HudLevelReady manager)
	{
	}
	
	public void UpdateUI (int levelId)
	{

		// Clearing first keeps repeated calls from stacking items from earlier levels.
		ReturnResource ();

		NewLevelData data = DataManager.NewLevelData.GetObject (levelId);

		// Fixed rewards use the Item2 prefab and are laid out by hand, 100 units apart: the third
		// sits at x 200.
		List<LevelRewardItemData> _rewardItem = Common.GetLevelRewardItems (data.Id, false);

		for (int i = 0; i < _rewardItem.Count; i++) {
			GameObject obj = PoolManager.Instance.BorrowResource (ResourceType.Hud + "/Items/Item2");
			NewItem2 item = obj.GetComponent<NewItem2> ();
			item.Init (_rewardItem [i].ItemId, _rewardItem [i].ItemNum);
			item.transform.parent = RewardDropRoot.transform;
			item.transform.localPosition = new Vector3 (i * 100, 0, 0);
			item.transform.localScale = Vector3.one;
			_rewardItems.Add (item);
		}

		// Drop entries carry the item id in x and the count in y. These items are parented under
		// MaybeDropRoot and positioned later by the grid.
		List<Vector3> _dropItem = Common.GetLevelDropItems (data.Id);

		for (int i = 0; i < _dropItem.Count; i++) {
			GameObject obj = PoolManager.Instance.BorrowResource (ResourceType.Hud + "/Items/Item");
			NewItemData newItemData = DataManager.NewItemData.GetObject ((int)_dropItem [i].x);
			NewItem item = obj.GetComponent<NewItem> ();
			item.m_alignment = AlignMentType.ShowNameAtBottom;
			item.Init ((int)_dropItem [i].x, (int)_dropItem [i].y, false);
			item.m_itemname.color = Common.GetQualityColor ((QUALITY_EMUM)newItemData.ItemQuality);
			item.transform.parent = MaybeDropRoot.transform;
			item.transform.localScale = Vector3.one;
			_dropItems.Add (item);
			
			// Item types 100 and 700 get an extra round effect parented to the item. That effect
			// is tracked separately so it can be destroyed.
			if (newItemData.ItemType == 100 || newItemData.ItemType == 700) {
				GameObject roundItem = PoolManager.Instance.BorrowResource (ResourceType.Hud + "/Items/RoundEffectItem");
				roundItem.transform.parent = item.transform;
				roundItem.transform.localPosition = Vector3.zero;
				roundItem.transform.localScale = Vector3.one;
				_roundItems.Add (roundItem);
			}
		}
		
		// First-clear rewards go into the same drop list and root. Item types 1 and 2 are skipped,
		// and the rest are marked with FirstPassFlag.
		List<Vector2> _firstPassRewards = Common.GetRewardItemsByStr (data.FirstPassRewardItems);
		
		for (int i = 0; i < _firstPassRewards.Count; i++) {
			NewItemData newItemData = DataManager.NewItemData.GetObject ((int)_firstPassRewards[i].x);
			if(newItemData.ItemType == 1 || newItemData.ItemType == 2)
				continue;
			GameObject obj = PoolManager.Instance.BorrowResource (ResourceType.Hud + "/Items/Item");
			NewItem item = obj.GetComponent<NewItem> ();
			item.m_alignment = AlignMentType.BottomNameTopFirstPass;
			item.Init ((int)_firstPassRewards[i].x, (int)_firstPassRewards[i].y, false);
			item.FirstPassFlag.gameObject.SetActive(true);
			item.m_itemname.color = Common.GetQualityColor ((QUALITY_EMUM)newItemData.ItemQuality);
			item.transform.parent = MaybeDropRoot.transform;
			item.transform.localScale = Vector3.one;
			_dropItems.Add (item);
			
			if (newItemData.ItemType == 100 || newItemData.ItemType == 700) {
				GameObject roundItem = PoolManager.Instance.BorrowResource (ResourceType.Hud + "/Items/RoundEffectItem");
				roundItem.transform.parent = item.transform;
				roundItem.transform.localPosition = Vector3.zero;
				roundItem.transform.localScale = Vector3.one;
				_roundItems.Add (roundItem);
			}
		}
		// The level name follows the same rule as the next-level tip. A non-zero CardName switch
		// shows Name; otherwise NameNoIp is shown when it is non-empty.
		if (ProxyUser.Instance.RecServerControl.SwitchControl.CardName != 0) {
			LevelNameLbl.text = data.Name;
		} else {
			if (string.IsNullOrEmpty (data.NameNoIp)) {
				LevelNameLbl.text = data.Name;
			} else {
				LevelNameLbl.text = data.NameNoIp;
			}
		}
		// Condition badges are instantiated rather than pooled, so old ones are destroyed and the
		// list is emptied.
		if (_conditionItems != null) {
			for (int i = 0; i < _conditionItems.Count; i++) {
				Destroy(_conditionItems[i].gameObject);
			}
			_conditionItems.Clear ();
		}
		// After the block above the list is either null or empty, so the badges are rebuilt on
		// every call.
		if (_conditionItems == null || _conditionItems.Count == 0) {
			_conditionItems = new List<LevelConditionItem> ();
			// StarConditions is split on ';', and each value becomes one badge, spaced 80 units
			// apart at scale 0.6.
			int[] lists = Util.GetIntArrayFromString (data.StarConditions, ';');
			for (int i = 0; i < lists.Length; i++) {
				LevelConditionItem levelConditionItem = ((GameObject)Instantiate (GameRunningData.Instance.Load (ResourceType.Hud + "/Items/LevelStarConditionItem") as GameObject)).GetComponent<LevelConditionItem> ();
				levelConditionItem.Init ((LevelStarConditionType)lists [i], false);
				levelConditionItem.transform.parent = ConditionRoot.transform;
				levelConditionItem.transform.localScale = new Vector3 (0.6f, 0.6f, 0.6f);
				levelConditionItem.transform.localPosition = new Vector3 (i * 80, 0, 0);
				_conditionItems.Add (levelConditionItem);
				
				// A badge is lit only when the user has a stage record for this level and that
				// record lists this condition.
				if (ProxyUser.Instance.RecLogin.UserInfo.Stage.ContainsKey (data.Id)) {
					if (ProxyUser.Instance.RecLogin.UserInfo.Stage [data.Id].StarConditionType.Contains ((LevelStarConditionType)lists[i])) {
					
						levelConditionItem.UpdateUI (true);
					
					} else {
					
						levelConditionItem.UpdateUI (false);
					
					}
				
				} else {
				
					levelConditionItem.UpdateUI (false);

				}
			}
		}
		
		// With no appointed characters the label shows the numeric person limit. Otherwise it
		// lists the appointed characters' names.
		int[] appoints = Util.GetIntArrayFromString (data.AppointCharacterIds, ';');

		if (appoints == null || appoints.Length == 0) {
			CountLimit.text = string.Format ("[623223]本关限制[-] [da130f]{0}[-] [623223]人出战[-]", data.LevelPersonLimit.ToString ());
		} else {
			// Names are joined with commas between them and none after the last, so two ids give
			// "A,B".
			string result = string.Empty;
			for (int appIndex = 0; appIndex < appoints.Length; appIndex++) {
				result += Common.GetNameByIp (DataManager.CharacterData.GetObject ((byte)appoints [appIndex]).Name);
				if (appIndex != appoints.Length - 1 && appoints.Length > 1) {
					result += ",";
				}
			}

			CountLimit.text = string.Format ("[623223]本关限制[-] [da130f]{0}[-] [623223] 出战[-]", result);
		}
		// The grid is repositioned to lay out the drop items that were added to MaybeDropRoot
		// above.
		Grid.enabled = true;
		Grid.repositionNow = true;
	}
	
	/// <summary>
	/// Round effects are destroyed, while reward and drop items go back to the pool under the same
	/// prefab paths used to borrow them. All three lists end empty.
	/// </summary>
	public void ReturnResource(){

		for (int i = 0; i < _roundItems.Count; i++) {
			Destroy(_roundItems[i]);
		}
		_roundItems.Clear ();

		for (int i = 0; i < _rewardItems.Count; i++) {
			PoolManager.Instance.ReturnResource (ResourceType.Hud + "/Items/Item2", _rewardItems[i].gameObject);
		}
		_rewardItems.Clear ();
		
		for (int i = 0; i < _dropItems.Count; i++) {
			PoolManager.Instance.ReturnResource (ResourceType.Hud + "/Items/Item", _dropItems[i].gameObject);
		}
		_dropItems.Clear ();
	}
}
