/*
 * On Awake, picks the startup scene and instantiates its level prefab from Resources. It fills
 * that level's show and hide HUD roots from the matching per-scene prefs, then activates the level
 * as the current one. The static Instance points at the last manager to wake. The next-level slot
 * is used only during this setup and is cleared after it.
 */
using UnityEngine;
using System.Collections.Generic;

public class ApplicationLevelManager : MonoBehaviour
{
    public SceneName SceneNameAtStart;

    public ApplicationLevelCtrl CurApplicationLevelCtrl;

    public ApplicationLevelCtrl NextApplicationLevelCtrl;

    public List<ApplicationLevelHudPrefs> ApplicationLevelHudPrefs;

    public static ApplicationLevelManager Instance;

    public bool AwakeInit = true;

    private void Awake()
    {
        // Once the main menu has been entered in this run, a MainMenu start loads Level instead,
        // so the menu appears only once.
        if(this.SceneNameAtStart == SceneName.MainMenu && GameRunningData.Instance.EnterMainMenu)
        {
            this.SceneNameAtStart = SceneName.Level;
        }

        ApplicationLevelManager.Instance = this;

        this.NextApplicationLevelCtrl = this.CreateApplicationLevelCtrl(this.SceneNameAtStart);

        // A prefs entry for the start scene must exist, since GetApplicationLevelHudPrefs returns
        // null when none matches.
        ApplicationLevelHudPrefs applicationLevelHuds = this.GetApplicationLevelHudPrefs(this.SceneNameAtStart);
        applicationLevelHuds.ProvideShowHud(this.NextApplicationLevelCtrl.HudRoot.AllHuds);
        applicationLevelHuds.ProvideHideHuds(this.NextApplicationLevelCtrl.HudRoot.AllHuds);

        this.CurApplicationLevelCtrl = this.NextApplicationLevelCtrl;
        // The controller is created inactive and is switched on only after its HUDs are in place.
        this.CurApplicationLevelCtrl.gameObject.SetActive(true);

        this.NextApplicationLevelCtrl = null;

        if(this.SceneNameAtStart == SceneName.MainMenu)
        {
            GameRunningData.Instance.EnterMainMenu = true;
        }
    }

    public SceneName GetCurSceneName()
    {
        if(this.CurApplicationLevelCtrl != null)
        {
            return this.CurApplicationLevelCtrl.SceneName;
        }

        // With no current level, Level is reported as the default.
        return SceneName.Level;
    }

    public ApplicationLevelCtrl CreateApplicationLevelCtrl(SceneName sceneName)
    {
        ApplicationLevelCtrl applicationLevelCtrl = (UnityEngine.GameObject.Instantiate(Resources.Load(ResourceType.ApplicationLevel.ToString() + "/" + sceneName.ToString())) as GameObject).GetComponent<ApplicationLevelCtrl>();
        applicationLevelCtrl.name = sceneName.ToString();
        applicationLevelCtrl.transform.localPosition = Vector3.zero;
        applicationLevelCtrl.transform.localScale = Vector3.one;
        applicationLevelCtrl.gameObject.SetActive(false);

        return applicationLevelCtrl;
    }

    public ApplicationLevelHudPrefs GetApplicationLevelHudPrefs(SceneName sceneName)
    {
        for(int i=0;i<this.ApplicationLevelHudPrefs.Count;i++)
        {
            if(this.ApplicationLevelHudPrefs[i].SceneName == sceneName)
            {
                return this.ApplicationLevelHudPrefs[i];
            }
        }

        return null;
    }

    public void DestroyCurApplicationLevelCtrl()
    {
        if(this.CurApplicationLevelCtrl != null)
        {
            // Only the GameObject is destroyed. CurApplicationLevelCtrl still references it, and
            // Unity then compares that reference equal to null.
            GameObject.Destroy(this.CurApplicationLevelCtrl.gameObject);
        }
    }
}
