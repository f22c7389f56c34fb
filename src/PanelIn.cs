/*
 * Fades its GameObject in each time it is enabled. OnEnable adds or reuses a TweenAlpha, runs it
 * linearly from 0 to 1 over 0.2 seconds while ignoring time scale, and restarts it from the
 * beginning.
 */
using UnityEngine;

public class PanelIn : MonoBehaviour {
	
	void OnEnable(){
		PanelOutIn (true,0.2f);
	}
	private void PanelOutIn( bool isIn ,float time = 1f )
	{
		GameObject go = this.gameObject;
		TweenAlpha mTA = NGUITools.AddMissingComponent<TweenAlpha> (this.gameObject);
        

        if (isIn)
        {
			mTA.from = 0.0f;
			mTA.to = 1.0f;
			mTA.method = UITweener.Method.Linear;
			mTA.style = UITweener.Style.Once;
			mTA.duration = time;
		}
		else
		{
			mTA = go.gameObject.AddComponent<TweenAlpha>();
			mTA.from = 1.0f;
			mTA.to = 0f;
			mTA.method = UITweener.Method.Linear;
			mTA.style = UITweener.Style.Once;
			mTA.duration = time;
		}
		mTA.ignoreTimeScale = true;
		mTA.enabled = true;
		mTA.ResetToBeginning ();
	}
}
