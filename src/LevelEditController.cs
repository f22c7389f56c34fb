using UnityEngine;

public class LevelEditController : MonoBehaviour
{
	public LevelEditItem LevelEditItem;
	private static LevelEditController _instance;
	
	/// <summary>
	/// Any scene instance destroys itself on Awake, so the lookup below must not rely on a placed
	/// object surviving.
	/// </summary>
	void Awake()
	{
		Destroy(this.gameObject);
	}
	
	public static LevelEditController Instance
	{
		get
		{
			if (null == _instance)
			{
				string controllerName = "LevelEditController";
				// Looks up by tag first, then by name, and finally loads the prefab from the Other
				// resource folder.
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
					return null;
				}
				
				_instance = controllerObject.GetComponent<LevelEditController>();
			}
			return _instance;
		}
	}
}
