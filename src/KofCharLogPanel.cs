/*
 * Writes a debug card for one KOF fighter. It finds the character id paired with the given user in
 * the start-battle record and lists the type, name, current AI and ids.
 */
using UnityEngine;

public class KofCharLogPanel : MonoBehaviour
{
    public UILabel LogLbl;//log 信息

    private int _userId;
    private byte _charId;
    private CharacterBase _character;

    public void UpdateUI(int userId)
    {
        for (int i = 0; i < ProxyRoom.Instance.RecStartBattle.UserIds.Length; i++)
        {
            // If the user appears twice the last pair wins; if the user is missing, the ids from
            // the previous call are kept.
            if (userId == ProxyRoom.Instance.RecStartBattle.UserIds[i])
            {
                _userId = ProxyRoom.Instance.RecStartBattle.UserIds[i];
                _charId = ProxyRoom.Instance.RecStartBattle.CharIds[i];
            }
        }

        _character = CharacterManager.Instance.GetCharacter(_userId, _charId);
        LogLbl.text = string.Empty;
        LogLbl.text += "出场英雄\n-----------\n";
        LogLbl.text += "英雄类型:" + _character.OneCharacterData.SceneCharacterData.CharacterType.ToString() + "\n";
        LogLbl.text += "英雄名:" + _character.CharacterData.Name + "\n";
        LogLbl.text += "当前AI:" + _character.CharAICtrl.CurAIId + "\n";
        LogLbl.text += "用户Id:" + _userId + "\n";
        LogLbl.text += "英雄Id:" + _charId;
    }
}
