/*
 * Plays looping background music and one-shot sound effects for the whole game through one
 * persistent AudioManager object. The Instance getter builds a "Sound" object with a looping
 * AudioSource and adds this component, whose Awake registers the singleton and keeps it across
 * scene loads. Music goes through setAudio, PlayMusic and FadeAudio on that component's own
 * source. Effects go through the static PlaySound overloads, which cache clips in AudioClipPool
 * and hand them to NGUITools.PlaySound. Volumes are stored in GameStaticData, and SoundPlayEndTime
 * is shared by PlaySoundOnlyOne and Update to drive IsPlayingSound.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;


public class AudioManager : MonoBehaviour
{

    /// <summary>
    /// Path last started by PlaySoundOnlyOne, used to skip replaying the same clip while its source
    /// is still playing.
    /// </summary>
    private static string SoundPath;
    private static bool _isPlayingSound = false; //是否正在播放声音
    public static bool IsPlayingSound
    {
        get { return _isPlayingSound; }
    }

    #region 声音的 资源路径   和其他

    public static string BackFilePath = "Sounds/UI/Common/Back" ;
    public static string SelectFilePath = "Sounds/UI/Common/Select" ;
    public static string SelectFilePath_1 = "Sounds/UI/Common/Button/Select";
    public static string GainCoinsFilePath = "Sounds/UI/Shop/GainGems";
    public static string GainGoldFilePath = "Sounds/UI/Shop/GainGold";
    public static string SpendCoinFilePath = "Sounds/SpendCoins";
    public static string SpendGoldFilePath = "Sounds/UI/Shop/GainGold";
    public static string PowerAddFilePath = "Sounds/PowerAdd";
	public static string GoFilePath = "Sounds/Go";
	/// <summary>
	/// Several indexes hold the same path, so they load the same music file.
	/// </summary>
	public static string[] BattleBgMusicFilePath = new string[]{"Music/Battle2","Music/Battle1","Music/Battle2","Music/Battle3","Music/Battle4","Music/Battle5",
                                                                "Music/Battle1","Music/Battle2","Music/Battle3","Music/Battle4","Music/Battle5",
                                                                "Music/Battle1","Music/Battle2","Music/Battle3","Music/Battle4","Music/Battle5"};

    public static string LogoBgMusicFilePath = "Music/Logo";
    public static string ErroTipsPath = "Sounds/UI/Common/Button/Erro" ;

    public static string UpgradePath = "Sounds/UI/Common/Window/UpgradeSuccess";
    public static string YiJianUpgradePath = "Sounds/UI/Common/Window/YiJianUpgradeSuccess";
    public static string StepPath = "Sounds/UI/Common/Window/StepSuccess";
    public static string YiJianStepPath = "Sounds/UI/Common/Window/YiJianStepSuccess";
    public static string DefeatedPath = "Sounds/UI/Common/Window/Defeated";
    public static string VictoryPath = "Sounds/UI/Common/Window/Victory";
    public static string GetItemPath = "Sounds/UI/Common/Window/GetItem";
    public static string ResourcesCoinsArwardPath = "Sounds/UI/Common/Window/ResourcesCoinsAward"; //银币动画
    public static string ResourcesExpArwardPath = "Sounds/UI/Common/Window/ResourcesExpAward";
    public static string AdsorbCoinPath = "Sounds/UI/Common/AdsorbCoin";            //吸收金币音效
    public static string DeadBreakPath = "Sounds/Zombies/StartChast/SD/Dead";             //死亡击飞
    public static string ShuangXiuPath = "Sounds/UI/Common/Button/ShuangXiu";             //双修声音
    public static string OneKeyShuangXiuPath = "Sounds/UI/Common/Button/OneKeyShuangXiu";       //一键双修声音
    public static string PvpRoundOverPath = "Sounds/UI/Common/WinOneRound";         //Pvp当前回合结束时声音
    public static string CountDownPath = "Sounds/UI/Common/CountDown";             //倒计时
    public static string ChangePlayerPath = "Sounds/UI/Common/ChangeWeapon";          //更换角色声音
    public static string AddHealthPath = "Sounds/UI/Common/EquipRole";             //增加生命声音
    public static string RefreshItemPath = "Sounds/UI/Common/RefreshShopItem";           //刷新物品
    public static string MopCompletePath = "Sounds/UI/Common/MopComplete";           //扫荡完成
    public static string ChouJiangingPath = "Sounds/UI/Common/ding";          //抽奖中
    public static string PlayerUpgradeLvPath = "Sounds/UI/Common/LvUpgrade";       //升级声音

    #endregion

    /// <summary>
    /// AudioClips声音缓存
    /// </summary>
    static Dictionary<string, AudioClip> AudioClipPool = new Dictionary<string, AudioClip>();

    /// <summary>
    /// Time.time of the last accepted play for each path; PlaySound compares against it to drop
    /// repeats that come sooner than the caller's Interval.
    /// </summary>
    private static Dictionary<string, float> LastSameSoundPlayTime = new Dictionary<string, float>();

    /// <summary>
    /// Time.time until which PlaySoundOnlyOne refuses to start another sound while the last effect
    /// source is playing; Update clears IsPlayingSound once this time passes.
    /// </summary>
    private static float SoundPlayEndTime = 0;
    //===========================================
    private static AudioManager m_pIns = null;
    /// <summary>
    /// When true, both path-based play methods return at once; Start resets it to false.
    /// </summary>
    public static bool MuteFlag = false;

    public static AudioManager Instance
    {
        get
        {
            // The new component is not stored here: AddMissingComponent triggers its Awake, which
            // assigns m_pIns, so later calls take the other branch.
            if (m_pIns == null)
            {
                GameObject objSound = new GameObject();
                objSound.name = "Sound";
                AudioSource audio = NGUITools.AddMissingComponent<AudioSource>(objSound);
                audio.loop = true;
                audio.playOnAwake = false;
                audio.bypassReverbZones = true;//关闭音响效果
                return NGUITools.AddMissingComponent<AudioManager>(objSound);
            }
            else
            {
                return m_pIns;
            }
        }
    }

    //===========================================
    public string currMusicPath = string.Empty;
    private AudioSource _audioSource;
    /// <summary>
    /// Source of the most recent effect, whichever method played it; PlaySoundOnlyOne checks its
    /// isPlaying, so a sound started through PlaySound can also hold it back.
    /// </summary>
    private static AudioSource _soundAudioSource;
    public static AudioSource SoundAudioSource
    { 
        get { return _soundAudioSource; }
    }
    void Awake()
    {
        // A second AudioManager destroys its whole GameObject, so the first one keeps the music
        // source and the static state.
        if (m_pIns != null)
        {
            if (m_pIns != this)
            {
                GameObject.Destroy(this.gameObject);
            }
            return;
        }

        m_pIns = this;
        DontDestroyOnLoad(gameObject);

        // Only the surviving instance gets _audioSource; the music methods assume it is set.
        _audioSource = GetComponent<AudioSource>();
    }

    void Start()
    {
        MuteFlag = false;
        // isMusicOn values other than 0 and 1 leave both stored volumes unchanged; the stored
        // music volume is applied to the source either way.
        if (CallJavaManager.Instance.isMusicOn() == 0)
        {
            //设置为静音
            UpdateMusicVolume(0.0f);
            UpdateSoundVolum(0.0f);
        }
        else if(CallJavaManager.Instance.isMusicOn() == 1)
        {
            //设置为默认音量
            UpdateMusicVolume(1.0f);
            UpdateSoundVolum(1.0f);
        }

        _audioSource.volume = GameStaticData.Instance.musicVolume;
    }

    void Update()
    {
        if (Time.time > SoundPlayEndTime)
        {
            _isPlayingSound = false;
        }
    }

    //更新 背景音乐音  量
    public void UpdateMusicVolume(float _volume)
    {
        GameStaticData.Instance.musicVolume = _volume;
        if (null == _audioSource)
        {
            return;
        }

        // Above 0.5 the music resumes, and at or below it the music pauses: 0.7 resumes play while
        // 0.5 pauses it. The volume has already been stored before either branch.
        if (_volume > 0.5f)
        {
            //如果组件为空，则重新播放背景音乐
            if (_audioSource.GetComponent<AudioSource>() == null)
            {
                PlayMusic(LogoBgMusicFilePath);
            }
            else
            {
                PauseMusic(false);
            }
        }
        else
        {
            PauseMusic(true);
        }

        _audioSource.volume =_volume;
    }

    //更新音效 声音音量
    public void UpdateSoundVolum(float _volume)
    {
        GameStaticData.Instance.soundVolume = _volume;
        // Effects played through NGUITools.PlaySound pick up this global volume.
        NGUITools.soundVolume = _volume;
    }
    #region ======================== 播放音效

    //带有延后时间的声音播放方法
    public void PlaySoundDealyTime(string filePath, float dealyTime,float Interval=0.1f)
    {
        StartCoroutine(PlaySoundForDealyTime(filePath, dealyTime, Interval));
    }
    /// <summary>
    /// Runs as a coroutine on this component, so the delayed sound is dropped if the object is
    /// destroyed before dealyTime elapses.
    /// </summary>
    IEnumerator PlaySoundForDealyTime(string filePath, float dealyTime, float Interval)
    {
        yield return new WaitForSeconds(dealyTime);
        PlaySound(filePath, Interval);//播放声音
    }

    public static void PlaySound(string filePath, float Interval = 0.1f, float volume = 1)
    {
        if (MuteFlag)
        {
            return;
        }


		if(string.IsNullOrEmpty(filePath))return ;

        AudioClip clip = null ;

        // The first request for a path loads and caches the clip, even a null one, and is never
        // throttled; later requests are checked against LastSameSoundPlayTime.
        if (!AudioClipPool.TryGetValue(filePath, out clip))
        {
            //从文件加载音效
            clip = GameRunningData.Instance.Load( filePath ) as AudioClip;
            AudioClipPool[filePath] = clip;
        }
        else
        {
            // The Add below needs the key to be absent. That holds because a first load has not
            // recorded it yet and an accepted repeat removes it here.
            if (LastSameSoundPlayTime.ContainsKey(filePath))
            {
                float tempTime = Time.time-LastSameSoundPlayTime[filePath];

                // Example with Interval 0.1: if the last play was at 2.00, a call at 2.05 gives
                // tempTime 0.05 and is dropped, while a call at 2.15 removes the old entry and
                // plays.
                if (Interval > tempTime)
                {
                    return;//此音效距上次播放的时间间隔过短
                }
                else
                {
                    LastSameSoundPlayTime.Remove(filePath);
                }
            }
            
        }
        //保证同一时间同一声音只播放一次
        //对于同一时间 如果ai播放音效  则保证音效的播放时间间隔
        LastSameSoundPlayTime.Add(filePath, Time.time);

        PlaySound(clip, volume);
    }

    /// <summary>
    /// Plays at most one such sound at a time. A call is dropped while the same path is still
    /// playing, or while the window set by the previous call is open and the last effect source is
    /// playing. Example: a call at t=5 with Interval 0.1 sets SoundPlayEndTime to 5.1, so a call at
    /// 5.05 is dropped if that source still plays.
    /// </summary>
    public static void PlaySoundOnlyOne(string filePath, float Interval = 0.1f, float volume = 1)
    {
        if (MuteFlag)
        {
            return;
        }

        if (string.IsNullOrEmpty(filePath)) return;

        //播放同一段声音
        if (filePath == SoundPath)
        {
            if (_soundAudioSource != null && _soundAudioSource.isPlaying)
            {
                return;
            }
        }

        //如果上一个声音还在间隔时间内并且正在播放  不进行
        if(Time.time < SoundPlayEndTime)
        {
            if (_soundAudioSource != null && _soundAudioSource.isPlaying)
            {
                return;
            }
        }

        AudioClip clip = null;

        if (!AudioClipPool.TryGetValue(filePath, out clip))
        {
            //从文件加载音效
            clip = GameRunningData.Instance.Load(filePath) as AudioClip;
            AudioClipPool[filePath] = clip;
        }
        //记录播放完的时间 
        SoundPlayEndTime = Time.time + Interval;
        // Recorded so that the next call with the same path can be skipped while this one is
        // audible.
        SoundPath = filePath;
        PlaySound(clip, volume);

        //是否正在声音   如果 声音 播放完  设置为false;
        _isPlayingSound = true;
    }
    //播放声音
    public static void PlaySound(AudioClip clip, float volume = 1)
    {
        // A null clip, such as a path that failed to load and was cached as null, plays nothing
        // and leaves the shared effect source unchanged.
        if (clip == null)
            return;

        //播放声音
        _soundAudioSource =  NGUITools.PlaySound(clip, volume);
    }

    #endregion

    public void PauseMusic(bool pause)
    {
        if (pause)
        {
            if (_audioSource.isPlaying)
            {
                _audioSource.Pause();
            }
        }
        else
        {
            if (!_audioSource.isPlaying)
            {
                _audioSource.Play();
            }
        }
    }

    //设置背景音乐
    private void setAudio(string filePath)
    {
        // The clip is reloaded only when the path changes, so passing the current path again
        // leaves playback where it is.
        if (!currMusicPath.Equals(filePath))
        {
            //背景音乐从文件加载
            AudioClip clip = GameRunningData.Instance.Load(filePath) as AudioClip;
            _audioSource.clip = clip;
        }
        currMusicPath = filePath;
    }

    public void PlayMusic(string filePath, float musicFadeOutTime = 0)
    {
        // While music is muted (below 0.5) only the clip is swapped, so a later UpdateMusicVolume
        // can resume it.
        if (GameStaticData.Instance.musicVolume < 0.5f)
        {
            setAudio(filePath);
            return;
        }

        // Fade times under 0.1 switch at once at volume 1. Otherwise the current track fades to 0
        // over musicFadeOutTime, then the new one fades up from 0 to 1 over the same time.
        if (musicFadeOutTime < 0.1f)
        {
            setAudio(filePath);

            _audioSource.volume = 1;
            if (!_audioSource.isPlaying)
            {
                _audioSource.Play();
            }
        }
        else
        {
            if (_audioSource.isPlaying)
            {
                StartCoroutine(FadeAudio(0, musicFadeOutTime, delegate()
                {
                    PlayMusicClip(filePath, musicFadeOutTime);
                }
                ));
            }
            else
            {
                PlayMusicClip(filePath, musicFadeOutTime);
            }
        }

    }

    private void PlayMusicClip(string filePath, float musicFadeOutTime)
    {
        setAudio(filePath);

        // Starts silent so that the fade below ramps up from 0.
        _audioSource.volume = 0;
        _audioSource.Play();
        _audioSource.loop = true;

        StartCoroutine(FadeAudio(1, musicFadeOutTime));
    }
    /// <summary>
    /// 声音动画，渐进渐出
    /// </summary>
    /// <param name="volumeTo">目标音量</param>
    /// <param name="time">渐变时间</param>
    /// <param name="callback">回调方法</param>
    /// <returns></returns>
    private IEnumerator FadeAudio(float volumeTo, float time, System.Action callback = null)
    {
        // Speed is the volume change per second: fading from 1 to 0 over 2 seconds gives -0.5, so
        // each frame moves the volume by -0.5 times deltaTime. time must be positive, and
        // PlayMusic only passes values of at least 0.1.
        float speed = (volumeTo - _audioSource.volume) / time;

        // If timeScale is 0, the loop stops early, the volume jumps straight to the target, and
        // the callback still runs.
        while (time > 0 && Time.timeScale != 0)
        {
            _audioSource.volume += speed * Time.deltaTime;
            yield return new WaitForFixedUpdate();
            time -= Time.deltaTime;
        }
        _audioSource.volume = volumeTo;

        if (callback != null)
        {
            callback();
        }
    }
}
