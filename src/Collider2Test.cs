/*
 * Tests each frame whether two assigned box colliders' bounds intersect using Common.IsIntersects;
 * the result is not acted on.
 */
using UnityEngine;

public class Collider2Test : MonoBehaviour 
{
	public BoxCollider2D _boxCollider1;
	
	public BoxCollider2D _boxCollider2;
	
	void Start() 
	{
		
	}
	
	void Update() 
	{
		
		if (Common.IsIntersects(_boxCollider1.bounds, _boxCollider2.bounds))
		{
		}
	}
}
