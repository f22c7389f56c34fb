/*
 * Base for the activity panels. HudHuoDong matches panels to tabs by HuoDongType, which subclasses
 * set in Init. OpenPanel activates the object and then calls SetData, and the listener, data and
 * Return hooks are empty by default for subclasses to override.
 */
using UnityEngine;

public class HuoDongSecondPanel : MonoBehaviour 
{
    public HuoDongType HuoDongType 
    {
        get
        {
            return _huoDongType;
        }
    }

    /// <summary>
    /// Holds the enum's default value until a subclass Init assigns its type.
    /// </summary>
    protected HuoDongType _huoDongType;
    protected HudHuoDong _manager;

    public virtual void Init(HudHuoDong manager)
    {
        _manager = manager;
    }

    public virtual void OpenPanel()
    {
        this.gameObject.SetActive(true);
        SetData();
    }

    public virtual void ClosePanel()
    {
        this.gameObject.SetActive(false);
    }
    
    public virtual void AddListener()
    {
    }

    public virtual void ReleaseListener()
    {
    }

    public virtual void SetData()
    {
    }

    public virtual void Return()
    {
    }
}
