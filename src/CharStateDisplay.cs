/*
 * Spawns pooled floating damage numbers or passive-skill labels at a world position, parents them
 * to the UI camera and plays their panel effects. Show picks a prefab path from the sign of the
 * number or from the passive-skill type, borrows an instance, and stores the path on it. Reset
 * later returns the instance to that same pool, once the first panel effect completes.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using DG.Tweening.Core.Easing;

public class CharStateDisplay : MonoBehaviour
{
	public List<PanelEffect> PanelEffects;
	public UILabel ShowContent;
	
    private string prefabPath;


    /// <summary>
    /// A static value shared by all instances and overwritten on each Show. The per-instance
    /// prefabPath keeps the path needed for the return.
    /// </summary>
    public static string DamageTextFilePath;
	public ShowDamagePS ShowDamagePS;

    public static GameObject Show(int num, Vector3 pos, PassiveSkillType passiveSkillType, Color color, float scale)
	{
        GameObject goInstance = null;
        CharStateDisplay charStateDisplay = null;

        // A negative number uses one prefab and a positive number another. Zero shows nothing and
        // returns null.
        if (passiveSkillType == PassiveSkillType.None)
        {
            if (num < 0)
            {
                DamageTextFilePath = Common.DamageTextPath;
            }
            else if (num > 0)
            {
                DamageTextFilePath = Common.DamageTextPath_1;
            }
            else
                return null;
        }
        else
        {
            // Passive-skill displays appear only for types listed in Common.ShowDamageForPS. They
            // are always white, and num is not displayed.
            if (!Common.ShowDamageForPS.Contains(passiveSkillType))
                return null;

            DamageTextFilePath = Common.DamageTextPath_Chinese;
            color = Color.white;
        }

        goInstance = PoolManager.Instance.BorrowResource(DamageTextFilePath, true);

        if (goInstance != null)
        {
            charStateDisplay = goInstance.GetComponent<CharStateDisplay>();
            charStateDisplay.Init(pos, color, scale);
            // Stored so Reset returns the object to the pool it was borrowed from.
            charStateDisplay.prefabPath = DamageTextFilePath;

            if (passiveSkillType == PassiveSkillType.None)
            {
                charStateDisplay.ShowContent.text = num.ToString();
            }
            else
            {
                if (charStateDisplay.ShowDamagePS != null)
                {
                    charStateDisplay.ShowDamagePS.Init(charStateDisplay);
                    charStateDisplay.ShowDamagePS.Trigger(passiveSkillType);
                }
            }
        }

        return goInstance; 
    }

    void Init(Vector3 pos, Color color, float scale)
    {
        HudRoot.Instance.UICamera.transform.AttachChild(transform, true);
        if (ShowContent != null)
        {
            ShowContent.color = color;
        }
        
        // The world position is mapped into UI-camera space. z is zeroed, a positive camera x is
        // subtracted, and the result is divided by OrthographicSize. For example, (12,3) with
        // camera x 4 and size 5 becomes (1.6,0.6).
        pos.z = 0;
        if (CameraManager.Instance.Camera.transform.position.x > 0)
        {
            pos.x -= CameraManager.Instance.Camera.transform.position.x;
        }
        pos /= CameraManager.Instance.OrthographicSize;
        
        transform.position = pos;
        transform.localScale = new Vector3(scale, scale, scale);
        

        PlayAnim();
    }

	public void PlayAnim()
	{
		for (int i = 0; i < PanelEffects.Count;i++ )
		{
			if (i == 0)
			{
				// Only the first effect gets Reset as its completion callback, so its duration
				// decides when the display goes back to the pool. With an empty list, no callback
				// is registered.
				PanelEffects[i].Do(0, false, Reset);
			}
			else
			{
				PanelEffects[i].Do();
			}
		}
	}

    public void Reset()
    {
        // The object is moved far off-screen before it is returned, so a pooled instance is not
        // visible while idle.
        transform.localPosition = new Vector3(10000f, 10000f, 10000f);
        

        PoolManager.Instance.ReturnResource(prefabPath, gameObject);
    }
}
