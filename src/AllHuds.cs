/*
 * Keeps two scene roots for HUD objects, one for shown HUDs and one for hidden ones, and exposes
 * the component through the static Instance. Awake stores that instance and preloads the hidden
 * HUDs this scene needs, instantiating them under HideHudRoot and hiding them. Init runs
 * afterwards: it indexes each HudBase under HideHudRoot by HudType and hides it, then initializes,
 * shows and records in HudManager each HudBase under ShowHudRoot. Later, AddShowHud and AddHideHud
 * move a HUD between the two roots, and FindHud looks a HUD up by its object name.
 */
using UnityEngine;
using System.Collections.Generic;

public class AllHuds : MonoBehaviour 
{
	public static AllHuds Instance;
	public Transform ShowHudRoot;
	public Transform HideHudRoot;

	/// <summary>
	/// Maps each HudType to the first hidden HudBase registered for it; Init and AddHideHud skip
	/// later HUDs of the same type rather than replacing the entry.
	/// </summary>
	private Dictionary<HudType, HudBase> _allHideHuds = new Dictionary<HudType, HudBase>();
    public Dictionary<HudType, HudBase> AllHideHuds
    {
        get
        {
            return _allHideHuds;
        }
    }
    private bool _initUpdate;
    private bool _preLoad;
	
	void Awake()
	{
		Instance = this;
		PreLoadHideHuds();
	}
	// Use this for initialization
	public void Init () 
	{
		// Passing true includes inactive children, so HUDs that PreLoadHideHuds has already hidden
		// are still found here.
		HudBase[] hideHuds = this.HideHudRoot.GetComponentsInChildren<HudBase>(true);
		for(int i = 0; i < hideHuds.Length; i++)
		{
			if(!_allHideHuds.ContainsKey(hideHuds[i].HudType))
			{
				hideHuds[i].HideHud();
				_allHideHuds.Add(hideHuds[i].HudType, hideHuds[i]);
			}
		}
		HudBase[] showHuds = this.ShowHudRoot.GetComponentsInChildren<HudBase>(true);
		for(int i = 0; i < showHuds.Length; i++)
		{
			// Init1 runs before Init on each shown HUD, and both run before the HUD is shown and
			// stored in HudManager, where a later HUD with the same HudLevelType overwrites an
			// earlier one.
			showHuds[i].Init1();
			showHuds[i].Init();
            AddShowHud(showHuds[i]);
            HudManager.Instance.AllShowHuds[showHuds[i].HudLevelType] = showHuds[i];
		}
	}
	
	public void AddShowHud(HudBase hud)
	{
		// Reparenting and then resetting local position to zero and scale to one puts the HUD at
		// the root's origin at unit size, whatever transform it had before.
		hud.transform.parent = this.ShowHudRoot.transform;
		hud.transform.localPosition = Vector3.zero;
		hud.transform.localScale = Vector3.one;
        hud.ShowHud();
	}
	public void AddHideHud(HudBase hud)
	{
		hud.transform.parent = this.HideHudRoot.transform;
        hud.HideHud();
        // The HUD is moved and hidden even when its type is already registered; only the
        // dictionary entry is skipped.
        if (!this._allHideHuds.ContainsKey(hud.HudType))
        {
            this._allHideHuds.Add(hud.HudType, hud);
        }
	}
	
	public HudBase FindHud(HudType hudType)
	{
		// The lookup is by child name, so it only finds HUDs named after their HudType, as
		// PreLoadHideHuds names them; the shown root is searched before the hidden one.
		Transform trans = this.ShowHudRoot.transform.FindChild(hudType.ToString());
		if(trans == null)
		{
			trans = this.HideHudRoot.transform.FindChild(hudType.ToString());
		}
        if (trans != null)
        {
            return trans.GetComponent<HudBase>();
        }
        return null;
	}

    public void Clear ()
    {
        // Only forgets the registrations; the HUD objects themselves stay in the scene.
        this._allHideHuds.Clear();
    }

    //这个场景下，删除所有隐藏hud
    public void AllHideHudDestroy()
    {
        if (_allHideHuds != null)
        {
            foreach (KeyValuePair<HudType, HudBase> kvp in _allHideHuds)
            {
                // A Unity object that was destroyed elsewhere compares equal to null, so such
                // entries are skipped; the dictionary itself is left unchanged.
                if (kvp.Value != null)
                {
                    GameObject.Destroy(kvp
                        .Value.gameObject);
                }
            }
        }
    }

    public void PreLoadHideHuds()
    {
        // The flag makes the preload run once per AllHuds instance, even if this method is called
        // again after Awake.
        if (_preLoad)
        {
            return;
        }
        List<HudType> hudTypes = new List<HudType>();
        // Which HUDs to preload depends on the loaded scene. In Level, each system is preloaded if
        // it is marked NeedPreLoad and its UnlockLevel is at most the highest adventure level,
        // mapped through Common.SystemToHudsDict. In Test, a fixed list is picked by the fight
        // mode. Any other scene preloads nothing.
        if (Application.loadedLevelName == SceneName.Level.ToString())
        {
            foreach (SystemData systemData in DataManager.SystemData.Objects)
            {
                if (systemData.NeedPreLoad && systemData.UnlockLevel <= ProxyUser.Instance.GetMaxLevelId(LevelSystemType.AdventureLevel, true))
                {
                    if (Common.SystemToHudsDict.ContainsKey(systemData.SystemType))
                    {
                        hudTypes.Add(Common.SystemToHudsDict[systemData.SystemType]);
                    }
                }
            }
        }
        else if (Application.loadedLevelName == SceneName.Test.ToString())
        {
            if (GameRunningData.Instance.ClickBattleFightModeType == FightModeType.SingleTest)
            {
                hudTypes.Add(HudType.HudSingle);
                hudTypes.Add(HudType.HudLevelResult);
                hudTypes.Add(HudType.HudWarnning);
                hudTypes.Add(HudType.HudPlotDialog);
                hudTypes.Add(HudType.HudBattleTest);
            }
            else if (GameRunningData.Instance.ClickBattleFightModeType == FightModeType.KOF)
            {
                hudTypes.Add(HudType.HudBattleTest);
            }
        }
        for (int i = 0; i < hudTypes.Count; i++)
        {
            HudBase hud = null;
            // A HUD already held by DontDestroyOnLoadScript is reused and flagged DontDestroy,
            // instead of a new copy being loaded from the Hud resource path named after its type.
            if (DontDestroyOnLoadScript.Instance != null && DontDestroyOnLoadScript.Instance.PreLoadHuds.ContainsKey(hudTypes[i]))
            {
                hud = DontDestroyOnLoadScript.Instance.PreLoadHuds[hudTypes[i]];
                hud.DontDestroy = true;
            }
            else
            {
                hud = (GameObject.Instantiate(GameRunningData.Instance.Load(ResourceType.Hud + "/" + hudTypes[i].ToString()))as GameObject).GetComponent<HudBase>();
            }
            // Naming the object after its HudType is what lets FindHud locate it later.
            hud.name = hudTypes[i].ToString();
            hud.transform.parent = HideHudRoot;
            hud.transform.localPosition = Vector3.zero;
            hud.transform.localScale = Vector3.one;
            hud.HideHud();
        }
        _preLoad = true;
    }
}
