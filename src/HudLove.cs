/*
 * Drives the lover screen HUD. Init lays out one selection entry per lover record, selects the
 * first visible entry, and points the progress, lover and side panels at that selection. Broadcast
 * messages registered in AddListener refresh those panels after server results, and every handler
 * that reads _selectItem assumes Init has already chosen an entry. A click with either mouse
 * button spawns a pooled click effect and resets _timing; once _timing passes AskIntervalTime, a
 * random voice clip for the selected lover plays. Closing this HUD hides the big effects and
 * returns pooled cards.
 */
using UnityEngine;
using System.Collections.Generic;
using Broadcast;

public class HudLove : HudBase {
    public LoverPanel LoverPanel;
    public LoveRightPanel LoveRightPanel;
    public LoveRulePanel LoveRulePanel;
    public LoveHappinessProgressPanel LoveHappinessProgressPanel;
    public LoveUserLvProgressPanel LoveUserLvProgressPanel;
    public LoveLikingProgressPanel LoveLikingProgressPanel;

    /// <summary>
    /// One entry per lover record, in record order; entries past the record count are hidden in
    /// Init.
    /// </summary>
    public List<LoverSelectItem> SelectItems;
    public LoveUnlockTip LoveUnlockTip;
    public LoveGFXPanel LoveGFXPanel;

    /// <summary>
    /// Threshold compared against _timing in Update; exceeding it plays a voice clip for the
    /// selected lover.
    /// </summary>
    public int AskIntervalTime = 30;
    public List<GameObject> BigFxObjs;
    public LoveTips LoveTips;

    private LoverSelectItem _selectItem;
    /// <summary>
    /// Throws if read before OnSelectLoverItem has set _selectItem, which Init does only when at
    /// least one entry is active.
    /// </summary>
    public int CurSelectId {
        get {
            return _selectItem.Data.Id;
        }
    }

    /// <summary>
    /// Each listener added here has a matching ReleaseListener call with the same message and
    /// handler; adding one without the other leaves a handler registered after release.
    /// </summary>
    public override void AddListener() {
        base.AddListener();
        Broadcast.BroadcastMsg.Instance.AddListener<bool>(MSG_HUD.UPDATE_LOVE_MAJOR.ToString(), OnUpdateLoveMajor);
        Broadcast.BroadcastMsg.Instance.AddListener(MSG_HUD.UPDATE_LOVE_LIKING.ToString(), OnUpdateLoveLiking);
        Broadcast.BroadcastMsg.Instance.AddListener(MSG_HUD.UPDATE_LOVE_TILI.ToString(), OnUpdateLoveGetTiLi);
        Broadcast.BroadcastMsg.Instance.AddListener(MSG_HUD.REFRESH_EXP.ToString(), OnRefreshExp);

        Broadcast.BroadcastMsg.Instance.AddListener(MSG_HUD.LOVE_GET_HAPINESS_REWARD_SUCCESS.ToString(), GetHappinessRewardSuccess);
        Broadcast.BroadcastMsg.Instance.AddListener(MSG_HUD.RESET_SHUANGXIU_COUNT_SUCCESS.ToString(), OnResetShuangXiuCountSuccess);
        Broadcast.BroadcastMsg.Instance.AddListener<int>(MSG_HUD.UNLOCK_SHUANGXIU_LOVER.ToString(), OnUnlockShuangXiuLover);
        Broadcast.BroadcastMsg.Instance.AddListener(MSG_HUD.LOGIN_SUCCESS.ToString(), OnLoginSuccess);
    }

    public override void ReleaseListener() {
        base.ReleaseListener();
        Broadcast.BroadcastMsg.Instance.ReleaseListener<bool>(MSG_HUD.UPDATE_LOVE_MAJOR.ToString(), OnUpdateLoveMajor);
        Broadcast.BroadcastMsg.Instance.ReleaseListener(MSG_HUD.UPDATE_LOVE_LIKING.ToString(), OnUpdateLoveLiking);
        Broadcast.BroadcastMsg.Instance.ReleaseListener(MSG_HUD.UPDATE_LOVE_TILI.ToString(), OnUpdateLoveGetTiLi);
        Broadcast.BroadcastMsg.Instance.ReleaseListener(MSG_HUD.REFRESH_EXP.ToString(), OnRefreshExp);

        Broadcast.BroadcastMsg.Instance.ReleaseListener(MSG_HUD.LOVE_GET_HAPINESS_REWARD_SUCCESS.ToString(), GetHappinessRewardSuccess);
        Broadcast.BroadcastMsg.Instance.ReleaseListener(MSG_HUD.RESET_SHUANGXIU_COUNT_SUCCESS.ToString(), OnResetShuangXiuCountSuccess);
        Broadcast.BroadcastMsg.Instance.ReleaseListener<int>(MSG_HUD.UNLOCK_SHUANGXIU_LOVER.ToString(), OnUnlockShuangXiuLover);
        Broadcast.BroadcastMsg.Instance.ReleaseListener(MSG_HUD.LOGIN_SUCCESS.ToString(), OnLoginSuccess);
    }

    public override void Init1() {
        base.Init1();
        this.LoveRightPanel.Init1(this);
    }

    public override void Init() {
        base.Init();
        LoverPanel.Init(this);
        LoveRightPanel.Init();
        LoveGFXPanel.Init(this);
        LoveLikingProgressPanel.Init();
        LoveTips.Init();

        // Active entries stack downward 116 units apart: the first at y 0, the second at -116, the
        // third at -232. Entries beyond the lover record count are hidden and keep their old
        // position.
        int offsetH = 0;
        for (int i = 0; i < SelectItems.Count; i++) {
            if (i < DataManager.LoveData.Objects.Count) {
                SelectItems[i].Init(this, DataManager.LoveData.Objects[i]);
                SelectItems[i].transform.localPosition = new Vector3(SelectItems[i].transform.localPosition.x, offsetH * -116, SelectItems[i].transform.localPosition.z);
                offsetH++;
            }
            else {
                SelectItems[i].gameObject.SetActive(false);
            }
        }

        // Picks the first active entry, passes its id to ProxyUser.SetJieSuoLoverId and selects
        // it; the break stops after that single entry.
        for (int i = 0; i < SelectItems.Count; i++) {
            if (!SelectItems[i].gameObject.activeSelf) {
                continue;
            }
            ProxyUser.Instance.SetJieSuoLoverId(SelectItems[i].Data.Id);
            OnSelectLoverItem(SelectItems[i].Data.Id);
            break;
        }

        // Turns the big effects back on, because OnCloseHud switches them off.
        for(int i = 0; i < BigFxObjs.Count; i++) {
            BigFxObjs[i].SetActive(true);
        }
    }

    /// <summary>
    /// Refresh after a happiness reward: mark the reached target, then reload the major panel, the
    /// happiness data, the lover panel and the selected entry. It differs from OnUpdateLoveMajor
    /// only by passing false to SetData and playing no effect.
    /// </summary>
    public void GetHappinessRewardSuccess() {
        this.LoveHappinessProgressPanel.OnAchieveTarget(_selectItem.Data.Id);
        this.LoveRightPanel.LoveMajorPanel.SetData();
        this.LoveHappinessProgressPanel.SetData(_selectItem.Data.Id, false);
        this.LoverPanel.UpdateUI();
        
        _selectItem.UpdateUI();

        // A server-driven refresh restarts the wait before the next voice clip, the same way a
        // click does.
        _timing = 0;
    }

    /// <summary>
    /// Same refresh sequence as GetHappinessRewardSuccess, but passes true to SetData and then
    /// plays the success effect with isOneKey passed through.
    /// </summary>
    public void OnUpdateLoveMajor(bool isOneKey) {
        this.LoveHappinessProgressPanel.OnAchieveTarget(_selectItem.Data.Id);
        this.LoveRightPanel.LoveMajorPanel.SetData();
        this.LoveHappinessProgressPanel.SetData(_selectItem.Data.Id, true);
        this.LoverPanel.UpdateUI();
        _selectItem.UpdateUI();

        this.PlayShuangXiuSuccessEffect(isOneKey);

        _timing = 0;
    }

    public void PlayShuangXiuSuccessEffect(bool isOneKey) {
        this.LoveRightPanel.LoveMajorPanel.PlayShuangXiuSuccessEffect(isOneKey);
    }

    public void OnResetShuangXiuCountSuccess() {
        this.LoveRightPanel.LoveMajorPanel.SetData();
        _timing = 0;
    }

    /// <summary>
    /// Only entries whose Data id matches loveId refresh; entries with null Data are skipped.
    /// </summary>
    public void OnUnlockShuangXiuLover(int loveId) {
        foreach (LoverSelectItem lsi in SelectItems) {
            if(lsi.Data != null && lsi.Data.Id == loveId) {
                lsi.UpdateUI();
            }
        }
        _timing = 0;
    }

    /// <summary>
    /// A liking change refreshes the liking bar and send panel for the selected lover, then the
    /// effects panel, and plays the hero-up effect.
    /// </summary>
    public void OnUpdateLoveLiking() {
        this.LoveLikingProgressPanel.SetData(_selectItem.Data.Id);
        this.LoveRightPanel.LoveSendLikingPanel.SetData(_selectItem.Data.Id);
        this.LoveGFXPanel.UpdateUI();
        this.LoverPanel.PlayHeroUpFx();
        _timing = 0;
    }

    public void OnUpdateLoveGetTiLi() {
        this.LoveRightPanel.LoveGetTiLiPanel.SetData();
    }

    /// <summary>
    /// Login success reuses the same refresh of the TiLi panel.
    /// </summary>
    private void OnLoginSuccess() {
        this.OnUpdateLoveGetTiLi();
    }

    public void Invoke_OpenRulePanel() {
        this.LoveRulePanel.gameObject.SetActive(true);
    }

    /// <summary>
    /// The major view shows the happiness and user-level bars and hides the liking bar;
    /// OnOpenLikingPanel does the reverse.
    /// </summary>
    public void OnOpenMajorPanel() {
        this.LoveHappinessProgressPanel.gameObject.SetActive(true);
        this.LoveHappinessProgressPanel.Init();

        this.LoveUserLvProgressPanel.gameObject.SetActive(true);
        this.LoveUserLvProgressPanel.Init();

        this.LoveLikingProgressPanel.gameObject.SetActive(false);
    }

    public void OnOpenLikingPanel() {
        this.LoveHappinessProgressPanel.gameObject.SetActive(false);
        this.LoveUserLvProgressPanel.gameObject.SetActive(false);
        
        this.LoveLikingProgressPanel.gameObject.SetActive(true);
        this.LoveLikingProgressPanel.Init();
    }

    /// <summary>
    /// Walks every active entry so the matching one is highlighted and the rest are cleared. An id
    /// that matches no active entry clears every highlight while _selectItem keeps its previous
    /// value.
    /// </summary>
    public void OnSelectLoverItem(int loveId) {
        foreach (LoverSelectItem lsi in SelectItems) {
            if(!lsi.gameObject.activeSelf) {
                continue;
            }
            if(loveId == lsi.Data.Id) {
                _selectItem = lsi;

                lsi.UpdateSelectDisplay(true);

                this.LoveHappinessProgressPanel.SetData(_selectItem.Data.Id, false);
                this.LoveLikingProgressPanel.SetData(_selectItem.Data.Id);
                this.LoverPanel.SetData(_selectItem.Data.Id);
            }
            else {
                lsi.UpdateSelectDisplay(false);
            }
        }
    }

    public void OnRefreshExp() {
        this.LoveUserLvProgressPanel.UpdateUI();
    }

	/// <summary>
	/// Runs for any closing HUD type but acts only when that type is this HUD's own.
	/// </summary>
	public override void OnCloseHud(HudType hudType) {
        if (hudType == this.HudType) {
            LoverPanel.OnCloseHud();
            // 关闭特效的显示
            for (int i = 0; i < BigFxObjs.Count; i++) {
                BigFxObjs[i].SetActive(false);
            }
        }
    }

    public override void Update() {
		base.Update();

        // Either mouse button resets _timing and spawns the pooled click effect at the cursor,
        // converted to world space through the current NGUI camera, at unit scale.
        if(Input.GetMouseButtonDown(0) || Input.GetMouseButtonDown(1)) {
            _timing = 0;
            GameObject obj = PoolManager.Instance.BorrowResource(ResourceType.Fx + "/EF_LoveClick", true);
            if(obj != null) {
                FxBase fb = obj.GetComponent<FxBase>();
                fb.transform.position = UICamera.currentCamera.ScreenToWorldPoint(Input.mousePosition);
                fb.transform.localScale = Vector3.one;
                fb.Init(ResourceType.Fx + "/EF_LoveClick", 0);
                fb.gameObject.SetActive(true);
            }
        }

        // The clip path joins the selected lover's IconSprite with a suffix from the integer
        // Random.Range(1, 4), which gives 1, 2 or 3. Setting _timing to minus the clip length puts
        // it further below AskIntervalTime than a reset to 0 would, by exactly that length.
        if(_timing > AskIntervalTime) {
            AudioClip audioClip = GameRunningData.Instance.Load("Sounds/Love/Ask/" + DataManager.LoveData.GetObject(_selectItem.Data.Id, true).IconSprite + "_" + Random.Range(1, 4)) as AudioClip;
            AudioManager.PlaySound(audioClip, 1f);
            _timing = -audioClip.length;
        }
	}

    public override void GoTo(string param) {
        base.GoTo(param);

        // 特殊处理param为2的情况
        if(param == "2") {
            this.LoveRightPanel.Invoke_OpenLoveSendLikingPanel();
        }
    }

    /// <summary>
    /// Cards go back to the pool only when CloseHud returns a HUD; a null result leaves them in
    /// place.
    /// </summary>
    public override void Invoke_Close() {
        HudBase go = HudManager.Instance.CloseHud(this.HudType, Invoke_CloseForce, new Callback(this.InvokeCloseCallback));
        if(go != null) {
            this.LoverPanel.ReturnCardToPool();
        }
    }
}
