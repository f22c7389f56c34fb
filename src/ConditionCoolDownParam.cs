/*
 * Parameters for the cooldown condition: three flags that choose which skill slot to test. They
 * are saved after the base Level and Rate as semicolon-separated True/False text and read back by
 * Parse. They are edited through three checkboxes that InitGUI builds once and OnGUI reads every
 * frame.
 */
using UnityEngine;

public class ConditionCoolDownParam : ConditionParamBase
{
    public bool OnlySkill1;
    public bool OnlySkill2;
    public bool OnlySkill3;

    public override string ToString()
    {
        // A bool formats as True or False, so the defaults give "0;100;False;False;False".
        return base.ToString() + ";" + string.Format("{0}",this.OnlySkill1) + ";" + string.Format("{0}", this.OnlySkill2) + ";" + string.Format("{0}", this.OnlySkill3);
    }

    public override void Parse(string str)
    {
        base.Parse(str);
        string[] dataArray = str.Split(new char[]{';'});
        // base.Parse has already moved _parseIndex past Level and Rate, which on a fresh object
        // puts it at 2. Trailing fields that are missing keep their current values.
        if (this._parseIndex <= (dataArray.Length - 1))
        {
			this.OnlySkill1 = bool.Parse(dataArray[this._parseIndex]);
			this._parseIndex++;
		}
		if (this._parseIndex <= (dataArray.Length - 1))
        {
			this.OnlySkill2 = bool.Parse(dataArray[this._parseIndex]);
			this._parseIndex++;
		}
		if (this._parseIndex <= (dataArray.Length - 1))
        {
			// bool.Parse accepts true or false in any letter case and throws on any other text.
			this.OnlySkill3 = bool.Parse(dataArray[this._parseIndex]);
		}
	}

    public override void OnGUI()
    {
        base.OnGUI();

        if (Condition.ConditionGUIItem != null)
        {
            // The checkbox text goes through bool.Parse, so it must read True or False.
            OnlySkill1 = bool.Parse(Condition.ConditionGUIItem.GUI("OnlySkill1"));
            OnlySkill2 = bool.Parse(Condition.ConditionGUIItem.GUI("OnlySkill2"));
            OnlySkill3 = bool.Parse(Condition.ConditionGUIItem.GUI("OnlySkill3"));
        }
       
    }

    public override void InitGUI()
    {
        // The flag is tested before base.InitGUI, so once the widget is built neither the base
        // rows nor these checkboxes are added a second time.
        if (CreateGUI)
        {
            return;
        }

        base.InitGUI();

        // Each row moves _curVetical one step down, continuing below the base Level and Rate rows.
        AddVetical(-1);
        Condition.ConditionGUIItem.CreateGUIControl("OnlySkill1", GuiControlType.CheckBox, OnlySkill1.ToString(), new Vector3(0, _curVetical, 0)).SetDescript("只判断技能1");

        AddVetical(-1);
        Condition.ConditionGUIItem.CreateGUIControl("OnlySkill2", GuiControlType.CheckBox, OnlySkill2.ToString(), new Vector3(0, _curVetical, 0)).SetDescript("只判断技能2");

        AddVetical(-1);
        Condition.ConditionGUIItem.CreateGUIControl("OnlySkill3", GuiControlType.CheckBox, OnlySkill3.ToString(), new Vector3(0, _curVetical, 0)).SetDescript("只判断技能3");

        Condition.ConditionGUIItem.SetBackgroundHeight();
    }
}
