/*
 * Keeps one persistent object that pools preloaded HUDs and characters across scene loads. Awake
 * keeps the first instance and destroys later ones, which then skip Start. The survivor marks
 * itself persistent, creates each configured HUD hidden under PreLoads, and asks GameRunningData
 * to load the models of the logged-in user's current cards. Characters are lent with
 * BorrowPreLoadCharacters, which takes them out of the pool, and handed back with
 * ReturnPreLoadCharacters. HUDs return through ReturnPreLoadHuds. Each pool holds one object per
 * model name or HUD type.
 */
using System.Collections.Generic;
using UnityEngine;

public class DontDestroyOnLoadScript : MonoBehaviour
{
	public static DontDestroyOnLoadScript Instance;

	private bool _over;
	/// <summary>
	/// Model names that PreLoadLoadTownByStage preloads at every stage.
	/// </summary>
	public List<string> _foreverIn = new List<string>(){"ShanZei_Nan"};
	private int _curLoadStage = 0;

	public GameObject PreLoads;
	public List<HudType> PreLoadTypes;
	private Dictionary<HudType, HudBase> _preLoadHuds = new Dictionary<HudType, HudBase>();
	private Dictionary<string, GameObject> _preLoadCharacters = new Dictionary<string, GameObject>();
	private Dictionary<string, GameObject> _lasePreLoadCharacters = new Dictionary<string, GameObject>();
	
	public Dictionary<HudType, HudBase> PreLoadHuds{get{return _preLoadHuds; }}
	public Dictionary<string, GameObject> PreLoadCharacters{get{return _preLoadCharacters;}}
	
	void Awake()
	{
		if (Instance != null)
		{
			if(Instance!=this)
			{
				GameObject.Destroy(this.gameObject);
				// Destroy is deferred to the end of the frame, so this flag stops the duplicate's
				// Start from preloading a second set.
				_over = true;
			}
		}
		else
		{
			Instance=this;
		}
	}
	
	void Start()
	{
	  	if (_over == true)
    	{
    		return;
    	}
		
	  	GameObject.DontDestroyOnLoad(this.gameObject);
	  	
  		PreLoad();
	}
	
	public void PreLoad()
	{
		// Clear only removes entries; HUD objects from an earlier call stay under PreLoads. A type
		// listed twice in PreLoadTypes makes Add throw.
		_preLoadHuds.Clear();
		for (int i = 0; i < PreLoadTypes.Count; i++)
		{
			// The prefab path is Hud/<type name>, so each HudType must match a prefab of that name
			// under Resources.
			HudBase hud = ((GameObject)GameObject.Instantiate(Resources.Load(ResourceType.Hud.ToString() + "/" + PreLoadTypes[i].ToString()))).GetComponent<HudBase>();
			hud.name = PreLoadTypes[i].ToString();
			hud.transform.parent = PreLoads.transform;
			hud.transform.localPosition = Vector3.zero;
			hud.transform.localScale = Vector3.one;
			hud.HideHud();
			_preLoadHuds.Add(PreLoadTypes[i], hud);
		}
		
		if (ProxyUser.Instance.RecLogin != null)//还没登陆成功时值是空
		{
			// A card id of 0 marks an empty slot, and that slot is skipped.
			if (ProxyUser.Instance.RecLogin.UserInfo.CurCard1 != 0)
			{
				CharacterData data = DataManager.CharacterData.GetObject(ProxyUser.Instance.RecLogin.UserInfo.CurCard1, true);
				GameRunningData.Instance.Load(ResourceType.Model + "/" + data.ModelName, 3);
			}
			if (ProxyUser.Instance.RecLogin.UserInfo.CurCard2 != 0)
			{
				CharacterData data = DataManager.CharacterData.GetObject(ProxyUser.Instance.RecLogin.UserInfo.CurCard2, true);
				GameRunningData.Instance.Load(ResourceType.Model + "/" + data.ModelName, 3);
			}
			if (ProxyUser.Instance.RecLogin.UserInfo.CurCard3 != 0)
			{
				CharacterData data = DataManager.CharacterData.GetObject(ProxyUser.Instance.RecLogin.UserInfo.CurCard3, true);
				GameRunningData.Instance.Load(ResourceType.Model + "/" + data.ModelName, 3);
			}
		}
	}
	
	/// <summary>
	/// 增加需要预加载的角色
	/// </summary>
	/// <returns>The created character, or <c>null</c> if it is already preloaded.</returns>
	/// <param name="modelName">Model name.</param>
	public GameObject AddPreLoadCharacter(string modelName)
	{
		// An existing live entry blocks a second copy; a key whose object was destroyed compares
		// equal to null and gets a new instance over it.
		if (_preLoadCharacters.ContainsKey(modelName) && _preLoadCharacters[modelName] != null)
		{
			return null;
		}
		
		GameObject character = GameObject.Instantiate(GameRunningData.Instance.Load(ResourceType.Model + "/" + modelName, 0) as GameObject) as GameObject;
		
		character.transform.parent = PreLoads.transform;
		// Pooled characters stay inactive until they are borrowed.
		character.SetActive(false);
		
		if (_preLoadCharacters.ContainsKey(modelName))
		{
			_preLoadCharacters[modelName] = character;
		}
		else
		{
			_preLoadCharacters.Add(modelName, character);
		}
		return character;
	}
	
	/// <summary>
	/// 借出预加载的角色 避免了Destroy和Inslate的反复操作
	/// </summary>
	/// <returns>The preloaded character, or <c>null</c> if there is none.</returns>
	/// <param name="modelName">Model name.</param>
	public GameObject BorrowPreLoadCharacters(string modelName)
	{
		GameObject obj = null;
		if (_preLoadCharacters.ContainsKey(modelName))
		{
			obj = _preLoadCharacters[modelName];
			// The key is removed while the character is lent, so the model can be added again or
			// handed back with ReturnPreLoadCharacters.
			_preLoadCharacters.Remove(modelName);
		}
		if (obj != null)
		{
			obj.gameObject.SetActive(true);
		}
		return obj;
	}
		
	/// <summary>
	/// 返回预加载CHARAC
	/// </summary>
	/// <param name="character">Character.</param>
	public bool ReturnPreLoadCharacters(CharacterBase character)
	{
		// If a copy of this model is already pooled, the method returns false and leaves the
		// character alone, so the caller still owns it.
		if (_preLoadCharacters.ContainsKey(character.CharacterData.ModelName))
		{
			return false;
		}
		
		_preLoadCharacters.Add(character.CharacterData.ModelName, character.gameObject);
		character.transform.parent = PreLoads.transform;
		if (character.gameObject.activeSelf)
		{
			character.gameObject.SetActive(false);
		}
		return true;
	}
	
	/// <summary>
	/// 返回预加载HUD
	/// </summary>
	/// <param name="hud">Hud.</param>
	public void ReturnPreLoadHuds(HudBase hud)
	{
		// Unlike characters, a returned HUD replaces any pooled HUD of the same type, and the
		// replaced object is not destroyed here.
		if (_preLoadHuds.ContainsKey(hud.HudType))
		{
			_preLoadHuds[hud.HudType] = hud;
		}
		else
		{
			_preLoadHuds.Add(hud.HudType, hud);
		}
		hud.transform.parent = PreLoads.transform;
		if (hud.gameObject.activeSelf)
		{
			hud.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Preloads the town's characters for the player's story stage (the levels passed so far); the
	/// models in _foreverIn are kept at every stage.
	/// </summary>
	public void PreLoadLoadTownByStage()
	{
		if (ProxyUser.Instance.RecLogin != null)
		{
			// Without a login the previous stage count is kept.
			_curLoadStage = ProxyUser.Instance.RecLogin.UserInfo.Stage.Count;
		}
		foreach (string modelName in _foreverIn)
		{
			// AddPreLoadCharacter skips names already pooled, so repeated calls do not duplicate
			// models.
			AddPreLoadCharacter(modelName);
		}
	}
}
