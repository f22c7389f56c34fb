/*
 * Shows one of two background objects depending on the screen's height-to-width ratio, and keeps
 * one instance alive across scene loads through a static reference set in Awake. Awake runs before
 * Start, so a duplicate destroys its own game object before any background choice matters.
 */
using UnityEngine;

public class CameraBG : MonoBehaviour
{
    public GameObject top;
    public GameObject left;

    private static CameraBG m_pIns = null;

    public static CameraBG sharedInstance
    {
        get
        {
            return m_pIns;
        }
    }


	// Use this for initialization
	void Start () {
        float framH = Screen.height;
        float framW = Screen.width;
        float rate = framH / framW;

        // Above 0.61 the top object shows (1200/1920 = 0.625); below 0.56 the left one shows
        // (1000/1920 ≈ 0.52); in between, as with 1080/1920 = 0.5625, neither shows and this
        // object is deactivated.
        if(rate > 0.61f)
        {
            top.SetActive(true);
            left.SetActive(false);
        }
        else if(rate < 0.56f)
        {
            top.SetActive(false);
            left.SetActive(true);
        }
        else
        {
            top.SetActive(false);
            left.SetActive(false);
            gameObject.SetActive(false);
        }
	}

    private void Awake()
    {
        if (m_pIns != null)
        {
            if (m_pIns == this)
                return;
            Destroy(this.gameObject);
        }
        else
        {
            m_pIns = this;
        }
        DontDestroyOnLoad(this);
    }
}
