/*
 * Shows one star condition of a level as a badge that is either lit or greyed. Init resets it to
 * the greyed state with its effects hidden. UpdateUI lights or dims it straight away. PlayBoomFx
 * instead arms a delayed reveal, which Update completes once the timer passes the total delay.
 */
using UnityEngine;

public class LevelConditionItem : MonoBehaviour
{
	public UI2DSprite Bg;

	public UI2DSprite BaGua;

	public GameObject Effect;

	public UILabel Lbl;

	public LevelStarConditionType LevelStarConditionType;

	public GameObject PlayBoomFxRoot;

	public float InitDelay = 0.8f;
	
	private float TotalDelay;
	
	private bool _start;
	
	private bool _pass;
	
	public Animation Anim;

	public void Init(LevelStarConditionType levelStarConditionType,bool needAnim){

		LevelStarConditionType = levelStarConditionType;
		
		Anim.enabled = needAnim;
		
		_start = false;
		
		// The condition value is cast to LevelStarConditionChineseType, and that enum's name
		// becomes the label text.
		Lbl.text = ((LevelStarConditionChineseType)levelStarConditionType).ToString ();

		Effect.SetActive (false);
		
		PlayBoomFxRoot.SetActive (false);
	
		Bg.color = Color.black;
		BaGua.color =  Color.black;
	}
	
	public void UpdateUI(bool pass)
	{
		if (pass) {
			Bg.color = Color.white;
			BaGua.color = Color.white;

			Lbl.color = new Color(1,1,1);
			if(Effect != null ){
				Effect.gameObject.SetActive (true);
			}
		} else {
			Bg.color = Color.black;
			BaGua.color = Color.black;

			if(Effect != null ){
				Effect.gameObject.SetActive (false);
			}

			Lbl.color = new Color(150/255f,150/255f,150/255f);
		}
	}
	
	public void PlayBoomFx(float delay, bool pass)
	{
		_pass = pass;
		
		// The reveal waits InitDelay plus the given delay. With the default 0.8 and a delay of
		// 0.4, it fires after about 1.2 seconds.
		TotalDelay = InitDelay+delay;
		
		_start = true;
	}

	private float _timing;
	
	private void Update(){
		if (!_start) {
			return;
		}
		_timing += Time.deltaTime;
		
		// After firing, the flag and timer are reset, so each PlayBoomFx reveals once.
		if(_timing>TotalDelay){
			PlayBoomFxRoot.SetActive (true);
			UpdateUI(_pass);
			_start = false;
			_timing = 0;
		}
	}
}
