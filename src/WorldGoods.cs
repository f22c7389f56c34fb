/*
 * Base component whose virtual BufferZ does nothing unless a subclass overrides it.
 */
using UnityEngine;

public class WorldGoods : MonoBehaviour
{
    public virtual void BufferZ()
    {

    }

}
