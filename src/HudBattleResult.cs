/*
 * Round-end panel for KOF mode. Init closes the match info HUD and shows the round winner's head,
 * quality frame, nickname and character name, plays a round-over sound and schedules ReadyNext
 * after 3.5 seconds. ReadyNext then takes one of two paths. It either opens HudBattleSettle with
 * the room's game-over data and ends the fight mode, or it closes this panel, restores the battle
 * HUD's alpha and requests readiness for the next round.
 */
using UnityEngine;

public class HudBattleResult : HudBase
{
    public GameObject WinPanelRoot;

    public UI2DSprite WinHeadSprite;
    public UI2DSprite HeadKuang;

    public UILabel WinNickName;
    public UILabel WinCharName;


    /// <summary>
    /// Cached in Init from the current fight mode; Init and UpdateUI both assume it is a
    /// FightModeKOF.
    /// </summary>
    private FightModeKOF _fightKof;

    /// <summary>
    /// These keep their last values between calls. If no character is found for the winner,
    /// UpdateUI shows whatever an earlier call stored, which starts as empty strings.
    /// </summary>
    private string _winHeadPath = string.Empty;
    private string _winNickName = string.Empty;
    private string _winCharName = string.Empty;

    #region HudBase

    public override void Init()
    {
        base.Init();
        HudManager.Instance.CloseHud(HudType.HudMatchInfo,true,null);
        // Drops a pending ReadyNext from an earlier Init so only one is queued.
        CancelInvoke("ReadyNext");

        _fightKof = FightManager.Instance.CurFightMode as FightModeKOF;

        // Hidden here and shown again at the end of UpdateUI.
        WinPanelRoot.gameObject.SetActive(false);
        UpdateUI(_fightKof.ThisRoundWinUserId);
    }

    public override void AddListener()
	{
		base.AddListener();
    }

    public override void ReleaseListener()
	{
		base.ReleaseListener();
    }

    public override void OnDestroy()
    {
        base.OnDestroy();
    }

    public override void Invoke_Close()
    {
        base.Invoke_Close();
    }

    #endregion


    private void UpdateUI(int winUserId)
    {
        CharacterBase newCB = _fightKof.GetCurFightCharacter(winUserId);
        if( newCB != null )
        {
            // Joins ResourceType.Textures, "Head" and the character's model name with slashes to
            // form the resource path.
            _winHeadPath = string.Format("{0}/Head/{1}",ResourceType.Textures, newCB.CharacterData.ModelName);
            int _id = newCB.CharacterData.Id;
            // The frame sprite comes from the item quality stored under the character's id in
            // NewItemData.
            HeadKuang.sprite2D = Common.GetItemQualityKuang((QUALITY_EMUM)DataManager.NewItemData.GetObject(_id).ItemQuality);
            _winNickName = newCB.OneCharacterData.NickName;
            _winCharName = Common.GetNameByIp(newCB.OneCharacterData.SceneCharacterData.Name);
        }
        // Runs even when newCB is null, in which case it loads from the previously stored path.
        Sprite _tempSprite = Common.GetSpriteFromResources(_winHeadPath);
        WinHeadSprite.sprite2D = _tempSprite;

        WinNickName.text = _winNickName;
        WinCharName.text = _winCharName;

        WinPanelRoot.gameObject.SetActive(true);

        AudioManager.PlaySound(AudioManager.PvpRoundOverPath,0.1f,1);
        Invoke("ReadyNext",3.5f);
    }

    private void ReadyNext()
    {
        // The else-if tests the false case of the same flag, so exactly one branch runs.
        if (ProxyRoom.Instance.GameOver)
        {
            HudManager.Instance.CloseHud(HudType.HudKofTimeOut);
            HudBattleSettle _hudBattleSettle = HudManager.Instance.OpenHud(HudType.HudBattleSettle) as HudBattleSettle;
            // Passes the room's game-over record (winner, loser and both score changes) to the
            // settlement panel.
            _hudBattleSettle.UpdateUI(ProxyRoom.Instance.RecGameOver.WinUserId, ProxyRoom.Instance.RecGameOver.LoseUserId, ProxyRoom.Instance.RecGameOver.WinAddScore, ProxyRoom.Instance.RecGameOver.LoseAddScore);

            if (FightManager.Instance.CurFightMode != null)
            {
                FightManager.Instance.CurFightMode.GameOver();
            }
        }
        else if (ProxyRoom.Instance.GameOver == false)
        {
            HudManager.Instance.CloseHud(this.HudType);
            WinPanelRoot.gameObject.SetActive(false);
            
            HudBattleTest _hudBattle = HudManager.Instance.GetHud(HudType.HudBattleTest) as HudBattleTest;
            if (_hudBattle != null)
            {
                _hudBattle.SetPanelAlpha(1, 1, 0);
            }

            // Requests readiness for the next round once this panel is closed.
            ProxyRoom.Instance.ReqReady();
        }
    }
}
