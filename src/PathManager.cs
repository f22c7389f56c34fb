/*
 * Runs the startup resource update. GameStartConfig reads the local version record from
 * PlayerPrefs, downloads the server's version JSON and compares per-file MD5 values to list the
 * files that changed. DownLoadAssetManager queues one DownLoadAsset per file and runs them one
 * after another: each is downloaded over HTTP, LZMA-decompressed on a background thread, written
 * under the data folder, and then removed from the queue so the next can start. Progress is kept
 * in state, message and counter fields on the manager singleton and is sent out as DownLoadInfo
 * snapshots through CallDownLoad. GameStartConfig listens to these: when the queue finishes it
 * saves the new version record, loads the Data bundle and reports Finished.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System;
using BestHTTP;
public class DownLoadAssetManager
{
    private static DownLoadAssetManager instance;
    public static DownLoadAssetManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new DownLoadAssetManager();
            }
            return instance;
        }
    }
    /// <summary>
    /// Queue of pending downloads; the item at index 0 is the one running. It is null until Init.
    /// </summary>
    public List<DownLoadAsset> downloadassets;//列表
    /// <summary>
    /// GameStartConfig subscribes here; each status change invokes it with a fresh snapshot.
    /// </summary>
    public Callback<DownLoadInfo> CallDownLoad;//回调函数
    /// <summary>
    /// Set by GameStartConfig to the number of changed files; completetasknums rises by one on the
    /// main thread after each successful write, e.g. 0 to 3 for three files.
    /// </summary>
    public int totaltasknums=0;//总共下载信息
    public int completetasknums=0;//完成下载任务数
    public DownLoadState state;
    public string downloadmessage = string.Empty;
    /// <summary>
    /// Must run before CreateDownLoadSeed or StartDownLoad. It does not clear CallDownLoad or
    /// state, so subscribers stay attached.
    /// </summary>
    public void Init()
    {
        totaltasknums = 0;
        completetasknums = 0;
        downloadmessage = string.Empty;
        downloadassets = new List<DownLoadAsset> ();
    }
    public void CreateDownLoadSeed(VersionData data)
    {
        DownLoadAsset asset = new DownLoadAsset (data, this);
        downloadassets.Add (asset);
    }
    /// <summary>
    /// Copies the current values, so a listener keeps what was true at the moment of the call even
    /// as the shared fields change.
    /// </summary>
    public DownLoadInfo CreatDownLoadInfo()
    {
        return new DownLoadInfo () {
            state = state,
            totaltasknums = totaltasknums,
            completetasknums = completetasknums,
            downloadmessage = downloadmessage
        };
    }
    public void StartDownLoad()
    {
        // With an empty queue the NoDownLoadTask report is what makes GameStartConfig go straight
        // to loading assets.
        if (downloadassets.Count == 0) {
            state = DownLoadState.NoDownLoadTask;
            downloadmessage = "已是最新版本无需更新！";
            Debug.Log ("没有下载任务");
            if (CallDownLoad != null) {
                CallDownLoad.Invoke (CreatDownLoadInfo ());
            }
        } else {
            state = DownLoadState.StartDownLoad;
            downloadmessage = "下载资源!";
            Debug.Log ("开始下载任务");
            if (CallDownLoad != null) {
                CallDownLoad.Invoke (CreatDownLoadInfo ());
            }
        }
        if (downloadassets.Count > 0)
        {
            Debug.LogError ("开始下载");
            // Only the head is started; the rest wait for RemoveDownLoadSeed. Loom.RunAsync runs
            // it off the main thread.
            Loom.RunAsync (downloadassets[0].StartDownLoad);
        }
    }
    /// <summary>
    /// Ignores items not in the queue, so a repeated call for the same item cannot start two
    /// downloads. Failed items never reach here, so the queue stays on them and later items do not
    /// start.
    /// </summary>
    public void RemoveDownLoadSeed(DownLoadAsset data)//下载完成后移出下载列表并下载下一个
    {
        if (downloadassets.Contains (data)) {
            downloadassets.Remove (data);
            if (downloadassets.Count > 0)
            {
                Loom.RunAsync (downloadassets[0].StartDownLoad);
            }
            else
            {
                // Reaching zero items reports DownAndDecFinished, which GameStartConfig turns into
                // saving the version and loading assets.
                state = DownLoadState.DownAndDecFinished;
                downloadmessage = "下载解压完成";
                if (CallDownLoad != null) {
                    CallDownLoad.Invoke (CreatDownLoadInfo ());
                }
            }

        }
    }
}
//下载内容
public class DownLoadAsset
{
    /// <summary>
    /// One file entry from the server version data: its URL, file name, save path, decompress
    /// extension and MD5.
    /// </summary>
    public VersionData data{ get; set; }//版本数据
    /// <summary>
    /// Holds the compressed response body between OnFinished and DecompressFile.
    /// </summary>
    private byte[] buffer;
    DownLoadAssetManager manager;
    public DownLoadAsset(VersionData data,DownLoadAssetManager manager)
    {
        this.data = data;
        this.manager = manager;
    }
    public void StartDownLoad()//开始下载
    {
        // Runs on the Loom background thread. The request completes later in OnFinished, and the
        // status update is posted to the main thread through QueueOnMainThread.
        HTTPRequest tmprequest = new HTTPRequest (new Uri (data.URL), OnFinished);
        tmprequest.Send ();
        Loom.QueueOnMainThread(()=> {
            manager.state = DownLoadState.StartDownLoad;
            manager.downloadmessage = "下载" + data.FileName;
            if (manager.CallDownLoad != null) {
                manager.CallDownLoad.Invoke (manager.CreatDownLoadInfo ());
            }
        });
    }

    void OnFinished(HTTPRequest request, HTTPResponse response)
    {
        if (Util.hasException (request, response))
        {
            manager.state = DownLoadState.DownLoadError;
            // Uses the HTTP status code when a response exists, otherwise the request state.
            manager.downloadmessage = "下载" + data.FileName + "异常:" + (response != null ? response.StatusCode.ToString() : request.State.ToString());
            if (manager.CallDownLoad != null) {
                manager.CallDownLoad.Invoke (manager.CreatDownLoadInfo ());
            }
            return;
        }
        Debug.Log("Download finished!");
        buffer = response.Data;

        manager.state = DownLoadState.Sucess;
        manager.downloadmessage = "下载" + data.FileName + "成功";
        if (manager.CallDownLoad != null) {
            manager.CallDownLoad.Invoke (manager.CreatDownLoadInfo ());
        }
        // Decompression is moved off to a background thread, so every later status update in
        // DecompressFile goes through QueueOnMainThread.
        Loom.RunAsync (DecompressFile);
    }
    void DecompressFile()
    {
        Debug.LogError("DecompressFile");
        // Keeps the name from SavePath but swaps its extension, e.g. SavePath x/y.pak with
        // extension .bin gives y.bin, written into the directory of datafile_PC/x.
        string filename = Path.GetFileNameWithoutExtension(data.SavePath)+data.DecompressExtension;
        string decompresspath =Path.GetDirectoryName( ProxyPath.Instance.datafile_PC + "/" + data.SavePath)+"/" +filename;
        Debug.LogError ("开始解压");
        Loom.QueueOnMainThread(()=> {
            Debug.Log ("保存路径:"+decompresspath);
            manager.state = DownLoadState.StartDecompress;
            manager.downloadmessage = "解压" + data.FileName;
            if (manager.CallDownLoad != null) {
                manager.CallDownLoad.Invoke (manager.CreatDownLoadInfo ());
            }
        });
        byte[] decompressbuffer;
        // On success decompressbuffer holds the output bytes; on failure DecompressFailure is
        // reported and the item stays queued.
        if (Util.DecompressFileLZMA (buffer, out decompressbuffer))
        {
            Debug.Log ("解压成功:" + data.FileName);
            Loom.QueueOnMainThread(()=> {
                manager.state = DownLoadState.DecompressSucess;
                manager.downloadmessage = "解压" + data.FileName + "文件成功";
                GameStartConfig.Instance.txt = "解压" + data.FileName + "文件成功";
                if (manager.CallDownLoad != null) {
                    manager.CallDownLoad.Invoke (manager.CreatDownLoadInfo ());
                }
            });
            // A SavePath that resolves outside datafile_PC, for example through ".." segments, is
            // reported as WriteFileFailure and nothing is written.
            if (!IsInsideFolder(decompresspath, ProxyPath.Instance.datafile_PC))
            {
                Debug.LogError ("写入失败:" + decompresspath);
                Loom.QueueOnMainThread(()=> {
                    manager.state = DownLoadState.WriteFileFailure;
                    manager.downloadmessage = "写入" + filename + "文件失败";
                    GameStartConfig.Instance.txt = "写入" + filename + "文件失败";
                    if (manager.CallDownLoad != null) {
                        manager.CallDownLoad.Invoke (manager.CreatDownLoadInfo ());
                    }
                });
                return;
            }
            if (!Directory.Exists(Path.GetDirectoryName(decompresspath)))
            {
                Directory.CreateDirectory(Path.GetDirectoryName(decompresspath));
            }
            try
            {
                File.WriteAllBytes (decompresspath, decompressbuffer);
                Debug.LogError ("写入成功:" + decompresspath);
                // The counter, the report and the dequeue run together on the main thread, so the
                // next download starts only after this file's success has been reported.
                Loom.QueueOnMainThread(()=> {
                    manager.state = DownLoadState.WriteFileSucess;
                    manager.downloadmessage = "写入" +filename +"文件成功";
                    GameStartConfig.Instance.txt = "写入" + filename + "文件成功";
                    manager.completetasknums++;
                    if (manager.CallDownLoad != null) {
                        manager.CallDownLoad.Invoke (manager.CreatDownLoadInfo ());
                    }
                    DownLoadAssetManager.Instance.RemoveDownLoadSeed (this);
                });
            }
            catch (Exception e)
            {
                Debug.LogError ("写入失败:" + decompresspath+"/"+e.ToString());
                Loom.QueueOnMainThread(()=> {
                    manager.state = DownLoadState.WriteFileFailure;
                    manager.downloadmessage = "写入" + filename + "文件失败";
                    GameStartConfig.Instance.txt = "写入" + filename + "文件失败"+e.ToString();
                    if (manager.CallDownLoad != null) {
                        manager.CallDownLoad.Invoke (manager.CreatDownLoadInfo ());
                    }
                });
            }
        }
        else
        {
            Debug.LogError("解压失败:" + data.FileName);
            Loom.QueueOnMainThread(()=> {
                manager.state = DownLoadState.DecompressFailure;
                manager.downloadmessage = "解压" + data.FileName + "文件失败";
                GameStartConfig.Instance.txt = "解压" + data.FileName + "文件失败";
                if (manager.CallDownLoad != null) {
                    manager.CallDownLoad.Invoke (manager.CreatDownLoadInfo ());
                }
            });
        }

    }
    /// <summary>
    /// Normalises the folder to end in exactly one separator, so "data" does not match "data2":
    /// folder C:/g/data gives root C:\g\data\, which is not a prefix of C:\g\data2\f. The
    /// comparison is ordinal (case-sensitive), and any path error counts as outside.
    /// </summary>
    private static bool IsInsideFolder(string path, string folder)
    {
        try
        {
            string root = Path.GetFullPath(folder + "/").TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
            string full = Path.GetFullPath(path);
            return full.StartsWith(root, StringComparison.Ordinal);
        }
        catch (Exception)
        {
            return false;
        }
    }
}
/// <summary>
/// Persistent MonoBehaviour singleton that drives the version check, routes manager status updates
/// and loads data once the update is done.
/// </summary>
public class GameStartConfig : MonoBehaviour
{
    public static bool GameStartConfigFinished = false;
    /// <summary>
    /// Read from PlayerPrefs; newversion is parsed from the server JSON, and both are compared in
    /// CompareMD5Files.
    /// </summary>
    public VersionNum oldversion;
    public VersionNum newversion;

    /// <summary>
    /// Makes Init subscribe only once, although both Awake and InitGame call it.
    /// </summary>
    bool init = false;
    /// <summary>
    /// Files to download, rebuilt by CompareMD5Files.
    /// </summary>
    public List<VersionData> datas;
    private static GameStartConfig m_pIns;
    /// <summary>
    /// External listener; it receives every status except DownAndDecFinished and NoDownLoadTask,
    /// which CallDownLoadState handles here.
    /// </summary>
    public Callback<DownLoadInfo> CallDownLoad;

    public bool _destroy;

    public static GameStartConfig Instance
    {
        get
        {
            if (m_pIns == null)
            {
                // Reuses a scene object named GameStartConfig if there is one. Otherwise it
                // creates a new object and keeps it across scene loads; AddComponent runs Awake,
                // which calls Init.
                GameObject obj = GameObject.Find("GameStartConfig");
                if (obj != null)
                {
                    m_pIns = obj.GetComponent<GameStartConfig>();
                    if (m_pIns == null)
                    {
                        m_pIns = obj.AddComponent<GameStartConfig>();
                    }
                }
                else
                {
                    obj = new GameObject("GameStartConfig");
                    m_pIns = obj.AddComponent<GameStartConfig>();
                    DontDestroyOnLoad(obj);
                }
            }

            return m_pIns;
        }
    }
    public void Init()
    {
        if (!init)
        {
            datas = new List<VersionData>();
            DownLoadAssetManager.Instance.CallDownLoad += CallDownLoadState;
            init = true;
        }
    }
    public string txt = "duqu";
    void Awake()
    {
        _destroy = false;
        DontDestroyOnLoad(gameObject);
        // A second instance destroys its own object and sets _destroy, so only the first stays as
        // m_pIns.
        if (m_pIns != null && m_pIns != this)
        {
            Destroy(this.gameObject);
            _destroy = true;
            return;
        }
        m_pIns = this;
        Init();
    }

    void OnDisable()
    {
        // Undoes the subscription made in Init.
        DownLoadAssetManager.Instance.CallDownLoad -= CallDownLoadState;
    }

    /// <summary>
    /// Resets the manager's queue first. With CancleVersionCheck set it goes straight to End,
    /// skipping download and the Data bundle load.
    /// </summary>
    public void StartCheckEnvironment(Callback<DownLoadInfo> state)
    {
        CallDownLoad = state;
        DownLoadAssetManager.Instance.Init();
        if (ConfigManager.Instance.CancleVersionCheck)
        {
            End();
        }
        else
        {
            StartCoroutine(GameEnvironmentCheck());
        }
    }
    void CallDownLoadState(DownLoadInfo state)
    {
        // The two terminal download states continue the startup here instead of being forwarded.
        if (state.state == DownLoadState.DownAndDecFinished)
        {
            DownLoadFinished();
        }
        else if (state.state == DownLoadState.NoDownLoadTask)
        {
            LoadAssets ();
        }
        else
        {
            if (CallDownLoad != null)
            {
                CallDownLoad.Invoke(state);
            }
        }
    }
    /// <summary>
    /// 文本写完
    /// </summary>
    void DownLoadFinished()
    {
        // Saves newversion as JSON under the key "VersionMD5" (the enum name), which ReadMD5Files
        // reads on the next start; LoadAssets runs whether or not the save succeeded.
        DownLoadAssetManager.Instance.state = DownLoadState.WriteMD5Files;
        DownLoadAssetManager.Instance.downloadmessage = "写入最新版本文件";
        if (DownLoadAssetManager.Instance.CallDownLoad != null)
        {
            DownLoadAssetManager.Instance.CallDownLoad.Invoke(DownLoadAssetManager.Instance.CreatDownLoadInfo());
        }

        string json = Newtonsoft.Json.JsonConvert.SerializeObject(newversion);
        try
        {
            PlayerPrefs.SetString(PlayerPrefsEnum.VersionMD5.ToString(), json);
            DownLoadAssetManager.Instance.state = DownLoadState.WriteMD5FilesSucess;
            DownLoadAssetManager.Instance.downloadmessage = "写入版本号";
            if (DownLoadAssetManager.Instance.CallDownLoad != null)
            {
                DownLoadAssetManager.Instance.CallDownLoad.Invoke(DownLoadAssetManager.Instance.CreatDownLoadInfo());
            }
        }
        catch
        {
            Debug.LogError("写入版本文件失败");
            DownLoadAssetManager.Instance.state = DownLoadState.WriteMD5FilesFailure;
            DownLoadAssetManager.Instance.downloadmessage = "写入版本号失败";
            if (DownLoadAssetManager.Instance.CallDownLoad != null)
            {
                DownLoadAssetManager.Instance.CallDownLoad.Invoke(DownLoadAssetManager.Instance.CreatDownLoadInfo());
            }
        }

        LoadAssets();
    }

    void LoadAssets()
    {
        DownLoadAssetManager.Instance.state = DownLoadState.LoadAssets;
        DownLoadAssetManager.Instance.downloadmessage = "加载资源";
        if (DownLoadAssetManager.Instance.CallDownLoad != null)
        {
            DownLoadAssetManager.Instance.CallDownLoad.Invoke(DownLoadAssetManager.Instance.CreatDownLoadInfo());
        }

        // The Data bundle must be open while DataManager.LoadData runs and is unloaded right
        // after; Unload(false) keeps the objects already loaded.
        AssetBundleManager.CreateAssetBundleFromDisk(AssetType.Data);
        
        DataManager.LoadData();


        AssetBundleManager.UnLoad(AssetType.Data);

        End();
    }
    void OnGUI()
    {
        GUI.color = Color.black;
    }
    void End()
    {
        // The Finished report is the last status of the startup sequence.
        DownLoadAssetManager.Instance.state = DownLoadState.Finished;
        DownLoadAssetManager.Instance.downloadmessage = "资源加载完成";
        if (DownLoadAssetManager.Instance.CallDownLoad != null)
        {
            DownLoadAssetManager.Instance.CallDownLoad.Invoke(DownLoadAssetManager.Instance.CreatDownLoadInfo());
        }
        txt = "完成";
    }
    IEnumerator GameEnvironmentCheck()
    {
        // Reads the local version, waits for the end of the frame, then requests the server
        // version.
        ReadMD5Files();
        yield return new WaitForEndOfFrame();
        DownLoadMD5Files();
        yield return new WaitForEndOfFrame();
    }
    /// <summary>
    /// 1.读取PlayerPreHelper本地版本号
    /// </summary>
    private void ReadMD5Files()
    {
        oldversion = Util.ReadMD5FilePrefs("VersionMD5");
        DownLoadAssetManager.Instance.state = DownLoadState.ReadMD5Files;
        DownLoadAssetManager.Instance.downloadmessage = "读取本地版本文件";
        if (DownLoadAssetManager.Instance.CallDownLoad != null)
        {
            DownLoadAssetManager.Instance.CallDownLoad.Invoke(DownLoadAssetManager.Instance.CreatDownLoadInfo());
        }

    }
    /// <summary>
    /// 2.下载服务器的版本号Txt
    /// </summary>
    private void DownLoadMD5Files()
    {
        // The StartDownLoadMD5Files status is reported right after Send; the response arrives
        // later in OnDownLoadMD5FilesResponse.
        HTTPRequest tmprequest = new HTTPRequest(new Uri(PathTool.versionfileurl), OnDownLoadMD5FilesResponse);
        tmprequest.Send();
        DownLoadAssetManager.Instance.state = DownLoadState.StartDownLoadMD5Files;
        DownLoadAssetManager.Instance.downloadmessage = "下载版本号";
        if (DownLoadAssetManager.Instance.CallDownLoad != null)
        {
            DownLoadAssetManager.Instance.CallDownLoad.Invoke(DownLoadAssetManager.Instance.CreatDownLoadInfo());
        }
    }
    void OnDownLoadMD5FilesResponse(HTTPRequest request, HTTPResponse response)
    {
        // On failure the chain stops here after reporting DownLoadMD5FilesFailure.
        if (Util.hasException(request, response))
        {
            DownLoadAssetManager.Instance.state = DownLoadState.DownLoadMD5FilesFailure;
            DownLoadAssetManager.Instance.downloadmessage = "下载版本号失败";
            if (DownLoadAssetManager.Instance.CallDownLoad != null)
            {
                DownLoadAssetManager.Instance.CallDownLoad.Invoke(DownLoadAssetManager.Instance.CreatDownLoadInfo());
            }
            return;
        }
        DownLoadAssetManager.Instance.state = DownLoadState.DownLoadMD5FilesSucess;
        DownLoadAssetManager.Instance.downloadmessage = "下载版本号成功";
        if (DownLoadAssetManager.Instance.CallDownLoad != null)
        {
            DownLoadAssetManager.Instance.CallDownLoad.Invoke(DownLoadAssetManager.Instance.CreatDownLoadInfo());
        }
        // The body is parsed as a VersionNum and then compared in a coroutine.
        newversion = Newtonsoft.Json.JsonConvert.DeserializeObject<VersionNum>(response.DataAsText);
        StartCoroutine(CompareMD5Files());
    }
    /// <summary>
    /// 4.开始下载资源列表
    /// </summary>
    void DownLoadAssets()
    {
        // The total is set before queuing; with zero files StartDownLoad reports NoDownLoadTask.
        DownLoadAssetManager.Instance.totaltasknums = datas.Count;
        for (int i = 0; i < datas.Count; i++)
        {
            DownLoadAssetManager.Instance.CreateDownLoadSeed(datas[i]);
        }
        DownLoadAssetManager.Instance.StartDownLoad();
    }
    /// <summary>
    /// 3.比较服务器和本地文件
    /// </summary>
    /// <returns></returns>
    private IEnumerator CompareMD5Files()
    {
        DownLoadAssetManager.Instance.state = DownLoadState.CompareMD5Files;
        DownLoadAssetManager.Instance.downloadmessage = "比对版本号";
        if (DownLoadAssetManager.Instance.CallDownLoad != null)
        {
            DownLoadAssetManager.Instance.CallDownLoad.Invoke(DownLoadAssetManager.Instance.CreatDownLoadInfo());
        }
        datas.Clear ();
        // Equal version strings leave datas empty, so DownLoadAssets leads straight to LoadAssets.
        if (oldversion.version == newversion.version)
        {
            DownLoadAssets();
            yield break;
        }
        else
        {
            // Keys that are new, or whose MD5 differs, are queued; keys present only in the old
            // record are ignored. For example, old {a:1,b:2} and new {a:1,b:3,c:4} queue b and c.
            List<string> keys = new List<string>(newversion.versiondata.Keys);
            for (int i = 0; i < keys.Count; i++)
            {
                if (oldversion.versiondata.ContainsKey(keys[i]))
                {
                    if (newversion.versiondata[keys[i]].MD5 != oldversion.versiondata[keys[i]].MD5)
                    {
                        datas.Add(newversion.versiondata[keys[i]]);
                    }
                }
                else
                {
                    datas.Add(newversion.versiondata[keys[i]]);
                }
            }
            for (int i = 0; i < datas.Count; i++)
            {
                Debug.Log("更新文件:"+datas[i].FileName);
            }
            DownLoadAssets();
        }
    }
    /// <summary>
    /// Debug dump of every file entry in the server version data.
    /// </summary>
    void PrintDownLoadVersion()
    {
        Debug.Log("-------Version:" + newversion.version + "---------");
        foreach (VersionData version in newversion.versiondata.Values)
        {
            Debug.Log("++++++++++++++++++++++++");
            Debug.Log("FileName:" + version.FileName);
            Debug.Log("URL:" + version.URL);
            Debug.Log("Extension:" + version.Extension);
            Debug.Log("DecompressExtension:" + version.DecompressExtension);
            Debug.Log("SavePath:" + version.SavePath);
            Debug.Log("MD5:" + version.MD5);
            Debug.Log("++++++++++++++++++++++++");

        }
    }
}

/// <summary>
/// Snapshot of manager progress passed to listeners, built by CreatDownLoadInfo.
/// </summary>
public class DownLoadInfo//下载信息
{
    public DownLoadState state;
    public int totaltasknums;
    public int completetasknums;
    public string downloadmessage;
}
