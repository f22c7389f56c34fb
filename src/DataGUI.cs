/*
 * Base for skill-editor GUI panels that share one static layout cursor. OnGUI resets it to the
 * manager's toolbar height and left margin. AddVetical moves it down and can wrap to a new column.
 */
using UnityEngine;

public class DataGUI
{
	public static float _curHorizonal;
	public static float _curVetical;
	protected SkillData _skillData;
	protected CharacterBase _character;
	public static SkillGUIController _manager;
	public static float _horizonal = 20;
	public static float _vetical = 30;
	
	public DataGUI()
	{
	}
		
	public virtual void Init(SkillGUIController manager)
	{
		// _manager is static and read in OnGUI, so Init must run first.
		_manager = manager;
	}
		
	public virtual void OnGUI(SkillData skillData, CharacterBase character)
	{
		_skillData = skillData;
		_character = character;
		_curVetical = _manager.ToolBarHeight;
		_curHorizonal = _horizonal;
	}
	
	public static void AddVetical(float addValue, bool panduanHuanHang = true)
	{
		_curVetical += addValue;
		if (panduanHuanHang)
		{
			// With a window 600 high and a toolbar 40 high, reaching 550 shifts right by a third
			// of the width and restarts at 40.
			if (_curVetical >= _manager.WindowRect.height - 50)
			{
				_curHorizonal += _manager.WindowRect.width / 3;
				_curVetical = _manager.ToolBarHeight;
			}
		}
	}
}
