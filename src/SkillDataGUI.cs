/*
 * Draws the skill-tuning form inside the test window with Unity's immediate-mode GUI, one
 * label-and-field row per SkillData property. It runs on every OnGUI pass. Each row places its
 * widgets at the inherited _curHorizonal/_curVetical cursor and then moves the cursor with
 * AddVetical, so row order fixes screen order. Numeric fields go through Util.ParseOrKeep, text
 * fields are copied straight back, and toggles edit the bool fields. The move-distance and
 * move-time rows also push their parsed arrays into the live role's skill controller, so the
 * running role sees edited values without a save.
 */
using UnityEngine;

public class SkillDataGUI : DataGUI
{
    public SkillDataGUI() { }

    public override void OnGUI(SkillData skillData, CharacterBase character)
    {
        // base.OnGUI runs first; every row below edits the inherited _skillData field rather than
        // the skillData parameter.
        base.OnGUI(skillData, character);

        // The first row advances a full _vetical after its label. Later rows advance _vetical - 10
        // between label and field and a full _vetical after the field.
        GUI.Label(new Rect(_curHorizonal, _curVetical, 200, _vetical), "技能动作序号");
        AddVetical(_vetical, true);
        // A number field keeps its previous value while its text is not a valid number.
        _skillData.Index = Util.ParseOrKeep(GUI.TextField(new Rect(_curHorizonal, _curVetical, 60, 30), _skillData.Index.ToString()), _skillData.Index);
        AddVetical(_vetical, true);

        GUI.Label(new Rect(_curHorizonal, _curVetical, 200, _vetical), "技能名称");
        AddVetical(_vetical - 10, false);
        // Name and Descript are copied back as raw text with no parsing; their ToString calls need
        // both to be non-null.
        _skillData.Name = GUI.TextField(new Rect(_curHorizonal, _curVetical, 60, 30), _skillData.Name.ToString());
        AddVetical(_vetical, true);

        GUI.Label(new Rect(_curHorizonal, _curVetical, 200, _vetical), "技能描述");
        AddVetical(_vetical - 10, false);
        _skillData.Descript = GUI.TextField(new Rect(_curHorizonal, _curVetical, 60, 30), _skillData.Descript.ToString());
        AddVetical(_vetical, true);

        // This label is widened to 300 so its longer text fits; it tells the user that a range of
        // 0 releases the skill on the spot.
        GUI.Label(new Rect(_curHorizonal, _curVetical, 300, _vetical), "技能使用范围(0表示原地释放)");
        AddVetical(_vetical - 10, false);
        _skillData.UseSkillRange = Util.ParseOrKeep(GUI.TextField(new Rect(_curHorizonal, _curVetical, 60, 30), _skillData.UseSkillRange.ToString()), _skillData.UseSkillRange);
        AddVetical(_vetical, true);

        // The label documents CDType: 0 for a time-based cooldown, 1 for stored points, and
        // CoolDown below holds the time or the point count to match.
        GUI.Label(new Rect(_curHorizonal, _curVetical, 200, _vetical), "冷却类型 0时间 1点数");
        AddVetical(_vetical - 10, false);
        _skillData.CDType = Util.ParseOrKeep(GUI.TextField(new Rect(_curHorizonal, _curVetical, 60, 30), _skillData.CDType.ToString()), _skillData.CDType);
        AddVetical(_vetical, true);

        GUI.Label(new Rect(_curHorizonal, _curVetical, 200, _vetical), "冷却时间（储备点数）");
        AddVetical(_vetical - 10, false);
        _skillData.CoolDown = Util.ParseOrKeep(GUI.TextField(new Rect(_curHorizonal, _curVetical, 60, 30), _skillData.CoolDown.ToString()), _skillData.CoolDown);
        AddVetical(_vetical, true);

        GUI.Label(new Rect(_curHorizonal, _curVetical, 200, _vetical), "魔法消耗");
        AddVetical(_vetical - 10, false);
        _skillData.MagicCost = Util.ParseOrKeep(GUI.TextField(new Rect(_curHorizonal, _curVetical, 60, 30), _skillData.MagicCost.ToString()), _skillData.MagicCost);
        AddVetical(_vetical, true);


        GUI.Label(new Rect(_curHorizonal, _curVetical, 200, _vetical), "组件1");
        AddVetical(_vetical - 10, false);
        // Each component row shows the placeholder label when the id is 0, and otherwise the Name
        // of the record fetched from DataManager.SkillCompData. The same compOne variable is
        // reused for all four rows.
        SkillCompData compOne = DataManager.SkillCompData.GetObject(_skillData.Comp1, true);
        string label = "空";
        if (_skillData.Comp1 != 0)
        {
            compOne = DataManager.SkillCompData.GetObject(_skillData.Comp1, true);
            label = compOne.Name;
        }
        if (GUI.Button(new Rect(_curHorizonal, _curVetical, 200, _vetical), label + ",点击更换"))
        {

        }
        AddVetical(_vetical, true);

        GUI.Label(new Rect(_curHorizonal, _curVetical, 200, _vetical), "组件2");
        AddVetical(_vetical - 10, false);
        label = "空";
        // As with component 1, an id of 0 keeps the placeholder and any other id is looked up for
        // its name.
        if (_skillData.Comp2 != 0)
        {
            compOne = DataManager.SkillCompData.GetObject(_skillData.Comp2, true);
            label = compOne.Name;
        }
        if (GUI.Button(new Rect(_curHorizonal, _curVetical, 200, _vetical), label + ",点击更换"))
        {

        }
        AddVetical(_vetical, true);

        GUI.Label(new Rect(_curHorizonal, _curVetical, 200, _vetical), "组件3");
        AddVetical(_vetical - 10, false);
        label = "空";
        if (_skillData.Comp3 != 0)
        {
            compOne = DataManager.SkillCompData.GetObject(_skillData.Comp3, true);
            label = compOne.Name;
        }
        if (GUI.Button(new Rect(_curHorizonal, _curVetical, 200, _vetical), label + ",点击更换"))
        {

        }
        AddVetical(_vetical, true);

        GUI.Label(new Rect(_curHorizonal, _curVetical, 200, _vetical), "组件4");
        AddVetical(_vetical - 10, false);
        label = "空";
        if (_skillData.Comp4 != 0)
        {
            compOne = DataManager.SkillCompData.GetObject(_skillData.Comp4, true);
            label = compOne.Name;
        }
        if (GUI.Button(new Rect(_curHorizonal, _curVetical, 200, _vetical), label + ",点击更换"))
        {

        }
        AddVetical(_vetical, true);

        // The four count rows are edited separately from the component ids above and parse like
        // the other numeric fields.
        GUI.Label(new Rect(_curHorizonal, _curVetical, 200, _vetical), "组件1数量");
        AddVetical(_vetical - 10, false);
        _skillData.Comp1Count = Util.ParseOrKeep(GUI.TextField(new Rect(_curHorizonal, _curVetical, 60, 30), _skillData.Comp1Count.ToString()), _skillData.Comp1Count);
        AddVetical(_vetical, true);

        GUI.Label(new Rect(_curHorizonal, _curVetical, 200, _vetical), "组件2数量");
        AddVetical(_vetical - 10, false);
        _skillData.Comp2Count = Util.ParseOrKeep(GUI.TextField(new Rect(_curHorizonal, _curVetical, 60, 30), _skillData.Comp2Count.ToString()), _skillData.Comp2Count);
        AddVetical(_vetical, true);

        GUI.Label(new Rect(_curHorizonal, _curVetical, 200, _vetical), "组件3数量");
        AddVetical(_vetical - 10, false);
        _skillData.Comp3Count = Util.ParseOrKeep(GUI.TextField(new Rect(_curHorizonal, _curVetical, 60, 30), _skillData.Comp3Count.ToString()), _skillData.Comp3Count);
        AddVetical(_vetical, true);

        GUI.Label(new Rect(_curHorizonal, _curVetical, 200, _vetical), "组件4数量");
        AddVetical(_vetical - 10, false);
        _skillData.Comp4Count = Util.ParseOrKeep(GUI.TextField(new Rect(_curHorizonal, _curVetical, 60, 30), _skillData.Comp4Count.ToString()), _skillData.Comp4Count);
        AddVetical(_vetical, true);

        GUI.Label(new Rect(_curHorizonal, _curVetical, 200, _vetical), "连接技能");
        AddVetical(_vetical - 10, false);
        _skillData.LinkSkill = Util.ParseOrKeep(GUI.TextField(new Rect(_curHorizonal, _curVetical, 60, 30), _skillData.LinkSkill.ToString()), _skillData.LinkSkill);
        AddVetical(_vetical, true);

        GUI.Label(new Rect(_curHorizonal, _curVetical, 200, _vetical), "技能移动距离");
        AddVetical(_vetical - 10, false);
        // The distance string is saved as typed, then split on ';' into floats, so "1.5;3" gives
        // two values. On every pass the array replaces the role controller's entry for this
        // skill's Id.
        _skillData.SkillMoveDis = GUI.TextField(new Rect(_curHorizonal, _curVetical, 60, 30), _skillData.SkillMoveDis.ToString());
        float[] moveDis = Util.GetFloatArrayFromString(_skillData.SkillMoveDis, ';');
        CharacterManager.Instance.Role.SkillCtrl.SkillMoveDistances[_skillData.Id] = moveDis;
        AddVetical(_vetical, true);

        GUI.Label(new Rect(_curHorizonal, _curVetical, 200, _vetical), "技能移动时间");
        AddVetical(_vetical - 10, false);
        // Move times follow the same path as distances: the text is stored as typed and the parsed
        // array goes to SkillMoveTime under the skill's Id.
        _skillData.SkillMoveTime = GUI.TextField(new Rect(_curHorizonal, _curVetical, 60, 30), _skillData.SkillMoveTime.ToString());
        float[] moveTime = Util.GetFloatArrayFromString(_skillData.SkillMoveTime, ';');
        CharacterManager.Instance.Role.SkillCtrl.SkillMoveTime[_skillData.Id] = moveTime;
        AddVetical(_vetical, true);

        GUI.Label(new Rect(_curHorizonal, _curVetical, 200, _vetical), "击中等级");
        AddVetical(_vetical - 10, false);
        _skillData.HitLevel = Util.ParseOrKeep(GUI.TextField(new Rect(_curHorizonal, _curVetical, 60, 30), _skillData.HitLevel.ToString()), _skillData.HitLevel);
        AddVetical(_vetical, true);

        // The label notes that the hurt level does not apply when the skill heals.
        GUI.Label(new Rect(_curHorizonal, _curVetical, 200, _vetical), "受伤等级(加血不成立)");
        AddVetical(_vetical - 10, false);
        _skillData.DamageHealthLevel = Util.ParseOrKeep(GUI.TextField(new Rect(_curHorizonal, _curVetical, 60, 30), _skillData.DamageHealthLevel.ToString()), _skillData.DamageHealthLevel);
        AddVetical(_vetical, true);

        // Toggles need no parsing, so their bool is written straight back on each pass.
        _skillData.CanTriggerWhenHit = GUI.Toggle(new Rect(_curHorizonal, _curVetical, 60, 30), _skillData.CanTriggerWhenHit, "被打中的时候是否可以触发");
        AddVetical(_vetical, true);

        // Per the label, a negative damage parameter means healing; PvpSkillDamageParam below is
        // the separate value for PvP.
        GUI.Label(new Rect(_curHorizonal, _curVetical, 200, _vetical), "技能伤害参数(负数:回血)");
        AddVetical(_vetical - 10, false);
        _skillData.SkillDamageParam = Util.ParseOrKeep(GUI.TextField(new Rect(_curHorizonal, _curVetical, 60, 30), _skillData.SkillDamageParam.ToString()), _skillData.SkillDamageParam);
        AddVetical(_vetical, true);

        _skillData.CommitSuicideWhenAttack = GUI.Toggle(new Rect(_curHorizonal, _curVetical, 60, 30), _skillData.CommitSuicideWhenAttack, "攻击到后是否自杀");
        AddVetical(_vetical, true);

        _skillData.IsUltralSkill = GUI.Toggle(new Rect(_curHorizonal, _curVetical, 60, 30), _skillData.IsUltralSkill, "是否是必杀技");
        AddVetical(_vetical, true);

        _skillData.IsWuGong = GUI.Toggle(new Rect(_curHorizonal, _curVetical, 60, 30), _skillData.IsWuGong, "是否是武学");
        AddVetical(_vetical, true);

        GUI.Label(new Rect(_curHorizonal, _curVetical, 200, _vetical), "pvp技能伤害参数(负数:回血)");
        AddVetical(_vetical - 10, false);
        _skillData.PvpSkillDamageParam = Util.ParseOrKeep(GUI.TextField(new Rect(_curHorizonal, _curVetical, 60, 30), _skillData.PvpSkillDamageParam.ToString()), _skillData.PvpSkillDamageParam);
        AddVetical(_vetical, true);

        GUI.Label(new Rect(_curHorizonal, _curVetical, 200, _vetical), "震动优先级");
        AddVetical(_vetical - 10, false);
        _skillData.ShakeLevel = Util.ParseOrKeep(GUI.TextField(new Rect(_curHorizonal, _curVetical, 60, 30), _skillData.ShakeLevel.ToString()), _skillData.ShakeLevel);
        AddVetical(_vetical, true);

        // CanMove is an integer flag, 1 to allow moving and 0 to forbid it, edited as a number
        // rather than a toggle.
        GUI.Label(new Rect(_curHorizonal, _curVetical, 200, _vetical), "1可移动,0不可");
        AddVetical(_vetical - 10, false);
        _skillData.CanMove = Util.ParseOrKeep(GUI.TextField(new Rect(_curHorizonal, _curVetical, 60, 30), _skillData.CanMove.ToString()), _skillData.CanMove);
        AddVetical(_vetical, true);
    }

}
