/*
 * Holds a Trigger entry point for a rank-change item; the method body is empty.
 */
using UnityEngine;

public class DuanWeiItemChangeScript : MonoBehaviour {

    public enum DuanWeiItemChangeState
    {
        Appear,
    }

    public void Trigger(ParagraphData oldData)
    { 
    
    }
	
}
