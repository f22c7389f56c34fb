/*
 * Keeps a game clock tied to a server, draws debug overlays, and bundles static helpers and the
 * network message types. ServerTime is a self-creating singleton: it fetches a time string over
 * HTTP with retries, saves it to PlayerPrefs, and advances it each frame by unscaled elapsed time
 * until the app pauses. Util and the extension classes hold parsing, formatting, LZMA
 * decompression, version-file loading, child-activation and hashing helpers. MsgBase subclasses
 * map their fields to and from byte-keyed dictionaries for PhotonSocket. MsgBroadcastSender queues
 * received messages and replays them through BroadcastMsg, keyed by message type, when its Update
 * runs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using System.IO;
using Broadcast;
using UnityEngine.SceneManagement;

/// <summary>
/// Singleton MonoBehaviour that keeps a server-based clock, sent as a string, and re-syncs it after
/// the app resumes.
/// </summary>
public class ServerTime : MonoBehaviour
{
    public static event Action<string> OnGetServerTimeSuccess;

    public static event Action<string> OnGetServerTimeFailed;

    public bool enableLog;

    /// <summary>
    /// Created in Awake and driven from LateUpdate, so Awake must run before the first LateUpdate.
    /// </summary>
    private TiLiUpdateScript _tiLiUpdateScript;
    /// <summary>
    /// True only after a successful fetch and until the next pause. While true, Update advances
    /// _timing and GetTime adds it to the server time.
    /// </summary>
    public bool syncTimeFlag;
    private DateTime localTime;

    private static ServerTime m_pIns = null;
    private bool _noSyncGetServerTime;
    /// <summary>
    /// With no instance yet, builds a "ServiceTime" GameObject with SpecificFunction and
    /// ServerTime. Adding ServerTime runs its Awake at once, which already sets m_pIns and starts
    /// the first request.
    /// </summary>
    public static ServerTime Instance
    {
        
        get
        {
            if (m_pIns == null)
            {
                GameObject gameObject = new GameObject();
                gameObject.name = "ServiceTime";
                NGUITools.AddMissingComponent<SpecificFunction>(gameObject);
                m_pIns = NGUITools.AddMissingComponent<ServerTime>(gameObject);
            }
            return m_pIns;
        }
    }


    /// <summary>
    /// Guards RequestServerTime so a second coroutine started during a fetch returns at once
    /// instead of sending a parallel request.
    /// </summary>
    private bool _requesting;
    public bool GetServerTimeError;

    /// <summary>
    /// Seconds a single fetch may take before it counts as failed. yieldWait sets how often it is
    /// polled.
    /// </summary>
    private float waitTime = 20f;
    private string _serverTime;
    

    private string dateString = string.Empty;
    /// <summary>
    /// A second ServerTime destroys its own GameObject and keeps the first. The first becomes the
    /// instance, survives scene loads, resets the retry count and sync state, and starts fetching.
    /// </summary>
    private void Awake()
    {
        if (m_pIns != null)
        {
            if (m_pIns != this)
            {
                GameObject.Destroy(gameObject);
            }
            return;
        }
        m_pIns = this;

        DontDestroyOnLoad(this);
        requestTimes = 2;
        syncTimeFlag = false;
        _timing = 0;
        CallJavaManager.Instance.CheckHasPoJie();
        _tiLiUpdateScript = new TiLiUpdateScript();
        TriggerRequestServerTime();
    }

    private void UpdateInit()
    {
    }

    /// <summary>
    /// Seconds of unscaled time since the last successful fetch. GetTime adds them to the fetched
    /// time.
    /// </summary>
    private float _timing;
    public void TriggerRequestServerTime()
    {
        StartCoroutine(RequestServerTime());
    }
    private float yieldWait = 0.5f; //yield waitting time
    /// <summary>
    /// Retries left after a failed fetch. Starting at 2 gives up to three attempts in all; Awake
    /// and resume reset it.
    /// </summary>
    int requestTimes = 2;
    public IEnumerator RequestServerTime()//从服务器上获取时间
    {
        // The whole body is skipped while a fetch is running. A call made then does nothing and is
        // not queued.
        if (!_requesting)
        {
            GetServerTimeError = false;
            _requesting = true;
            string url = string.Empty;
            // A non-empty ConfigManager.TestServerTime switches to an endpoint that takes that
            // value as a query parameter.
            if(string.IsNullOrEmpty(ConfigManager.Instance.TestServerTime))
            {
                url = "http://203.0.113.10/plugin/servertime.php";
            }
            else
            {
                url = "http://203.0.113.10/plugin/servertime_2.php?dt="+ConfigManager.Instance.TestServerTime;
            }
            
            WWW wwwPost = new WWW(url); //请求php页面
            // Polls every yieldWait seconds until the request finishes or waitTime runs out. With
            // 20 and 0.5 that is at most about 40 checks.
            float stop = Time.time + waitTime;
            while (!wwwPost.isDone && stop > Time.time)
            {
                yield return new WaitForSeconds(yieldWait);
            }
            // Each failure path leaves dateString empty, and the retry check below treats that as
            // failure. Replace drops every "DATE:" in the body, not only the prefix.
            if (!wwwPost.isDone)
            {
                dateString = string.Empty;
            }
            else if (wwwPost.error != null)
            {
                dateString = string.Empty;
            }
            else if (wwwPost.text.StartsWith("DATE:"))
            {
                dateString = wwwPost.text.Replace("DATE:", string.Empty);
            }
            else
            {
                dateString = string.Empty;
            }

            if (enableLog)
            {
                Debug.Log("Get Server Time:" + dateString);
            }

            // _requesting is cleared before retrying, because the new coroutine would otherwise
            // return at once. With retries used up, GetServerTimeError is set and
            // GameRunningData.HandleLogin runs.
            if (!string.IsNullOrEmpty(wwwPost.error) || string.IsNullOrEmpty(dateString))
            {
                _requesting = false;
                if(requestTimes>0)
                {
                    requestTimes--;
                    TriggerRequestServerTime();
                }
                else
                {
                    Debug.LogError("获取时间失败!!!!!");
                    GetServerTimeError = true;
                    GameRunningData.Instance.HandleLogin();
                }
                
            }
            else
            {                
                // Restarts the elapsed counter from the new time and saves the raw string, so
                // GetTime can fall back to it before the next sync.
                _timing = 0;
                GetServerTimeError = false;
                syncTimeFlag = true;
                _serverTime = dateString;               
                PlayerPrefsUtil.SetString(PlayerPrefsEnum.LastServerTime.ToString(), _serverTime, false);

                localTime = DateTime.Now;
                _requesting = false;
                BroadcastMsg.Instance.Broadcast(MSG_HUD.GET_SERVER_TIME_SUCCESS_TOSERVER.ToString());
                _noSyncGetServerTime = false;
            }
        }
    }

    /// <summary>
    /// When synced, parses the stored string and adds _timing. For example, a stored time T with
    /// _timing 90.5 gives T plus 90.5 seconds. When not synced, the clock stands still at the last
    /// saved string, and an unparsable string gives default(DateTime).
    /// </summary>
    public DateTime GetTime()
    {
        DateTime time;

        time = new DateTime();
        if (syncTimeFlag)
        {            
            DateTime.TryParse(_serverTime,out time);
            time = time.AddSeconds(_timing);
        }
        else
        {
            // Only the first unsynced call after a successful fetch reads PlayerPrefs, falling
            // back to Common.LongLongTime. Later unsynced calls reuse _serverTime.
            if (!_noSyncGetServerTime)
            {
                _serverTime = PlayerPrefsUtil.GetString(PlayerPrefsEnum.LastServerTime.ToString(), Common.LongLongTime); //每次使用先从本地取最后一个存储的时间
                _noSyncGetServerTime = true;
            }
            DateTime.TryParse(_serverTime, out time);
        }
        if (enableLog)
        {
            Debug.Log(time);
        }
        return time;

    }

    private bool _updateInit = false;
    /// <summary>
    /// UpdateInit runs once on the first frame. After that the clock moves only while syncTimeFlag
    /// is set.
    /// </summary>
    private void Update()
    {
        if (!_updateInit)
        {

            UpdateInit();
            _updateInit = true;
        }


        if (syncTimeFlag)
        {
            // Time.unscaledDeltaTime ignores Time.timeScale, so slowing or pausing game time does
            // not slow this clock.
            _timing += Time.unscaledDeltaTime;
        }
    }
    void LateUpdate()
    {
        _tiLiUpdateScript.LateUpdate();
    }

    /// <summary>
    /// A pause stops the clock. Resuming also leaves it stopped until a new fetch succeeds, with
    /// fresh retries, and then repeats the CallJavaManager check made in Awake.
    /// </summary>
    void OnApplicationPause(bool pause)
    {
        localTime = DateTime.Now;
        if (pause)
        {
            syncTimeFlag = false;
        }
        else
        {
            syncTimeFlag = false;
            requestTimes = 2;
            TriggerRequestServerTime();
            CallJavaManager.Instance.CheckHasPoJie();
        }

    }

}
            
/// <summary>
/// Debug overlay that samples the frame rate every updateInterval seconds and writes it to Lbl.
/// </summary>
public class ShowFPS: MonoBehaviour
{
    private float updateInterval = 0.2f;

    double lastInterval;

    int frames;

    float currFPS;

    public UILabel Lbl;
    
    public static ShowFPS Instance
    {
        get
        {
            if (_instance == null)
            {
                // Created lazily from the "ShowFPS" prefab loaded through GameRunningData.Load.
                // The prefab must carry a ShowFPS component.
                _instance = (Instantiate(GameRunningData.Instance.Load(ResourceType.Other + "/ShowFPS")) as GameObject).GetComponent<ShowFPS>();
            }
            return _instance;
        }
    }

    static ShowFPS _instance;

    void Start()
    {
        DontDestroyOnLoad(gameObject);
        // realtimeSinceStartup ignores Time.timeScale, so the rate stays correct when game time is
        // paused or scaled.
        lastInterval = Time.realtimeSinceStartup;

        frames = 0;
    }

    void Update()
    {
        ++frames;
        float timeNow = Time.realtimeSinceStartup;
        // Frames counted over the elapsed real time. For example, 13 frames over 0.21 s gives
        // about 61.9. The counter then restarts.
        if (timeNow > lastInterval + updateInterval)
        {
            currFPS = (float)(frames / (timeNow - lastInterval));
            frames = 0;
            lastInterval = timeNow;
        }
    }
    void OnGUI()
    {
        // OnGUI can run several times per frame. Each run rewrites the label with the last sampled
        // value.
        Lbl.text = currFPS.ToString();
    }

    public void None() { }
}

/// <summary>
/// On-screen log of recent lines, drawn with immediate-mode GUI in two columns.
/// </summary>
public class ShowLog : MonoBehaviour
{
    public float screenHeight;
    public float screenWidth;

    private static ShowLog m_pIns = null;
    List<string> _logLines = new List<string>();
    public static ShowLog Instance
    {
        get
        {
            if (m_pIns == null)
            {
                
                // Attached to PGIAPManager.sharedInstance's GameObject, so that object must exist
                // the first time Instance is read.
                m_pIns = NGUITools.AddMissingComponent<ShowLog>(PGIAPManager.sharedInstance.gameObject);
            }
            return m_pIns;
        }
    }

    // Use this for initialization
    void Start()
    {
        // Screen size is read once here and not re-read, so the column layout stays fixed if the
        // resolution changes.
        screenHeight = Screen.height;
        screenWidth = Screen.width;
    }

    

    public void Log(string log)
    {
        // Trims only when the count is above 60, so the list settles at 61 lines: at 61 one is
        // removed and one added.
        if (_logLines.Count > 60)
        {
            _logLines.RemoveAt(0);
        }
        _logLines.Add(log);
    }
    void OnGUI()
    {
        GUIStyle myButtonStyle = new GUIStyle(); //创建新的GUIStyleU
        myButtonStyle.fontSize = 15;
        myButtonStyle.normal.textColor = Color.green;//设置按钮默认情况下的前景色（对文字设置颜色）
        string leftColumn = string.Empty;
        string rightColumn = string.Empty;

        // The first 30 lines go to the left half and the rest, at most 31, to the right half.
        for (int i = 0; i < _logLines.Count; i++)
        {
            if (i < 30)
            {
                leftColumn += _logLines[i] + "\n";
            }
            else
            {
                rightColumn += _logLines[i] + "\n";
            }
            
        }
        GUI.Label(new Rect(10, 10, screenWidth / 2, screenHeight), leftColumn, myButtonStyle);
        GUI.Label(new Rect(screenWidth / 2, 10, screenWidth / 2, screenHeight), rightColumn, myButtonStyle);
    }
}

public static class Util
{
    /// <summary>
    /// Reads an edited text control back into a number field; text that cannot be read, such as
    /// an empty or half-typed number, keeps the current value.
    /// </summary>
    public static float ParseOrKeep(string text, float current)
    {
        float value;
        return float.TryParse(text, out value) ? value : current;
    }

    public static int ParseOrKeep(string text, int current)
    {
        // int.TryParse rejects decimals, so text such as "2.5" also keeps the current value.
        int value;
        return int.TryParse(text, out value) ? value : current;
    }

    public static string saveFileName = "LoadingTime";


    /// <summary>
    /// Timestamp taken on the last ShowTime call. Each call measures against it and then resets it.
    /// </summary>
    public static float timess;

    public static string ToPercentage(float f)
    {
        // The small offset keeps float error from dropping a whole percent. For example, 0.29
        // might multiply to 28.99, but adding 0.0001 first gives 29%. The cast truncates, so 0.505
        // gives "50%".
        return (int)((f + 0.0001f) * 100) + "%";
    }

    /// <summary>
    /// 转换为时间格式显示
    /// </summary>
    /// <param name="seconds"></param>
    /// <returns>33:30:20</returns>
    public static string ToTimeMinutes(int seconds)
    {
        // Only values above 3600 show hours. 3725 gives "01:02:05", while exactly 3600 takes the
        // minute branch and gives "60:00". 125 gives "02:05".
        if (seconds > 3600)
        {
            int hour = seconds / 3600;
            int minute = (seconds % 3600) / 60;
            int second = (seconds % 60);
            return string.Format("{0:D2}:{1:D2}:{2:D2}", hour, minute, second);
        }
        int i_minute = seconds / 60;
        int i_second = seconds % 60;
        return string.Format("{0:D2}:{1:D2}", i_minute, i_second);
    }

    public static string ToTimeMinutes(float seconds)
    {
        // Hundredths of a second, taken from the fractional part rounded to two places. For
        // example, 65.257 gives 26, so the result is "01:05:26".
        int ms = (int)(Math.Round(seconds - (int)seconds, 2) * 100);
        if (seconds > 3600)
        {
            int hour = (int)seconds / 3600;
            int minute = ((int)seconds % 3600) / 60;
            int second = ((int)seconds % 60);
            return string.Format("{0:D2}:{1:D2}:{2:D2}:{3:D2}", hour, minute, second, ms);
        }
        int i_minute = (int)seconds / 60;
        int i_second = ((int)seconds) % 60;
        return string.Format("{0:D2}:{1:D2}:{2:D2}", i_minute, i_second, ms);
    }

    public static int GetOriginalID(int currentID)
    {
        // 1 to 99 are returned unchanged, and above 100 the last two digits are dropped, so 1203
        // gives 12. Zero, negatives and exactly 100 give -1.
        if (currentID > 0 && currentID < 100)
        {
            return currentID;
        }
        if (currentID > 100)
        {
            return currentID / 100;
        }
        return -1;
    }

    /// <summary>
    /// 从 "111,222,333" 字符串转换为 [111,222,333]数组
    /// </summary>
    /// <param name="src"></param>
    /// <returns></returns>
    public static int[] GetIntArrayFromString(this string src, char _split = ',')
    {
        // Null or empty input gives null, not an empty array. Entries that do not parse become 0,
        // so "111,,3" gives [111, 0, 3].
        if (string.IsNullOrEmpty(src))
            return null;
        string[] tempArr = src.Split(_split);
        int[] arr = new int[tempArr.Length];
        for (int i = 0; i < tempArr.Length; i++)
        {
            int.TryParse(tempArr[i], out arr[i]);
        }
        return arr;
    }

    /// <summary>
    /// 从 "111,222,333" 字符串转换为 [111,222,333]数组
    /// </summary>
    /// <param name="src"></param>
    /// <returns></returns>
    public static string[] GetStringArrayFromString(this string src, char _split = ',')
    {
        // Empty or null input gives a one-element array holding an empty string, matching what
        // Split returns for "".
        if (string.IsNullOrEmpty(src))
            return new string[] { string.Empty };
        string[] arr = src.Split(_split);
        string[] array = new string[arr.Length];
        for (int i = 0; i < arr.Length; i++)
        {
            array[i] = arr[i];
        }
        return array;
    }


    /// <summary>
    /// 从 "111,222,333" 字符串转换为 [111,222,333]数组
    /// </summary>
    /// <param name="src"></param>
    /// <returns></returns>
    public static float[] GetFloatArrayFromString(string src, char _split = ',')
    {
        // Null or empty input gives null.
        if (string.IsNullOrEmpty(src))
            return null;
        string[] tempArr = src.Split(_split);
        float[] arr = new float[tempArr.Length];
        for (int i = 0; i < tempArr.Length; i++)
        {
            // float.TryParse uses the invariant culture's decimal separator. Unparsable entries
            // become 0.
            float.TryParse(tempArr[i], System.Globalization.NumberStyles.Float | System.Globalization.NumberStyles.AllowThousands, System.Globalization.CultureInfo.InvariantCulture, out arr[i]);
        }
        return arr;
    }

    /// <summary>
    /// 日志输出时间
    /// </summary>
    /// <param name="tip"></param>
    public static void ShowTime(string tip = "")
    {
        // Does nothing unless ConfigManager.ShowLoadTime is set. A call with no tip logs nothing
        // and only restarts the timer, so it marks the start of a span to measure.
        if (!ConfigManager.Instance.ShowLoadTime)
        {
            return;
        }
        if (!string.IsNullOrEmpty(tip))
        {
            float time = Time.realtimeSinceStartup - timess;
            // Spans over 10 ms are logged as errors and copied to ShowLog. Shorter ones go only to
            // the normal log.
            if (time > 0.01f)
            {
                Debug.LogError(tip + ":    " + time);
                ShowLog.Instance.Log(time.ToString("F4") + " : " + tip);
            }
            else
            {
                Debug.Log(tip + ":    " + time);
            }
        }

        timess = Time.realtimeSinceStartup;

    }

    public static bool CanBuy(int Gold, int Gem)
    {
        // Both balances must cover the price. An equal amount is enough.
        if (GameStaticData.Instance.GoldSize < Gold)
        {
            return false;
        }
        if (GameStaticData.Instance.GemSize < Gem)
        {
            return false;
        }
        return true;
    }

    public static int GetCurrentTime()
    {
        // Returns the date as an int in yyyyMMdd form, taken from the server clock, so comparing
        // two values orders them by day.
        if (ServerTime.Instance == null)
        {
            return int.Parse(DateTime.Now.ToString("yyyyMMdd"));
        }
        else
        {
            return int.Parse(ServerTime.Instance.GetTime().ToString("yyyyMMdd"));
        }

    }

    /// <param name="data">the raw data</param>
    public static byte[] DecompressFileLZMA(byte[] data)
    {
        // The input must start with 5 bytes of LZMA decoder properties, then an 8-byte
        // uncompressed length read by BitConverter in this platform's byte order, then the
        // compressed data. Any exception makes the result null.
        Debug.Log("开始解压");
        SevenZip.Compression.LZMA.Decoder coder = new SevenZip.Compression.LZMA.Decoder();
        MemoryStream inStream = new MemoryStream(data);
        MemoryStream outStream = new MemoryStream();


        try
        {
            // read the decoder properties
            byte[] properties = new byte[5];
            inStream.Read(properties, 0, 5);

            // read in the decompress file size.
            byte[] fileLengthBytes = new byte[8];
            inStream.Read(fileLengthBytes, 0, 8);
            long fileLength = BitConverter.ToInt64(fileLengthBytes, 0);

            // decompress data
            coder.SetDecoderProperties(properties);
            coder.Code(inStream, outStream, inStream.Length, fileLength, null);
            return outStream.ToArray();
        }
        catch
        {
            Debug.LogError("解压失败");
            // On failure the result is null, so callers can tell it from data.
            return null;
        }
        finally
        {
            outStream.Flush();
            outStream.Close();
            inStream.Close();
        }
    }

    /// <summary>
    /// Decompress file LZMA
    /// 将压缩后的内存数据解压后写入未压缩的内存流
    /// </summary>
    /// <param name="data">压缩后的字节流</param>
    /// <param name="buffer">转换后的数据</param>
    /// <returns>true:成功,false:解压缩失败</returns>
    public static bool DecompressFileLZMA(byte[] data, out byte[] buffer)
    {
        // Same header layout as the overload above. Success sets buffer to the decompressed bytes.
        // Failure sets buffer to a new 1024-byte array and returns false, so callers must check
        // the result, not the buffer.
        bool bRet = false;
        SevenZip.Compression.LZMA.Decoder coder = new SevenZip.Compression.LZMA.Decoder();
        MemoryStream inStream = new MemoryStream(data);
        MemoryStream outStream = new MemoryStream();
        try
        {
            // read the decoder properties
            byte[] properties = new byte[5];
            inStream.Read(properties, 0, 5);

            // read in the decompress file size.
            byte[] fileLengthBytes = new byte[8];
            inStream.Read(fileLengthBytes, 0, 8);
            long fileLength = BitConverter.ToInt64(fileLengthBytes, 0);

            // decompress data
            coder.SetDecoderProperties(properties);
            coder.Code(inStream, outStream, inStream.Length, fileLength, null);

            buffer = outStream.ToArray();

            bRet = true;
            return bRet;
        }
        catch
        {
            Debug.LogError("解压失败");
            buffer = new byte[1024];

            bRet = false;
            return bRet;
        }
        finally
        {
            outStream.Flush();
            outStream.Close();
            inStream.Close();
        }
    }

    public static bool DecompressFileLZMA(string inFile, string outFile)
    {
        bool bRet = false;
        SevenZip.Compression.LZMA.Decoder coder = new SevenZip.Compression.LZMA.Decoder();
        // The streams are opened before the try, so a missing input file or an unwritable output
        // path throws to the caller instead of returning false. outFile is created or overwritten
        // first.
        FileStream inStream = new FileStream(inFile, FileMode.Open);
        FileStream outStream = new FileStream(outFile, FileMode.Create);

        try
        {
            // read the decoder properties
            byte[] properties = new byte[5];
            inStream.Read(properties, 0, 5);

            // read in the decompress file size.
            byte[] fileLengthBytes = new byte[8];
            inStream.Read(fileLengthBytes, 0, 8);
            long fileLength = BitConverter.ToInt64(fileLengthBytes, 0);

            // decompress data
            coder.SetDecoderProperties(properties);
            coder.Code(inStream, outStream, inStream.Length, fileLength, null);

            bRet = true;
            return bRet;
        }
        catch (Exception e)
        {
            Debug.LogError("解压失败:" + e.ToString());
            bRet = false;
            return bRet;
        }
        finally
        {
            outStream.Flush();
            outStream.Close();
            inStream.Close();
        }
    }

    public static VersionNum ReadMD5File(string filename)
    {
        // Creates the parent directory when missing. A missing or empty file then gives a
        // VersionNum with an empty versiondata dictionary, not null.
        if (!Directory.Exists(Path.GetDirectoryName(filename)))
        {
            Directory.CreateDirectory(Path.GetDirectoryName(filename));
        }
        VersionNum data = new VersionNum();
        data.versiondata = new Dictionary<string, VersionData>();
        if (!File.Exists(filename))
        {
            return data;
        }
        string strMD5 = File.ReadAllText(filename);
        if (string.IsNullOrEmpty(strMD5))
        {
            return data;
        }
        try
        {
            // If deserialization throws, data keeps the empty instance built above, so callers get
            // an empty set instead of an exception.
            data = Newtonsoft.Json.JsonConvert.DeserializeObject<VersionNum>(strMD5);
        }
        catch (Exception e)
        {
            Debug.LogError("Json反序列化出错:" + e.ToString());
        }
        return data;
    }

    public static VersionNum ReadMD5FilePrefs(string key)
    {
        VersionNum data = new VersionNum();
        data.versiondata = new Dictionary<string, VersionData>();

        // Reads the fixed PlayerPrefs key VersionMD5. Missing, empty or malformed JSON all give
        // the same empty VersionNum as ReadMD5File.
        if (!PlayerPrefs.HasKey(PlayerPrefsEnum.VersionMD5.ToString()))
        {
            return data;
        }        
        string strMD5 = PlayerPrefs.GetString(PlayerPrefsEnum.VersionMD5.ToString(),string.Empty);
        if (string.IsNullOrEmpty(strMD5))
        {
            return data;
        }

        try
        {
            data = Newtonsoft.Json.JsonConvert.DeserializeObject<VersionNum>(strMD5);
        }
        catch (Exception e)
        {
            Debug.LogError("Json反序列化出错:" + e.ToString());
        }
        return data;
    }

    public static bool hasException(BestHTTP.HTTPRequest request, BestHTTP.HTTPResponse response)
    {
        bool bRet = false;
        // Error, Aborted, ConnectionTimedOut and TimedOut count as failures. Finished and every
        // state not listed, such as one still in progress, give false.
        switch (request.State)
        {
            case BestHTTP.HTTPRequestStates.Finished:
            {
                bRet = false;
                break;
            }
            case BestHTTP.HTTPRequestStates.Error:
            {
                bRet = true;
                break;
            }
            case BestHTTP.HTTPRequestStates.Aborted:
            {
                bRet = true;
                break;
            }
            case BestHTTP.HTTPRequestStates.ConnectionTimedOut:
            {
                bRet = true;
                break;
            }
            case BestHTTP.HTTPRequestStates.TimedOut:
            {
                // The request didn't finished in the given time.
                bRet = true;
                break;
            }
        }
        return bRet;
    }
    public static void NetWorkError()
    {
        // Stores the flag and message on ProxyGameStaticData before broadcasting
        // WEB_NETWORK_ERROR, so listeners can read them when they handle it.
        ProxyGameStaticData.Instance.hasReqException = true;
        ProxyGameStaticData.Instance.ReqException = "网络异常,请调整网络再重新开始";
        BroadcastMsg.Instance.Broadcast(MSG_HUD.WEB_NETWORK_ERROR.ToString());
    }

    public static void PVPMatchDailyOnceComplete()
    {
        // Read, increment and save of a stored counter, starting from 0 when the key is absent.
        // The weekly version below does the same under another key.
        int daycount = GameStaticData.LoadData("PvpdayNum", 0);
        daycount++;
        GameStaticData.SaveData("PvpdayNum", daycount);
    }

    public static void PVPMatchWeekOnceComplete()
    {
        int daycount = GameStaticData.LoadData("PvpweekNum", 0);
        daycount++;
        GameStaticData.SaveData("PvpweekNum", daycount);
    }

    public static int ReturnIntegralRankAwardID(int rank)
    {
        return DataManager.RankAwardData.GetObject(rank).AwardID;
    }

    public static AwardData IntegralMatchFindRankAward(int rank)
    {
        // Looks up the award ID for the rank in RankAwardData, then resolves it to its AwardData.
        AwardData data = DataManager.GetAwardInfo(DataManager.RankAwardData.GetObject(rank).AwardID);
        return data;
    }
}
public static class TransformExtension
{
    /// <summary>
    /// 设置一个激活
    /// </summary>
    /// <param name="t"></param>
    /// <param name="index"></param>
    public static Transform SetChildActive(this Transform t, int index=-1)
    {
        // Activates only the child at index and deactivates all others, returning the activated
        // child. The default -1, or any index out of range, hides every child and returns null.
        Transform activeTransform = null;
        for (int i = 0; i < t.childCount; ++i)
        {
            GameObject gameObject = t.GetChild(i).gameObject;
            if (i == index)
            {
                gameObject.SetActive(true);
                activeTransform = gameObject.transform;
            }
            else
            {
                gameObject.SetActive(false);
            }
        }
        return activeTransform;
    }

    /// <summary>
    /// 随机激活一个
    /// </summary>
    /// <param name="t"></param>
    public static Transform RandomOneChildActive(this Transform t)
    {
        // Random.Range with int bounds excludes the upper bound, so the index is always a valid
        // child. With no children the result is null.
        if (t == null)
        {
            return null;
        }

        return SetChildActive(t, UnityEngine.Random.Range(0, t.childCount));
    }

    /// <summary>
    /// 按名字激活
    /// </summary>
    /// <param name="t"></param>
    /// <param name="childName"></param>
    /// <returns></returns>
    public static Transform SetChildActive(this Transform t, string childName)
    {
        // Every child with a matching name is shown and all others hidden. The last match is
        // returned, or null if none match.
        Transform activeTransform = null;
        for (int i = 0; i < t.childCount; ++i)
        {
            GameObject gameObject = t.GetChild(i).gameObject;
            if (gameObject.name.Equals(childName))
            {
                gameObject.SetActive(true);
                activeTransform = gameObject.transform;
            }
            else
            {
                gameObject.SetActive(false);
            }
        }
        return activeTransform;
    }

    /// <summary>
    /// 全部激活
    /// </summary>
    /// <param name="t"></param>
    public static void SetAllChildActive(this Transform t)
    {
        for (int i = 0; i < t.childCount; ++i)
        {
            GameObject gameObject = t.GetChild(i).gameObject;
            gameObject.SetActive(true);
        }
    }

    public static void SetChildActiveForStar(this Transform t, int index, int startIndex = 1)
    {
        // Children are matched by names that parse as integers. Each is shown when startIndex <=
        // number <= index; for example, index 3 shows "1" to "3" and hides "4" and "5". Children
        // with non-numeric names are left as they are.
        for (int i = 0; i < t.childCount; ++i)
        {
            GameObject gameObject = t.GetChild(i).gameObject;
            int num = 0;
            if (int.TryParse(gameObject.name, out num))
            {
                gameObject.SetActive((num <= index) && (num >= startIndex) );
            }
        }
    }

    public static void SetX(this Transform t, float x)
    {
        t.position = new Vector3(x, t.position.y, t.position.z);
    }

    public static void SetY(this Transform t, float y)
    {
        t.position = new Vector3(t.position.x, y, t.position.z);
    }

    /// <summary>
    /// 附加子物体
    /// </summary>
    /// <param name="t"></param>
    /// <param name="child"></param>
    /// <param name="changeLayer"></param>
    public static void AttachChild(this Transform t, Transform child, bool changeLayer = false)
    {
        // Assigning parent keeps the world pose and rewrites the local values. Restoring the saved
        // locals makes the child take the same offset, rotation and scale relative to the new
        // parent.
        Vector3 _pos = child.localPosition;
        Quaternion _rot = child.localRotation;
        Vector3 _scale = child.localScale;

        child.parent = t;

        child.localPosition = _pos;
        child.localRotation = _rot;
        child.localScale = _scale;

        if (changeLayer)
        {
            ChangeLayer(child, t.gameObject.layer);
        }
    }

    /// <summary>
    /// 改变层编号
    /// </summary>
    /// <param name="t"></param>
    /// <param name="layer"></param>
    /// <param name="all"></param>
    public static void ChangeLayer(this Transform t, int layer, bool all=true)
    {
        // Recursion passes no all argument, so children use the default true and the whole subtree
        // changes even though only the top call chooses.
        t.gameObject.layer = layer;
        if (all)
        {
            for (int i = 0; i < t.childCount; ++i)
            {
                ChangeLayer(t.GetChild(i), layer);
            }
        }
    }

   

    /// <summary>
    /// 销毁全部子集
    /// </summary>
    /// <param name="t"></param>
    public static void DestroyAllChild(this Transform t)
    {
        // Destroy only takes effect at the end of the frame, so childCount does not change during
        // the loop and every child is reached.
        for(int i = 0; i < t.childCount; ++i)
        {
            UnityEngine.Object.Destroy(t.GetChild(i).gameObject);
        }
    }

    /// <summary>
    /// 马上销毁全部子集
    /// </summary>
    /// <param name="t"></param>
    public static void DestroyImmediateAllChild(this Transform t)
    {
        // DestroyImmediate detaches the child at once, so the loop always removes index 0 until
        // none remain.
        while (t.childCount > 0)
        {
            UnityEngine.Object.DestroyImmediate(t.GetChild(0).gameObject);
        }
    }
}
public static class DateTimeExtension
{
    public static long currenttimemillis(this DateTime dt)
    {
        // Milliseconds between dt and the Unix epoch, with dt taken as given. No time-zone
        // conversion is done, so local times count as if they were UTC.
        return (long)(dt - new DateTime(1970, 01, 01)).TotalMilliseconds;
    }
}

public static class StringExtension
{

    /// <summary>
    /// The keys are derived once per run from the device identifier, so values masked with them
    /// only read back on the same device.
    /// </summary>
    public static readonly string KeyStr = Base64Encode(SystemInfo.deviceUniqueIdentifier);

    /// <summary>
    /// Padding the Base64 string before taking 8 characters, or after for the last 8, guarantees
    /// both byte arrays are exactly 8 bytes long even for a short identifier.
    /// </summary>
    public static readonly byte[] KeyChars1 = System.Text.Encoding.UTF8.GetBytes((KeyStr + "12345678").Substring(0, 8));

    public static readonly byte[] KeyChars2 = System.Text.Encoding.UTF8.GetBytes(("12345678" + KeyStr).Substring(("12345678" + KeyStr).Length - 8, 8));

    public static readonly int KeyInt = Mathf.Abs(SystemInfo.deviceUniqueIdentifier.GetHashCode());

    /// <summary>
    /// MD5
    /// </summary>
    /// <param name="srcStr"></param>
    /// <returns></returns>
    public static string Md5Hash(this string srcStr)
    {
        // Hashes the string with nothing appended.
        return Md5Hash(srcStr, string.Empty);
    }

    /// <summary>
    /// MD5
    /// </summary>
    /// <param name="srcStr"></param>
    /// <param name="secretKey">密钥</param>
    /// <returns></returns>
    public static string Md5Hash(this string srcStr, string secretKey)
    {
        // The key is appended to the source before hashing. Each of the 16 hash bytes becomes two
        // lowercase hex digits, giving 32 characters.
        var encoder = new System.Text.UTF8Encoding();
        byte[] bytes = encoder.GetBytes(srcStr + secretKey);
        System.Security.Cryptography.MD5 md5 = new System.Security.Cryptography.MD5CryptoServiceProvider();
        byte[] data = md5.ComputeHash(bytes);
        string md5Str = string.Empty;
        for (int i = 0; i < data.Length; i++)
        {
            md5Str += Convert.ToString(data[i], 16).PadLeft(2, '0');
        }
        md5Str = md5Str.PadLeft(32, '0').ToLower();
        return md5Str;
    }

    /// <summary>
    /// 加密
    /// </summary>
    /// <param name="_srcInt"></param>
    /// <returns></returns>
    public static int Encrypt(this int _srcInt)
    {
        // Decrypt undoes this, because ~ binds tighter than ^ and two XORs with the same key
        // cancel. For example, with KeyInt 5 and input 3: 3^5 is 6 and ~6 is -7; decrypting, ~(-7)
        // is 6 and 6^5 is 3.
        return ~(_srcInt ^ KeyInt);
    }

    /// <summary>
    /// 解密
    /// </summary>
    /// <param name="_srcInt"></param>
    /// <returns></returns>
    public static int Decrypt(this int _srcInt)
    {
        return ~_srcInt ^ KeyInt;
    }

    /// <summary>
    /// 编码
    /// </summary>
    /// <param name="_srcStr"></param>
    /// <returns></returns>
    public static string Base64Encode(this string _srcStr)
    {
        // Encodes the UTF-8 bytes. Base64Decode below reverses it, and throws FormatException on
        // input that is not valid Base64.
        byte[] arrGBK = System.Text.Encoding.UTF8.GetBytes(_srcStr);
        string ts = Convert.ToBase64String(arrGBK);
        return ts;
    }

    public static string Base64Decode(this string _srcStr)
    {
        byte[] arrGBK = Convert.FromBase64String(_srcStr);
        string ts = System.Text.Encoding.UTF8.GetString(arrGBK);
        return ts;
    }

    public static string UrlEncode(this string _srcStr)
    {
        System.Text.StringBuilder sb = new System.Text.StringBuilder();
        byte[] data = System.Text.Encoding.UTF8.GetBytes(_srcStr);
        for (int i = 0; i < data.Length; i++)
        {
            // Every byte is escaped, even letters and digits, so "A" (65) becomes %41.
            // Convert.ToString does not pad, so a byte below 16 gives one digit, such as 10
            // becoming %a.
            sb.Append("%" + Convert.ToString(data[i], 16));
        }

        return sb.ToString();
    }


    /// <summary>
    /// LitJson.JsonData ContainsKey
    /// </summary>
    /// <param name="_jsondata"></param>
    /// <param name="_key"></param>
    /// <returns></returns>
    public static bool ContainsKey(this LitJson.JsonData _jsondata, object _key)
    {
        // Checks the key through JsonData's IDictionary view.
        System.Collections.IDictionary _dic = (System.Collections.IDictionary)_jsondata;
        return _dic.Contains(_key);
    }
}
/// <summary>
/// Base for network messages. Subclasses set the type and direction in their constructors, fill
/// fields from a byte-keyed dictionary in BuildMessage, and build the same layout in SendMessage.
/// </summary>
public class MsgBase
{
    /// <summary>
    /// 消息类型
    /// </summary>
    protected MSG_TYPE _msgType;

    protected MSG_COMMUCATION_TYPE _commucationType;

    public MsgBase()
    {
        
    }

    public MSG_TYPE MsgType
    {
        get { return _msgType; }
    }

    public virtual MsgBase BuildMessage(Dictionary<byte, object> param)
    {
        return this;
    }

    public virtual void SendMessage() { }

    public void SendMessage(Dictionary<byte, object> param)
    {
        // Sending is skipped only when a fight mode is set and does not use the network. With no
        // current fight mode, the message is sent.
        if (FightManager.Instance.CurFightMode != null && !FightManager.Instance.CurFightMode.ConnectNetwork)
        {
            Debug.LogError("不需要联网");
            return;
        }
        PhotonSocket.Instance.SendMessage((byte)_msgType, param);
    }

    public void BroadCast()
    {
        // Queues the message for MsgBroadcastSender.Update instead of dispatching it at once.
        MsgBroadcastSender.Instance.Broadcast(this);
    }

    public virtual string Describe()
    {
        return "Msg : " +_msgType.ToString() + "\t\t";
    }
}
/// <summary>
/// Lazily created queue that collects messages from Broadcast and delivers them when Update is
/// called.
/// </summary>
public class MsgBroadcastSender
{
    private static MsgBroadcastSender _instance;

    private List<MsgBase> _msgs = new List<MsgBase>();

    public static MsgBroadcastSender Instance
    {
        get
        {
            if(_instance == null)
            {
                _instance = new MsgBroadcastSender();
            }
            return _instance;
        }
    }

    public void Broadcast(MsgBase msg)
    {
        // Both Broadcast and Update lock the list, so adding and draining cannot interleave.
        lock (_msgs)
        {
            _msgs.Add(msg);
        }
    }

    public void Update()
    {
        lock (_msgs)
        {
            // Each message is sent under its MsgType name, then the queue is emptied. Handlers run
            // during the enumeration, so they must not queue new messages through Broadcast on the
            // same thread.
            foreach(MsgBase msg in _msgs)
            {
                BroadcastMsg.Instance.Broadcast<MsgBase>(msg.MsgType.ToString(), msg);
            }
            Clear();
        }
    }
    
    public void Clear()   
     {
        _msgs.Clear();
    }
}
public class RecAddBuff : MsgBase
{
    public int UserId;

    public byte CharacterId;

    public int BuffType;

    public string BuffParam;

    public RecAddBuff()
    {
        _msgType = MSG_TYPE.REC_ADD_BUFF;
        _commucationType = MSG_COMMUCATION_TYPE.RECEIVE;
    }

    /// <summary>
    /// Unboxing casts need the exact stored type. Keys 0 to 3 must hold int, byte, int and string,
    /// or an InvalidCastException is thrown; a missing key throws KeyNotFoundException.
    /// </summary>
    public override MsgBase BuildMessage(Dictionary<byte, object> param)
    {
        UserId = (int)param[(byte)0];
        CharacterId = (byte)param[(byte)1];
        BuffType = (int)param[(byte)2];
        BuffParam = (string)param[(byte)3];
        
        base.BuildMessage(param);
        return this;
    }

    /// <summary>
    /// 加buff 技能
    /// </summary>
    public override void SendMessage()
    {
        // Uses the same key layout that BuildMessage reads, so a message sent here can be rebuilt
        // from the received dictionary.
        Dictionary<byte, object> data = new Dictionary<byte, object>();
        data.Add((byte)0, UserId);
        data.Add((byte)1, CharacterId);
        data.Add((byte)2, BuffType);
        data.Add((byte)3, BuffParam);
        SendMessage(data);
    }

}
public class RecAttack : MsgBase
{
    public int UserId;

    public byte CharacterId;

    public int CurHealth;

    public int DamageHealth;

    public int AttackUserId;

    public byte AttackCharId;

    public int SkillId;

    public bool CommitSuicide;

    public bool Force;

    /// <summary>
    /// BuildMessage and SendMessage carry only keys 0 to 6. The fields from CommitSuicide onward
    /// keep these defaults unless set locally.
    /// </summary>
    public int BreakDir = 3;

    public float BreakRate = 1f;

    public List<PassiveSkillType> PassiveSkillTypes = new List<PassiveSkillType>();

    public RecAttack()
    {
        _msgType = MSG_TYPE.REC_ATTACK;
        _commucationType = MSG_COMMUCATION_TYPE.RECEIVE;
    }

    public override MsgBase BuildMessage(Dictionary<byte, object> param)
    {
        // Keys 0 to 6 must hold int, byte, int, int, int, byte and int in that order.
        UserId = (int)param[(byte)0];
        CharacterId = (byte)param[(byte)1];
        CurHealth = (int)param[(byte)2];
        DamageHealth = (int)param[(byte)3];
        AttackUserId = (int)param[(byte)4];
        AttackCharId = (byte)param[(byte)5];
        SkillId = (int)param[(byte)6];

        base.BuildMessage(param);
        return this;
    }

    /// <summary>
    /// 攻击技能
    /// </summary>
    public override void SendMessage()
    {
        Dictionary<byte, object> data = new Dictionary<byte, object>();
        data.Add((byte)0, UserId);
        data.Add((byte)1, CharacterId);
        data.Add((byte)2, CurHealth);
        data.Add((byte)3, DamageHealth);
        data.Add((byte)4, AttackUserId);
        data.Add((byte)5, AttackCharId);
        data.Add((byte)6, SkillId);
        SendMessage(data);
    }
}
public class RecCharDead : MsgBase
{
    public int UserId;

    public byte CharId;

    public RecCharDead()
    {
        _msgType = MSG_TYPE.REC_CHAR_DEAD;
        _commucationType = MSG_COMMUCATION_TYPE.RECEIVE;
    }

    public override MsgBase BuildMessage(Dictionary<byte, object> param)
    {
        // Key 0 must hold an int and key 1 a byte.
        UserId = (int)param[(byte)0];
        CharId = (byte)param[(byte)1];
        base.BuildMessage(param);
        return this;
    }

    /// <summary>
    /// 角色死亡
    /// </summary>
    public override void SendMessage()
    {
        Dictionary<byte, object> data = new Dictionary<byte, object>();
        data.Add((byte)0, UserId);
        data.Add((byte)1, CharId);
        SendMessage(data);
    }
}
/// <summary>
/// 角色移动
/// </summary>
public class RecCharMove : MsgBase
{
    public int UserId;

    public byte CharId;

    public short PosX;

    public short PosY;

    public RecCharMove()
    {
        _msgType = MSG_TYPE.REC_CHAR_MOVE;
        _commucationType = MSG_COMMUCATION_TYPE.RECEIVE;
    }

    public override MsgBase BuildMessage(Dictionary<byte, object> param)
    {
        // A message marked SEND keeps its own fields and ignores the dictionary. The constructor
        // sets RECEIVE, so this happens only if the direction is changed afterwards.
        if (_commucationType == MSG_COMMUCATION_TYPE.SEND)
            return this;
        UserId = (int)param[(byte)0];
        CharId = (byte)param[(byte)1];
        // Positions travel as short, so the values must be boxed shorts; an int in the dictionary
        // throws InvalidCastException.
        PosX = (short)param[(byte)2];
        PosY = (short)param[(byte)3];

        base.BuildMessage(param);

        return this;
    }

    /// <summary>
    /// 移动点变化
    /// </summary>
    public override void SendMessage()
    {
        Dictionary<byte, object> data = new Dictionary<byte, object>();
        data.Add((byte)0, UserId);
        data.Add((byte)1, CharId);
        data.Add((byte)2, PosX);
        data.Add((byte)3, PosY);
        SendMessage(data);
    }
}
/// <summary>
/// 角色移动结束
/// </summary>
public class RecCharMoveEnd : MsgBase
{
    public int UserId;

    public byte CharId;

    public short PosX;

    public short PosY;

    public RecCharMoveEnd()
    {
        _msgType = MSG_TYPE.REC_CHAR_MOVE_END;
        _commucationType = MSG_COMMUCATION_TYPE.RECEIVE;
    }

    public override MsgBase BuildMessage(Dictionary<byte, object> param)
    {
        // Same direction check and key layout as RecCharMove, with the same exact-type requirement
        // for the short positions.
        if (_commucationType == MSG_COMMUCATION_TYPE.SEND)
            return this;

        UserId = (int)param[(byte)0];
        CharId = (byte)param[(byte)1];
        PosX = (short)param[(byte)2];
        PosY = (short)param[(byte)3];

        base.BuildMessage(param);

        return this;
    }

    public override void SendMessage()
    {
        Dictionary<byte, object> data = new Dictionary<byte, object>();
        data.Add((byte)0, UserId);
        data.Add((byte)1, CharId);
        data.Add((byte)2, PosX);
        data.Add((byte)3, PosY);
        SendMessage(data);
    }
}
