/*
 * Shows the outcome of a 3v3 match and records its rewards. Init schedules GameOver four seconds
 * later, which disconnects and loads the level scene. UpdateUI is called with the winner, the
 * loser and both score changes. It picks one of three result icons, fills the score and coin
 * labels, plays a sound, lets UpdateXunZhuangDisplay set the medal row, and rebuilds
 * GameRunningData.Instance.FightRewards from static reward data. Coin amounts scale with the local
 * user's level.
 */
using UnityEngine;
using System.Collections.Generic;

public class Hud3vs3BattleSettle : HudBase
{
    public UILabel JiFenNum;
    public UILabel CoinNum;
    public UILabel JiFenXunZhangNum;
    public GameObject JiFenXunZhangRoot;
    public GameObject ResultIconRoot;

    #region MonoBehaviour
    public GameObject InfoRoot;
    #endregion

    #region HudBase

    public override void Init()
    {
        base.Init();
        // Cancelling first stops a repeated Init from queuing a second GameOver. Invoke finds the
        // method by its name string, so the compiler will not catch a renamed GameOver.
        CancelInvoke("GameOver");
        Invoke("GameOver", 4);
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
    }

    public void UpdateUI(int winUserId, int loseUserId, int winAddScore, int loseAddScore )
    {
        
        // Precondition: the current fight mode must be a FightMode3vs3, and its CharacterPool must
        // hold an entry for winUserId.
        FightMode3vs3 _mode3vs3 = FightManager.Instance.CurFightMode as FightMode3vs3;

        // Counts the winning side's characters in the Dying state; this count decides between the
        // first two icons.
        int _selfDieNum = 0;

        foreach (var item in _mode3vs3.CharacterPool[winUserId])
        {
            if (item.Value.OneCharacterData.CharacterState == CharacterState.Dying)
            {
                _selfDieNum++;
            }
        }

        // Icon 0: the local user won and none of their characters is dying. Icon 1: the local user
        // is not the loser, which covers a win with a dying character and also a user on neither
        // side. Icon 2: the local user lost.
        if (ProxyUser.Instance.UserId == winUserId && _selfDieNum == 0)
        {
            TransformExtension.SetChildActive(ResultIconRoot.transform, 0);
            // The [rrggbb]...[-] markup colours the score text in the label.
            this.JiFenNum.text = "[3bdb27]+" + winAddScore.ToString() + "[-]";
            // The coin text is the win silver reward from static data, cast to int and multiplied
            // by the user's level; for example, a reward of 50 at level 12 shows +600.
            this.CoinNum.text = "+" + ((int)(Common.GetStaticData(StaticDataEnum.JIFENSHAI_WIN_SILVER_REWARD)) * ProxyUser.Instance.RecLogin.UserInfo.Lv).ToString();
            AudioManager.PlaySound(AudioManager.VictoryPath, 0.1f, 1);
        }
        else if (ProxyUser.Instance.UserId != loseUserId)
        {
            // Uses the same score and coin text as the first branch; only the icon differs.
            TransformExtension.SetChildActive(ResultIconRoot.transform, 1);
            this.JiFenNum.text = "[3bdb27]+" + winAddScore.ToString() + "[-]";
            this.CoinNum.text = "+" + ((int)(Common.GetStaticData(StaticDataEnum.JIFENSHAI_WIN_SILVER_REWARD)) * ProxyUser.Instance.RecLogin.UserInfo.Lv).ToString();
            AudioManager.PlaySound(AudioManager.VictoryPath, 0.1f, 1);
        }
        else
        {
            TransformExtension.SetChildActive(ResultIconRoot.transform, 2);
            // Uses a different colour and no plus prefix, so a negative loseAddScore shows its own
            // minus sign.
            this.JiFenNum.text = "[ef1e02]" + loseAddScore.ToString() + "[-]";
            this.CoinNum.text = "+" + ((int)(Common.GetStaticData(StaticDataEnum.JIFENSHAI_LOSE_SILVER_REWARD)) * ProxyUser.Instance.RecLogin.UserInfo.Lv).ToString();
            AudioManager.PlaySound(AudioManager.DefeatedPath, 0.1f, 1);
        }

        UpdateXunZhuangDisplay( winUserId, loseUserId, winAddScore, loseAddScore);

        //客户端自己算奖励
        GameRunningData.Instance.FightRewards = new List<NewItemStruct>();
        // The list was just replaced, so each call leaves exactly two entries: NewItemStruct 3
        // with the medal amount and 2 with silver times level. Unlike the icon choice, this test
        // checks only the winner, so any other user, including one on neither side, gets the lose
        // rewards.
        if (ProxyUser.Instance.UserId == winUserId)
        {
            NewItemStruct _newItemStruct = new NewItemStruct(3, ((int)(Common.GetStaticData(StaticDataEnum.JIFENSHAI_WIN_REWARD_METAL))));
            GameRunningData.Instance.FightRewards.Add(_newItemStruct);
            _newItemStruct = new NewItemStruct(2, ((int)(Common.GetStaticData(StaticDataEnum.JIFENSHAI_WIN_SILVER_REWARD)) * ProxyUser.Instance.RecLogin.UserInfo.Lv));
            GameRunningData.Instance.FightRewards.Add(_newItemStruct);
        }
        else
        {
            NewItemStruct _newItemStruct = new NewItemStruct(3, ((int)(Common.GetStaticData(StaticDataEnum.JIFENSHAI_LOSE_REWARD_METAL))));
            GameRunningData.Instance.FightRewards.Add(_newItemStruct);
            _newItemStruct = new NewItemStruct(2, ((int)(Common.GetStaticData(StaticDataEnum.JIFENSHAI_LOSE_SILVER_REWARD)) * ProxyUser.Instance.RecLogin.UserInfo.Lv));
            GameRunningData.Instance.FightRewards.Add(_newItemStruct);
        }
    }

    /// <summary>
    /// Picks the win or lose medal amount, moves InfoRoot 50 units left for the winner and centres
    /// it otherwise, then shows or hides the medal row.
    /// </summary>
    void UpdateXunZhuangDisplay( int winUserId, int loseUserId, int winAddScore, int loseAddScore )
    {
        float _xunZhangtemp = 0f;
        if (ProxyUser.Instance.UserId == winUserId)
        {
            // Mathf.Abs means a negative configured value still appears as a plus amount.
            _xunZhangtemp = Mathf.Abs(Common.GetStaticData(StaticDataEnum.JIFENSHAI_WIN_REWARD_METAL));
            InfoRoot.transform.localPosition = new Vector3(-50,0,0);
        }
        else
        {
            _xunZhangtemp = Mathf.Abs(Common.GetStaticData(StaticDataEnum.JIFENSHAI_LOSE_REWARD_METAL));
            InfoRoot.transform.localPosition = new Vector3(0, 0, 0);
        }

        // A zero amount hides JiFenXunZhangRoot; for example, a lose medal reward of 0 leaves only
        // the score and coin labels visible.
        if (_xunZhangtemp>0)
        {
            // Concatenating the float prints it as is, so a whole value like 5 shows as +5 and a
            // fractional one keeps its decimals.
            JiFenXunZhangNum.text = "+" + _xunZhangtemp;
            JiFenXunZhangRoot.SetActive(true);
        }
        else
        {
            JiFenXunZhangRoot.SetActive(false);
        }
    }

    

    #endregion
}
