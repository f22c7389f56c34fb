/*
 * Prepares the room state when this panel starts, then either opens the match info hud or loads
 * room resources. Start creates a one-player SingleTest room when none exists and fills in missing
 * user ids. It then builds the local player's parallel character, star, weapon and skin arrays
 * from test settings, battle cards or level-appointed characters. While the panel is enabled, a
 * Photon disconnect broadcast sends the game back to the level scene unless the game is over.
 */
using UnityEngine;
using System.Collections.Generic;
using Broadcast;

public  class StartMatchInfoPanel:MonoBehaviour
{
    /// <summary>
    /// Subscribed only while enabled; OnDisable releases the same handler.
    /// </summary>
    private void OnEnable()
    {
        BroadcastMsg.Instance.AddListener(MSG_HUD.PHOTON_DISCONNECT.ToString(), OnPhotonDisconect);
    }

    private void OnDisable()
    {
        BroadcastMsg.Instance.ReleaseListener(MSG_HUD.PHOTON_DISCONNECT.ToString(),OnPhotonDisconect);
    }

    private void Start()
    {
        // No room state means a local SingleTest run with the current user as the only TeamA
        // player.
        if (ProxyRoom.Instance.RoomState == null)
        {
            int userId = ProxyUser.Instance.UserId;
            ProxyRoom.Instance.RoomState = new RecRoomState();
            ProxyRoom.Instance.RoomState.FightModeType = (byte)FightModeType.SingleTest;
            ProxyRoom.Instance.RoomState.RoomUserInfos = new RoomUserInfo[1];
            ProxyRoom.Instance.RoomState.RoomUserInfos[0].UserId = userId;
            ProxyRoom.Instance.RoomState.RoomUserInfos[0].UserState = RoomUserState.Playing;
            ProxyRoom.Instance.RoomState.RoomUserInfos[0].FightTeam = FightTeam.TeamA;
        }
        else
        {
            // Any slot without a positive user id is given the local user's id.
            for (int i = 0; i < ProxyRoom.Instance.RoomState.RoomUserInfos.Length; i++)
            {
                if (ProxyRoom.Instance.RoomState.RoomUserInfos[i].UserId <= 0)
                {
                    ProxyRoom.Instance.RoomState.RoomUserInfos[i].UserId = ProxyUser.Instance.UserId;
                }
            }
        }

        List<byte> cIds = new List<byte>();
        List<int> starLvs = new List<int>();
        List<int> wIds = new List<int>();
        List<int> sIds = new List<int>();

        // Without login data and with a test character set, the lineup is that one character. Its
        // star level is the count of ';'-separated values in CardFragMentNum, so "10;20;30" gives
        // 3, and its weapon and skin come from the current fashion.
        if (ProxyUser.Instance.RecLogin == null && ConfigManager.Instance.TestCharacterId != 0)
        {
            cIds.Add(ConfigManager.Instance.TestCharacterId);
            CardData cd = DataManager.CardData.GetObject(ConfigManager.Instance.TestCharacterId);
            starLvs.Add(Util.GetIntArrayFromString(cd.CardFragMentNum, ';').Length);
            wIds.Add(ProxyUser.Instance.GetCurrectFashionId((byte)cd.ID, ItemType.Weapon));
            sIds.Add(ProxyUser.Instance.GetCurrectFashionId((byte)cd.ID, ItemType.Skin));

            ProxyRoom.Instance.RoomState.RoomUserInfos[0].CharacterId = new byte[cIds.Count];
            ProxyRoom.Instance.RoomState.RoomUserInfos[0].CharacterStars = new int[starLvs.Count];
            ProxyRoom.Instance.RoomState.RoomUserInfos[0].WeaponIds = new int[wIds.Count];
            ProxyRoom.Instance.RoomState.RoomUserInfos[0].SkinIds = new int[sIds.Count];

            for (int i = 0; i < cIds.Count; i++)
            {
                ProxyRoom.Instance.RoomState.RoomUserInfos[0].CharacterId[i] = cIds[i];
                ProxyRoom.Instance.RoomState.RoomUserInfos[0].CharacterStars[i] = starLvs[i];
                ProxyRoom.Instance.RoomState.RoomUserInfos[0].WeaponIds[i] = wIds[i];
                ProxyRoom.Instance.RoomState.RoomUserInfos[0].SkinIds[i] = sIds[i];
            }
        }
        else
        {
            // Otherwise a lineup is built only in SingleTest mode, and other modes keep the room's
            // existing arrays.
            var levelData = DataManager.NewLevelData.GetObject(ConfigManager.Instance.TestLevel, false);
            if (ProxyRoom.Instance.RoomState.FightModeType == (byte)FightModeType.SingleTest)
            {
                // Lineup cap: 3 without level data, otherwise the level's person limit.
                int levelPersonNum = 3;
                if (levelData != null)
                    levelPersonNum = levelData.LevelPersonLimit;

                // Character test levels use the configured test character, weapon and skin.
                if (levelData != null && levelData.LevelSystemType == LevelSystemType.CharacterTestLevel && ConfigManager.Instance.TestCharacterId != 0)
                {
                    cIds.Add(ConfigManager.Instance.TestCharacterId);
                    CardData cd = DataManager.CardData.GetObject(ConfigManager.Instance.TestCharacterId);
                    starLvs.Add(Util.GetIntArrayFromString(cd.CardFragMentNum, ';').Length);
                    wIds.Add(ConfigManager.Instance.TestWeaponId);
                    sIds.Add(ConfigManager.Instance.TestSkinId);
                }
                else
                {
                    // Takes battle cards in order, skipping id 0 and stopping once the cap is
                    // used. A card not in Cards gets star 1. With cap 2 and battle cards [5, 0, 7,
                    // 9], the lineup is 5 and 7.
                    for (int i = 0; i < ProxyUser.Instance.RecLogin.UserInfo.BattleCards.Count; i++)
                    {
                        // Card ids are narrowed to byte, matching CharacterId's element type.
                        byte cid = (byte)ProxyUser.Instance.RecLogin.UserInfo.BattleCards[i];
                        int starLv = 1;
                        int weaponId = 0;
                        int skinId = 0;

                        if (ProxyUser.Instance.RecLogin.UserInfo.Cards.ContainsKey(cid))
                        {
                            starLv = ProxyUser.Instance.RecLogin.UserInfo.Cards[cid];
                        }

                        weaponId = ProxyUser.Instance.GetCurrectFashionId(cid, ItemType.Weapon);
                        skinId = ProxyUser.Instance.GetCurrectFashionId(cid, ItemType.Skin);

                        if (cid > 0 && levelPersonNum > 0)
                        {
                            cIds.Add(cid);
                            starLvs.Add(starLv);
                            wIds.Add(weaponId);
                            sIds.Add(skinId);
                            levelPersonNum--;
                        }
                    }
                }

                // The four arrays stay index-aligned: entry i of each describes the same
                // character.
                ProxyRoom.Instance.RoomState.RoomUserInfos[0].CharacterId = new byte[cIds.Count];
                ProxyRoom.Instance.RoomState.RoomUserInfos[0].CharacterStars = new int[starLvs.Count];
                ProxyRoom.Instance.RoomState.RoomUserInfos[0].WeaponIds = new int[wIds.Count];
                ProxyRoom.Instance.RoomState.RoomUserInfos[0].SkinIds = new int[sIds.Count];

                for (int i = 0; i < cIds.Count; i++)
                {
                    ProxyRoom.Instance.RoomState.RoomUserInfos[0].CharacterId[i] = cIds[i];
                    ProxyRoom.Instance.RoomState.RoomUserInfos[0].CharacterStars[i] = starLvs[i];
                    ProxyRoom.Instance.RoomState.RoomUserInfos[0].WeaponIds[i] = wIds[i];
                    ProxyRoom.Instance.RoomState.RoomUserInfos[0].SkinIds[i] = sIds[i];
                }

                // Appointed characters replace the lineup built above, in the dictionary's
                // enumeration order, with their own star, weapon and skin.
                Dictionary<int, CardInfo> appointCharacters = Common.GetAppointCharacters(levelData);
                if (appointCharacters != null && appointCharacters.Count > 0)
                {
                    ProxyRoom.Instance.RoomState.RoomUserInfos[0].CharacterId = new byte[appointCharacters.Count]; 
                    ProxyRoom.Instance.RoomState.RoomUserInfos[0].CharacterStars = new int[appointCharacters.Count]; 
                    ProxyRoom.Instance.RoomState.RoomUserInfos[0].WeaponIds = new int[appointCharacters.Count]; 
                    ProxyRoom.Instance.RoomState.RoomUserInfos[0].SkinIds = new int[appointCharacters.Count];
                    
                    int index = 0;
                    foreach (var item in appointCharacters)
                    {
                        ProxyRoom.Instance.RoomState.RoomUserInfos[0].CharacterId[index] = (byte)item.Key;
                        ProxyRoom.Instance.RoomState.RoomUserInfos[0].CharacterStars[index] = item.Value.CardStar;
                        ProxyRoom.Instance.RoomState.RoomUserInfos[0].WeaponIds[index] = item.Value.WeaponId;
                        ProxyRoom.Instance.RoomState.RoomUserInfos[0].SkinIds[index] = item.Value.SkinId;
                        index++;
                    }
                }
            }
        }

        // Without login data, the user id is taken from the room's first slot.
        if (ProxyUser.Instance.RecLogin == null)
        {
            ProxyUser.Instance.UserId = ProxyRoom.Instance.RoomState.RoomUserInfos[0].UserId;
        }
        // KOF opens the match info hud with PVP and other non-test modes with INTEGRAL. SingleTest
        // skips the hud and loads room resources directly. GameRunningData is initialised in every
        // case.
        if (ProxyRoom.Instance.RoomState.FightModeType != (byte)FightModeType.SingleTest)
        {
            if (ProxyRoom.Instance.RoomState.FightModeType == (byte)FightModeType.KOF)
            {
                HudMatchInfo hud = HudManager.Instance.OpenHud(HudType.HudMatchInfo) as HudMatchInfo;
                hud.SetData(PARAGRAPH_TYPE.PVP);
            }
            else
            {
                HudMatchInfo hud = HudManager.Instance.OpenHud(HudType.HudMatchInfo) as HudMatchInfo;
                hud.SetData(PARAGRAPH_TYPE.INTEGRAL);
            }
        }
        else
        {
            ProxyRoom.Instance.LoadRoomResources();
        }
        GameRunningData.Instance.Init(false);
    }

    /// <summary>
    /// Logs the disconnect and reloads the Level scene only while the game is not over.
    /// </summary>
    public void OnPhotonDisconect()
    {
        Debug.LogError("与服务器连接断开");

        if (!ProxyRoom.Instance.GameOver)
        {
            HudLoading.Instance.ApplicationLoadLevel(SceneName.Level, false);
        }
    }
}
