/*
 * Warms the object pool for a level's spawner table. It sums the spawn counts per zombie prefab
 * path, borrows up to four instances of each path, and then returns all of them to the pool.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class PreloadManager : MonoBehaviour
{
    private static PreloadManager _instance;


    public PreloadManager()
    {

    }

    public static PreloadManager Instance
    {
        get
        {
            if(_instance == null)
            {
                _instance = new PreloadManager();
            }
            return _instance;
        }
    }

    public void PreloadCharacterSpawner(CsvData<LevelSpawnerData> data)
    {
        Dictionary<string, int> _pool = new Dictionary<string, int>();

        foreach (LevelSpawnerData item in data.Objects)
        {
            // Rows with zombie id 0 name no zombie and are skipped.
            if (item.ZombieId == 0) continue;
            ZombieData zombieData = DataManager.Zombies.GetObject(item.ZombieId);
            string path = zombieData.PrefabPath;
            // Rows sharing a prefab path add up: two rows with counts 3 and 5 give 8 for that
            // path.
            if (!_pool.ContainsKey(path))
            {
                _pool.Add(path, item.Count);
            }
            else
            {
                _pool[path] += item.Count;
            }
        }

        List<GameObject> list = new List<GameObject>();
        List<string> listpath = new List<string>();
        foreach (KeyValuePair<string, int> item in _pool)
        {
            for (int i = 0; i < item.Value; i++)
            {
                // Breaking when i > 3 caps borrows at four per path (i = 0 to 3): a total of 8
                // borrows 4, while a total of 2 borrows 2.
                if (i > 3) break;
                GameObject obj = PoolManager.Instance.BorrowResource(item.Key);
                list.Add(obj);
                listpath.Add(item.Key);
            }
        }


        // Returns happen only after every borrow, so all borrows for a path are outstanding at
        // once; listpath[i] is the path of list[i].
        for (int i = 0; i < list.Count; i++)
        {
            PoolManager.Instance.ReturnResource(listpath[i], list[i]);
        }
    }
}
