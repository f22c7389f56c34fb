/*
 * Reuses GameObjects loaded by path. BorrowResource hands out a pooled object or instantiates a
 * fresh one through GameRunningData.Instance.Load, and ReturnResource puts it back under the same
 * path, normally inactive. Instance finds or creates the PoolManager object and builds the
 * dictionary from path to object list the first time it is resolved.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 对象池
/// </summary>
public class PoolManager : MonoBehaviour
{
    public Dictionary<string, List<GameObject>> _poolList;
    public bool _destroy = false;
	public bool CanRecycle = true;
    public static PoolManager Instance
    {
        get
        {
            if (instance == null)
            {
                GameObject manager = GameObject.Find("PoolManager");
                if (manager != null)
                {
                    instance = manager.GetComponent<PoolManager>();
                    if (instance == null)
                    {
                        instance = manager.AddComponent<PoolManager>();
                    }
                }
                else
                {
                    manager = new GameObject("PoolManager");
                    instance = manager.AddComponent<PoolManager>();
                }
                instance._poolList = new Dictionary<string, List<GameObject>>();
            }
            return instance;
        }
    }
    
    private static PoolManager instance;
    /// <summary>
    /// 可以借用对象池中已有资源，也可以从资源文件池中加载
    /// </summary>
    /// <param name="path">文件名</param>
    /// <param name="instantiate">是不是要实例化对象</param>
    /// <returns></returns>
    public GameObject BorrowResource(string path, bool instantiate = true , int advanceLv = 0)
    {
        GameObject goClone = null;
        if (string.IsNullOrEmpty(path))
        {
            return null;
        }

        // Only the first pooled entry is checked. If it was destroyed, it is dropped and a fresh
        // object is loaded, even when live entries remain behind it.
        if (_poolList.ContainsKey(path) && _poolList[path] != null && _poolList[path].Count > 0)
        {
            goClone = _poolList[path][0];
            if (goClone == null)
            {
                _poolList[path].RemoveAt(0);
            }
        }

        if (goClone != null)
        {
            if (_poolList[path].Contains(goClone))
            {
                _poolList[path].Remove(goClone);
            }
        }
        else
        {
            GameObject goResource = (GameObject)GameRunningData.Instance.Load(path, advanceLv);
            if (goResource == null)
            {
                return null;
            }
            goClone = (GameObject)GameObject.Instantiate(goResource);
            //克隆体去掉 克隆字样，不然 查询某些对象时出现找不到的情况
            goClone.name = goClone.name.Replace("(Clone)", string.Empty);
        }

        if (goClone != null && !goClone.activeSelf)
        {
            goClone.SetActive(true);
        }
        return goClone;
    }

    public void ReturnResource(string path, GameObject go , bool hide = true)
    {
		if (go == null)
        {
            return;
        }
		// With CanRecycle off, returned objects are destroyed instead of pooled, so later borrows
		// always create new copies.
		if (!CanRecycle) {
			GameObject.Destroy(go.gameObject);
			return;
		}
        if (!_poolList.ContainsKey(path))
        {
            _poolList.Add(path, new List<GameObject>());
        }

        // There is no duplicate check: returning the same object twice leaves two entries, which
        // two callers can then borrow.
        _poolList[path].Add(go);
        if (hide)
		{
			go.gameObject.SetActive(false);
		}
    }

    public void Clear()
    {
        // Drops the references only; pooled objects stay in the scene, inactive if they were
        // hidden on return.
        _poolList.Clear();
    }
}
