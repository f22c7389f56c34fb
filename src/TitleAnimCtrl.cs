/*
 * Play only activates the assigned sprite animation object.
 */
using UnityEngine;

public class TitleAnimCtrl : MonoBehaviour {

	public GameObject UI2dSpriteAnim;
    public void Play()
	{
		UI2dSpriteAnim.SetActive (true);
	}
}
