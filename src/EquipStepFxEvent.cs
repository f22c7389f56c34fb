/*
 * Ends the launch animation by deactivating the Animator's own object, then activates FireLoop and
 * plays it with its children.
 */
using UnityEngine;

public class EquipStepFxEvent : MonoBehaviour {

    private Animator _anim;
    public ParticleSystem FireLoop;

    public void OnFireLauchEnd()
    {
        _anim = GetComponent<Animator>();
        _anim.gameObject.SetActive(false);
        FireLoop.gameObject.SetActive(true);
        FireLoop.Play(true);
    }
}
