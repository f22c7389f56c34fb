/*
 * Drives the proxies as a group. Init sets up the room, user, character move and skill proxies and
 * the red point manager; Update ticks the same five, and End ends all of them except the user
 * proxy.
 */
using UnityEngine;

public class ProxyManager
{
    private static ProxyManager _instance;

    public static ProxyManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new ProxyManager();
            }
            return _instance;
        }
    }

    public void Init()
    {
        ProxyRoom.Instance.Init();
        ProxyUser.Instance.Init();
        ProxyCharMove.Instance.Init();
        ProxySkill.Instance.Init();
        RedPointManager.Instance.Init();
    }
    
    public void Update()
    {
        ProxySkill.Instance.Update();
        ProxyUser.Instance.Update();
        ProxyRoom.Instance.Update();
        ProxyCharMove.Instance.Update();
        RedPointManager.Instance.Update();
    }

    public void End()
    {
        ProxyRoom.Instance.End();
        ProxyCharMove.Instance.End();
        ProxySkill.Instance.End();
        RedPointManager.Instance.End();
    }
}
