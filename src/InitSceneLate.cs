using UnityEngine;

public class InitSceneLate : MonoBehaviour
{
    private bool _init;

    // Use this for initialization
    private void Start()
    {
    }

    // Update is called once per frame
    private void Update()
    {
        // Runs once, on the first frame.
        if (!_init)
        {
            // The first time this ever runs, the pool clear and GC are skipped; every later scene
            // load clears them.
            if (GameRunningData.Instance.InitSceneLateGC)
            {
                GameRunningData.Instance.ClearResourcePool();
                Common.GCCollect();
            }
            GameRunningData.Instance.InitSceneLateGC = true;
            _init = true;
        }
    }
}
