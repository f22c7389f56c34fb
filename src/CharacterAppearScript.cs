/*
 * Plays a smoke animation and sound when a character appears, then, counting frame time from Init,
 * calls the character's AppearFinish1 once after AppearTime and AppearFinish2 once after OverTime.
 */
using UnityEngine;

public class CharacterAppearScript : MonoBehaviour
{
    public float AppearTime = 0.2f;
    public float OverTime = 0.5f;
    public Animator Animator;

    public UIPlaySound SmokeSound;

    float _timing;
    CharacterBase _character;

    bool _triggerAppear = false;
    bool _triggerOver = false;
    public FxBase Fx;

    /// <summary>
    /// Calling it again restarts the timer and rearms both calls.
    /// </summary>
    public void Init(CharacterBase character)
    {
        Animator.Play("Smoke");
        SmokeSound.Play();
        _timing = 0;
        _character = character;
        _triggerAppear = false;
        _triggerOver = false;
    }

    private void Update()
    {
        _timing += Time.deltaTime;
        if (_timing > AppearTime && _triggerAppear == false)
        {
            _character.AppearFinish1();
            _triggerAppear = true;
        }

        if (_timing > OverTime && _triggerOver == false)
        {
            _character.AppearFinish2();
            _triggerOver = true;
        }

    }
}
