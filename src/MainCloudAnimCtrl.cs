/*
 * Deactivates its own GameObject when PlayEndCallback is called.
 */
using UnityEngine;

public class MainCloudAnimCtrl : MonoBehaviour
{
	public void PlayEndCallback()
    {
        gameObject.SetActive(false);
    }
}
