/*
 * Deactivates its own GameObject whenever AnimCallBack is called.
 */
using UnityEngine;

public class FixedSkillAnimFxCallBack : MonoBehaviour
{
    public FixedSkillAnimFxCallBack()
    {
    }

    public void AnimCallBack()
    {
        this.gameObject.SetActive(false);
    }
}
