// Player stand-in (the engine's player is not available here): creates the root objects each scene would hold.
using System.Collections.Generic;
using UnityEngine;

public static class Scenes
{
    // The hud each scene shows at its start (AllHuds.ShowHudRoot); the Test scene's huds come from the fight code.
    static readonly Dictionary<string, string> ShownHud = new Dictionary<string, string>
    {
        { "MainMenu", "HudMainMenu" }, { "Level", "HudMain" }
    };

    /// <summary>The game's start: the first scene with the start-up object, as the player opens it.</summary>
    public static void Start()
    {
        Engine.OnLoadScene = Load;
        var config = new GameObject("ConfigManager___");
        config.SetActive(false);
        config.AddComponent<ConfigManager>().UseLocalData = true;
        ViewLoader.FillSlots(config);
        config.SetActive(true);
        Engine.LoadScene("MainMenu");
    }

    /// <summary>Builds a scene's roots inactive, then wakes them together as a scene load does.</summary>
    public static void Load(string sceneName)
    {
        var roots = new List<GameObject>();
        if (sceneName == "MainMenu") Root("InitGame", roots).AddComponent<InitGame>();
        var uiRoot = Root("UI Root", roots);
        var hudRoot = uiRoot.AddComponent<HudRoot>();
        var cam = Child(uiRoot, "Camera");
        hudRoot.UICamera = cam.AddComponent<Camera>();
        cam.AddComponent<UICamera>();
        var allHuds = Child(uiRoot, "AllHuds").AddComponent<AllHuds>();
        hudRoot.AllHuds = allHuds;
        allHuds.ShowHudRoot = Child(allHuds.gameObject, "ShowHudRoot").transform;
        allHuds.HideHudRoot = Child(allHuds.gameObject, "HideHudRoot").transform;
        string hud;
        if (ShownHud.TryGetValue(sceneName, out hud))
        {
            Object.Instantiate(Resources.Load("Hud/" + hud), allHuds.ShowHudRoot).name = hud;
        }
        Root("InitScene", roots).AddComponent<InitScene>().sceneName = sceneName;
        Root("InitSceneLate", roots).AddComponent<InitSceneLate>();
        if (sceneName == "MainMenu")
        {
            var keep = Root("DontDestroyOnLoadScript", roots).AddComponent<DontDestroyOnLoadScript>();
            keep.PreLoads = Child(keep.gameObject, "PreLoads");
            keep.PreLoadTypes = new List<HudType>();
        }
        foreach (var go in roots) go.SetActive(true);
    }

    static GameObject Root(string name, List<GameObject> roots)
    {
        var go = new GameObject(name);
        go.SetActive(false);
        roots.Add(go);
        return go;
    }

    static GameObject Child(GameObject parent, string name)
    {
        var go = new GameObject(name);
        go.transform.parent = parent.transform;
        return go;
    }
}
