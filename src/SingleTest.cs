/*
 * Holds a selected skill field; Update and SaveData have empty bodies.
 */
using UnityEngine;
using Broadcast;

public class SingleTest : MonoBehaviour
{

    protected SkillData _curSelectSkillData;
    void Update()
    {
    }

    public void SaveData()
    {

    }
}
