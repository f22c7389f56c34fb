/*
 * On start, shows Obj when the user's stage records contain PassLevelIdActive or the config
 * unlocks all levels, and hides it otherwise, including when there is no login record.
 */
using UnityEngine;
//在某关是强制激活的
public class PassStageForceActive : MonoBehaviour
{	
	public int PassLevelIdActive;
	public GameObject Obj;

	void Start ()
	{
        if (ProxyUser.Instance.RecLogin == null)
        {
            Obj.SetActive(false);
            return;            
        }

        if (ProxyUser.Instance.RecLogin.UserInfo.Stage.ContainsKey(PassLevelIdActive)
            || ConfigManager.Instance.UnlockAllLevel)
        {
            Obj.SetActive(true);
        }
        else
        {
            Obj.SetActive(false);
        }
		
	}
}
