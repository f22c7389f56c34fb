/*
 * Activates the first wuGongCount minus curFlag flag objects and hides the rest; for example, a
 * count of 3 with flag 1 shows two.
 */
using UnityEngine;
using System.Collections.Generic;

public class WuGongSkillBtn : MonoBehaviour {

	public List<GameObject> UseWuGongFlags;

	public void UpdateUI( int curFlag = 0 ,int wuGongCount = 0)
    {
		for( int i=0;i < UseWuGongFlags.Count ;i++)
		{
			// A zero or negative difference hides every flag.
			if( i < ( wuGongCount - curFlag ) )
			{
				UseWuGongFlags[i].SetActive(true);
			}else{
				UseWuGongFlags[i].SetActive(false);
			}
		}
	}
}
