/*
 * Scales a UI element once at start by the screen adjust factor. With a UIWidget it scales the
 * width, plus the height when CalHeight is set. Without one it scales the transform's x and z,
 * plus y when CalHeight is set.
 */
using UnityEngine;

public class ScreenAdjustScript : MonoBehaviour
{
    public UIWidget Widget;
    private int _oldWidth;
    private int _oldHeight;
	public bool CalHeight = false;
	private Vector3 _oldLocalScale;

	void Start()
	{
        if (Widget != null)
        {
            _oldWidth = Widget.width;
            _oldHeight = Widget.height;
        }			
		
		float _adjustValue = Common.GetScreenAdjustValue();
		 
		if(Widget != null)
		{
			// With width 200 and factor 1.25 the width becomes 250; the int cast drops any
			// fraction.
			Widget.width = (int)(_oldWidth*_adjustValue);
			if (CalHeight)
				Widget.height = (int)(_oldHeight*_adjustValue);
		}
		else
		{
			_oldLocalScale = transform.localScale;
			if(CalHeight)
				transform.localScale = new Vector3(_adjustValue * _oldLocalScale.x, _adjustValue * _oldLocalScale.y, _adjustValue * _oldLocalScale.z);
			else
				transform.localScale = new Vector3(_adjustValue * _oldLocalScale.x, _oldLocalScale.y, _adjustValue * _oldLocalScale.z);
			
		}
	}
}
