/*
 * Shows a go-to-battle toggle for one character; SetData stores the state and id and refreshes the
 * flags, and Invoke_GoToBattle broadcasts a request for the opposite state.
 */
using UnityEngine;

public class GoToBattleBtn : MonoBehaviour {

    private bool _goToBattle;
    private byte _characterId;

    public UI2DSprite Bac;
    public UI2DSprite GoFlag;
    public UI2DSprite NoFlag;

    public void SetData(bool goToBattle, byte characterId)
    {
        _goToBattle = goToBattle;
        _characterId = characterId;
        UpdateUI();
    }

    public void UpdateUI()
    {
        // While the character is marked for battle NoFlag shows, otherwise GoFlag.
        if (_goToBattle)
        {
            GoFlag.gameObject.SetActive(false);
            NoFlag.gameObject.SetActive(true);
        }
        else
        {
            GoFlag.gameObject.SetActive(true);
            NoFlag.gameObject.SetActive(false);
        }
    }

    public void Invoke_GoToBattle()
    {
        // A hidden button sends nothing.
        if (gameObject.activeSelf == false)
            return;

        Broadcast.BroadcastMsg.Instance.Broadcast(MSG_HUD.REQ_CHARACTER_CHANGE_GO_TO_BATTLE.ToString(), !_goToBattle, _characterId);
    }

}
