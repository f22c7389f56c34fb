/*
 * Edits one spawner group. Init builds a character for each position offset in a
 * CharacterSpawnerData. Update writes the edited children back into that data every frame. When
 * _manager is unset, the group recovers its data from the wave's listed group with the same object
 * name and gives that copy a new id. LevelCharacterEditItem reads _characters to restore its own
 * state the same way.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[ExecuteInEditMode]
public class LevelGroupEditItem : MonoBehaviour
{
	public Transform DistanceSprite;
	public CharacterSpawnerData SpawnerData;
	
	public LevelWaveEditItem _manager;
	public List<LevelCharacterEditItem> _characters = new List<LevelCharacterEditItem>();
	
	public void Init(CharacterSpawnerData spawnerData, LevelWaveEditItem manager)
	{
		this.SpawnerData = spawnerData;
		_manager = manager;
		
		SceneCharacterData sceneCharacterData = DataManager.SceneCharacterData.GetObject(this.SpawnerData.SceneCharacterId, true);
		
		foreach (LevelCharacterEditItem dItem in _characters)
		{
			if (dItem != null)
			{
				DestroyImmediate(dItem.gameObject);
			}
		}
		_characters.Clear();
		
		// The sprite width stores the distance at 100 to one, and Update divides by 100 to read it
		// back; a distance of 2.5 becomes a scale of 250.
		DistanceSprite.localScale = new Vector3(SpawnerData.SpawnEnemyDistance * 100, DistanceSprite.localScale.y, DistanceSprite.localScale.z);
		
		string[] vector2s = Util.GetStringArrayFromString(this.SpawnerData.PositionOffsets, '|');
		float[] intervals = Util.GetFloatArrayFromString(this.SpawnerData.AppearDelays, '|');
		
		List<Vector2> vector2List = new List<Vector2>();
		foreach (string dS in vector2s)
		{
			float[] xy = Util.GetFloatArrayFromString(dS, ';');
			Vector2 v2 = Vector2.zero;
			// An offset with fewer than two numbers, or one that cannot be parsed, is placed at
			// the origin.
			if (xy == null || xy.Length < 2)
			{
			}
			else
			{
				v2 = new Vector2(xy[0], xy[1]);
			}
			vector2List.Add(v2);
			this.gameObject.name = "Group_" + spawnerData.Id;
		}
		
		for(int i = 0; i < vector2List.Count; i++)
		{
			OneCharacterData oneCharacterData = new OneCharacterData(sceneCharacterData.CharacterId, sceneCharacterData.CharacterType, sceneCharacterData.Level);
			// Character ids come from spawner id × 1000 plus index; spawner 12's third character
			// gets 12002.
			oneCharacterData.UserId = SpawnerData.Id * 1000 + i;
			oneCharacterData.NickName = sceneCharacterData.Name;
			oneCharacterData.UserLevel = sceneCharacterData.Level;
			oneCharacterData.InitPos = vector2List[i];
			oneCharacterData.HealthBarCount = SpawnerData.HealthBarCount;
			CharacterBase ch = CharacterManager.Instance.CreateCharacter(oneCharacterData, this.SpawnerData.IsBoss, 0, 0, 0, null, true, true, 0, null, 0, 0, false);
			ch.transform.parent = this.transform;
			ch.transform.localPosition = vector2List[i];
			ch.SetCharacterFlipped(true);
			LevelCharacterInfo levelCharacterInfo = new LevelCharacterInfo();
			levelCharacterInfo.OneCharacterData = oneCharacterData;
			// AppearDelays needs at least as many entries as PositionOffsets, otherwise this index
			// throws.
			levelCharacterInfo.AppearDelay = intervals[i];
			
			LevelCharacterEditItem item = ch.gameObject.AddComponent<LevelCharacterEditItem>();
			item.Init(levelCharacterInfo, this);
			_characters.Add(item);
		}
	}
	
	public void Update()
	{
		if (_manager == null)
		{
			// Expects the hierarchy wave item, then an intermediate parent, then this group.
			_manager = this.transform.parent.parent.GetComponent<LevelWaveEditItem>();
			
			foreach (LevelGroupEditItem dItem in _manager.GroupItems)
			{
				if (this.gameObject.name == dItem.gameObject.name)
				{
					if (dItem.SpawnerData == null)
					{
						continue;
					}
					CharacterSpawnerData dData = dItem.SpawnerData.Clone();
					// The copy takes the wave's next free spawner id, not the source's, so the two
					// groups do not share one id.
					dData.Id = _manager.LevelWaveInfo.GetMaxSpwanerId() + 1;
					Init(dData, _manager);
					break;
				}
			}
		}
		
		//更新距离
		SpawnerData.SpawnEnemyDistance = this.DistanceSprite.localScale.x / 100;
		// Both parts are fractions joined by ';'. x is divided by the wave's move-range width and
		// y by the scene move-range height; x of 3 in a range of 0 to 10 gives 0.3.
		this.SpawnerData.RangeScreenOffset = this.transform.localPosition.x / (_manager.LevelWaveInfo.MoveRangeX.y - _manager.LevelWaveInfo.MoveRangeX.x) + ";" + this.transform.localPosition.y / SceneManager.Instance.MoveRange.height;
		//每次更新一下,根据名称进行排序
		LevelCharacterEditItem[] eItems = this.GetComponentsInChildren<LevelCharacterEditItem>(true);
		
		//排序
		for(int i = 0; i < eItems.Length; i ++)
		{
			// Children are sorted by the integer after the first '_' in their names, smallest
			// first. A name without one throws here.
			int indexMain = int.Parse(eItems[i].name.Split('_')[1]);
			for(int ii = i; ii < eItems.Length; ii ++)
			{
				int indexCompre = int.Parse(eItems[ii].name.Split('_')[1]);
				LevelCharacterEditItem dEditItem = null;
				if (indexMain > indexCompre)
				{
					dEditItem = eItems[i];
					eItems[i] = eItems[ii];
					eItems[ii] = dEditItem;
					indexMain = indexCompre;
				}
			}
		}
		this._characters = KGFUtility.ToDynList(eItems);
		
		// Count, offsets and delays are rebuilt in the sorted order, so offset i and delay i stay
		// paired.
		SpawnerData.Number = _characters.Count;
		SpawnerData.PositionOffsets = string.Empty;
		SpawnerData.AppearDelays = string.Empty;
		for (int i = 0; i < _characters.Count; i++)
		{
			SpawnerData.PositionOffsets += _characters[i].transform.localPosition.x + ";" + _characters[i].transform.localPosition.y;
			SpawnerData.AppearDelays += _characters[i].LevelCharacterInfo.AppearDelay;
			
			if (i < _characters.Count - 1)
			{
				SpawnerData.PositionOffsets += "|";
				SpawnerData.AppearDelays += "|";
			}
		}
		
		//获取id
		int index = 0;
		string[] strs = this.gameObject.name.Split('_');
		// Only a name with exactly two '_'-separated parts and an integer second part sets the id;
		// any other name keeps the current id.
		if (strs != null && strs.Length == 2 && int.TryParse(strs[1], out index))
		{
			SpawnerData.Id = index;
		}
	}
	
	public void ChangeCharacter(int characterId)
	{
		this.SpawnerData.SceneCharacterId = characterId;
		// Init rebuilds the characters from SpawnerData, so positions and delays that Update has
		// already written back are kept.
		Init(this.SpawnerData, _manager);
	}
	public string GetData()
	{
		return this.SpawnerData.ToString();
	}
}
