/*
 * Holds a character's three overhead widgets (health bar, head text and talk bubble) and creates
 * each one from a prefab under the Model resource path the first time it is needed. Each created
 * widget is parented to the parent of the character's OffsetRoot and placed above the head, so
 * Init must store the character before any Show, Play or Trigger call. Init hides the text and
 * bubble widgets if they are already assigned, then UpdateUI forwards to the health bar, which
 * reads health through the Character property.
 */
using UnityEngine;

public class CharacterUIController
{
    public HealthBarController CharHeadUIController;
    public HeadTextController CharHeadTextController;
    public HeadTalkPaoPaoController HeadTalkPaoPaoController;
    /// <summary>
    /// Set by Init. Every lazy creation below reads its OffsetRoot, and the bubble also reads its
    /// scale.
    /// </summary>
    CharacterBase _character;
    public CharacterBase Character { get { return _character; } }

    public void Init(CharacterBase character)
    {
        _character = character;

        if (CharHeadTextController != null)
        {
            CharHeadTextController.gameObject.SetActive(false);
        }

        if (HeadTalkPaoPaoController != null)
        {
            HeadTalkPaoPaoController.gameObject.SetActive(false);
        }
        UpdateUI();
    }

    public void UpdateUI()
    {
        if (CharHeadUIController != null)
        {
            CharHeadUIController.UpdateUI();
        }
    }

    #region 显示隐藏头顶显示

    public void ShowHealthBar(Color color)
    {
        if (CharHeadUIController == null)
        {
            GameObject temp =
                GameRunningData.Instance.Load(ResourceType.Model + "/Other/HealthBarCtrl") as GameObject;
            CharHeadUIController =
                ((GameObject)MonoBehaviour.Instantiate(temp)).GetComponent<HealthBarController>();
            CharHeadUIController.transform.parent = _character.OffsetRoot.parent.transform;
            CharHeadUIController.transform.localPosition = new Vector3(0, Common.CharacterDefaultHeight + 0.6f, 0);
        }

        // Every call re-runs the bar's Init, which recomputes segments and picks a default color
        // by character type. SetHealthColor then replaces that color with the argument, so these
        // three calls must stay in this order.
        CharHeadUIController.Init(this);
        CharHeadUIController.gameObject.SetActive(true);
        CharHeadUIController.SetHealthColor(color);
    }

    public void HideHealthBar()
    {
        if (CharHeadUIController != null)
        {
            CharHeadUIController.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// With the default false this only hides the text widget and never creates it. True creates it
    /// if needed and re-runs its Init, which hides the buff-font root.
    /// </summary>
    public void SetHeadTextActive(bool active = false)
    {
        if (active)
        {
            if (CharHeadTextController == null)
            {
                GameObject temp =
                    GameRunningData.Instance.Load(ResourceType.Model + "/Other/HeadTextCtrl") as GameObject;
                CharHeadTextController =
                    ((GameObject)MonoBehaviour.Instantiate(temp)).GetComponent<HeadTextController>();
                CharHeadTextController.transform.parent = _character.OffsetRoot.parent.transform;
                CharHeadTextController.transform.localPosition = new Vector3(0, Common.CharacterDefaultHeight + 0.6f, 0);
            }

            CharHeadTextController.Init(this);
            CharHeadTextController.gameObject.SetActive(true);
        }
        else
        {
            if (CharHeadTextController != null)
            {
                CharHeadTextController.gameObject.SetActive(false);
            }
        }
    }


    /// <summary>
    /// Unlike SetHeadTextActive, this runs Init only when it creates the widget, and it leaves the
    /// widget's active state as it is.
    /// </summary>
    public void PlayBuffFont(BuffType buffType)
    {
        if (CharHeadTextController == null)
        {
            GameObject temp =
                GameRunningData.Instance.Load(ResourceType.Model + "/Other/HeadTextCtrl") as GameObject;
            CharHeadTextController =
                ((GameObject)MonoBehaviour.Instantiate(temp)).GetComponent<HeadTextController>();
            CharHeadTextController.transform.parent = _character.OffsetRoot.parent.transform;
            CharHeadTextController.transform.localPosition = new Vector3(0, Common.CharacterDefaultHeight + 0.6f, 0);

            CharHeadTextController.Init(this);
        }

        CharHeadTextController.PlayBuffFont(buffType);
    }
    #endregion
    
 

    public void TriggerTalkPaoPao(string content,float duration,float scale = 1,string audio = "")
    {
        if (this.HeadTalkPaoPaoController == null)
        {
            GameObject temp =
                GameRunningData.Instance.Load(ResourceType.Model + "/Other/HeadTalkPaoPao") as GameObject;
            this.HeadTalkPaoPaoController =
                ((GameObject)MonoBehaviour.Instantiate(temp)).GetComponent<HeadTalkPaoPaoController>();
            this.HeadTalkPaoPaoController.transform.parent = _character.OffsetRoot.parent.transform;
            // The bubble sits at the default height, without the 0.6 offset the other widgets use.
            this.HeadTalkPaoPaoController.transform.localPosition = new Vector3(0, Common.CharacterDefaultHeight, 0);
            // Each axis is the reciprocal of the character's scale, so a character scaled 2 gives
            // 0.5. This is computed only when the bubble is created.
            this.HeadTalkPaoPaoController.transform.localScale = new Vector3(1 / this.Character.transform.localScale.x,
                1 / this.Character.transform.localScale.y, 1 / this.Character.transform.localScale.z);
        }

        // Init deactivates the bubble and resets its trigger state, so it must run before Trigger,
        // which activates it again.
        this.HeadTalkPaoPaoController.Init(this.Character);
        this.HeadTalkPaoPaoController.Trigger(content, duration, true,scale,audio);
    }

}
