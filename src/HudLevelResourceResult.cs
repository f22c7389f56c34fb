/*
 * Drives the reward popup for a won resource level. HudLevelResult calls OpenPanel with an item
 * id, a count and a level type, and the panel fills its icon and labels from that item's data. The
 * reward sound depends on the type: EXP gets one sound, every other type gets the coin sound. In
 * the Test scene the music is paused first. ClosePanel reverses the activation done by OpenPanel.
 */
using UnityEngine;

public class HudLevelResourceResult : MonoBehaviour {

	public UI2DSprite RewardSprite;
	public UILabel RewardLbl;
	public UILabel RewardNumLbl;
	public PanelEffect PanelEffect;
	public Animator Anim;
	private HudLevelResult _manager;
	public void Init (HudLevelResult manager)
	{
		this._manager = manager;
	}
	public void OpenPanel (int itemId, int itemNum, ResourceLevelType type)
	{
		gameObject.SetActive (true);
		Anim.enabled = true;
		Anim.Play ("ChuXian");
		
		NewItemData itemdata = DataManager.NewItemData.GetObject (itemId);
		// The icon path is built from the item's IconName under the Goods folder, so an item id
		// missing from NewItemData has no icon to load.
		Sprite sprite = Common.GetSpriteFromResources (ResourceType.Textures + "/Goods/" + itemdata.IconName);
		RewardSprite.sprite2D = sprite;
		RewardSprite.MakePixelPerfect ();
		if (type == ResourceLevelType.EXP) {
				
			if (GameRunningData.Instance.GetLoadedLevelName () == SceneName.Test.ToString ()) {
	
				AudioManager.Instance.PauseMusic (true);
	
			}
			AudioManager.PlaySound (AudioManager.ResourcesExpArwardPath,0.1f,1);
	
			RewardLbl.text = "经验";
	
		} else {
			if (GameRunningData.Instance.GetLoadedLevelName () == SceneName.Test.ToString ()) {
	
				AudioManager.Instance.PauseMusic (true);
	
			}
			AudioManager.PlaySound (AudioManager.ResourcesCoinsArwardPath,0.1f,1);
	
			RewardLbl.text = "银币";
		}
		RewardNumLbl.text = "x " + itemNum.ToString ();

		// The effect's own transform is switched on here because ClosePanel switches it off
		// separately from this object.
		PanelEffect.Trans.gameObject.SetActive (true);

		//播放获得效果
		PanelEffect.Do (0, false);
		
		AudioManager.PlaySound(AudioManager.VictoryPath,0.1f,1);
	}
	public void ClosePanel()
	{
		Anim.enabled = false;
		PanelEffect.Trans.gameObject.SetActive (false);
		gameObject.SetActive (false);
	}
}
