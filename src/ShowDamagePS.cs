/*
 * Plays a passive-skill popup. Trigger shows the child object matching the skill type, pops the
 * scale up to 4 and back to 1, and then Action2 drops it under Gravity2 with a random push. The
 * panel effect's callback End resets the owning CharStateDisplay, so Init must have supplied that
 * owner before End runs.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;

public class ShowDamagePS : MonoBehaviour
{
	public List<ShowDamagePSObj> ShowDamagePSs;
    public PanelEffect PanelEffectAction2;
    public Gravity2 Gravity2;
    public UI2DSprite thisSprite;

    private CharStateDisplay _manager;

    public void Init(CharStateDisplay manager)
    {
        _manager = manager;
    }

    

    public void Trigger(PassiveSkillType type)
    {
        Gravity2.enabled = false;
        transform.localPosition = Vector3.zero;
        for (int i = 0; i < ShowDamagePSs.Count; i++)
        {
            if (ShowDamagePSs[i].Type == type)
            {
                ShowDamagePSs[i].Obj.SetActive(true);
            }
            else
            {
                ShowDamagePSs[i].Obj.SetActive(false);
            }
        }
        thisSprite.color = Color.white;
        transform.localScale = new Vector3(1, 1, 1);
        // Killing running tweens first makes a retrigger in mid-animation restart cleanly from
        // scale 1.
        transform.DOKill();
        transform.DOScale(new Vector3(4, 4, 1), 0.06f).OnComplete(Action1);

    }

    private void Action1()
    {
        transform.DOScale(new Vector3(1, 1, 1), 0.08f).OnComplete(Action2);
    }

    private void Action2()
    {
        Gravity2.enabled = true;
        // The push is random, with x in -0.3 to 0.3 and y in 0.3 to 0.4.
        Gravity2.Play(-10000, new Vector2(UnityEngine.Random.Range(-0.3f, 0.3f), UnityEngine.Random.Range(0.3f, 0.4f)), null, null);
        PanelEffectAction2.Do(0.2f, false, End);
    }

    public void End()
    {
        Gravity2.enabled = false;
        _manager.Reset();
    }

	// Update is called once per frame
	void Update ()
	{
	    
	}
}


[Serializable]
public class ShowDamagePSObj
{
	public PassiveSkillType Type;
    public GameObject Obj;

    
}
