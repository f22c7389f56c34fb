/*
 * Plays a buff icon animation above a character. PlayBuffFont loads a sprite named after the buff
 * type from the Buff textures folder and plays the root animation only if that sprite resolved,
 * while Init hides the root.
 */
using UnityEngine;
using DG.Tweening;

public class HeadTextController : MonoBehaviour
{
    CharacterUIController _manager;
    public GameObject Offset;
    public Animation BuffFontRoot;
    public UILabel BuffFontLbl;
    public UI2DSprite BuffFontSprite;
    UI2DSprite _curSprite;



    public void Init(CharacterUIController manager)
    {
        _manager = manager;
        BuffFontRoot.gameObject.SetActive(false);
    }

    public void UpdateUI()
    {

    }

    public void PlayBuffFont(BuffType buffType)
    {
        if (_curSprite == null || _curSprite.name != buffType.ToString())
        {
            BuffFontSprite.sprite2D = Common.GetSpriteFromResources(ResourceType.Textures + "/Buff/" + buffType);
        }
        if (BuffFontSprite.sprite2D != null)
        {
            BuffFontRoot.gameObject.SetActive(true);
            BuffFontRoot.Play();
        }
    }
}
