/*
 * Plays the attached Animation's default clip after a delay of 2, 3 or 4 whole seconds, picked at
 * random on each call.
 */
using DG.Tweening;
using UnityEngine;

public class QCharacterAnimRandomDelayCtrl : MonoBehaviour
{
    Animation _anim;
    float delay;

    private void Start()
    {
        _anim = gameObject.GetComponent<Animation>();
    }

    public void PlayAnimRandomDelay()
    {
        delay = Random.Range(4, 10) / 2;
        Invoke("PlayAnim", delay);
    }

    void PlayAnim()
    {
        _anim.Play(_anim.clip.name);
    }
}
