/*
 * Editor-side component that builds and edits one scene of a level. Init tears down existing
 * children, then creates the street map and one LevelWaveEditItem per wave from the
 * semicolon-separated strings in LevelSceneInfo. Update also runs in edit mode. It detects a newly
 * duplicated item by its missing manager and rebuilds it from its same-named sibling with an
 * unused street id. Every frame it sorts the wave children by the number in their names and writes
 * their data back into LevelSceneInfo. Child wave items hold their own LevelWaveInfo and use this
 * item as their manager.
 */
using System.Collections.Generic;
using UnityEngine;

[ExecuteInEditMode]
public class LevelSceneEditItem : MonoBehaviour
{

    public LevelSceneInfo LevelSceneInfo;

    public Street Street;

    /// <summary>
    /// Wave children in wave-number order; Update replaces this list every frame from the actual
    /// child objects.
    /// </summary>
    public List<LevelWaveEditItem> LevelWaveEditItems = new List<LevelWaveEditItem>();

    public List<LevelWaveInfo> LevelWaveInfos = new List<LevelWaveInfo>();

    /// <summary>
    /// Init destroys and clears these roots.
    /// </summary>
    public Dictionary<int, GameObject> WaveRoots = new Dictionary<int, GameObject>();

    LevelEditItem _manager;

    /// <summary>
    /// 初始化Scene Item
    /// </summary>
    public void Init(LevelSceneInfo levelSceneInfo, LevelEditItem manager)
    {
        // Update uses a null manager to look for a freshly duplicated scene item, so this must be
        // set before anything else.
        _manager = manager;

        LevelSceneInfo = levelSceneInfo;

        // MapId must have at least one entry.
        gameObject.name = "Scene_" + levelSceneInfo.MapId[0];

        // DestroyImmediate is used because this component also runs in edit mode.
        foreach (var item in LevelWaveEditItems)
        {
            if (item != null)
                DestroyImmediate(item.gameObject);
        }

        LevelWaveEditItems.Clear();
        LevelWaveInfos.Clear();

        if (Street != null)
            DestroyImmediate(Street.gameObject);

        foreach (var item in WaveRoots)
        {
            if (item.Value != null)
                DestroyImmediate(item.Value.gameObject);
        }

        WaveRoots.Clear();

        // Each wave needs one spawner-id string and one move-range string. On a mismatch the old
        // children are already gone and nothing new is built.
        if (LevelSceneInfo.RoundSpawnerIdLst.Count != LevelSceneInfo.RoundMoveRangeXLst.Count)
        {
            Debug.LogError("数据有问题!!");
            return;
        }

        //创建背景地图
        CreateStreet(LevelSceneInfo.MapId[0]);

        //添加波数item
        for (int i = 0; i < LevelSceneInfo.RoundSpawnerIdLst.Count; i++)
        {
            var levelWaveInfo = new LevelWaveInfo();

            // E.g. "101;102" gives spawners 101 and 102.
            var roundSpawnerIds = Util.GetIntArrayFromString(LevelSceneInfo.RoundSpawnerIdLst[i], ';');

            for (int j = 0; j < roundSpawnerIds.Length; j++)
            {
                levelWaveInfo.SpawnerIds.Add(roundSpawnerIds[j]);
            }

            // The string must hold at least two numbers, min then max X, e.g. "0;12.5".
            var mx = Util.GetFloatArrayFromString(LevelSceneInfo.RoundMoveRangeXLst[i], ';');

            var moveRange = new Vector2(mx[0], mx[1]);

            levelWaveInfo.MoveRangeX = moveRange;

            GameObject levelWaveInstance = Resources.Load(ResourceType.Other + "/LevelWaveEditItem") as GameObject;

            GameObject trans = Instantiate(levelWaveInstance) as GameObject;
            trans.transform.parent = transform;
            trans.transform.localPosition = Vector3.zero;

            LevelWaveEditItem levelWaveItem = trans.GetComponent<LevelWaveEditItem>();

            LevelWaveEditItems.Add(levelWaveItem);
            LevelWaveInfos.Add(levelWaveInfo);
        }

        // Waves are initialized only after all are created. The "Wave_i" name is what Update
        // parses to keep the wave order.
        for (int i = 0; i < LevelWaveEditItems.Count; i++)
        {
            LevelWaveEditItems[i].Init(LevelWaveInfos[i], Street, transform, i, this);

            LevelWaveEditItems[i].gameObject.name = "Wave_" + i;
        }

    }

    /// <summary>
    /// 创建场景地图
    /// </summary>
    /// <param name="streetId"></param>
    public void CreateStreet(int streetId)
    {
        if (Street != null)
            DestroyImmediate(Street.gameObject);

        // The street is parented under this item, so destroying the item removes the map with it.
        Street = StreetControl.Instance.CreateStreet(true, streetId, true);

        Street.gameObject.name = "Map_" + streetId;

        Street.transform.parent = transform;
        Street.transform.localPosition = Vector3.zero;
    }

    public void Update()
    {
        //当新建一个sceneitem时
        if (_manager == null)
        {
            // A null manager here means this object was duplicated or reloaded in the editor: it
            // takes the parent's LevelEditItem, and a duplicate rebuilds itself from the matching source.
            _manager = transform.parent.GetComponent<LevelEditItem>();

            //获取地图id List 集合
            List<int> tempStreetIdLst = new List<int>();
            // Collects the distinct street ids across all static street data.
            foreach (var item in DataManager.StaticStreetData.Objects)
            {
                if (!tempStreetIdLst.Contains(item.StreetId))
                {
                    tempStreetIdLst.Add(item.StreetId);
                }
            }

            //将地图id 从大到小排序
            for (int i = 0; i < tempStreetIdLst.Count; i++)
            {
                // Swaps whenever a later id is larger, leaving the list in descending order; e.g.
                // 3, 7, 5 becomes 7, 5, 3.
                for (int j = i; j < tempStreetIdLst.Count; j++)
                {
                    if (tempStreetIdLst[j] > tempStreetIdLst[i])
                    {
                        int temp = tempStreetIdLst[j];
                        tempStreetIdLst[j] = tempStreetIdLst[i];
                        tempStreetIdLst[i] = temp;
                    }
                }
            }

            //获取现有的scene 地图id集合
            List<int> existsStreetIdLst = new List<int>();
            foreach (var item in _manager.LevelSceneEditItems)
            {
                if (item.LevelSceneInfo == null) continue;

                foreach (var mapItem in item.LevelSceneInfo.MapId)
                {
                    if (!existsStreetIdLst.Contains(mapItem))
                    {
                        existsStreetIdLst.Add(mapItem);
                    }
                }
            }

            // Ends as the largest street id not yet used by any scene, or stays 0 if every id is
            // taken.
            int maxMapId = 0;

            foreach (var item in tempStreetIdLst)
            {
                if (!existsStreetIdLst.Contains(item))
                {
                    maxMapId = item;
                    break;
                }
            }

            foreach (var item in _manager.LevelSceneEditItems)
            {
                // The copy is matched to its source by identical object name; the first source
                // with data is cloned.
                if (item != this && gameObject.name == item.gameObject.name)
                {
                    if (item.LevelSceneInfo == null) continue;

                    var tmp = item.LevelSceneInfo.Clone();

                    for (int i = 0; i < tmp.MapId.Count; i++)
                    {
                        // Every map slot of the copy points at the new street, so the copy does
                        // not share a map with its source.
                        tmp.MapId[i] = maxMapId;
                    }

                    Init(tmp, _manager);

                    // Stacks the new scene 5 units lower per existing item; e.g. with three items
                    // it sits at y = −10.
                    transform.localPosition = new Vector3(0, (_manager.LevelSceneEditItems.Count - 1) * -5, 0);
                    break;
                }
            }


        }


        LevelWaveEditItem[] levelWaveEditItems = GetComponentsInChildren<LevelWaveEditItem>(true);

        //按照波数序号重小到大排序
        for (int i = 0; i < levelWaveEditItems.Length; i++)
        {
            // Every LevelWaveEditItem child must be named like "Wave_3", or int.Parse throws. The
            // exchange sort is numeric, so Wave_10 follows Wave_9, and Wave_2, Wave_0, Wave_1
            // become 0, 1, 2.
            int index1 = int.Parse(levelWaveEditItems[i].name.Split('_')[1]);
            for (int j = i; j < levelWaveEditItems.Length; j++)
            {
                int index2 = int.Parse(levelWaveEditItems[j].name.Split('_')[1]);

                LevelWaveEditItem temp = null;
                if (index1 > index2)
                {
                    temp = levelWaveEditItems[i];
                    levelWaveEditItems[i] = levelWaveEditItems[j];
                    levelWaveEditItems[j] = temp;
                    index1 = index2;
                }
            }
        }

        LevelWaveEditItems = levelWaveEditItems.ToDynList();

        //从波数item组件里面获取数据
        LevelSceneInfo.MapId = new List<int>();
        // The three lists are rebuilt in parallel, one entry per wave, in the form Init reads
        // back. MapId repeats the current street id for each wave and is empty when there are no
        // waves.
        LevelSceneInfo.RoundSpawnerIdLst = new List<string>();
        LevelSceneInfo.RoundMoveRangeXLst = new List<string>();

        for (int i = 0; i < LevelWaveEditItems.Count; i++)
        {
            // Spawner ids are joined with ';' and no trailing separator, e.g. [101, 102] gives
            // "101;102"; a wave without spawners stores "".
            string groudIdStr = string.Empty;
            for (int j = 0; j < LevelWaveEditItems[i].LevelWaveInfo.SpawnerIds.Count; j++)
            {
                groudIdStr += LevelWaveEditItems[i].LevelWaveInfo.SpawnerIds[j].ToString();
                if (j < LevelWaveEditItems[i].LevelWaveInfo.SpawnerIds.Count - 1)
                {
                    groudIdStr += ";";
                }
            }

            LevelSceneInfo.RoundSpawnerIdLst.Add(groudIdStr);

            // Stored as "min;max", the format Init parses.
            LevelSceneInfo.RoundMoveRangeXLst.Add(LevelWaveEditItems[i].LevelWaveInfo.MoveRangeX.x + ";" + LevelWaveEditItems[i].LevelWaveInfo.MoveRangeX.y);

            LevelSceneInfo.MapId.Add(Street.StreetId);
        }
    }
}
