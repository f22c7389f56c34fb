/*
 * Shows or hides a loading mask panel based on one stored state. Init starts it in Loading, and
 * ChangeLoadingMaskState stores a new state and then refreshes the panel, which is hidden only for
 * Hide.
 */
using UnityEngine;

public class HudLoadingMask : HudBase
{
    public GameObject Panel;
	public HudLoadingMaskState HudLoadingMaskState;
	static HudLoadingMask _instance;
    public static HudLoadingMask Instance
    {
        get
        {
            // Every read of Instance calls HudManager.OpenHud and overwrites _instance; the "as"
            // cast leaves null if the returned HUD is not a HudLoadingMask.
            _instance = HudManager.Instance.OpenHud(HudType.HudLoadingMask, false, null, true) as HudLoadingMask;
            return _instance;
        }
    }

    public override void Init()
    {
        base.Init();
		ChangeLoadingMaskState(HudLoadingMaskState.Loading);
    }

    public override void End()
    {
        base.End();
    }

    public override void AddListener()
    {
        base.AddListener();
    }

    public override void ReleaseListener()
    {
        base.ReleaseListener();
    }

	public void UpdateUI()
	{
		// Only the Hide state hides the panel; every other state shows it.
		if(HudLoadingMaskState == HudLoadingMaskState.Hide)
		{
			Panel.SetActive(false);
		}
		else
		{
			Panel.SetActive(true);
		}
	}

	public void ChangeLoadingMaskState(HudLoadingMaskState hudLoadingMaskState)
	{
		// The field must be assigned before UpdateUI runs, because UpdateUI reads the field rather
		// than the argument.
		HudLoadingMaskState = hudLoadingMaskState;
		UpdateUI ();
	}
}
