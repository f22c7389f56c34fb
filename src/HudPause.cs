/*
 * A pause panel. Init pauses the music, saves Time.timeScale and then sets it to zero, calls
 * CallJavaManager.ShowBaiduPause, and sets the sound and music toggles to match the stored
 * volumes. Invoke_Close undoes this: it resumes the music, restores the saved time scale, closes
 * the panel and hides the pause ad. The buttons either load the Test scene again or go back to the
 * Level scene, switch the music or sound volume between 0 and 1, or flip the camera's PreFilters.
 */
using UnityEngine;

public class HudPause : HudBase
{
    /// <summary>
    /// Holds the time scale that was in effect before the pause, so Invoke_Close puts that value
    /// back instead of forcing 1.
    /// </summary>
    private float _timeScale = 0;
    public Transform SoundCtrl;
    public Transform MusicCtrl;
    public Transform ContinueTrans;
    public Transform ExitTrans;
    public GameObject RestartBtnRoot;
    public GameObject TeXiao;

    /// <summary>
    /// Starts true and flips on each Invoke_TeXiao. It is never read back from PreFilters, so the
    /// first click always writes false.
    /// </summary>
    bool _texiaoOpen = true;

    public override void Init()
    {
        base.Init();

        AudioManager.Instance.PauseMusic(true);

        // The old value must be saved before it is zeroed; if these two lines were swapped,
        // Invoke_Close would restore 0.
        _timeScale = Time.timeScale;
        Time.timeScale = 0;

        CallJavaManager.Instance.ShowBaiduPause();

        // Any volume above 0.5 counts as on. The toggle handlers below only ever write 0 or 1.
        SoundCtrl.SetChildActive(GameStaticData.Instance.soundVolume > 0.5f ? "ON" : "OFF");
        MusicCtrl.SetChildActive(GameStaticData.Instance.musicVolume > 0.5f ? "ON" : "OFF");
        TeXiao.SetActive(ConfigManager.Instance.ShowFpsFrame);
    }

    public void SetData(bool hasRestart = true)
    {
        if (hasRestart)
        {
            if (!RestartBtnRoot.activeSelf)
                RestartBtnRoot.SetActive(true);
        }
        else
        {
            // With no restart button, Continue and Exit move to fixed positions. With a restart
            // button, their positions are left unchanged.
            ContinueTrans.localPosition = new Vector3(-67.3f, -85f, 0);
            ExitTrans.localPosition = new Vector3(87f, -85f, 0);
            RestartBtnRoot.SetActive(false);
        }
    }

    /// <summary>
    /// 再来一次
    /// </summary>
    public void OnAgainClick()
    {
        GameRunningData.Instance.InitSceneLateGC = false;
        GameRunningData.Instance.ClickBattleFightModeType = FightModeType.SingleTest;
        HudLoading.Instance.ApplicationLoadLevel(SceneName.Test, true, true, ConfigManager.Instance.TestCharacterId);
    }
    public override void Invoke_Close()
    {
        AudioManager.Instance.PauseMusic(false);
        // Time resumes at the scale saved in Init before the base close runs.
        Time.timeScale = _timeScale;
        base.Invoke_Close();
        CallJavaManager.Instance.hidePauseAD();
    }

    /// <summary>
    /// 返回
    /// </summary>
    public void OnBackClick()
    {
        GameRunningData.Instance.ClickBattleFightModeType = FightModeType.SingleTest;
        HudLoading.Instance.ApplicationLoadLevel(SceneName.Level, false, true, ConfigManager.Instance.TestCharacterId);
    }

    public void OnMusicClick()
    {
        if (GameStaticData.Instance.musicVolume > 0.5f)
        {
            AudioManager.Instance.UpdateMusicVolume(0);
            MusicCtrl.SetChildActive("OFF");
        }
        else
        {
            AudioManager.Instance.UpdateMusicVolume(1);
            MusicCtrl.SetChildActive("ON");
        }
        // The music is paused again after the volume changes, so it stays silent while the panel
        // is still open.
        AudioManager.Instance.PauseMusic(true);
    }
    public void OnSoundClick()
    {
        if (GameStaticData.Instance.soundVolume > 0.5f)
        {
            AudioManager.Instance.UpdateSoundVolum(0);
            SoundCtrl.SetChildActive("OFF");
        }
        else
        {
            AudioManager.Instance.UpdateSoundVolum(1);
            SoundCtrl.SetChildActive("ON");
        }
    }

    public void Invoke_TeXiao()
    {
        _texiaoOpen = !_texiaoOpen;
        // Enables or disables the camera's PreFilters to match the flag. A TeXiao object whose
        // activity comes from ConfigManager.ShowFpsFrame is what exposes this toggle.
        CameraManager.Instance.PreFilters.enabled = _texiaoOpen;
    }
}
