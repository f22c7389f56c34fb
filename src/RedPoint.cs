using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

#if false // kept out of the build: Define.cs holds the built copy
public enum RedPointType
{
    Null,
    Hud,
}
#endif

public class RedPoint : MonoBehaviour
{
    bool _init;
    public GameObject RedPointObj;
    public RedPointType RedPointType;
    [SerializeField]
    public HudType HudType;    

    int _id;

    float _lastUpdateUITime;

    public bool Init()
    {
        if (_init)
        {
            return false;
        }
        // The badge starts hidden until UpdateUI evaluates it.
        RedPointObj.gameObject.SetActive(false);
        RedPointManager.Instance.Add(this);
        UpdateUI();
        _init = true;
        return true;
    }

    public void SetId(int id)
    {
        _id = id;
        // Init returns false when the component is already registered, so the badge still
        // refreshes for the new id.
        if (!Init())
        {
            UpdateUI();
        }
    }


    void OnEnable()
    {
        if (RedPointType == RedPointType.Null)
        {
            return;
        }
        if (!Init())
        {
            UpdateUI();
        }
    }

    void OnDisable()
    {
        // The flag is cleared so that the next OnEnable registers the component again.
        _init = false;
        RedPointManager.Instance.Remove(this);
    }

    void OnDestroy()
    {
        _init = false;
        RedPointManager.Instance.Remove(this);
    }

    public void UpdateUI()
    {
        RedPointObj.SetActive(RedPointManager.Instance.Pass(RedPointType, _id));
        if (RedPointType != RedPointType.Null)
        {
            _lastUpdateUITime = Time.time;
        }
    }
}
