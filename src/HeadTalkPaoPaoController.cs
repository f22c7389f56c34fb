/*
 * Shows a speech bubble above a character for a set time. Trigger fills the label, sizes the
 * background to the text and activates the object. Update calls End once the elapsed time reaches
 * the duration or the character reference is null. Init must run first, since it resets the
 * trigger state and deactivates the bubble.
 */
using UnityEngine;

public class HeadTalkPaoPaoController : MonoBehaviour
{
    public UILabel TalkContentLbl;
    public UI2DSprite BacSprite;
    float _duration;
    bool _isTrigger = false;
    CharacterBase _character;
    public Transform Root;
    public CharacterBase Character { get { return _character; } }

    public void Init(CharacterBase character)
    {
        _character = character;
        _isTrigger = false;
        this.gameObject.SetActive(false);

        // These give padding offsets of 12 and 21, so at scale 1 the background is the label size
        // plus 13 wide and 23 high.
        _paramA1 = 1; _paramB1 = 14 - 2 * _paramA1;
        _paramA2 = 2; _paramB2 = 25 - 2 * _paramA2;
    }

    float _timing;
    bool _dieDisappear = false;

    float _paramA1, _paramB1, _paramA2, _paramB2;
    public void Trigger(string content, float duration,bool dieDisappear = true,float scale = 1, string audio = "")
    {
        _dieDisappear = dieDisappear;
        _duration = duration;
        // The literal [|] in content marks a line break.
        content = content.Replace("[|]", "\n");
        TalkContentLbl.text = content;
        TalkContentLbl.fontSize = (int) (scale * 18);
        BacSprite.width = TalkContentLbl.width + (int)(_paramA1 * scale + _paramB1);
        BacSprite.height = TalkContentLbl.height + (int)(_paramA2 * scale + _paramB2);
        _isTrigger = true;
        this.gameObject.SetActive(true);
        _timing = 0;

        if (!string.IsNullOrEmpty(audio))
        {
            AudioManager.PlaySound("Sounds/Plot/" + audio, 0.1f);
        }
    }

    void Update()
    {
        if (_isTrigger)
        {
            _timing += Time.deltaTime;
            if (_timing >= _duration)
            {
                this.End();
            }
        } 

        if (this._character == null)
        {
            this.End();
        }
    }
    
    public void End()
    {
        _isTrigger = false;
        this.gameObject.SetActive(false);
    }

    /// <summary>
    /// Hides the bubble only when dieDisappear was set and the current plot type is not
    /// PlotDirector.
    /// </summary>
    public void CharacterDie()
    {
        if (_dieDisappear && PlotManager.Instance.CurPlotType != PlotType.PlotDirector)
        {
            this.End();
        }
    }
}
