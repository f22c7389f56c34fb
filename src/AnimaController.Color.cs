using UnityEngine;
using DG.Tweening;
using DG.Tweening.Core;

/// <summary>
/// The colour tints of AnimaController: all the character's sprites take one colour together.
/// </summary>
public partial class AnimaController
{
    private Tweener _colorTweener;
    private bool _colorNeedFight = true;

    /// <summary>
    /// Tints the sprites from startColor to endColor over interval seconds after delay, running
    /// times passes back and forth (-1 keeps going until the next tint), then calls
    /// showColorCallback. With no interval and no delay the end colour is set at once. With
    /// needFight the colour is scaled by the sprites' own brightness (_colorRate).
    /// </summary>
    public void ShowColor(float interval, int times, Color startColor, Color endColor, float delay = 0f, TweenCallback showColorCallback = null, bool needFight = true)
    {
        if (_colorTweener != null)
        {
            _colorTweener.Kill();
            _colorTweener = null;
        }
        _colorNeedFight = needFight;
        _tempColor = endColor;
        _showColorCallback = showColorCallback;
        if (interval <= 0f && delay <= 0f)
        {
            SetSpritesColor(endColor);
            ChangeColorCallback();
            return;
        }
        SetSpritesColor(startColor);
        _colorTweener = DOTween.To(() => _curColor, SetSpritesColor, endColor, interval)
            .SetDelay(delay)
            .SetLoops(times == 0 ? 1 : times, LoopType.Yoyo)
            .OnComplete(ChangeColorCallback);
    }

    /// <summary>
    /// Stops any tint and brings the sprites back to white over interval seconds (at once by
    /// default).
    /// </summary>
    public void ResetSpriteColor(float interval = 0f, bool needFight = true)
    {
        ShowColor(interval, 1, _curColor, Color.white, 0f, null, needFight);
    }

    /// <summary>
    /// Hit flash: the sprites turn red and go back to their last settled colour over time
    /// seconds. A dying character keeps its death fade.
    /// </summary>
    public void Damage(float time)
    {
        if (_character != null && _character.OneCharacterData.CharacterState == CharacterState.Dying)
        {
            return;
        }
        Color hitColor = new Color(1f, 0.4f, 0.4f, _colorCallback.a);
        ShowColor(time, 1, hitColor, _colorCallback, 0f, null, _needFight);
    }

    private void SetSpritesColor(Color color)
    {
        _curColor = color;
        if (_allSprites == null)
        {
            return;
        }
        Color shown = color;
        if (_colorNeedFight)
        {
            shown = new Color(color.r * _colorRate, color.g * _colorRate, color.b * _colorRate, color.a);
        }
        for (int i = 0; i < _allSprites.Length; i++)
        {
            if (_allSprites[i] != null)
            {
                _allSprites[i].color = shown;
            }
        }
    }
}
