using UnityEngine;

/// <summary>
/// Both handlers are empty, yet Unity still calls OnGUI while the component is enabled.
/// </summary>
public class TestScript : MonoBehaviour
{

	// Use this for initialization
    void Start()
    {
    }

	void OnGUI () {
	
	}
}
