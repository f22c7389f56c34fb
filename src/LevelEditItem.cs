/*
 * Edit-mode root of one level. Init splits a NewLevelData's '|'-separated round lists into child
 * scene objects. Each Update joins the children's lists back into the data. Rounds that follow
 * each other on the same map form one scene, and each scene is placed 5 units below the one
 * before. A round's position must match in Maps, RoundSpawnerIds and RoundMoveRangeXs, because all
 * three are read and written by the same index.
 */
using System.Collections.Generic;
using UnityEngine;

[ExecuteInEditMode]
public class LevelEditItem : MonoBehaviour
{
	public NewLevelData LevelData;
	public List<LevelSceneEditItem> LevelSceneEditItems = new List<LevelSceneEditItem>();
	
	public void Init(NewLevelData levelData)
	{
		this.LevelData = levelData;
		
		foreach(LevelSceneEditItem dItem in LevelSceneEditItems)
		{
			if (dItem != null)
			{
				// DestroyImmediate is used because deferred Destroy cannot be called in edit mode,
				// where this component runs.
				DestroyImmediate(dItem.gameObject);
			}
		}
		LevelSceneEditItems.Clear();
		
		// The spawner and move-range lists are indexed by map position, so each needs at least as
		// many entries as Maps or the loop throws.
		string[] split1Strs = Util.GetStringArrayFromString(this.LevelData.RoundSpawnerIds, '|');
		string[] split2Strs = Util.GetStringArrayFromString(levelData.RoundMoveRangeXs, '|');
		int[] mapIds = Util.GetIntArrayFromString(levelData.Maps, '|');
		
		List<LevelSceneInfo> levelSceneInfos = new List<LevelSceneInfo>();
		int mapId = 0;
		// Maps 1|1|2|1 give three scenes: [1,1], [2] and [1]. Only neighbouring repeats merge.
		// mapId 0 marks the first round, so a map id of 0 also starts a new scene.
		for (int i = 0; i< mapIds.Length; i++)
		{	
			
			bool isNewLevelSceneInfo = false;
			if (mapId == 0)
			{
				isNewLevelSceneInfo = true;
			}
			else if (mapIds[i] == mapId)
			{
				isNewLevelSceneInfo = false;
			}
			else
			{
				isNewLevelSceneInfo = true;
			}
			
			if (isNewLevelSceneInfo == true)
			{
				LevelSceneInfo levelSceneInfo = new LevelSceneInfo();
				levelSceneInfos.Add(levelSceneInfo);
			}
			
			levelSceneInfos[levelSceneInfos.Count - 1].RoundMoveRangeXLst.Add(split2Strs[i]);
			levelSceneInfos[levelSceneInfos.Count - 1].RoundSpawnerIdLst.Add(split1Strs[i]);
			levelSceneInfos[levelSceneInfos.Count - 1].MapId.Add(mapIds[i]);
			mapId = mapIds[i];
		}
		
		int indexScene = 0;
		foreach (LevelSceneInfo dlevelSceneInfo in levelSceneInfos)
		{
			GameObject levelObj = new GameObject("Scene_" + dlevelSceneInfo.MapId);
			LevelSceneEditItem dLevelSceneEditItem = levelObj.AddComponent<LevelSceneEditItem>();
			dLevelSceneEditItem.transform.parent = this.transform;
			dLevelSceneEditItem.transform.localPosition = new Vector3(0, indexScene * -5, 0);
			dLevelSceneEditItem.Init(dlevelSceneInfo, this);
			LevelSceneEditItems.Add(dLevelSceneEditItem);
			indexScene++;
		}
	}
	
	void Update()
	{
		UpdateLevelData();
	}
	
	public void UpdateLevelData()
	{
		// The clone is filled and then assigned at the end, so LevelData is replaced in one step.
		NewLevelData dLevelData = this.LevelData.Clone();
		dLevelData.RoundSpawnerIds = string.Empty;
		dLevelData.RoundMoveRangeXs = string.Empty;
		dLevelData.Maps = string.Empty;
		//变成字符串
		for(int i = 0; i < LevelSceneEditItems.Count; i++)
		{
			for (int ii = 0; ii < LevelSceneEditItems[i].LevelSceneInfo.MapId.Count; ii++)
			{
				dLevelData.Maps += LevelSceneEditItems[i].LevelSceneInfo.MapId[ii].ToString();
				if (ii < LevelSceneEditItems[i].LevelSceneInfo.MapId.Count - 1)
				{
					dLevelData.Maps += "|";
				}
			}
			
			for (int ii = 0; ii < LevelSceneEditItems[i].LevelSceneInfo.RoundSpawnerIdLst.Count; ii++)
			{
				dLevelData.RoundSpawnerIds += LevelSceneEditItems[i].LevelSceneInfo.RoundSpawnerIdLst[ii].ToString();
				if (ii < LevelSceneEditItems[i].LevelSceneInfo.RoundSpawnerIdLst.Count - 1)
				{
					dLevelData.RoundSpawnerIds += "|";
				}
			}
			
			for (int ii = 0; ii < LevelSceneEditItems[i].LevelSceneInfo.RoundMoveRangeXLst.Count; ii++)
			{
				dLevelData.RoundMoveRangeXs += LevelSceneEditItems[i].LevelSceneInfo.RoundMoveRangeXLst[ii].ToString();
				if (ii < LevelSceneEditItems[i].LevelSceneInfo.RoundMoveRangeXLst.Count - 1)
				{
					dLevelData.RoundMoveRangeXs += "|";
				}
			}
			
			// Scene boundaries also get a '|', so the output keeps the flat per-round layout Init
			// reads; scenes [1,1] and [2] give Maps "1|1|2".
			if (i < LevelSceneEditItems.Count - 1)
			{
				dLevelData.Maps += "|";
				dLevelData.RoundSpawnerIds += "|";
				dLevelData.RoundMoveRangeXs += "|";
			}
		}
		this.LevelData = dLevelData;
	}
	
	public string GetData()
	{
		return LevelData.ToString();
	}
}
