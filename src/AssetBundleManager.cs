/*
 * Loads Unity asset bundles from disk and keeps two static maps: the AssetType name to its bundle
 * path, and that path to the open AssetBundle. A bundle is opened either by type, whose PC path
 * comes from ProxyPath, or directly by path, whose type is then worked out from the path. Load and
 * UnLoad then find a bundle through these maps, so entries must be created by
 * CreateAssetBundleFromDisk first. GetType recognises both the PC and the Android paths, while
 * GetPath only hands out PC paths.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;
using System;

public class AssetBundleManager
{

    /// <summary>
    /// Keyed by AssetType.ToString(), so each type name maps to at most one path; a path that
    /// matches no known type is stored under "None".
    /// </summary>
    public static Dictionary<string,string> typetopath = new Dictionary<string, string> ();//资源包类型对应的路径
    /// <summary>
    /// Keyed by file path; an entry exists only while its bundle is open, and both UnLoad overloads
    /// remove it.
    /// </summary>
    public static Dictionary<string, AssetBundle> bundlepool = new Dictionary<string, AssetBundle>();
    public static AssetBundleManager instance;
    public static AssetBundleManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new AssetBundleManager();
            }
            return instance;
        }
    }
    public static void CreateAssetBundleFromDisk(AssetType type)
    {
        string path = GetPath (type);
        // For a type with no PC path, GetPath returns null and File.Exists(null) is false, so
        // nothing is opened.
        AddTypeToPath (type, path);

    }
    static void AddTypeToPath(AssetType type,string path)
    {
        if (!typetopath.ContainsKey (type.ToString ()))
        {
            CreateAssetBundleFromDisk (path);
        }
    }

    /// <summary>
    /// Returns true only when a new bundle was opened; a missing file, a different extension
    /// (compared case-sensitively) or an already pooled path all give false. Adding to typetopath
    /// throws if that type name already maps to another path.
    /// </summary>
    public static bool CreateAssetBundleFromDisk(string path)//创建资源包
    {
        if (!File.Exists(path)) { return false; }

        if(System.IO.Path.GetExtension(path)!=".assetbundle")
        {
            return false;
        }

        if (!bundlepool.ContainsKey(path))
        {
            bundlepool.Add(path, AssetBundle.CreateFromFile(path));

            typetopath.Add (GetType(path).ToString (), path);
            return true;
        }
        return false;
    }

    /// <summary>
    /// Resolves type name to path to open bundle, logging error 1 or 2 when either step is missing;
    /// the loaded object is cast directly, so a wrong T throws instead of returning null.
    /// </summary>
    public static T Load<T>(AssetType type,string name)where T:UnityEngine.Object//从某个类型的资源包中加载物件
    {

        if(!typetopath.ContainsKey(type.ToString()))
        {
            Debug.LogError ("加载资源出错 1" );
            return null; 
        }

        if(!bundlepool.ContainsKey(typetopath[type.ToString()]))
        {
            Debug.LogError ("加载资源出错 2" );
            return null;
        }

        T result = (T)bundlepool[typetopath[type.ToString()]].Load(name);
        return result;
    }

    public static T Load<T>(string path,string name)where T:UnityEngine.Object//从某个类型的资源包中加载物件
    {
        if (!bundlepool.ContainsKey (path)) {
                return null;
        }
        T result = (T)bundlepool [path].Load (name);

        return result;
    }
    public static void UnLoad(AssetType type)//卸载某种类型的资源包
    {

        if(!typetopath.ContainsKey(type.ToString()))
        {
            return; 
        }

        if(!bundlepool.ContainsKey(typetopath[type.ToString()]))
        {
            return;
        }

        // Unload(false) releases the bundle but keeps objects already loaded from it; both map
        // entries are then removed so the type can be opened again.
        bundlepool [typetopath [type.ToString()]].Unload (false);
        bundlepool.Remove (typetopath [type.ToString()]);

        typetopath.Remove (type.ToString());
    }

    public static void UnLoad(string path)//卸载路径对应的资源包
    {
        if (!bundlepool.ContainsKey (path)) {
            return;
        }

        bundlepool [path].Unload (false);
        bundlepool.Remove (path);

        // The type is derived from the path again, so the typetopath entry removed is the one that
        // CreateAssetBundleFromDisk added for this path.
        typetopath.Remove (GetType(path).ToString());
    }
    //根据类型获取路径
    static string GetPath(AssetType type)
    {
        // Any type other than Data or Character yields null.
        switch (type)
        {
        case AssetType.Data:
            return ProxyPath.Instance.databundlepath_PC;
        case AssetType.Character:
            return ProxyPath.Instance.characterbundlepath_PC;
        }
        return null;
    }
    //根据路径获取类型
    static AssetType GetType(string path)
    {
        // Either platform path maps to the same type, e.g. the Android data path still gives
        // AssetType.Data.
        if (path.Equals (ProxyPath.Instance.databundlepath_PC) ||path.Equals (ProxyPath.Instance.databundlepath_Android)) {
                return (AssetType.Data);
        } else if (path.Equals (ProxyPath.Instance.characterbundlepath_PC) || path.Equals (ProxyPath.Instance.characterbundlepath_Android)) {
                return(AssetType.Character);
        }
        return AssetType.None;
    }
}
