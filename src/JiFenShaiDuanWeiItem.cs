/*
 * A rank badge that adds a level-number sprite, loaded from a Text subfolder by LevelStar and
 * tinted by quality. During a change it hides that sprite while the badge is flat. Once the badge
 * is restored, it commits the new data, shows the new level sprite and plays ChangeEffect, whose
 * completion runs ChangeFinish.
 */
using UnityEngine;

public class JiFenShaiDuanWeiItem : DuanWeiItem
{
    public UI2DSprite DuanWeiLevelSprite;
    public PanelEffect ChangeEffect;

    public override void UpdateUI(ParagraphData data)
    {
        base.UpdateUI(data);
        DuanWeiLevelSprite.sprite2D = Common.GetSpriteFromResources(ResourceType.Textures.ToString() + "/DuanWei/" + PARAGRAPH_TYPE + "/Text/" + data.LevelStar);
        DuanWeiLevelSprite.MakePixelPerfect();
        // The tint is set here only; the change path reloads the sprite but keeps the color.
        DuanWeiLevelSprite.color = Common.SetIntegralDuanWeiLevelColor((int)data.ItemQuality);
    }

    public override void ChangeScaleToZeroFinish()
    {
        base.ChangeScaleToZeroFinish();
        DuanWeiLevelSprite.gameObject.SetActive(false);
    }

    public override void ChangeScaleZeroToNormalFinish()
    {
        base.ChangeScaleZeroToNormalFinish();
        // The new data becomes current here, after the base label refresh, so LevelStar below
        // comes from the new rank.
        _data = _newData;
        DuanWeiLevelSprite.sprite2D = Common.GetSpriteFromResources(ResourceType.Textures.ToString() + "/DuanWei/" + PARAGRAPH_TYPE + "/Text/" + _data.LevelStar);
        DuanWeiLevelSprite.MakePixelPerfect();
        DuanWeiLevelSprite.gameObject.SetActive(true);
        // ChangeFinish runs when the effect completes and fires the callback given to Change.
        ChangeEffect.Do(0.2f, false, ChangeFinish);
    }
}
