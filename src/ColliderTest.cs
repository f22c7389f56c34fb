/*
 * Logs a message in each frame where the Player and Enemy box colliders' bounds intersect, as
 * tested by ShowRectangle.IsIntersects.
 */
using UnityEngine;

public class ColliderTest : MonoBehaviour 
{
	public BoxCollider2D Player;
	public BoxCollider2D Enemy;
	
	void Start () 
	{
	
	}
	
	void Update () 
	{
        if (ShowRectangle.IsIntersects(Player.bounds, Enemy.bounds))
        {
            Debug.Log("碰撞到");
        }
	}
}
