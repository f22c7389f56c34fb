/*
 * Announcement HUD. Init1 fills the label from the server announcement and sizes the collider to
 * the text, Init marks the popup as shown, and closing runs an optional callback once.
 */
using UnityEngine;

public class HudGongGao : HudBase {
    Callback _closeCallback;
    public UILabel GongGaoLbl;
    public BoxCollider2D BoxCollider2D;

	
	public override void Init1 () {
        base.Init1();

        // With no server control record or no announcement, the label and collider keep their
        // defaults.
        if (ProxyUser.Instance.RecServerControl != null && ProxyUser.Instance.RecServerControl.Announcement != null)
        {
            GongGaoLbl.text = ProxyUser.Instance.RecServerControl.Announcement.Content;
            // The collider spans from the label's top edge downward, e.g. a height of 300 gives
            // center y -150 and size 300.
            BoxCollider2D.center = new Vector2(BoxCollider2D.center.x, -GongGaoLbl.height / 2f);
            BoxCollider2D.size = new Vector2(BoxCollider2D.size.x, GongGaoLbl.height);
        }
	}



    public void SetData(Callback closeCallback)
    {
        _closeCallback = closeCallback;
    }

    public override void Init()
    {
        base.Init();
        GameRunningData.Instance.GongGaoPop = true;

        // Init clears the callback, so SetData has to be called after Init for it to take effect.
        _closeCallback = null;

     
    }


    public override void Invoke_Close()
    {
        base.Invoke_Close();
       if(_closeCallback!=null)
       {
           _closeCallback();
           _closeCallback = null;
       }
    }

    public void PopLiBao() 
    {
        if (SystemUtil.IsUnlockSystem(SystemType.LiBaoSystem))
        {
        }
    }
	
}
