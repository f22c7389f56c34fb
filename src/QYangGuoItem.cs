/*
 * Sets up a small character icon as one of two random looks, each with its own animation clip and
 * sprite prefix, and flips it between front and back sprites. Init picks the look and the starting
 * facing, and Change alternates the facing on every call.
 */
using UnityEngine;

public class QYangGuoItem : MonoBehaviour
{
    public UI2DSprite SelectSprite;
    public Animation Anim;
    public GameObject Sword;
    string _nextState;
    string _curRole;
    bool _isFront;

    public void Init()
    {
        // Random.Range with ints excludes the top value, so each coin flip here is 0 or 1 with
        // equal odds. Only the first look shows the sword.
        if (Random.Range(0, 2) == 0)
        {
            _curRole = "Q_YGQN_";
            Anim.clip = Resources.Load<AnimationClip>(ResourceType.Animation + "/Q_YangGuo_Youth");
            Anim.AddClip(Anim.clip, Anim.clip.name);
            if (Random.Range(0, 2) == 0)
            {
                SelectSprite.sprite2D = Common.GetSpriteFromResources(ResourceType.Textures + "/QHead/YangGuo/Q_YGQN_Back");
                _isFront = false;
                _nextState = "Front";
            }
            else
            {
                SelectSprite.sprite2D = Common.GetSpriteFromResources(ResourceType.Textures + "/QHead/YangGuo/Q_YGQN_Front");
                _isFront = true;
                _nextState = "Back";
            }
            Sword.SetActive(true);
            Anim.Play();
        }
        else
        {
            _curRole = "Q_YGZN_";
            Anim.clip = Resources.Load<AnimationClip>(ResourceType.Animation + "/Q_YangGuo_Adult");
            Anim.AddClip(Anim.clip, Anim.clip.name);
            if (Random.Range(0, 2) == 0)
            {
                SelectSprite.sprite2D = Common.GetSpriteFromResources(ResourceType.Textures + "/QHead/YangGuo/Q_YGZN_Back");
                _isFront = false;
                _nextState = "Front";
            }
            else
            {
                SelectSprite.sprite2D = Common.GetSpriteFromResources(ResourceType.Textures + "/QHead/YangGuo/Q_YGZN_Front");
                _isFront = true;
                _nextState = "Back";
            }
            Sword.SetActive(false);
            Anim.Play();
        }
        SelectSprite.MakePixelPerfect();
    }

    public void Change()
    {
        // The sprite loaded is the one _nextState names, and then _nextState flips. A Q_YGZN_ icon
        // that started Front loads Q_YGZN_Back first and Front on the next call.
        SelectSprite.sprite2D = Common.GetSpriteFromResources(ResourceType.Textures + "/QHead/YangGuo/" + _curRole + _nextState);
        if (_nextState == "Front")
        {
            _nextState = "Back";
        }
        else
        {
            _nextState = "Front";
        }
    }
}
