/*
 * Drives one reward box on the active-value track. Init loads the box's closed and open sprites by
 * the data's Id and shows the value it needs. SetData turns the current value and the claimed flag
 * into a state, and UpdateUI shows either the static root or the animated root for that state.
 * Clicking a claimable box plays the opening animation, asks the server to mark the box,
 * broadcasts the box and requests its rewards. Any other click opens the reward preview through
 * the manager and plays an error sound.
 */
using UnityEngine;
using System.Collections.Generic;

public class DailyTaskBox : MonoBehaviour {
    public UILabel NeedValueLbl;

    public Animator BoxStateAnim;

    public GameObject DymicRoot;

    public GameObject StaticRoot;

    public GameObject CanGetFx;

    public UI2DSprite CloseSprite;

    public UI2DSprite OpenSprite;

    public UI2DSprite StaticCloseSprite;

    public UI2DSprite StaticOpenSprite;

    private DailyTaskAchieveValueData _data;

    public DailyTaskAchieveValueData Data
    {
        get
        {
            return _data;
        }
    }
    private int _curValue;

    private bool _hasGet = false;

    /// <summary>
    /// Public, so other code can set it directly. Opening is the one state that SetData never
    /// overwrites.
    /// </summary>
    public DailyTaskBoxStateType StateType = DailyTaskBoxStateType.DontGet;

    private DailyTaskActiveValuePanel _manager;

    public void Init(DailyTaskActiveValuePanel manager, DailyTaskAchieveValueData data)
    {
        _manager = manager;
        _data = data;
        // Sprite paths are built from the box Id. For example, Id 2 gives
        // "Textures/Hud/ActiveValueBox/Box_Off_2" and "Box_On_2".
        CloseSprite.sprite2D = Common.GetSpriteFromResources(ResourceType.Textures.ToString() + "/Hud/ActiveValueBox/Box_Off_" + _data.Id.ToString());
        OpenSprite.sprite2D = Common.GetSpriteFromResources(ResourceType.Textures.ToString() + "/Hud/ActiveValueBox/Box_On_" + _data.Id.ToString());
        // The static root reuses the same sprites, so the box looks the same whichever root is
        // showing.
        StaticCloseSprite.sprite2D = CloseSprite.sprite2D;
        StaticOpenSprite.sprite2D = OpenSprite.sprite2D;
        NeedValueLbl.text = _data.NeedValue.ToString();
    }

    public void SetData(int curValue, bool hasGet)
    {
        // Both roots are hidden first, and UpdateUI then re-enables the one that matches the
        // state.
        DymicRoot.SetActive(false);
        StaticRoot.SetActive(false);
        _curValue = curValue;
        // A box in Opening keeps its state, so UpdateUI plays the opening animation once before
        // the state turns into HasGet.
        if (StateType != DailyTaskBoxStateType.Opening)
        {
            if (hasGet)
            {
                StateType = DailyTaskBoxStateType.HasGet;
            }
            else if (!hasGet && _data.NeedValue > _curValue)
            {
                StateType = DailyTaskBoxStateType.DontGet;
            }
            else if (!hasGet && _data.NeedValue <= _curValue)
            {
                StateType = DailyTaskBoxStateType.CanGet;
            }
        }
        UpdateUI();
    }

    public void UpdateUI()
    {
        if (StateType == DailyTaskBoxStateType.DontGet)
        {
            DymicRoot.SetActive(false);
            StaticRoot.SetActive(true);
            StaticCloseSprite.gameObject.SetActive(true);
            StaticOpenSprite.gameObject.SetActive(false);
        }
        else if (StateType == DailyTaskBoxStateType.HasGet)
        {
            DymicRoot.SetActive(false);
            StaticRoot.SetActive(true);
            StaticCloseSprite.gameObject.SetActive(false);
            StaticOpenSprite.gameObject.SetActive(true);
        }
        else if (StateType == DailyTaskBoxStateType.CanGet)
        {
            // Only CanGet and Opening use the animated root. The effect object is optional and is
            // skipped when it is not assigned.
            DymicRoot.SetActive(true);
            StaticRoot.SetActive(false);
            BoxStateAnim.Play("DouDong");
            if (CanGetFx != null)
            {
                CanGetFx.SetActive(true);
            }
        }
        else if (StateType == DailyTaskBoxStateType.Opening)
        {
            DymicRoot.SetActive(true);
            StaticRoot.SetActive(false);
            BoxStateAnim.Play("Opening");
            if (CanGetFx != null)
            {
                CanGetFx.SetActive(false);
            }
            // Opening lasts one pass: after the animation starts, the state becomes HasGet, so the
            // next UpdateUI shows the static open sprite.
            StateType = DailyTaskBoxStateType.HasGet;
        }
    }

    public void Invoke_Click()
    {
        // In DontGet, HasGet or Opening a click only previews the rewards; nothing is requested.
        if (StateType != DailyTaskBoxStateType.CanGet)
        {
            _manager.DailyTaskAwardsPanel.OpenShowAwardsPanel(_data);
            AudioManager.PlaySound(AudioManager.ErroTipsPath, 0.1f, 1);
            return;
        }

        BoxStateAnim.Play("Opening");
        ProxyUser.Instance.ReqFinishDailyTaskBoxFlag(_data.Id);
        // Collects up to three reward slots, and a slot whose item id is 0 is skipped. Two slots
        // with the same nonzero id would make Dictionary.Add throw.
        Dictionary<int, int> rewards = new Dictionary<int, int>();
        if (_data.RewardItemId1 != 0)
        {
            rewards.Add(_data.RewardItemId1, _data.RewardItemNum1);
        }
        if (_data.RewardItemId2 != 0)
        {
            rewards.Add(_data.RewardItemId2, _data.RewardItemNum2);
        }
        if (_data.RewardItemId3 != 0)
        {
            rewards.Add(_data.RewardItemId3, _data.RewardItemNum3);
        }
        // Listeners receive this box before the item request is sent.
        Broadcast.BroadcastMsg.Instance.Broadcast<DailyTaskBox>(MSG_HUD.ON_SELECT_DAILYBOX.ToString(), this);
        ProxyUser.Instance.ReqAddItems(ref rewards);
    }

    public enum DailyTaskBoxStateType
    {
        DontGet,
        CanGet,
        HasGet,
        Opening,
    }
}
