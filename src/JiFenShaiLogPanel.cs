/*
 * Builds a multi-line debug text for the room user at Index. It shows the nickname, team battle
 * power from base and from final stats, the first character's attack, defence and health, and each
 * of the three characters' names, stars and AI ids. If the first character belongs to the local
 * user, card data comes from the user's integral data, and a configured test team can override the
 * card ids. Otherwise it comes from the adversary data.
 */
using System.Collections.Generic;
using UnityEngine;

public class JiFenShaiLogPanel : MonoBehaviour
{
    public UILabel LogLbl;

    private int _userId;
    private byte _charId;

    public int Index = 0;

    public void UpdateUI()
    {
        // Index must be a valid slot in RoomUserInfos, and that user's CharacterId needs at least
        // three entries.
        RoomUserInfo userInfo = ProxyRoom.Instance.RoomState.RoomUserInfos[Index];
        // The label is cleared first because every line below is appended with +=.
        LogLbl.text = string.Empty;

        int oldBattleForce = 0;
        int battleForce = 0;

        // All three characters are dereferenced below, so each lookup must find a character.
        CharacterBase char1 = CharacterManager.Instance.GetCharacter(userInfo.UserId, userInfo.CharacterId[0]);
        CharacterBase char2 = CharacterManager.Instance.GetCharacter(userInfo.UserId, userInfo.CharacterId[1]);
        CharacterBase char3 = CharacterManager.Instance.GetCharacter(userInfo.UserId, userInfo.CharacterId[2]);
        int char1Star = 1;
        int char2Star = 1;
        int char3Star = 1;

        // Ownership is decided by the first character's user id alone.
        if (char1.OneCharacterData.UserId == ProxyUser.Instance.UserId)
        {
            int card1Star = 1;
            int card2Star = 1;
            int card3Star = 1;
            byte card1Id = 0;
            byte card2Id = 0;
            byte card3Id = 0;

            // A configured test team applies only when it has exactly three ids and the first is
            // nonzero. It replaces only the card ids; stars, weapons and skins still come from
            // RecGetUserIntegralData.
            if (ConfigManager.Instance.Test3vs3MyTeams.Length == 3 && ConfigManager.Instance.Test3vs3MyTeams[0] != 0)
            {
                card1Id = ConfigManager.Instance.Test3vs3MyTeams[0];
                card2Id = ConfigManager.Instance.Test3vs3MyTeams[1];
                card3Id = ConfigManager.Instance.Test3vs3MyTeams[2];
            }
            else
            {
                card1Id = ProxyUser.Instance.RecGetUserIntegralData.info.Card1.CardId;
                card2Id = ProxyUser.Instance.RecGetUserIntegralData.info.Card2.CardId;
                card3Id = ProxyUser.Instance.RecGetUserIntegralData.info.Card3.CardId;
            }

            card1Star = ProxyUser.Instance.RecGetUserIntegralData.info.Card1.CardStar;
            card2Star = ProxyUser.Instance.RecGetUserIntegralData.info.Card2.CardStar;
            card3Star = ProxyUser.Instance.RecGetUserIntegralData.info.Card3.CardStar;
            CardInfo card1 = new CardInfo();
            CardInfo card2 = new CardInfo();
            CardInfo card3 = new CardInfo();
            card1.CardId = card1Id;
            card1.CardStar = card1Star;
            card1.WeaponId = ProxyUser.Instance.RecGetUserIntegralData.info.Card1.WeaponId;
            card1.SkinId = ProxyUser.Instance.RecGetUserIntegralData.info.Card1.SkinId;

            card2.CardId = card2Id;
            card2.CardStar = card2Star;
            card2.WeaponId = ProxyUser.Instance.RecGetUserIntegralData.info.Card2.WeaponId;
            card2.SkinId = ProxyUser.Instance.RecGetUserIntegralData.info.Card2.SkinId;

            card3.CardId = card3Id;
            card3.CardStar = card3Star;
            card3.WeaponId = ProxyUser.Instance.RecGetUserIntegralData.info.Card3.WeaponId;
            card3.SkinId = ProxyUser.Instance.RecGetUserIntegralData.info.Card3.SkinId;
            // Both capacities use only the first character's stats with the same Defence. The base
            // figure uses OldAttack and MaxOldHealth and the final one uses Attack and MaxHealth,
            // so the gap reflects attack and health changes only.
            oldBattleForce = Common.CalculateTeamFightingCapacity(char1.CharacterUnit.OldAttack, char1.CharacterUnit.Defence, char1.CharacterUnit.MaxOldHealth, card1, card2, card3);
            battleForce = Common.CalculateTeamFightingCapacity(char1.CharacterUnit.Attack, char1.CharacterUnit.Defence, char1.CharacterUnit.MaxHealth, card1, card2, card3);

            char1Star = card1.CardStar;
            char2Star = card2.CardStar;
            char3Star = card3.CardStar;
        }
        else
        {
            // The first three entries of the adversary card list are used, so it needs at least
            // three.
            List<CardInfo> cardIdArr = Common.GetJiFenShaiAdversaryCardIds(ProxyRoom.Instance.JiFenShaiAdversaryData);
            CardInfo card1 = new CardInfo();
            CardInfo card2 = new CardInfo();
            CardInfo card3 = new CardInfo();
            card1 = cardIdArr[0];
            card2 = cardIdArr[1];
            card3 = cardIdArr[2];

            oldBattleForce = Common.CalculateTeamFightingCapacity(char1.CharacterUnit.OldAttack, char1.CharacterUnit.Defence, char1.CharacterUnit.MaxOldHealth, card1, card2, card3);
            battleForce = Common.CalculateTeamFightingCapacity(char1.CharacterUnit.Attack, char1.CharacterUnit.Defence, char1.CharacterUnit.MaxHealth, card1, card2, card3);

            char1Star = card1.CardStar;
            char2Star = card2.CardStar;
            char3Star = card3.CardStar;
        }

        LogLbl.text += "昵称:" + userInfo.NickName + "\n";
        LogLbl.text += "原始战斗力:" + oldBattleForce + "\n";
        LogLbl.text += "真实战斗力:" + battleForce + "\n";
        // Both stat lines describe only the first character, with tab-separated values.
        LogLbl.text += "角色原始攻防血:" + char1.CharacterUnit.OldAttack + "  \t" +
                                    char1.CharacterUnit.Defence + "  \t" +
                                    char1.CharacterUnit.MaxOldHealth + "\n";

        LogLbl.text += "角色最终攻防血:" + char1.CharacterUnit.Attack + "  \t" +
                                    char1.CharacterUnit.Defence + "  \t" +
                                    char1.CharacterUnit.MaxHealth + "\n";

        // Star counts come from the card infos built above, not from the character objects.
        LogLbl.text += "角色1:" + char1.CharacterData.Name + "(" + char1Star + "星)" + "\n";
        LogLbl.text += "角色1AI:" + char1.CharAICtrl.CurAIId + "\n";
        LogLbl.text += "角色2:" + char2.CharacterData.Name + "(" + char2Star + "星)" + "\n";
        LogLbl.text += "角色2AI:" + char2.CharAICtrl.CurAIId + "\n";
        LogLbl.text += "角色3:" + char3.CharacterData.Name + "(" + char3Star + "星)" + "\n";
        LogLbl.text += "角色3AI:" + char3.CharAICtrl.CurAIId + "\n";
    }
}
