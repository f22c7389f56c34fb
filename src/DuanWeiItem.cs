/*
 * Shows a rank badge from ParagraphData: an icon sprite plus a name label colored by item quality.
 * UpdateUI sets the starting data. Change either refreshes the label at once when the icon name is
 * unchanged, or squeezes the item flat, swaps the sprite and label, and scales it back. Subclasses
 * move _data to _newData and call ChangeFinish to run the one-shot callback.
 */
using UnityEngine;
using DG.Tweening;

public class DuanWeiItem : MonoBehaviour
{
    public UI2DSprite DuanWeiSprite;
    public PARAGRAPH_TYPE PARAGRAPH_TYPE;
    public GameObject DuanWeiLblRoot;
    public UILabel DuanWeiLbl;
    protected ParagraphData _data;
    protected Callback _changeCallback;
    protected ParagraphData _newData;


    public virtual void Init(bool showDuanWeiLbl)
    {
        DuanWeiLblRoot.SetActive(showDuanWeiLbl);
    }

    public virtual void UpdateUI(ParagraphData data)
    {
        _data = data;
        // The sprite is loaded from Textures/DuanWei/<PARAGRAPH_TYPE>/<IconName>, so each
        // paragraph type has its own icon folder.
        DuanWeiSprite.sprite2D = Common.GetSpriteFromResources(ResourceType.Textures.ToString() + "/DuanWei/" + PARAGRAPH_TYPE + "/" + _data.IconName);
        DuanWeiSprite.MakePixelPerfect();
        DuanWeiLbl.text = _data.AwardName;
        DuanWeiLbl.color = Common.GetQualityColor(_data.ItemQuality);

    }

    public virtual void Change(ParagraphData newData, Callback changeCallback = null)
    {
        // Change works only after UpdateUI has shown a badge; before that the call is ignored.
        if (_data == null) return;

        _newData = newData;
        _changeCallback = changeCallback;
        //防止段位图片没变化时触发特效
        if (_newData.IconName == _data.IconName)
        {
            ChangeScaleZeroToNormalFinish();
        }
        else
        {
            // The two-argument Vector3 leaves z at 0, so this tween takes x to 0 over 0.2s; the
            // sprite is swapped in ChangeScaleToZeroFinish while the item is flat.
            transform.DOScale(new Vector3(0f, 1), 0.2f).OnComplete(ChangeScaleToZeroFinish);
        }    
    }

    public virtual void ChangeScaleToZeroFinish()
    {
        DuanWeiSprite.sprite2D = Common.GetSpriteFromResources(ResourceType.Textures + "/DuanWei/" + PARAGRAPH_TYPE + "/" + _newData.IconName);
        DuanWeiSprite.MakePixelPerfect();
        DuanWeiLbl.text = _newData.AwardName;
        DuanWeiLbl.color = Common.GetQualityColor(_newData.ItemQuality);
        transform.DOScale(new Vector3(1f, 1f, 1f), 0.2f).OnComplete(ChangeScaleZeroToNormalFinish);
    }

    public virtual void ChangeScaleZeroToNormalFinish()
    {
        // This base version never assigns _data; the subclasses set _data = _newData after calling
        // it.
        DuanWeiLbl.text = _newData.AwardName;
        DuanWeiLbl.color = Common.GetQualityColor(_newData.ItemQuality);
    }

    public virtual void ChangeFinish()
    {
        // The callback is cleared after it runs, so it fires at most once for each Change.
        if (_changeCallback != null)
        {
            _changeCallback();
            _changeCallback = null;
        }
        Debug.LogError("ChangeFinish");
    }
}
