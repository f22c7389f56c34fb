/*
 * Shows the happiness meter for the selected lover, with reward chests placed along the bar at
 * their thresholds. SetData(loveId, count) reads the lover's happiness and collected rewards from
 * user info. The second SetData loads the happiness table and calls UpdateUI. UpdateUI re-inits
 * the slider only when the lover changed, places and fills the chests, swaps the state icons and
 * may play an encourage sound. _oldLoveId is updated after UpdateUI so that the comparison inside
 * it works.
 */
using UnityEngine;
using System.Collections.Generic;

public class LoveHappinessProgressPanel : MonoBehaviour
{
    public List<LoveHappinessRewardItem> LoveHappinessRewardItems;
    public UI2DSprite ProgressSprite;
    public UISlider ProgressSlider;
    public UI2DSprite IconSprite;
    public UI2DSprite HappinessesTypeSprite;
    public SliderProgress SliderProgress;
    public UISlider ExpSlider;
    private bool _initOnce;

    /// <summary>
    /// The bar sprite height, read once on the first Init and used as the full length when placing
    /// chests.
    /// </summary>
    private int _progressMaxLength;
    private int _loveId;
    private int _oldLoveId;
    private int _happiness;
    private List<int> _hasGetRewards;
    private List<HappinessData> _happinessDatas;
    private HappinessType _happinessType;
    private int _maxHappiness;
    /// <summary>
    /// Thresholds whose pass effect has already played, so each plays only once while this panel
    /// lives.
    /// </summary>
    private List<HappinessData> _hasPlayedFx;

    /// <summary>
    /// Counted calls between encourage sounds. Random.Range with ints excludes the max, so the
    /// value is 5 to 8.
    /// </summary>
    private int _interval;
    private int _clickCount;
    private bool _isCount; //需要计数

    public void Init()
    {
        if (!_initOnce)
        {
            _progressMaxLength = ProgressSprite.height;
            _initOnce = true;
        }
        if (_hasPlayedFx == null)
        {
            _hasPlayedFx = new List<HappinessData>();
        }
        _interval = Random.Range(5,9);
        // Re-reads the lover kept from the last SetData, with counting off, so a refresh never
        // advances the sound counter.
        SetData(_loveId,false);
    }

    public void SetData(int loveId,bool count)
    {
        _loveId = loveId;
        _isCount = count;
        // A lover id of 0 only stores the id and the count flag. The earlier meter state is left
        // as it was.
        if (_loveId == 0)
        {
            return;
        }
        SetData(ProxyUser.Instance.RecLogin.UserInfo.BeautyInfo[_loveId].Happiness, ProxyUser.Instance.RecLogin.UserInfo.BeautyInfo[_loveId].ReceivedRewards);
    }

    public void SetData(int happiness,List<int> hasGetRewards)
    {
        _happiness = happiness;
        _hasGetRewards = hasGetRewards;
        _happinessDatas = new List<HappinessData>();
        _happinessDatas = DataManager.GetHappinessDatas(_loveId);
        _maxHappiness = DataManager.GetMaxHappiness(_loveId);
        _happinessType = DataManager.GetHappinessType(_loveId, _happiness);

        UpdateUI();
        _oldLoveId = _loveId;
	}

    public void UpdateUI()
    {
        // _oldLoveId starts at 0, so the first real lover always triggers a slider init. The two
        // entries give the slider a 0 to max-happiness range.
        if (_oldLoveId != _loveId)
        {
            Dictionary<int, int> valueMaxs = new Dictionary<int, int>();
            valueMaxs.Add(1, 0);
            valueMaxs.Add(2, DataManager.GetMaxHappiness(_loveId));
            SliderProgress.Init(_happiness, ExpSlider, null, null, string.Empty, valueMaxs, false);
        }
        for (int i = 0; i < LoveHappinessRewardItems.Count; i++)
        {
            // Chests beyond the table length, or whose entry has no reward text, are hidden.
            if (i >= _happinessDatas.Count)
            {
                LoveHappinessRewardItems[i].gameObject.SetActive(false);
                continue;
            }else if (string.IsNullOrEmpty(_happinessDatas[i].Rewards))
            {
                LoveHappinessRewardItems[i].gameObject.SetActive(false);
                continue;
            }
            LoveHappinessRewardItems[i].SetData(_hasGetRewards.Contains(_happinessDatas[i].Id), _happinessDatas[i]);
            // The height is the bar length times threshold over maximum. For example, a 400-high
            // bar, a threshold of 50 and a maximum of 200 give y = 100.
            LoveHappinessRewardItems[i].transform.localPosition = new Vector3(LoveHappinessRewardItems[i].transform.localPosition.x, ((float)_progressMaxLength * ((float)_happinessDatas[i].MinHappiness / (float)_maxHappiness)), LoveHappinessRewardItems[i].transform.localPosition.z);
        }

        string happinessReachTypeSprite = null;
        // If several entries match the current type, the last one's sprite name wins. If none
        // match, the name stays null.
        foreach (HappinessData data in _happinessDatas)
        {
            if (data.HappinessType == _happinessType)
            {
                happinessReachTypeSprite = data.SpriteName;
            }
        }
        if (this.IconSprite.sprite2D == null || (this.IconSprite.sprite2D != null && this.IconSprite.sprite2D.name != happinessReachTypeSprite))
        {
            this.IconSprite.sprite2D = Common.GetSpriteFromResources(ResourceType.Textures.ToString() + "/Love/" + happinessReachTypeSprite);
            IconSprite.MakePixelPerfect();
        }

        if (this.HappinessesTypeSprite.sprite2D == null || (this.HappinessesTypeSprite.sprite2D != null && this.HappinessesTypeSprite.sprite2D.name != happinessReachTypeSprite))
        {
            // This sprite is loaded by the happiness type's enum name, not by the table sprite
            // name.
            this.HappinessesTypeSprite.sprite2D = Common.GetSpriteFromResources(ResourceType.Textures.ToString() + "/Love/" + _happinessType.ToString());
        }


        SliderProgress.Play(_happiness, null);

        PlayEncourageSound();

    }

    public void OnAchieveTarget(int loverId)
    {
        // Only a threshold equal to the current happiness counts, so passing over a value without
        // landing on it plays nothing.
        for (int i = 0; i < LoveHappinessRewardItems.Count && i < _happinessDatas.Count; i++)
        {
            if (_happiness == _happinessDatas[i].MinHappiness && !_hasGetRewards.Contains(_happinessDatas[i].Id) && !_hasPlayedFx.Contains(_happinessDatas[i]))
            {
                LoveHappinessRewardItems[i].ConditionPassFx.Clear();
                LoveHappinessRewardItems[i].ConditionPassFx.Play(true);
                _hasPlayedFx.Add(_happinessDatas[i]);
            }
        }
    }

    public void PlayEncourageSound()
    {
        if (!_isCount)
        {
            return;
        }

        _clickCount = _clickCount + 1;
        for (int i = 0; i < LoveHappinessRewardItems.Count && i < _happinessDatas.Count; i++)
        {

            // The first data entry whose threshold differs from the current happiness sets the
            // counter back to 0. Later entries then cannot match in the same call. Example: with
            // an interval of 6, the sixth counted call plays the sound and draws a new interval.
            if (_clickCount == _interval && _happiness != _happinessDatas[i].MinHappiness)
            {

                // The sound needs the server switch to be 1, but the counter resets either way.
                if (ProxyUser.Instance.RecServerControl.SwitchControl.ShuangXiuSound == 1)
                {
                    // The path is built from the lover's IconSprite and a variant from 1 to 3.
                    AudioManager.PlaySound("Sounds/Love/Encourage/" + DataManager.LoveData.GetObject(_loveId, true).IconSprite + "_" + Random.Range(1, 4), 0.1f, 1f);
                }
                _clickCount = 0;
                _interval = Random.Range(5, 9);
            }
        }
    }
}
