/*
 * Links an editor character object to its LevelCharacterInfo. When the manager reference is unset,
 * Update finds the parent group, matches the group's listed item by object name, and takes a clone
 * of its info and character data.
 */
using UnityEngine;

[ExecuteInEditMode]
public class LevelCharacterEditItem : MonoBehaviour
{
	private LevelGroupEditItem _manager;
	public LevelCharacterInfo LevelCharacterInfo;
	
	public void Init(LevelCharacterInfo levelCharacterInfo, LevelGroupEditItem manager)
	{
		_manager = manager;
		this.LevelCharacterInfo = levelCharacterInfo;
	}
	
	public void Update()
	{
		if (_manager == null)
		{
			_manager = this.transform.parent.GetComponent<LevelGroupEditItem>();
			
			foreach (LevelCharacterEditItem dItem in _manager._characters)
			{
				if (this.gameObject.name == dItem.gameObject.name)
				{
					if (dItem.LevelCharacterInfo == null)
					{
						continue;
					}
					// Cloning stops this item from sharing the info object with the matched one,
					// but the clone is shallow, so the inner OneCharacterData is still shared.
					LevelCharacterInfo dLevelCharacterInfo = dItem.LevelCharacterInfo.Clone();
					Init(dLevelCharacterInfo, _manager);
					this.GetComponent<CharacterBase>().OneCharacterData = dLevelCharacterInfo.OneCharacterData;
					break;
				}
			}
		}
	}
}
