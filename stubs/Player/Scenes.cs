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
        Engine.LoadScene("MainMenu");
    }

    /// <summary>The start-up object of the first scene, kept across scenes (its Awake makes it so), with its inspector values.</summary>
    static void Config(List<GameObject> roots)
    {
        var config = Root("ConfigManager___", roots);
        var cm = config.AddComponent<ConfigManager>();
        cm.UseLocalData = true;
        cm.SystemAllOpen = false; // the release scene's value: systems unlock with the adventure (SystemData)
        cm.UnlockAllLevel = false; // likewise: adventure levels open one by one (UnlockAllLevel=true is the dev switch that opens them all)
        cm.MatchReallyMan = true; // the duel asks for a real opponent (at the server's PvpRealRate); false = always a robot
        cm.TestServerTime = System.Environment.GetEnvironmentVariable("GAME_SERVER_TIME"); // the inspector's test clock (servertime_2.php?dt=)
        cm.ShowFpsFrame = System.Environment.GetEnvironmentVariable("GAME_SHOW_FPS") == "1"; // developer switch: the frame-rate label (ShowFPS)
        cm.PhotonLog = System.Environment.GetEnvironmentVariable("GAME_PHOTON_LOG") == "1"; // developer switch: the duel's logs (KofTestPanel, Hud3vs3 readouts)
        ViewLoader.FillSlots(config);
    }

    /// <summary>Builds a scene's roots inactive, then wakes them together as a scene load does.</summary>
    public static void Load(string sceneName)
    {
        var roots = new List<GameObject>();
        if (sceneName == "MainMenu" && ConfigManager._instance == null) Config(roots);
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
        // InitGame wakes after the scene's AllHuds (its ClearData closes the huds through AllHuds.Instance) and starts
        // before InitScene, which shows the name InitGame's LoginScript picks.
        if (sceneName == "MainMenu") Root("InitGame", roots).AddComponent<InitGame>();
        Root("InitScene", roots).AddComponent<InitScene>().sceneName = sceneName;
        Root("InitSceneLate", roots).AddComponent<InitSceneLate>();
        if (sceneName == "MainMenu")
        {
            var keep = Root("DontDestroyOnLoadScript", roots).AddComponent<DontDestroyOnLoadScript>();
            keep.PreLoads = Child(keep.gameObject, "PreLoads");
            keep.PreLoadTypes = new List<HudType>();
        }
        if (sceneName == "Test") TestRoots(roots);
        // The developers' panel of the single fight (skill, AI and plot editors), when GAME_DEV_TOOLS=1.
        if (sceneName == "Test" && System.Environment.GetEnvironmentVariable("GAME_DEV_TOOLS") == "1")
            Object.Instantiate(Resources.Load("Other/SingleGameGUIController"), uiRoot.transform).name = "SingleGameGUIController";
        foreach (var go in roots) go.SetActive(true);
    }

    /// <summary>The fight scene: the camera rig CameraManager drives and the panel that starts the room's fight.</summary>
    static void TestRoots(List<GameObject> roots)
    {
        var manager = Root("CameraManager", roots).AddComponent<CameraManager>();
        var follower = Child(manager.gameObject, "CameraFollower").AddComponent<CameraFollower>();
        var camGo = Child(follower.gameObject, "Camera");
        camGo.transform.localPosition = new Vector3(0f, 0f, -10f);
        var camera = camGo.AddComponent<Camera>();
        camera.orthographicSize = 2.4f;
        manager.Camera = follower.Camera = camGo.AddComponent<CameraShakeZoom>().Camera = camera;
        manager.CameraFollower = follower;
        manager.CameraShakeZoom = camGo.GetComponent<CameraShakeZoom>();
        manager.CameraShakeZoom2 = camGo.AddComponent<CameraShakeZoom2>();
        manager.ColorInvert = camGo.AddComponent<CameraFilterPack_Color_Invert>();
        manager.DistortionShockWave = camGo.AddComponent<CameraFilterPack_Distortion_ShockWave>();
        manager.BlurRadial = camGo.AddComponent<CameraFilterPack_Blur_Radial_Fast>();
        // The scene holds these filters switched off until the game (or the developers' panel) turns them on.
        manager.ColorInvert.enabled = manager.DistortionShockWave.enabled = manager.BlurRadial.enabled = false;
        manager.PreFilters = camGo.AddComponent<CameraFilterPack_Colors_Adjust_PreFilters>();
        manager.FeaturePos = Child(manager.gameObject, "FeaturePos").AddComponent<PanelEffect>();
        Root("StartMatchInfoPanel", roots).AddComponent<StartMatchInfoPanel>();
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
