/*
 * Letterboxes the camera so the visible height-to-width ratio stays between 0.56 and 0.61. With
 * width 2048 and height 1536 (0.75), the viewport is centered and 0.813 high; with width 2400 and
 * height 1080 (0.45), it is 0.804 wide.
 */
using UnityEngine;

public class ScreenAdapt : MonoBehaviour {

	public Camera Camera;//主摄像头 (黑边存在的摄像机)
	public float screenHeight;
	public float screenWidth;
	void Awake () {

		screenHeight=Screen.height;
		screenWidth=Screen.width;
		Rect rect = new Rect();
		if(screenHeight / screenWidth > 0.61f)
		{
			rect.width = 1.0f;
			rect.height = screenWidth * 0.61f / screenHeight;	
			rect.x = 0;
			rect.y = ((1.0f - rect.height)/2.0f);
		}
		else if(screenHeight / screenWidth < 0.56f)
		{
			rect.width = screenHeight/0.56f/screenWidth;
			rect.height = 1.0f;
			rect.x = ((1.0f - rect.width)/2.0f);
			rect.y = 0;
		}
		else
		{
			rect.width = 1.0f;
			rect.height = 1.0f;	
			rect.x = 0;
			rect.y = 0;
		}
		Camera.rect = rect;
	}

	
}
