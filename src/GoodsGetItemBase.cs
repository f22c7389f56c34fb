/*
 * Base for rows in the item source list: it holds the shared widgets and the owning HUD set by
 * Init, and a click closes that HUD. Subclasses override UpdateUI and extend Invoke_Click.
 */
using UnityEngine;

public class GoodsGetItemBase : MonoBehaviour
{
    public UI2DSprite IconSprite;
    public UILabel TitleLbl;
    public UILabel DescriptLbl;
    public UIDragScrollView DragScrollView;

    protected HudGoodsGetPathBase _manager;

    public virtual void Init(HudGoodsGetPathBase manager)
    {
        _manager = manager;
    }
    public virtual void UpdateUI()
    {

    }

    public virtual void Invoke_Click()
    {
        _manager.Invoke_Close();
    }
}
