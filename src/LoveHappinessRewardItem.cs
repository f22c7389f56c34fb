/*
 * Runs one happiness reward chest. SetData decides whether the threshold is reached. UpdateUI
 * shakes a chest that can be opened. Invoke_Get plays the opening animation and sound only.
 * TriggerGet is the method that sends the reward request.
 */
using UnityEngine;

public class LoveHappinessRewardItem : MonoBehaviour
{
    public UILabel HappinessLbl;
    public TransformShake TransformShake;
    public LoveBoxAnim OpenBoxAnim;
    public UIPlaySound OpenSound;

    private bool _getted;
    private bool _conditionPass;
    private HappinessData _data;
    public ParticleSystem ConditionPassFx;

    public bool Getted { get { return _getted; } }
    public bool ConditionPass { get { return _conditionPass; } }

    public void SetData(bool getted, HappinessData data)
    {
        _getted = getted;
        _data = data;
        // The check uses the lover's stored happiness in user info, not a value passed in.
        if (ProxyUser.Instance.RecLogin.UserInfo.BeautyInfo[_data.LoveId].Happiness >= _data.MinHappiness)
        {
            _conditionPass = true;
        }
        else
        {
            _conditionPass = false;  
        }
        // Re-inits the box animation on every SetData, pointing it back at this item.
        OpenBoxAnim.Init(this);
        UpdateUI();
    }

    public void UpdateUI()
    {
        if (_conditionPass && !_getted)
        {
            TransformShake.enabled = true;
            TransformShake.Shake(0.2f, 3, 20, 180, false);
        }
        else
        {
            TransformShake.Stop();
        }
        HappinessLbl.text = _data.MinHappiness.ToString();
    }

    /// <summary>
    /// Returns without feedback if the lover is locked, the reward is taken, or the threshold is
    /// not reached.
    /// </summary>
    public void Invoke_Get()
    {
        if (!Common.UnlockLover(_data.LoveId))
        {
            return;
        }
        if(_getted)
        {
            return;
        }

        if (!_conditionPass)
        {
            return;
        }
        //播放获取奖励的动画跟音效
        OpenBoxAnim.Animator.Play("Open");
        OpenSound.Play();
    }

    public void TriggerGet()
    {
        ProxyUser.Instance.ReqRecLoveHappinessReward(_data.LoveId, _data.Id);
    }
}
