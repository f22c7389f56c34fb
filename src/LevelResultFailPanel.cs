/*
 * Shows or hides its object. Opening also pauses the music and plays the defeat sound, and Init
 * ignores its manager.
 */
using UnityEngine;

public class LevelResultFailPanel : MonoBehaviour {

	public void Init (HudLevelResult manager)
	{
	}
	public void OpenPanel ()
	{
		gameObject.SetActive (true);
		AudioManager.Instance.PauseMusic (true);
		AudioManager.PlaySound(AudioManager.DefeatedPath,0.1f,1);
	}
	public void ClosePanel ()
	{
		gameObject.SetActive (false);
	}
}
