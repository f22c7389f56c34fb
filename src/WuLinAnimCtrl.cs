/*
 * Loops a short reveal every 5 seconds: the three objects start hidden, First appears after 3 s,
 * Second after 3.3 s and Third after 3.6 s, and past 5 s Reset hides them all and restarts the
 * timer.
 */
using UnityEngine;

public class WuLinAnimCtrl : MonoBehaviour {
    public GameObject First;
    public GameObject Second;
    public GameObject Third;
    float _timing;
	// Use this for initialization
	void Start () {
        Reset();	        
	}

    void Reset()
    {
        _timing = 0;
        First.SetActive(false);
        Second.SetActive(false);
        Third.SetActive(false);
        Play();
    }

    void Update()
    {
        _timing += Time.deltaTime;

        if(_timing > 3)
        {
            First.SetActive(true);
        }

        if(_timing > 3.3)
        {
            Second.SetActive(true);
        }

        if (_timing > 3.6)
        {
            Third.SetActive(true);
        }

        if(_timing > 5)
        {
            Reset();
        }

    }

    void Play()
    {
    }
}
