/*
 * Per-scene HUD setup: moves the start HUD under the show root, and creates each listed HUD
 * inactive under the hide root.
 */
using System.Collections.Generic;
using UnityEngine;

public class ApplicationLevelHudPrefs : MonoBehaviour
{
    public SceneName SceneName;

    public List<HudType> PreloadHudTyps;

    public HudBase ShowHudAtStart;


    public void ProvideShowHud(AllHuds allHuds)
    {
        if(this.ShowHudAtStart != null)
        {
            this.ShowHudAtStart.transform.parent = allHuds.ShowHudRoot.transform;
        }
    }

    public void ProvideHideHuds(AllHuds allHuds)
    {
        for(int i=0;i<this.PreloadHudTyps.Count;i++)
        {
            // The prefab is loaded from a Resources folder named after ResourceType.Hud. The file
            // is named after the HUD type.
            GameObject go = GameObject.Instantiate(Resources.Load(ResourceType.Hud.ToString() + "/" + this.PreloadHudTyps[i].ToString())) as GameObject;
            go.name = this.PreloadHudTyps[i].ToString();
            go.transform.parent = allHuds.HideHudRoot.transform;
            go.transform.localPosition = Vector3.zero;
            go.transform.localScale = Vector3.one;
            // HUDs are kept loaded but hidden until something shows them.
            go.SetActive(false);
        }
    }
}
