/*
 * Base class for proxies: Init registers listeners and End releases them, each guarded by _init,
 * so repeated calls do nothing. Subclasses override AddListener, ReleaseListener and Update.
 */
using Broadcast;
using UnityEngine;
/// <summary>
/// 基类代理
/// </summary>
public class ProxyBase
{
    bool _init;
    public ProxyBase()
    {
    }

    public virtual void Init()
    {
        if( _init)
        {
            return;
        }
        AddListener();
       // Set only after AddListener has run, so a second Init returns early.
       _init = true;
    }

    public virtual void End()
    {
        if(!_init)
        {
            return;
        }
        ReleaseListener();
        _init = false;
    }

    public virtual void Update()
    {
    }

    public virtual void AddListener()
    {
        
    }

    public virtual void ReleaseListener()
    {
        
    }
}
