/*
 * Has no state; its constructor and Init both do nothing.
 */
using UnityEngine;

public class CharPhysicsController
{
    public CharPhysicsController()
    {
    }

    public void Init()
    {
    }
}
