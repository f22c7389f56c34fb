using UnityEngine;
using System.Collections.Generic;

public class VersionData
{
    public string FileName;//文件名字
    public string URL;//文件地址
    public string Extension;//运行版本的文件扩展名
    public string DecompressExtension;//下载时的文件扩展名
    public string SavePath;//文件的本地保存路径
    public string MD5;//MD5校验码
}


/// <summary>
/// One version number with its file entries keyed by string; each entry is a VersionData.
/// </summary>
public class VersionNum
{
    /// <summary>
    /// 版本号
    /// </summary>
    public int version;
    /// <summary>
    /// 版本资源Dictionary
    /// </summary>
    public Dictionary<string, VersionData> versiondata;
}
