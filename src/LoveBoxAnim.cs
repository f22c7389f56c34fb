/*
 * Plays the reward box animation state for a LoveHappinessRewardItem and forwards Event_Get to
 * that item's TriggerGet.
 */
using UnityEngine;

public class LoveBoxAnim : MonoBehaviour {
    public Animator Animator;
    private LoveHappinessRewardItem _manager;

    public void Init(LoveHappinessRewardItem manager) {
        _manager = manager;

        // The state is chosen 0.15 s after Init through Invoke, so it reflects Getted and
        // ConditionPass at that later moment.
        Invoke("UpdateBoxAnim", 0.15f);
    }

    public void Event_Get() {
        _manager.TriggerGet();
    }

    /// <summary>
    /// Getted takes priority: Opened, else CanGet when the condition passes, else CanNotGet.
    /// </summary>
    public void UpdateBoxAnim() {
        if(_manager.Getted) {
            Animator.Play("Opened");
        }
        else if(_manager.ConditionPass && !_manager.Getted) {
            Animator.Play("CanGet");
        }
        else if(!_manager.ConditionPass && !_manager.Getted) {
            Animator.Play("CanNotGet");
        }
    }
}
