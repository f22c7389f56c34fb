using UnityEngine;

public class CreatingTown : MonoBehaviour
{
	public GameObject Root;
	public GameObject CreatingObj;
	public GameObject LockObj;
	public UILabel Text;

	/// <summary>
	/// Unlock hides the whole marker; Creating and Lock show one of the two children.
	/// </summary>
	public void Init(CreatingTownType type)
	{
		if (type == CreatingTownType.Creating)
		{
			Root.SetActive(true);
			CreatingObj.SetActive(true);
			LockObj.SetActive(false);
		}
		else if (type == CreatingTownType.Lock)
		{
			Root.SetActive(true);
			CreatingObj.SetActive(false);
			LockObj.SetActive(true);
		}
		else if (type == CreatingTownType.Unlock)
		{
			Root.SetActive(false);
		}
	}
}
