/*
 * Editor component for one wave. It shows the wave's X range as a tinted sprite, spawns a
 * LevelGroupEditItem per spawner id, and keeps writing the sprite's position and width and its
 * group children back into LevelWaveInfo. LevelSceneEditItem calls Init. Update handles a
 * duplicated wave by cloning the same-named wave's data, then calls UpdateWaveInfo every frame,
 * and LevelSceneEditItem reads the result.
 */
using System.Collections.Generic;
using UnityEngine;

[ExecuteInEditMode]
public class LevelWaveEditItem : MonoBehaviour
{

    public Street Street;

    public LevelWaveInfo LevelWaveInfo;

    public GameObject CharactersRoot;

    public SpriteRenderer RangeSprite;

    public int WaveIndex;

    public List<LevelGroupEditItem> GroupItems = new List<LevelGroupEditItem>();

    LevelSceneEditItem _manager;

    public void Init(LevelWaveInfo levelWaveInfo, Street street, Transform parent, int waveIndex, LevelSceneEditItem manager)
    {
        _manager = manager;

        foreach (var item in GroupItems)
        {
            if (item != null)
                DestroyImmediate(item.gameObject);
        }

        GroupItems.Clear();

        LevelWaveInfo = levelWaveInfo;

        Street = street;

        WaveIndex = waveIndex;

        transform.parent = parent;

        // The left edge of the range becomes the local x; y is the bottom of the scene's move
        // range.
        transform.localPosition = new Vector3(LevelWaveInfo.MoveRangeX.x, SceneManager.Instance.MoveRange.yMin, 0);

        UpdateUI();
        CreateCharacters();
    }


    public void Update()
    {
        //新建wave item 的时候
        if (_manager == null)
        {
            _manager = transform.parent.GetComponent<LevelSceneEditItem>();

            foreach (var item in _manager.LevelWaveEditItems)
            {
                if (gameObject.name == item.gameObject.name)
                {
                    if (item.LevelWaveInfo == null) continue;

                    // The found wave's info is cloned, so moving the copy's range does not move
                    // the source's.
                    Init(item.LevelWaveInfo.Clone(), item.Street, item.transform.parent, item.WaveIndex, _manager);
                    break;
                }
            }

        }
        UpdateWaveInfo();
    }

    public void UpdateUI()
    {
        RangeSprite.transform.localPosition = new Vector3(0, 0, 0);

        // Width and height are multiplied by 100, and UpdateWaveInfo divides by 100 again; a range
        // of 2…7 gives scale x 500 and reads back as 7.
        RangeSprite.transform.localScale = new Vector3((LevelWaveInfo.MoveRangeX.y - LevelWaveInfo.MoveRangeX.x) * 100, SceneManager.Instance.MoveRange.height * 100, 1);

        // The red channel fades with the wave index: wave 0 is full red, wave 3 is 0.25, and alpha
        // is always 0.5.
        RangeSprite.color = new Color(1.0f / (WaveIndex + 1), 0, 0, 0.5f);
    }

    public void UpdateWaveInfo()
    {
        // Dragging the object shifts the whole range; resizing the sprite changes only the max.
        LevelWaveInfo.MoveRangeX.x = transform.localPosition.x;

        LevelWaveInfo.MoveRangeX.y = LevelWaveInfo.MoveRangeX.x + RangeSprite.transform.localScale.x / 100;

        //按照组序号重小到大排序
        LevelGroupEditItem[] levelWaveEditItems = GetComponentsInChildren<LevelGroupEditItem>(true);

        for (int i = 0; i < levelWaveEditItems.Length; i++)
        {
            // Group children need names of the form prefix_number. Ordering is the same numeric
            // exchange sort as for waves.
            int index1 = int.Parse(levelWaveEditItems[i].name.Split('_')[1]);
            for (int j = i; j < levelWaveEditItems.Length; j++)
            {
                int index2 = int.Parse(levelWaveEditItems[j].name.Split('_')[1]);

                LevelGroupEditItem temp = null;
                if (index1 > index2)
                {
                    temp = levelWaveEditItems[i];
                    levelWaveEditItems[i] = levelWaveEditItems[j];
                    levelWaveEditItems[j] = temp;
                    index1 = index2;
                }
            }
        }

        GroupItems = levelWaveEditItems.ToDynList();

        // SpawnerIds is replaced, not edited, so it always matches the sorted group children.
        LevelWaveInfo.SpawnerIds = new List<int>();

        for (int i = 0; i < levelWaveEditItems.Length; i++)
        {
            LevelWaveInfo.SpawnerIds.Add(levelWaveEditItems[i].SpawnerData.Id);
        }
    }

    /// <summary>
    /// 创建怪物
    /// </summary>
    public void CreateCharacters()
    {
        int groupIndex = 0;
        foreach (var spawnerId in LevelWaveInfo.SpawnerIds)
        {
            var spawner = DataManager.CharacterSpawnerData.GetObject(spawnerId, true).Clone();

            // RangeScreenOffset must hold two fractions, "fx;fy".
            Vector2 offsetFraction = new Vector2(Util.GetFloatArrayFromString(spawner.RangeScreenOffset, ';')[0], Util.GetFloatArrayFromString(spawner.RangeScreenOffset, ';')[1]);

            // The fractions scale by the wave width and the scene height; range 0…10, height 4 and
            // offset "0.5;0.25" give (5, 1).
            Vector2 localOffset = new Vector2(offsetFraction.x * (LevelWaveInfo.MoveRangeX.y - LevelWaveInfo.MoveRangeX.x), offsetFraction.y * SceneManager.Instance.MoveRange.height);

            GameObject levelGroupInstance = Resources.Load(ResourceType.Other + "/LevelGroupEditItem") as GameObject;

            GameObject trans = Instantiate(levelGroupInstance) as GameObject;

            LevelGroupEditItem item = trans.GetComponent<LevelGroupEditItem>();

            item.transform.parent = CharactersRoot.transform;

            // The offset is local to CharactersRoot.
            item.transform.localPosition = localOffset;

            item.Init(spawner, this);
            GroupItems.Add(item);

            groupIndex++;
        }
    }

}
