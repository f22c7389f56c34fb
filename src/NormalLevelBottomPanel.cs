/*
 * Bottom bar of the level-ready screen. It shows the stamina cost from the manager's LevelData,
 * and it gates sweep, start and character changes. Init must run before the other methods, because
 * they all read _manager.
 */
using UnityEngine;

public class NormalLevelBottomPanel : MonoBehaviour
{
	private HudLevelReady _manager;
	public TiLi_Display TiLi_Display;
	public GameObject MopRoot;
	public void Init (HudLevelReady manager)
	{
		this._manager = manager;
		
		MopRoot.SetActive(true);
		
		this.TiLi_Display.UpdateConsumeTiLi(_manager.LevelData.CostTiLi);

		UpdateUI ();
	}
	
	public void AddListener ()
	{
		this.TiLi_Display.AddListener ();
	}
	
	public void ReleaseListener ()
	{
		this.TiLi_Display.ReleaseListener ();
	}
	
	/// <summary>
	/// The sweep button is hidden for elite levels and only ever re-shown by Init.
	/// </summary>
	public void UpdateUI ()
	{
		if(_manager.LevelData.LevelSystemType == LevelSystemType.EliteLevel)
		{
			MopRoot.SetActive(false);
		}
	}

	//扫荡
	public void Invoke_Mop ()
	{
		//为了防止点击扫荡到达当前未开放关卡
		if (!ProxyUser.Instance.RecLogin.UserInfo.Stage.ContainsKey (_manager.LevelData.Id)
		    && ProxyUser.Instance.GetNextLevelId (LevelSystemType.AdventureLevel) != _manager.LevelData.Id) {
			
			HudTips.Instance.PlayTip("前置关卡未通关");
			return;
		
		}

		// A sweep needs a stage record with at least three star conditions. A level that passed
		// the first check only as the next adventure level has no record yet, so it stops here.
		if (!ProxyUser.Instance.RecLogin.UserInfo.Stage.ContainsKey (_manager.LevelData.Id)
		    || (ProxyUser.Instance.RecLogin.UserInfo.Stage.ContainsKey (_manager.LevelData.Id) && ProxyUser.Instance.RecLogin.UserInfo.Stage [_manager.LevelData.Id].StarConditionType.Count < 3)) {
		
			HudTips.Instance.PlayTip("关卡三星通关才能扫荡");
			return;
		}
		HudMopping hudMopping = HudManager.Instance.OpenHud (HudType.HudMopping) as HudMopping;
		hudMopping.SetData (0, 0, _manager.LevelData);
	}
	
	public void Invoke_Go ()
	{
		// Invoke_Go hands itself to UseTiLi as the callback. When UseTiLi returns false, this call
		// stops without starting the level.
		if (!TiLi_Display.UseTiLi (new Callback (Invoke_Go))) {
			return;
		}
		_manager.Invoke_Go ();
	}
	/// <summary>
	/// When the level has appointed characters, the character panel stays closed and a tip is shown
	/// instead.
	/// </summary>
	public void OpenBattleReadyRightPanel ()
	{
		if (_manager.AppointCharacters != null && _manager.AppointCharacters.Count > 0) {

			HudTips.Instance.PlayTip("特定角色出战,无法更换");
			return;
		}
		_manager.OpenBattleReadyRightPanel ();
	}
}
