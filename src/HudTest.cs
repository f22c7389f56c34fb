using UnityEngine;

public class HudTest : MonoBehaviour {

    public HudType HudType;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
