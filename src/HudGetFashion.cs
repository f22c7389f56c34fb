/*
 * Plays the popup shown when a fashion is gained. SetData creates the FashionItem preview and its
 * animation once, resets the title and stats positions, and binds the data. It then plays the
 * animation and each panel effect with its delay, sets the title from the item type, shows the
 * attack, defence and health bonuses and plays a sound.
 */
using System.Collections.Generic;

using UnityEngine;


public class HudGetFashion : HudBase
{
    public List<PanelEffect> Effects;
    public List<float> EffectDelays;

    public Transform FashionItemRoot;

    public GameObject TitleRoot;
    public UILabel TitleLbl;

    public GFXPanel GFXPanel;

    FashionItem _fashionItem;

    Animation _animation;

    public override void Init1()
    {
        base.Init1();
    }

    public void SetData(FashionData fashionData, ItemType itemType)
    {
        CreateFashionItem();

        TitleRoot.transform.localPosition = new Vector3(0, 100, 0);
        GFXPanel.transform.localPosition = new Vector3(0, -300, 0);
        _fashionItem.Init(null, fashionData, 1.4f);
        _fashionItem.SetData(fashionData);
        _fashionItem.gameObject.SetActive(true);
        _animation.Play();

        for (int i = 0; i < Effects.Count; i++)
        {
            // EffectDelays needs at least as many entries as Effects; delay i goes with effect i.
            Effects[i].Do(EffectDelays[i], false);
        }

        _fashionItem.CostItemDisplayRoot.SetActive(false);
        TitleLbl.text = "获得新" + FashionUtil.GetFashionName(itemType);

        GFXPanel.UpdateUI(fashionData.AddAttack, fashionData.AddDefence, fashionData.AddHealth);

        AudioManager.PlaySound(AudioManager.UpgradePath);
    }

    public void CreateFashionItem()
    {
        // Only the first call builds the preview; later calls reuse it and its animation.
        if (_fashionItem != null)
        {
            return;
        }

        _fashionItem = GameObject.Instantiate(GameRunningData.Instance.Load(ResourceType.Hud + "/Items/FashionItem") as GameObject).GetComponent<FashionItem>();
        _fashionItem.transform.parent = FashionItemRoot.transform;
        _fashionItem.transform.localScale = Vector3.one;
        _fashionItem.transform.localPosition = Vector3.zero;
        _fashionItem.gameObject.SetActive(false);
        // The preview's Offset sprite starts with alpha 0, and the GetFashionItem clip is then
        // attached as the default clip.
        _fashionItem.Offset.GetComponent<UI2DSprite>().color = new Color(1, 1, 1, 0);

        _animation = _fashionItem.gameObject.AddComponent<Animation>();
            AnimationClip clip = Resources.Load<AnimationClip>(ResourceType.Animation.ToString() + "/GetFashionItem");
        _animation.AddClip(clip, clip.name);
        _animation.clip = clip;
    }
}
