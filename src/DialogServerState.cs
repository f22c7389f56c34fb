/*
 * Deactivates its own GameObject when Invoke_Ok is called, which hides it.
 */
using UnityEngine;

public class DialogServerState : MonoBehaviour {

    public void Invoke_Ok()
    {
        this.gameObject.SetActive(false);
    }
}
