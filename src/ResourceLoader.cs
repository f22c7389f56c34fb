using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Loads resources by path once and keeps them, handing out instances with progress reports.
/// </summary>
public class ResourceLoader : Singleton<ResourceLoader>
{
    private Dictionary<string, Object> _assets = new Dictionary<string, Object>();

    /// <summary>
    /// Whether the resource at path has been loaded already.
    /// </summary>
    public bool HasAssetInfo(string path)
    {
        return _assets.ContainsKey(path) && _assets[path] != null;
    }

    /// <summary>
    /// Loads the resource (progress 0.5, then 1), hands an instance to loaded, and reports 0 when
    /// done. A missing resource gives no instance.
    /// </summary>
    public void LoadAsyncInstance(string path, Callback<Object> loaded, Callback<float> progress)
    {
        if (progress != null)
        {
            progress(0.5f);
        }
        Object asset;
        if (!_assets.TryGetValue(path, out asset) || asset == null)
        {
            asset = Resources.Load(path);
            _assets[path] = asset;
        }
        if (progress != null)
        {
            progress(1f);
        }
        Object instance = asset != null ? Object.Instantiate(asset) : null;
        if (progress != null)
        {
            progress(0f);
        }
        if (instance != null && loaded != null)
        {
            loaded(instance);
        }
    }
}
