/*
 * Shows both sides of a formed match from ProxyRoom.RoomState: hero cards, names, nicknames and
 * rank icons. It also plays timed start and end effects and, after loading room resources, sends
 * the ready or next-round request in KOF mode. HudMatchInfo drives it through Init, OpenPanel,
 * OnLoadBattle and OnClose.
 */
using UnityEngine;

public class MatchInfoPanel : MonoBehaviour
{

    public HeroCard[] HeroCardsA;
    public HeroCard[] HeroCardsB;
    public GameObject[] TeamAPoints;
    public GameObject[] TeamBPoints;
    public UILabel[] TeamAName;
    public UILabel[] TeamBName;
    public UILabel A_NickName;
    public UILabel B_NickName;
    public Transform A_DuanWeiRoot;
    public Transform B_DuanWeiRoot;
    /// <summary>
    /// Passed by ref to CreateDuanWeiIcon, which can set them.
    /// </summary>
    DuanWeiItem A_DuanWeiItem;
    DuanWeiItem B_DuanWeiItem;

    public GameObject StartFxRoot;
    public TransformShake ShakeScreen;
    public Animator Anim;
    HudMatchInfo _manager;

    ParagraphData _data;
    /// <summary>
    /// Set only in LoadBattleResourceFinish and never reset, so once true, OnLoadBattle does
    /// nothing for the rest of this component's life.
    /// </summary>
    bool _loadBattleResourceFinish;

    /// <summary>
    /// The effects start hidden so that they appear only through PlayStartFx.
    /// </summary>
    public void Init(HudMatchInfo manager)
    {
        _manager = manager;
        Anim.gameObject.SetActive(false);
        StartFxRoot.SetActive(false);
        ShakeScreen.Init();
    }

    /// <summary>
    /// The cards are reset before UpdateUI fills them, and the panel becomes active only
    /// afterwards.
    /// </summary>
    public void OpenPanel()
    {
        for (int i = 0; i < HeroCardsA.Length; i++)
        {
            HeroCardsA[i].Init();
        }

        for (int i = 0; i < HeroCardsB.Length; i++)
        {
            HeroCardsB[i].Init();
        }
        
        UpdateUI(); 
        gameObject.SetActive(true);
    }

    public void ClosePanel()
    {
        gameObject.SetActive(false);
    }

    /// <summary>
    /// m indexes the card and name arrays, so each user's CharacterId array must be no longer than
    /// HeroCardsA, HeroCardsB, TeamAName and TeamBName, and WeaponIds and SkinIds must be at least
    /// as long as CharacterId.
    /// </summary>
    public void UpdateUI()
    {
        RecRoomState info = ProxyRoom.Instance.RoomState;
        for (int i = 0; i < info.RoomUserInfos.Length; i++)
        {
            for (int m = 0; m < info.RoomUserInfos[i].CharacterId.Length; m++)
            {
                CharacterData data = DataManager.CharacterData.GetObject(info.RoomUserInfos[i].CharacterId[m]);
                // Any FightTeam other than TeamA fills the right-hand cards. The nickname and
                // rank block below writes the right side only for TeamB.
                if (info.RoomUserInfos[i].FightTeam == FightTeam.TeamA)
                {
                    HeroCardsA[m].Scale = 90;
                    CardInfo cardInfo = new CardInfo();
                    cardInfo.CardId = data.Id;
                    // When CharacterStars is null or empty, CardStar keeps CardInfo's default.
                    if (info.RoomUserInfos[i].CharacterStars != null && info.RoomUserInfos[i].CharacterStars.Length > 0)
                    {
                        cardInfo.CardStar = info.RoomUserInfos[i].CharacterStars[m];    
                    }
                    
                    cardInfo.WeaponId = info.RoomUserInfos[i].WeaponIds[m];
                    cardInfo.SkinId = info.RoomUserInfos[i].SkinIds[m];
                    HeroCardsA[m].UpdateUI(cardInfo, false, 132+m);
                    // Only left-side cards get this material here.
                    HeroCardsA[m].SetDefaultMaterial("TransparentColored");
                    TeamAName[m].text = Common.GetNameByIp(data.Name);
                }
                
                 
                else//右边
                {
                    HeroCardsB[m].Scale = 90;
                    CardInfo cardInfo = new CardInfo();
                    cardInfo.CardId = data.Id;
                    if (info.RoomUserInfos[i].CharacterStars != null && info.RoomUserInfos[i].CharacterStars.Length > 0)
                    {
                        cardInfo.CardStar = info.RoomUserInfos[i].CharacterStars[m];    
                    }
                    
                    cardInfo.WeaponId = info.RoomUserInfos[i].WeaponIds[m];
                    cardInfo.SkinId = info.RoomUserInfos[i].SkinIds[m];
                    HeroCardsB[m].UpdateUI(cardInfo,false,135+m);
                    TeamBName[m].text = Common.GetNameByIp(data.Name);
                }


               
                
            }
            // _data is recomputed for each user from ParagraphType and that user's Point. If two
            // users share a team, the later one's nickname and rank overwrite the earlier one's.
            _data = DataManager.GetParagraphData(_manager.ParagraphType, info.RoomUserInfos[i].Point);
            if (info.RoomUserInfos[i].FightTeam == FightTeam.TeamA)
            {
               
                A_NickName.text = info.RoomUserInfos[i].NickName;
                Common.CreateDuanWeiIcon(_data, A_DuanWeiRoot, ref A_DuanWeiItem, false);
            }

            if (info.RoomUserInfos[i].FightTeam == FightTeam.TeamB)
            {
        
                B_NickName.text = info.RoomUserInfos[i].NickName;
                Common.CreateDuanWeiIcon(_data, B_DuanWeiRoot, ref B_DuanWeiItem, false);
            }

        }
        // Each UpdateUI schedules PlayStartFx by its method name, 0.3 seconds later.
        Invoke("PlayStartFx", 0.3f);

    }


    public void PlayStartFx()
    {
        StartFxRoot.SetActive(true);
        Anim.gameObject.SetActive(true);
        Anim.Play("Start");
        ShakeScreen.Shake( 0.3f, 8, 20, 180);
    }

    public void PlayEndFx()
    {
        ShakeScreen.Shake(0.3f, 13, 20, 180);
        Anim.Play("End");
    }

    /// <summary>
    /// Loads room resources and then schedules the end effect at 1 second and the finish at 2
    /// seconds. Until the finish sets the flag, another call repeats the load and both timers.
    /// </summary>
    public void OnLoadBattle()
    {
        if (!_loadBattleResourceFinish)
        {
            ProxyRoom.Instance.LoadRoomResources();
            Invoke("PlayEndFx", 1f);
            Invoke("LoadBattleResourceFinish", 2f);    
        }
    }

    /// <summary>
    /// When there is no fight mode or it is not KOF, only the flag is set. In KOF mode, a non-robot
    /// room sends ReqReady and a robot room sends ReqNextRoundMonitor.
    /// </summary>
    public void LoadBattleResourceFinish()
    {
        _loadBattleResourceFinish = true;
        if (FightManager.Instance.CurFightMode != null)
        {
            if (FightManager.Instance.CurFightMode.FightModeType == FightModeType.KOF)
            {
                if (ProxyRoom.Instance.KofRobot == false)
                {
                    ProxyRoom.Instance.ReqReady();
                }
                else
                {
                    ProxyRoom.Instance.ReqNextRoundMonitor();
                }
            }
        }
    }

    /// <summary>
    /// Returns every card to the pool but leaves the panel active.
    /// </summary>
    public void OnClose()
    {
        for (int i = 0; i < HeroCardsA.Length; i++)
        {
            HeroCardsA[i].ReturnCardToPool();
        }

        for (int i = 0; i < HeroCardsB.Length; i++)
        {
            HeroCardsB[i].ReturnCardToPool();
        }
    }


}
