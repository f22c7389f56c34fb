/*
 * Shows one remotely loaded activity picture. StartDownLoad hides the panel and asks LoadImageCtrl
 * for the image. When the load callback fires, the texture goes onto Pic, Root is revealed if
 * requested, DoFinish is set and the owner's finish callback runs once. For the "chargering"
 * activity type it also creates or reuses a TuHaoPanel child over the picture. A horizontal
 * press-to-release move of more than 40 pixels becomes a DragToLeft or DragToRight call, while
 * clicks go to ClickCallback.
 */
using UnityEngine;

public class CDNPicPanel : MonoBehaviour
{
    public GameObject Root;
    public LoadImageController LoadImageCtrl;
    public UITexture Pic;
    public BoxCollider2D BoxCollider2D;
    public Callback DragToRight;
    public Callback DragToLeft;
    public Callback<CDNPicPanel> ClickCallback;
    private Texture _texture;
    private bool _canGoTo;
    private Callback<object> _downLoadFinished;
    private object _downLoadFinishObj;
    private bool _showWhenFinish;


    /// <summary>
    /// Set by DownLoadFinished and cleared by Init; owners poll it to tell when every panel has its
    /// texture.
    /// </summary>
    public bool DoFinish;
    private TuHaoPanel _tuHaoPanel;
    private bool _pressed;
    private float _pressedMousePosX;

    /// <summary>
    /// Resets the panel for reuse and also drops all three public callbacks, so an owner must
    /// assign them again after each Init.
    /// </summary>
    public void Init(float width = 1)
    {
        LoadImageCtrl.transform.localScale = new Vector3(width,width,1);
        Root.gameObject.SetActive(false);
        _showWhenFinish = false;
        DoFinish = false;
        _pressed = false;

        DragToLeft = null;
        DragToRight = null;
        ClickCallback = null;
    }

    public void StartDownLoad(string address, string persisPath, string prefs, Callback<object> downLoadFinished,
        object downLoadFinishObj, bool showWhenFinish, string type = "", string startTime = "", string endTime = "")
    {
        _showWhenFinish = showWhenFinish;
        Root.gameObject.SetActive(false);
        _downLoadFinished = downLoadFinished;
        _downLoadFinishObj = downLoadFinishObj;
        // The load completes through DownLoadFinished, which reads the texture back from
        // LoadImageCtrl.
        LoadImageCtrl.LoadImage(address, persisPath, prefs, TextureFormat.ETC_RGB4, false, DownLoadFinished);
        if (type == "chargering")
        {
            if (_tuHaoPanel != null)
            {
                _tuHaoPanel.gameObject.SetActive(true);
                _tuHaoPanel.Init(startTime, endTime);
            }
            else
            {
                var path = ResourceType.Hud.ToString() + "/HudHuoDong/TuHaoPanel";
                _tuHaoPanel = ((GameObject) Instantiate((GameObject) Resources.Load(path))).GetComponent<TuHaoPanel>();
                _tuHaoPanel.Init(startTime, endTime);
                // Parented under Pic with unit scale and a fixed local offset so the overlay
                // follows the picture's transform.
                _tuHaoPanel.transform.parent = this.Pic.transform;
                _tuHaoPanel.transform.localScale = Vector3.one;
                _tuHaoPanel.transform.localPosition = new Vector3(-297, 74, 0);
            }
        }
        else if (_tuHaoPanel != null)
        {
            _tuHaoPanel.gameObject.SetActive(false);
        }
    }

    public void OnOpenPanel()
    {
        if (_tuHaoPanel != null)
        {
            _tuHaoPanel.SetData();    
        }
    }

    void DownLoadFinished()
    {
        _texture = LoadImageCtrl.Texture;
        Pic.mainTexture = _texture;
        Root.gameObject.SetActive(_showWhenFinish);
        DoFinish = true;
        if (_downLoadFinished!=null)
        {
            _downLoadFinished.Invoke(_downLoadFinishObj);
            // Cleared so the stored callback runs at most once per StartDownLoad.
            _downLoadFinished = null;
        }
    }

    public void Invoke_Press()
    {
        _pressed = true;
        _pressedMousePosX = Input.mousePosition.x;
    }
    public void Invoke_Click()
    {
       
        if (ClickCallback != null)
            ClickCallback.Invoke(this);
    }

    public void Invoke_Release()
    {
        // Example: a press at x=100 and a release at x=150 move 50 pixels, which is over 40, and
        // the release x is larger, so Drag(true) fires DragToRight. A release at x=130 moves only
        // 30 and fires nothing. _pressed is cleared either way, so a release without a press is
        // ignored.
        if (_pressed)
        {   if (Mathf.Abs(Input.mousePosition.x - _pressedMousePosX) > 40)
            {
                if (Input.mousePosition.x > _pressedMousePosX)
                {
                    Drag(true);
                }
                else
                {
                    Drag(false);
                }
            }
            _pressed = false;
        }
    }
    public void Drag(bool right = false)
    {
        if (right)
        {
            if (DragToRight != null)
            {
                DragToRight.Invoke();
            }
        }
        else
        {
            if (DragToLeft != null)
            {
                DragToLeft.Invoke();
            }
        }
    }
    void Update()
    {
       
    }
}
