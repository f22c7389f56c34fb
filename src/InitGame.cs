/*
 * Clears running data and initialises startup config on Awake, sets up DOTween once via
 * InitGameScript, then starts login in Start.
 */
using UnityEngine;
using DG.Tweening;

public class InitGame : MonoBehaviour
{
    // Use this for initialization
    void Awake()
    {
        GameRunningData.Instance.ClearData();
        GameStartConfig.Instance.Init ();
        if (!GameRunningData.Instance.InitGameScript)
        {
            DOTween.Init(false, true, LogBehaviour.ErrorsOnly);
            GameRunningData.Instance.InitGameScript = true;
        }
        
    }

    void Start()
    {
        LoginScript.Instance.Init();
    }
}
