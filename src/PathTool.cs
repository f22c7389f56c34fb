/*
 * Holds platform, bundle and version-file path strings, and helpers that join a parent path with
 * an asset path using forward slashes; Path2Url returns exactly what AssetPath2FullPath builds.
 */
using System;
using UnityEngine;
using System.IO;
using Object = UnityEngine.Object;


public class PathTool
{
    public static string Platform = "Android/";
    public static string AssetBundlePath = "AssetBundle/";
    public const string versionfilepath = "https://resources.example/condorheroes/VersionNum/VersionMD5.txt";
    public const string versionfilepathtest = "https://resources.example/condorheroes/VersionNumTest/VersionMD5.txt";
    public static string versionfileurl;
	#region URL
	public const string EffectPath = "Effect/";
    public const string ModelPath = "Model/";
    public const string MaterialsPath = "Material/";

    /// <summary>
    /// 将assetpath转换为真实路径
    /// </summary>
    public static string AssetPath2FullPath(string parent, string assetPath)
    {
        string realPath = string.Empty;
        // Path.Combine returns the second argument alone when it is rooted, so one leading slash
        // or backslash is removed first; for example ("Res", "/Model/a") gives "Res/Model/a".
        if (assetPath.StartsWith("\\") || assetPath.StartsWith("/")) { assetPath = assetPath.Substring(1); }
        realPath = Path.Combine(parent, assetPath);
        realPath = realPath.Replace('\\', '/');

        return realPath;
    }


    /// <summary>
    /// 将assetpath转换为真实资源url
    /// </summary>
    public static string Path2Url(string parent, string assetPath)
    {
        string realPath = AssetPath2FullPath(parent, assetPath);
        return realPath;
    }
    #endregion

    
    public static void CreateFileDir(string path)
	{
        // The directory is everything before the last platform separator, so the path must contain
        // Path.DirectorySeparatorChar, or Substring throws.
        string dir = path.Substring(0, path.LastIndexOf(Path.DirectorySeparatorChar));
        if (!Directory.Exists(dir))
        {
            Directory.CreateDirectory(dir);
        }
    }

}
