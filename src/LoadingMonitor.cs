/*
 * Switches application levels in four stages while tweening HudLoading's slider. LoadLevel records
 * the target scene, kills any running tween and restarts at stage 0. ContinueProgress tweens
 * progress to the next threshold over 0.2 seconds, and each completed tween runs that stage's step
 * before starting the next tween. The steps create the next level controller inactive, let the
 * target scene's hud prefs show and hide huds on it, then destroy the current controller and
 * promote the next one. Init must run first so the slider's owner is known.
 */
using UnityEngine;
using DG.Tweening;
using System.Collections.Generic;

public class LoadingMonitor
{
    HudLoading _manager;

    SceneName _nextSceneName;
    Tweener _tweener;
    int _curIndex;
    float _progress;
    /// <summary>
    /// One threshold for each stage; _curIndex indexes this list and Step maps each index to
    /// Step1–Step4.
    /// </summary>
    List<float> _stepProgress = new List<float>() { 0.25f, 0.52f, 0.80f, 1.00f };


    public void Init(HudLoading manager)
    {
        _manager = manager;
        _curIndex = 0;
    }

    public void LoadLevel(SceneName sceneName, bool force = false)
    {
        if (!force)
        {
            // Without force, asking for the scene that is already current does nothing.
            if (ApplicationLevelManager.Instance.CurApplicationLevelCtrl != null && ApplicationLevelManager.Instance.CurApplicationLevelCtrl.SceneName == sceneName)
            {
                return;
            }
        }

        _nextSceneName = sceneName;
        if (_tweener != null)
        {
            // Killing the old tween stops its chain, so no completion callback runs a step for the
            // previous load.
            _tweener.Kill();
        }
        _curIndex = 0;
        ContinueProgress();
    }
    /// <summary>
    /// Runs the step for stage index 0–3; any other index does nothing.
    /// </summary>
    public void Step(int index = 0, float progress = 0.25f)
    {
        if (index == 0)
        {
            Step1();
        }
        else if (index == 1)
        {
            Step2();
        }
        else if (index == 2)
        {
            Step3();
        }
        else if (index == 3)
        {
            Step4();
        } 
    }

    public void ContinueProgress()
    {
        _manager._uislider.value = _progress;
        // ChangingValue stores each tweened value and UpdateDisplay copies it to the slider.
        _tweener = DOTween.To(ChangingValue, _progress, _stepProgress[_curIndex], 0.2f).SetEase(Ease.Linear).OnUpdate(UpdateDisplay).OnComplete(ContinueProgressCallback);
    }

    void ContinueProgressCallback()
    {
        Step(_curIndex);
        // Indexes 0 to 3 run in turn; after index 3 completes, 4 is not less than Count (4), so
        // the chain ends at 1.00.
        if (_stepProgress.Count > _curIndex + 1)
        {
            _curIndex++;
            ContinueProgress();
        }
    }

    #region

    public void ChangingValue(float value)
    {
        _progress = value;
    }
    public void UpdateDisplay()
    {
        _manager._uislider.value = _progress;
    }
    #endregion

    #region 分步切换关卡
    //创建新的level
    public void Step1()
    {
        ApplicationLevelManager.Instance.NextApplicationLevelCtrl = ApplicationLevelManager.Instance.CreateApplicationLevelCtrl(_nextSceneName);
        // Kept inactive until Step4 activates it.
        ApplicationLevelManager.Instance.NextApplicationLevelCtrl.gameObject.SetActive(false);
    }
    //指示新的大厅页面显示
    public void Step2()
    {
        ApplicationLevelHudPrefs prefs = ApplicationLevelManager.Instance.GetApplicationLevelHudPrefs(_nextSceneName);
        prefs.ProvideShowHud(ApplicationLevelManager.Instance.NextApplicationLevelCtrl.HudRoot.AllHuds);
    }
    //指示旧的大厅页面隐藏
    public void Step3()
    {
        ApplicationLevelHudPrefs prefs = ApplicationLevelManager.Instance.GetApplicationLevelHudPrefs(_nextSceneName);
        prefs.ProvideHideHuds(ApplicationLevelManager.Instance.NextApplicationLevelCtrl.HudRoot.AllHuds);
    }
    //清理旧的level
    public void Step4()
    {
        // The current controller is destroyed before the next one is promoted, and Next is cleared
        // so no controller stays pending.
        ApplicationLevelManager.Instance.DestroyCurApplicationLevelCtrl();
        ApplicationLevelCtrl applicationLevelCtrl = ApplicationLevelManager.Instance.NextApplicationLevelCtrl;
        ApplicationLevelManager.Instance.CurApplicationLevelCtrl = applicationLevelCtrl;
        ApplicationLevelManager.Instance.NextApplicationLevelCtrl = null;
        ApplicationLevelManager.Instance.CurApplicationLevelCtrl.gameObject.SetActive(true);
        Common.GCCollect();

    }

    #endregion


}
