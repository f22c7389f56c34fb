/*
 * Plays the panel effect immediately, cancels any pending timer, then schedules the colour tween
 * to play after ColorTweenDelay.
 */
using UnityEngine;

public class FirstPassLevelEffect : MonoBehaviour {

	public PanelEffect PanelEffect;
	
	public ColorTween ColorTween;

	private int _index;
	
	public float ColorTweenDelay = 0.3f;
	
	public void Play(){
		PanelEffect.Do (0, false);
		
		GameRunningData.Instance.RemoveTimer(_index);
		
		_index = GameRunningData.Instance.Timer (ColorTweenDelay,()=>{
			ColorTween.Play (null);
		});
		 
	}
}
