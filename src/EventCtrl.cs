/*
 * Plays a sound from the Sounds folder at a fixed full volume, except in the scene named by
 * SceneName.Level or once the current fight has reached its Over state.
 */
using UnityEngine;

/// <summary>
/// 公共事件类
/// </summary>
public class EventCtrl : MonoBehaviour
{
    private float _volume = 1.0f;

    public void PlaySoundByName(string name)
    {
        if (Application.loadedLevelName == SceneName.Level.ToString())
        {
            return;
        }

        if (FightManager.Instance.CurFightMode != null && FightManager.Instance.CurFightMode.FightRunningType == FightRunningType.Over)
        {
            return;
        }

        AudioManager.PlaySound("Sounds/" + name, 0, _volume);
    }
}
