/*
 * Radio-style tab buttons: activating one deactivates the other MainButtons under the same parent,
 * and each button fades its active and inactive sprites by alpha. Clicks and the start-up
 * activation raise the static OnGroupButtonClick with the button's type and ID. Init sets one
 * button's look directly without touching its siblings, and BanStart skips the Start-time setup.
 */
using UnityEngine;

public class MainButton : MonoBehaviour
{
    public enum MainButton_Type
    {
        HudShop = 1,
    }

    public delegate void EventGroupButton(MainButton_Type ButtonType, int ID);

    /// <summary>
    /// The event is static, so every subscriber hears every MainButton, whatever group it is in.
    /// </summary>
    public static event EventGroupButton OnGroupButtonClick;

    public int ButtonID;
    public UIWidget activeSprite;
    public UIWidget UNactiveSprite;
    public bool startsActive = false;
    public bool NeedAlpha = true;
    public bool mIsActive = false;
    public MainButton_Type ButtonType;
    public bool BanStart = false;

    public void Init(bool isActive)
    {
        if (activeSprite != null)
        {
            // Init sets the sprites and state directly, not through Set, so siblings are not
            // deactivated here.
            activeSprite.alpha = isActive ? 1.0f : 0.0f;
        }

        if (UNactiveSprite != null)
        {
            UNactiveSprite.alpha = isActive ? 0.0f : 1.0f;
        }
        mIsActive = isActive;

        if (isActive && OnGroupButtonClick != null)
        {
            OnGroupButtonClick(ButtonType, ButtonID);
        }
    }

    public virtual void Start()
    {
        if (BanStart)
        {
            return;
        }

        // mIsActive is flipped first so Set sees a change and applies the sprites. After Set,
        // mIsActive equals startsActive, so the event fires only for buttons that start active.
        mIsActive = !startsActive;
        Set(startsActive);
        if (mIsActive && OnGroupButtonClick != null)
        {
            OnGroupButtonClick(ButtonType, ButtonID);
        }
    }

    public virtual void OnClick()
    {
        // The event fires even if the button was already active, so subscribers see repeat clicks.
        Set(true);
        if (OnGroupButtonClick != null)
        {
            OnGroupButtonClick(ButtonType, ButtonID);
        }
    }

    public void Set(bool state)
    {
        // Set does nothing when the state is unchanged, which also stops the sibling loop from
        // recursing.
        if (mIsActive != state)
        {
            if (state)
            {
                // GetComponentsInChildren searches the parent's whole subtree, nested buttons
                // included, and this button is skipped.
                MainButton[] mainButtons = transform.parent.GetComponentsInChildren<MainButton>();

                for (int i = 0, imax = mainButtons.Length; i < imax; ++i)
                {
                    MainButton main = mainButtons[i];

                    if (main != this)
                    {
                        main.Set(false);
                    }
                }
            }

            mIsActive = state;

            if (activeSprite != null)
            {
                activeSprite.alpha = mIsActive ? 1.0f : 0.0f;
            }

            if (UNactiveSprite != null)
            {
                UNactiveSprite.alpha = mIsActive ? 0.0f : 1.0f;
            }
        }
    }
}
