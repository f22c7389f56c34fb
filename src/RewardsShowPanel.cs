/*
 * Shows a popup for one reward. OpenPanel looks up the item, sets its icon, name and count, plays
 * the appear animation and a sound, and runs the panel effect. ClosePanel hides the popup again,
 * but only once it has been open for at least one second, as counted by Update.
 */
using UnityEngine;

public class RewardsShowPanel : MonoBehaviour 
{
    public UI2DSprite RewardSprite;

    public UILabel RewardLbl;

    public UILabel RewardNumLbl;

    public PanelEffect PanelEffect;

    public Animator Anim;

    /// <summary>
    /// Seconds since the last OpenPanel. It only advances while the object is active.
    /// </summary>
    private float _timing ;

    public void OpenPanel(int itemId, int itemNum)
    {
        _timing = 0;
        this.gameObject.SetActive(true);
        Anim.enabled = true;
        Anim.Play("ChuXian");
        NewItemData newItemData = DataManager.NewItemData.GetObject(itemId);
        Sprite sprite = Common.GetSpriteFromResources(ResourceType.Textures.ToString() + "/Goods/" + newItemData.IconName);
        RewardSprite.sprite2D = sprite;
        // Sizes the icon to the sprite's native pixel size.
        RewardSprite.MakePixelPerfect();
        // Music is paused only when the loaded scene is the Test scene.
        if (GameRunningData.Instance.GetLoadedLevelName() == SceneName.Test.ToString())
        {
            AudioManager.Instance.PauseMusic(true);
        }
        RewardLbl.text = newItemData.Name;
        AudioManager.PlaySound(AudioManager.ResourcesCoinsArwardPath, 0.1f, 1);
        // For example, itemNum 5 shows "x 5".
        RewardNumLbl.text = "x " + itemNum.ToString();
        PanelEffect.Trans.gameObject.SetActive(true);
        PanelEffect.Do(0f, false, null);
    }

    private void Update()
    {
        _timing += Time.deltaTime;
    }

    public void ClosePanel()
    {
        // A close within the first second is ignored. A close 0.4 seconds after opening does
        // nothing, so the caller has to close again later.
        if (_timing < 1)
        {
            return;
        }
        Anim.enabled = false;
        PanelEffect.Trans.gameObject.SetActive(false);
        this.gameObject.SetActive(false);
    }
}
