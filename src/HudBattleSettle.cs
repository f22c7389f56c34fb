/*
 * End-of-match settlement for KOF mode. Init schedules GameOver after four seconds and initialises
 * the two row items. UpdateUI picks a result icon and sound, then sums each side's damage and
 * fills the self or other row. GameOver disconnects, loads the level scene and increments the
 * daily and weekly PvP counters stored through PlayerPrefsUtil. HudBattleResult opens this HUD and
 * calls UpdateUI with the room's game-over data.
 */
using UnityEngine;
using System.Collections.Generic;

public class HudBattleSettle : HudBase
{
    public BattleSettleKofItem SelfItem;
    public BattleSettleKofItem OtherItem;

	public GameObject ResultIconRoot;

    #region HudBase

    public override void Init()
    {
        base.Init();
        // Cancelling first stops a repeated Init from queuing a second GameOver.
        CancelInvoke("GameOver");
        Invoke("GameOver", 4);

        SelfItem.Init(this);
        OtherItem.Init(this);
    }

    public override void AddListener()
    {
        base.AddListener();
    }

    public override void ReleaseListener()
    {
        base.ReleaseListener();
    }

    #endregion

    #region Funtion
    public void GameOver()
    {
        Debug.Log("GameOver");
        GameRunningData.Instance.DisConnect();
        HudLoading.Instance.ApplicationLoadLevel(SceneName.Level, false, true);

        // Each GameOver reads both counters, adds one and writes them back; for example, a stored
        // daily count of 2 becomes 3.
        int _pvpNum = PlayerPrefsUtil.GetInt(PlayerPrefsEnum.PvpdayNum.ToString());
        int _weekPvpNum = PlayerPrefsUtil.GetInt(PlayerPrefsEnum.PvpweekNum.ToString());

        _pvpNum++;
        _weekPvpNum++;
        PlayerPrefsUtil.SetInt(PlayerPrefsEnum.PvpdayNum.ToString(), _pvpNum);
        PlayerPrefsUtil.SetInt(PlayerPrefsEnum.PvpweekNum.ToString(), _weekPvpNum);
    }

    public void UpdateUI(int winUserId, int loseUserId, int winAddScore, int loseAddScore )
    {
        // These are parallel lists: index 0 is the winner and 1 the loser, so addScores[i] belongs
        // to userIds[i].
        List<int> userIds = new List<int> { winUserId, loseUserId };
        List<int> addScores = new List<int> { winAddScore, loseAddScore};

        FightModeKOF _modeKof = FightManager.Instance.CurFightMode as FightModeKOF;

        

        // Icon 0 needs a win with no DieCharacters entry for the local user. A win with such an
        // entry, or a user on neither side, falls to icon 1, and the loser gets icon 2.
        if (ProxyUser.Instance.UserId == winUserId &&!_modeKof.DieCharacters.ContainsKey(ProxyUser.Instance.UserId))
        {
            AudioManager.PlaySound(AudioManager.VictoryPath, 0.1f, 1);
			TransformExtension.SetChildActive(ResultIconRoot.transform,0);
        }
        else if (ProxyUser.Instance.UserId != loseUserId)
        {
            AudioManager.PlaySound(AudioManager.VictoryPath, 0.1f, 1);
            TransformExtension.SetChildActive(ResultIconRoot.transform, 1);
        }
        else
        {
            AudioManager.PlaySound(AudioManager.DefeatedPath, 0.1f, 1);
			TransformExtension.SetChildActive(ResultIconRoot.transform,2);
        }

        

        // For each side, sums GetAllDamage over every character in that user's CharacterPool
        // entry; a user with no entry totals 0.
        for (int i = 0; i < userIds.Count; i++)
        {
            int _allDamage = 0;
            foreach (var item in _modeKof.CharacterPool)
            {
                if (item.Key == userIds[i])
                {
                    foreach (var item1 in item.Value)
                    {
                        _allDamage += item1.Value.StatisticsCtrl.GetAllDamage();
                    }
                }
                
            }

            // The local user's id fills SelfItem and any other id fills OtherItem, so a user on
            // neither side has both rows written to OtherItem, with the loser's written last.
            if (userIds[i] == ProxyUser.Instance.UserId)
            {
                if (FightManager.Instance.CurFightMode.UserNames.ContainsKey(userIds[i]))
                {
                    // The second argument is the literal 100 in both calls. A user missing from
                    // UserNames leaves that row unchanged.
                    SelfItem.UpdateUI(FightManager.Instance.CurFightMode.UserNames[userIds[i]], 100, _allDamage, addScores[i]);
                }
                
            }
            else
            {
                if (FightManager.Instance.CurFightMode.UserNames.ContainsKey(userIds[i]))
                {
                    OtherItem.UpdateUI(FightManager.Instance.CurFightMode.UserNames[userIds[i]], 100, _allDamage, addScores[i]);
                }
                
            }
        }
    }
    #endregion
}
