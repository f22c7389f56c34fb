/*
 * Spawns copies of template character objects through on-screen buttons, places them at random
 * positions and counts the copies per template name. A clear button destroys all copies. Templates
 * are deactivated, and templates sharing a name share one list and count.
 */
using System.Collections.Generic;
using UnityEngine;
using System.IO;
using System;

public class PerformanceTest : MonoBehaviour
{
	public List<GameObject> CharObjs;

	private Dictionary<string, List<GameObject>> _allChars;
 	
	private UI2DSprite _sprite;
 
	void Start()
	{
		_allChars = new Dictionary<string, List<GameObject>>();
		for (int i = 0; i < CharObjs.Count; i++)
		{
			CharObjs[i].gameObject.SetActive(false);
			if (!_allChars.ContainsKey(CharObjs[i].name))
			{
				_allChars.Add(CharObjs[i].name , new List<GameObject>());
			}
		}

		Texture2D texture = Resources.Load("Textures/Head/YangGuo") as Texture2D;

		Debug.LogError(texture.ToString());

		Sprite sprite = Sprite.Create(texture, new Rect(0,0,texture.width,texture.height),new Vector2(0,0));

		Debug.LogError(sprite.name);
	}

	void Update()
	{
		
	}

	void OnGUI()
	{
		if (GUI.Button(new Rect(50, 50, 200, 80), "清除所有角色:"))
		{
			foreach (List<GameObject> weapon in _allChars.Values)
			{
				foreach(GameObject obj in weapon)
				  Destroy(obj.gameObject);
			}
			// Calling Start again rebuilds the dictionary with empty lists, which resets the
			// counts, and reloads the head texture.
			Start ();
			Common.GCCollect();
		}

		for (int i = 0; i < CharObjs.Count; i++)
		{
			// Buttons stack 100 pixels apart from y = 150, e.g. the third at 350.
			if (GUI.Button(new Rect(50, 150 + 100 * i, 200, 80), "<<" + _allChars[CharObjs[i].name].Count + ">> 添加:" + CharObjs[i].name))
			{

				var o = (GameObject)GameObject.Instantiate(CharObjs[i]);
				_allChars[CharObjs[i].name].Add(o);
				
				// Ranges are x in [-3.8, 3.8], y in [-2.5, 1] and z in [-0.5, 0.5].
				o.transform.position = new Vector3(UnityEngine.Random.Range(-3.8f, 3.8f), UnityEngine.Random.Range(-2.5f, 1f), UnityEngine.Random.Range(-0.5f, 0.5f));
       
				o.gameObject.SetActive(true);
			}
		}
	}
} 
