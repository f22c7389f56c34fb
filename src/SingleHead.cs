/*
 * Shows one partner portrait, with a defeat flag set whenever health is at or below 0.
 */
using UnityEngine;

public class SingleHead : MonoBehaviour
{
    public GameObject DieFlag;
    public UI2DSprite HeadSprite;

    private CharacterBase _character;

    public void UpdateUI(CharacterBase character)
    {
        _character = character;
        // A null character returns before touching the view, leaving the last portrait and flag in
        // place.
        if (_character == null)
        {
            return;
        }

        // The sprite reloads only when it is empty or its name differs from the model name, so
        // repeated calls for the same character skip the resource load. This depends on the head
        // sprite being named after the model.
        if (HeadSprite.sprite2D == null)
        {
            UpdateHead();
        }
        else if(_character.CharacterData.ModelName != HeadSprite.sprite2D.name)
        {
            UpdateHead();
        }

        if (character.CharacterUnit.CurHealth <= 0)
        {
            DieFlag.gameObject.SetActive(true);
        }
        else
        {
            DieFlag.gameObject.SetActive(false);
        }
    }

    private void UpdateHead()
    {
        if (_character == null)
        {
            return;
        }
        var path = ResourceType.Textures + "/Head/" + _character.CharacterData.ModelName;
        Sprite sprite = Common.GetSpriteFromResources(path, false);
        if (sprite != null)
        {
            HeadSprite.sprite2D = sprite;
            HeadSprite.MakePixelPerfect();
            HeadSprite.color = Color.white;
        }
    }
}
