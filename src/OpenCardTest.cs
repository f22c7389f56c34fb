/*
 * Test hook that loads the card preview UI asynchronously and shows an animated dot indicator
 * while it loads. OpenCard starts the load only when the loader has no asset info for the path.
 * LoadProgress toggles the indicator that OnGUI draws, and LoadSucess attaches the loaded object
 * under the scene's "UI Root".
 */
using UnityEngine;

public class OpenCardTest : MonoBehaviour {

    public void OpenCard()
    {

        if (!Singleton<ResourceLoader>.Instance.HasAssetInfo("Hud/CardPreview"))
            Singleton<ResourceLoader>.Instance.LoadAsyncInstance("Hud/CardPreview", LoadSucess, LoadProgress);
        else
        {

        }
    }

    public void LoadSucess(UnityEngine.Object obj)
    {

        // obj must be a GameObject; otherwise go is null.
        GameObject go = obj as GameObject;

        go.transform.parent = GameObject.Find("UI Root").transform;
        // Position and scale are reset relative to UI Root after reparenting.
        go.transform.localPosition = Vector3.zero;
        go.transform.localScale = Vector3.one;
    }

    bool showload;
    float starttime;
    /// <summary>
    /// A centered 100×30 box computed from the screen size when the component is created; integer
    /// division, so width 1281 gives x 590.
    /// </summary>
    Rect m_rect = new Rect((Screen.width - 100) / 2, (Screen.height - 30) / 2, 100, 30);

    public void LoadProgress(float progress)
    {
        // Any positive progress shows the dots; zero hides them and restarts the dot cycle.
        if (progress > 0)
        {
            showload = true;
        }
        else
        {
            showload = false;
            starttime = 0;
        }
    }

    private void OnGUI()
    {
        if (showload)
        {
            starttime += Time.deltaTime;
            GUIStyle newStyle = new GUIStyle();
            newStyle.fontSize = 60;
            newStyle.normal.textColor = Color.green;

            // The dot count is whole elapsed seconds mod 8, plus one; e.g. 10.3 s gives 2, so
            // three dots.
            if (Mathf.FloorToInt(starttime) % 8 == 0)
                GUI.Label(m_rect, ".",newStyle);
            else if (Mathf.FloorToInt(starttime) % 8 == 1)
                GUI.Label(m_rect, "..", newStyle);
            else if (Mathf.FloorToInt(starttime) % 8 == 2)
                GUI.Label(m_rect, "...", newStyle);
            else if (Mathf.FloorToInt(starttime) % 8 == 3)
                GUI.Label(m_rect, "....", newStyle);
            else if (Mathf.FloorToInt(starttime) % 8 == 4)
                GUI.Label(m_rect, ".....", newStyle);
            else if (Mathf.FloorToInt(starttime) % 8 == 5)
                GUI.Label(m_rect, "......", newStyle);
            else if (Mathf.FloorToInt(starttime) % 8 == 6)
                GUI.Label(m_rect, ".......", newStyle);
            else if (Mathf.FloorToInt(starttime) % 8 == 7)
                GUI.Label(m_rect, "........", newStyle);
        }
    }
}
