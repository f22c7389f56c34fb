/*
 * Shows a blocking mask with an animated dot label while a billing flow runs. It listens to
 * PGIAPManager's start and finish events only while enabled, shows on start and hides on finish
 * whatever the result. Update adds a dot every 0.3 seconds, hides the mask on Backspace, and hides
 * it after 600 seconds of total showing time.
 */
using UnityEngine;

public class LoadingMaskPanel : MonoBehaviour
{
   
    public UILabel tipLabel;
    public GameObject maskObject;

    private float currentShowTime=0;

    private bool  showing = false;

    /// <summary>
    /// The handlers are attached only while this object is enabled, so billing events are missed
    /// while it is disabled.
    /// </summary>
    void OnEnable()
    {
        PGIAPManager.OnBillingStart += OnBillingStart;
        PGIAPManager.OnBillingFinished += OnBillingFinished;
    }

    void OnDisable()
    {
        PGIAPManager.OnBillingStart -= OnBillingStart;
        PGIAPManager.OnBillingFinished -= OnBillingFinished;
    }

    void OnBillingStart(BuyData _payItem)
    {
        Debug.Log(name + ">>>> OnBillingStart");

        Show(true);
    }

    void OnBillingFinished(BuyData payItem, bool success, string failCode)
    {
        Debug.Log(name + ">>>> OnBillingFinished");
        Show(false);
    }

    // Use this for initialization
    void Start()
    {
        transform.localPosition = Vector3.zero;
        Show(false);
    }

    void Show(bool _show)
    {
        
        showing = _show;
        if (maskObject != null)
        {
            maskObject.SetActive(_show);
        }

        if (tipLabel != null)
        {
            tipLabel.gameObject.SetActive(_show);
            // Every Show call resets the label to a single dot.
            tipLabel.text = ".";
        }
       
    }

    private float deltaTime=0;

    private float dotCount=0;

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Backspace))
        {
            Show(false);
        }

        if (showing)
        {
            currentShowTime += RealTime.deltaTime;
            deltaTime += RealTime.deltaTime;
            // Starting from ".", a dot is added every 0.3 s; after the sixth addition dotCount
            // reaches 6, which is above 5, so the label falls back to ".". At most six dots are
            // shown.
            if (deltaTime >= 0.3f)
            {
                deltaTime = 0;
                tipLabel.text += ".";
                dotCount++;
                if (dotCount > 5)
                {
                    tipLabel.text = ".";
                    dotCount = 0;
                }
            }
            // Counts only time spent showing, summed across shows until the timer reaches 600.
            if (currentShowTime > 600)
            {
                currentShowTime = 0;
                Show(false);
            }
        }
    }
}
