/*
 * Singleton holder of the level editor's root LevelEditItem. Instance looks for an object tagged
 * LevelEditController, then one named LevelEditController, and if neither exists instantiates the
 * prefab Other/LevelEditController. It then caches that object's component.
 */
using UnityEngine;

public class LevelEditController : MonoBehaviour
{
	public LevelEditItem LevelEditItem;
	private static LevelEditController _instance;
	
	/// <summary>
	/// A duplicate instance destroys itself on Awake, so the lookup below keeps only the first
	/// controller.
	/// </summary>
	void Awake()
	{
		if (null != _instance && this != _instance)
		{
			Destroy(this.gameObject);
			return;
		}
		_instance = this;
	}
	
	public static LevelEditController Instance
	{
		get
		{
			if (null == _instance)
			{
				string controllerName = "LevelEditController";
				// FindGameObjectWithTag throws if the tag is not defined in the project's tag
				// list.
				GameObject controllerObject = GameObject.FindGameObjectWithTag(controllerName);
				if (null == controllerObject)
				{
					controllerObject = GameObject.Find(controllerName);
				}
				if (null == controllerObject)
				{
				GameObject topObject = Resources.Load(ResourceType.Other + "/" + controllerName) as GameObject;
				controllerObject = GameObject.Instantiate(topObject.gameObject) as GameObject;
				controllerObject.name = controllerName;
				}
				
				if (null == controllerObject)
				{
					Debug.LogError("出错了");
					// Nothing is cached on this path, so the next access tries the lookup again.
					return null;
				}
				
				_instance = controllerObject.GetComponent<LevelEditController>();
			}
			return _instance;
		}
	}
}
