using UnityEngine;

/// <summary>
/// Logs the GuideBtn id of the child named "7" at start; throws if that child is missing.
/// </summary>
public class FindChildScript : MonoBehaviour
{
	

	// Use this for initialization
	void Start () 
    {
        Transform tran = transform.FindChild("7");

        if (tran.GetComponent<GuideBtn>() != null)
        {
            UnityEngine.Debug.LogError(tran.GetComponent<GuideBtn>().GuideBtnId);
        }
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
