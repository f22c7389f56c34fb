/*
 * Draws an IMGUI editor for the skill components that a character has registered under one skill.
 * OnGUI collects the SkillCompData of each matching controller, shows their names in a toolbar,
 * and hands the selected entry to CompGUI. CompGUI draws one labelled control per field and
 * assigns each result back onto the SkillCompData it was given. Layout is a running cursor: each
 * control is placed at _curHorizonal/_curVetical and then AddVetical moves the cursor on, so the
 * order of the draw calls fixes where everything appears. The camera-shake settings live in a
 * single parameter string, which is parsed, edited and re-serialized on every pass; the running
 * controller is then asked to reload it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class SkillCompDataGUI : DataGUI
{

    /// <summary>
    /// Index into _skillCompDatas of the component being edited; it is kept between passes, and if
    /// it points past the end of the list (for example after switching to a skill with fewer
    /// components), the loop at the end of OnGUI finds no match and draws no fields.
    /// </summary>
    int _select = 0;

    /// <summary>
    /// Parallel to _skillCompNames: entry i of each list describes the same component, which is
    /// what lets the toolbar index select a data object directly.
    /// </summary>
    List<SkillCompData> _skillCompDatas;
    List<string> _skillCompNames;

	public SkillCompDataGUI ()
	{
		
	}


    /// <summary>
    /// Runs on every GUI pass and rebuilds both lists each time, so components added to or removed
    /// from the controllers show up without any refresh step.
    /// </summary>
    public override void OnGUI(SkillData skillData, CharacterBase character)
    {
        base.OnGUI(skillData, character);

        _skillCompDatas = new List<SkillCompData>();

        // Every entry is scanned and only lists whose key equals the skill's Id are taken, so the
        // toolbar order follows the controller order inside that list; a skill with no entry
        // yields empty lists.
        foreach (KeyValuePair<int, List<SkillCompController>> kvp in _character.SkillCtrl.SkillCompCtrls)
        {
            if (kvp.Key == _skillData.Id)
            {
                foreach (SkillCompController skillCompCtrl in kvp.Value)
                {
                    _skillCompDatas.Add(skillCompCtrl.Data);
                }
            }
        }

        _skillCompNames = new List<string>();
        foreach (SkillCompData skillCompData in _skillCompDatas)
        {
            _skillCompNames.Add(skillCompData.Name);
        }

        // Each field is drawn as a label followed by an input: the label step is _vetical - 10,
        // and the step after the input is _vetical with true. With _vetical at 30, for example, a
        // label plus its field move the cursor down by 20 + 30 = 50.
        GUI.Label(new Rect(_curHorizonal, _curVetical, 200, _vetical), "选择技能组件");
        AddVetical(_vetical - 10, false);


        // The toolbar sits at x = 0 with a total width of one third of the window; it returns the
        // clicked index, or the current _select when nothing is clicked.
        _select = GUI.Toolbar(new Rect(0, _curVetical, _manager.WindowRect.width / 3, _vetical), _select, _skillCompNames.ToArray());
        AddVetical(_vetical, true);

        GUI.Label(new Rect(0, _curVetical, _manager.WindowRect.width, _vetical), "---------------------------------");
        AddVetical(10, false);


        // Acts as a bounds check on _select: CompGUI runs only when 0 <= _select < Count, so an
        // empty component list draws only the header and the separator.
        for (int i = 0; i < _skillCompDatas.Count; i++)
        {
            if (i == _select)
            {
                CompGUI(_skillCompDatas[i]);
                break;
            }
        }

    }


    /// <summary>
    /// Draws every field of one component. Numeric fields are parsed from the raw text each pass,
    /// and text that does not parse keeps the stored value.
    /// </summary>
    void CompGUI(SkillCompData skilLCompData)
    {
        // Every control reads its current value from skilLCompData and writes the result straight
        // back on the same pass, so there is no separate apply step.
        GUI.Label(new Rect(_curHorizonal, _curVetical, 200, _vetical), "技能组件名");
        AddVetical(_vetical - 10, false);
        skilLCompData.Name = GUI.TextField(new Rect(_curHorizonal, _curVetical, 200, 30), skilLCompData.Name.ToString());
        AddVetical(_vetical, true);

        // Toggles return a bool directly, so these fields need no parse step, unlike the numeric
        // text fields.
        skilLCompData.TriggerAtStart = GUI.Toggle(new Rect(_curHorizonal, _curVetical, 200, 30), skilLCompData.TriggerAtStart, "不需要动画触发");
        AddVetical(_vetical, true);

        GUI.Label(new Rect(_curHorizonal, _curVetical, 400, _vetical), "技能变换类型(1.普通不变化,2瞬移)");
        AddVetical(_vetical - 10, false);
        skilLCompData.TransChangeType = Util.ParseOrKeep(GUI.TextField(new Rect(_curHorizonal, _curVetical, 200, 30), skilLCompData.TransChangeType.ToString()), skilLCompData.TransChangeType);
        AddVetical(_vetical, true);

        GUI.Label(new Rect(_curHorizonal, _curVetical, 200, _vetical), "变换参数");
        AddVetical(_vetical - 10, false);
        // The transform parameter is stored as raw text with no parsing or validation here; its
        // meaning depends on TransChangeType.
        skilLCompData.TransChangeParam = GUI.TextField(new Rect(_curHorizonal, _curVetical, 200, 30), skilLCompData.TransChangeParam.ToString());
        AddVetical(_vetical, true);

        // This label spans two text lines, so its height is 2 * _vetical and the step after it is
        // twice the usual label step (2 * (_vetical - 10)).
        GUI.Label(new Rect(_curHorizonal, _curVetical, 400, _vetical + _vetical), "行为类型1.子弹；2.固定轨迹;3\n.碰撞盒;4.普通;5;持续 6;节点");
        AddVetical(_vetical - 10 + _vetical - 10, false);
        skilLCompData.AttackBehaviorType = Util.ParseOrKeep(GUI.TextField(new Rect(_curHorizonal, _curVetical, 200, 30), skilLCompData.AttackBehaviorType.ToString()), skilLCompData.AttackBehaviorType);
        AddVetical(_vetical, true);

        GUI.Label(new Rect(_curHorizonal, _curVetical, 600, _vetical + _vetical), "行为类型参数 1.子弹:速度4.普通:\n范围(0无限范围) 3.碰撞(1.触发,2.持续)");
        AddVetical(_vetical - 10 + _vetical - 10, false);
        // Kept as free text like TransChangeParam; how it is read depends on AttackBehaviorType.
        skilLCompData.AttackBehaviorParam = GUI.TextField(new Rect(_curHorizonal, _curVetical, 200, 30), skilLCompData.AttackBehaviorParam.ToString());
        AddVetical(_vetical, true);

        GUI.Label(new Rect(_curHorizonal, _curVetical, 600, _vetical + _vetical), "行为类型深度(x100了)");
        AddVetical(_vetical - 10 + _vetical - 10, false);
        skilLCompData.AttackBehaviorDepth = Util.ParseOrKeep(GUI.TextField(new Rect(_curHorizonal, _curVetical, 200, 30), skilLCompData.AttackBehaviorDepth.ToString()), skilLCompData.AttackBehaviorDepth);
        AddVetical(_vetical, true);


        GUI.Label(new Rect(_curHorizonal, _curVetical, 600, _vetical), "伤害值(正数为加血)");
        AddVetical(_vetical - 10, false);
        skilLCompData.DamageValue = Util.ParseOrKeep(GUI.TextField(new Rect(_curHorizonal, _curVetical, 200, 30), skilLCompData.DamageValue.ToString()), skilLCompData.DamageValue);
        AddVetical(_vetical, true);


        GUI.Label(new Rect(_curHorizonal, _curVetical, 600, _vetical), "作用类型 1友方 2自己 3敌方 4全体");
        AddVetical(_vetical - 10, false);
        skilLCompData.EffectTargetType = Util.ParseOrKeep(GUI.TextField(new Rect(_curHorizonal, _curVetical, 200, 30), skilLCompData.EffectTargetType.ToString()), skilLCompData.EffectTargetType);
        AddVetical(_vetical, true);

        GUI.Label(new Rect(_curHorizonal, _curVetical, 600, _vetical), "破霸体数值,越高越容易打破");
        AddVetical(_vetical - 10, false);
        skilLCompData.BreakEndureValue = Util.ParseOrKeep(GUI.TextField(new Rect(_curHorizonal, _curVetical, 200, 30), skilLCompData.BreakEndureValue.ToString()), skilLCompData.BreakEndureValue);
        AddVetical(_vetical, true);

        GUI.Label(new Rect(_curHorizonal, _curVetical, 600, _vetical), "受击特效");
        AddVetical(_vetical - 10, false);
        skilLCompData.HitEffect = GUI.TextField(new Rect(_curHorizonal, _curVetical, 200, 30), skilLCompData.HitEffect.ToString());
        AddVetical(_vetical, true);

        // The direction, scale and position fields are drawn only while HitEffect is non-empty.
        // Clearing the effect name hides them but leaves their stored values untouched, and
        // everything below moves up by three rows.
        if (!string.IsNullOrEmpty(skilLCompData.HitEffect))
        {
            GUI.Label(new Rect(_curHorizonal, _curVetical, 600, _vetical), "受击特效方向");
            AddVetical(_vetical - 10, false);
            skilLCompData.HitEffectZEulerAngle = Util.ParseOrKeep(GUI.TextField(new Rect(_curHorizonal, _curVetical, 200, 30), skilLCompData.HitEffectZEulerAngle.ToString()), skilLCompData.HitEffectZEulerAngle);
            AddVetical(_vetical, true);

            GUI.Label(new Rect(_curHorizonal, _curVetical, 600, _vetical), "受击特效大小");
            AddVetical(_vetical - 10, false);
            skilLCompData.HitEffectScale = Util.ParseOrKeep(GUI.TextField(new Rect(_curHorizonal, _curVetical, 200, 30), skilLCompData.HitEffectScale.ToString()), skilLCompData.HitEffectScale);
            AddVetical(_vetical, true);

            GUI.Label(new Rect(_curHorizonal, _curVetical, 600, _vetical), "受击特效位置参数");
            AddVetical(_vetical - 10, false);
            skilLCompData.HitEffectPosParam = Util.ParseOrKeep(GUI.TextField(new Rect(_curHorizonal, _curVetical, 200, 30), skilLCompData.HitEffectPosParam.ToString()), skilLCompData.HitEffectPosParam);
            AddVetical(_vetical, true);
        }

        GUI.Label(new Rect(_curHorizonal, _curVetical, 600, _vetical), "受击音效");
        AddVetical(_vetical - 10, false);
        // Stored as plain text with no parse step, like HitEffect.
        skilLCompData.HitSound = GUI.TextField(new Rect(_curHorizonal, _curVetical, 200, 30), skilLCompData.HitSound.ToString());
        AddVetical(_vetical, true);


        GUI.Label(new Rect(_curHorizonal, _curVetical, 600, _vetical), "优先击中类型(1击飞 2击退)");
        AddVetical(_vetical - 10, false);
        // Parsed with ParseOrKeep like the other numeric fields, so text that does not parse
        // leaves the stored value unchanged.
        skilLCompData.HitBehaviorType = Util.ParseOrKeep(GUI.TextField(new Rect(_curHorizonal, _curVetical, 200, 30), skilLCompData.HitBehaviorType.ToString()), skilLCompData.HitBehaviorType);
        AddVetical(_vetical, true);



        GUI.Label(new Rect(_curHorizonal, _curVetical, 600, _vetical), "击飞参数1(击飞向量X)");
        AddVetical(_vetical - 10, false);
        skilLCompData.HitFlyParam1 = Util.ParseOrKeep(GUI.TextField(new Rect(_curHorizonal, _curVetical, 200, 30), skilLCompData.HitFlyParam1.ToString()), skilLCompData.HitFlyParam1);
        AddVetical(_vetical, true);


        GUI.Label(new Rect(_curHorizonal, _curVetical, 600, _vetical), "击飞参数2(击飞向量Y)");
        AddVetical(_vetical - 10, false);
        skilLCompData.HitFlyParam2 = Util.ParseOrKeep(GUI.TextField(new Rect(_curHorizonal, _curVetical, 200, 30), skilLCompData.HitFlyParam2.ToString()), skilLCompData.HitFlyParam2);
        AddVetical(_vetical, true);


        GUI.Label(new Rect(_curHorizonal, _curVetical, 600, _vetical), "击飞参数3(重力) 暂时没使用");
        AddVetical(_vetical - 10, false);
        skilLCompData.HitFlyParam3 = Util.ParseOrKeep(GUI.TextField(new Rect(_curHorizonal, _curVetical, 200, 30), skilLCompData.HitFlyParam3.ToString()), skilLCompData.HitFlyParam3);
        AddVetical(_vetical, true);


        GUI.Label(new Rect(_curHorizonal, _curVetical, 600, _vetical), "击退参数1 击退距离");
        AddVetical(_vetical - 10, false);
        skilLCompData.HitBackParam1 = Util.ParseOrKeep(GUI.TextField(new Rect(_curHorizonal, _curVetical, 200, 30), skilLCompData.HitBackParam1.ToString()), skilLCompData.HitBackParam1);
        AddVetical(_vetical, true);


        GUI.Label(new Rect(_curHorizonal, _curVetical, 600, _vetical), "击退参数2 击退后停滞时间");
        AddVetical(_vetical - 10, false);
        skilLCompData.HitBackParam2 = Util.ParseOrKeep(GUI.TextField(new Rect(_curHorizonal, _curVetical, 200, 30), skilLCompData.HitBackParam2.ToString()), skilLCompData.HitBackParam2);
        AddVetical(_vetical, true);


        GUI.Label(new Rect(_curHorizonal, _curVetical, 600, _vetical), "击退参数3 击退速度");
        AddVetical(_vetical - 10, false);
        skilLCompData.HitBackParam3 = Util.ParseOrKeep(GUI.TextField(new Rect(_curHorizonal, _curVetical, 200, 30), skilLCompData.HitBackParam3.ToString()), skilLCompData.HitBackParam3);
        AddVetical(_vetical, true);

        // Another bool written back directly without parsing.
        skilLCompData.HitToCharacterBack = GUI.Toggle(new Rect(_curHorizonal, _curVetical, 200, 30), skilLCompData.HitToCharacterBack, "击中是否是往角色后面运行");
        AddVetical(_vetical, true);



        GUI.Label(new Rect(_curHorizonal, _curVetical, 600, _vetical), "buff类型(1.定身; 2.无敌; 3.加速; 4.减速; 5.回血 6.中毒)");
        AddVetical(_vetical - 10, false);
        // BuffType1 is cast to BuffType further down to choose the parameter editor, so changing
        // this number switches which buff parameter UI appears on the same pass.
        skilLCompData.BuffType1 = Util.ParseOrKeep(GUI.TextField(new Rect(_curHorizonal, _curVetical, 200, 30), skilLCompData.BuffType1.ToString()), skilLCompData.BuffType1);
        AddVetical(_vetical, true);

        GUI.Label(new Rect(_curHorizonal, _curVetical, 600, _vetical), "buff作用类型 1友方 2自己 3敌方 4全体");
        AddVetical(_vetical - 10, false);
        skilLCompData.BuffEffectType1 = Util.ParseOrKeep(GUI.TextField(new Rect(_curHorizonal, _curVetical, 200, 30), skilLCompData.BuffEffectType1.ToString()), skilLCompData.BuffEffectType1);
        AddVetical(_vetical, true);

        // The factory builds an editor and a parameter object for the current buff type, with the
        // parameter object initialised from the stored BuffParam1 string. When an editor exists,
        // Display edits the parameter object and it is serialized back into BuffParam1 on every
        // pass. When no editor exists for the type, BuffParam1 is left exactly as it was.
        BuffParamGUIBase buffParamGUI = null;
        BuffParamBase buffParam = null;
        buffParamGUI = BuffFactory.Instance.CreateBuffParamGUI((BuffType)skilLCompData.BuffType1);
        buffParam = BuffFactory.Instance.CreateBuffParam((BuffType)skilLCompData.BuffType1, skilLCompData.BuffParam1);
        if (buffParamGUI != null)
        {
            buffParamGUI.Display(buffParam);
            skilLCompData.BuffParam1 = buffParam.ToString();
        }


        GUI.Label(new Rect(_curHorizonal, _curVetical, 600, _vetical + _vetical), "碎裂方向(2下 3上 5左 7右\n15左上 21右上 14右下 10 左下)");
        AddVetical(_vetical - 10 + _vetical - 10, false);
        // Parsed like the other numeric fields; the label lists the accepted direction codes.
        skilLCompData.BreakDirection = Util.ParseOrKeep(GUI.TextField(new Rect(_curHorizonal, _curVetical, 200, 30), skilLCompData.BreakDirection.ToString()), skilLCompData.BreakDirection);
        AddVetical(_vetical, true);

        GUI.Label(new Rect(_curHorizonal, _curVetical, 600, _vetical + _vetical), "碎裂程度");
        AddVetical(_vetical - 10 + _vetical - 10, false);
        skilLCompData.BreakRate = Util.ParseOrKeep(GUI.TextField(new Rect(_curHorizonal, _curVetical, 200, 30), skilLCompData.BreakRate.ToString()), skilLCompData.BreakRate);
        AddVetical(_vetical, true);


        GUI.Label(new Rect(_curHorizonal, _curVetical, 600, _vetical), "屏幕震动类型");
        AddVetical(_vetical - 10, false);
        // The toolbar labels come from CameraShkaeBehaviorChineseType, while the stored values
        // come from CameraShakeBehaviorType. The two are matched only by position, so both enums
        // need the same number of members in the same order.
        List<string> cameraShakeChineseType = new List<string>();
        foreach (var item in Enum.GetValues(typeof(CameraShkaeBehaviorChineseType)))
        {
            cameraShakeChineseType.Add(item.ToString());
        }
        // Converts the stored value to its position among the enum members. If the stored value is
        // the third member, the counter stops at 2. If it matches no member, the counter ends at
        // the member count, which is past the last button.
        int cameraShakeType = 0;
        foreach (var item in Enum.GetValues(typeof(CameraShakeBehaviorType)))
        {
            if (skilLCompData.CameraShakeType == (int)item)
            {
                break;
            }
            cameraShakeType++;
        }

        // The rect width passed to the toolbar is a third of the window width divided by the enum
        // member count.
        cameraShakeType = GUI.Toolbar(new Rect(_curHorizonal, _curVetical, _manager.WindowRect.width / 3 / Enum.GetValues(typeof(CameraShakeBehaviorType)).Length, _vetical), cameraShakeType, cameraShakeChineseType.ToArray());

        // Maps the chosen position back to the enum value and stores it. When the position is out
        // of range (see above), no iteration matches and CameraShakeType keeps its old value.
        int index = 0;
        foreach (var item in Enum.GetValues(typeof(CameraShakeBehaviorType)))
        {
            if (index == cameraShakeType)
            {
                skilLCompData.CameraShakeType = (int)item;
            }
            index++;
        }

        // One cursor step covers both the label and the toolbar row above.
        AddVetical(_vetical, true);


        GUI.Label(new Rect(_curHorizonal, _curVetical, 600, _vetical), "相机震动参数");
        AddVetical(_vetical - 10, false);
        // LerpShake uses the CameraShakeInfo layout. Every other type uses
        // CameraShake2Info. The text is parsed with the format chosen for the current type, so
        // switching type re-reads the old parameter string with the other format.
        if (skilLCompData.CameraShakeType == (int)CameraShakeBehaviorType.LerpShake)
        {
            // The info object is rebuilt from the parameter string on every pass, so
            // CameraShakeParam is the only place the values persist between passes.
            CameraShakeInfo cameraShakeInfo = new CameraShakeInfo();
            cameraShakeInfo.Parse(skilLCompData.CameraShakeParam);
            GUI.Label(new Rect(_curHorizonal, _curVetical, 600, _vetical), "相机震动X轴幅度");
            AddVetical(_vetical - 10, false);
            // Same parse-or-keep pattern as the component fields, applied to the temporary info
            // object rather than to skilLCompData.
            cameraShakeInfo.AmplitudeX = Util.ParseOrKeep(GUI.TextField(new Rect(_curHorizonal, _curVetical, 200, 30), cameraShakeInfo.AmplitudeX.ToString()), cameraShakeInfo.AmplitudeX);
            AddVetical(_vetical, true);

            GUI.Label(new Rect(_curHorizonal, _curVetical, 600, _vetical), "相机震动Y轴幅度");
            AddVetical(_vetical - 10, false);
            cameraShakeInfo.AmplitudeY = Util.ParseOrKeep(GUI.TextField(new Rect(_curHorizonal, _curVetical, 200, 30), cameraShakeInfo.AmplitudeY.ToString()), cameraShakeInfo.AmplitudeY);
            AddVetical(_vetical, true);

            GUI.Label(new Rect(_curHorizonal, _curVetical, 600, _vetical), "相机震动时间");
            AddVetical(_vetical - 10, false);
            cameraShakeInfo.Duration = Util.ParseOrKeep(GUI.TextField(new Rect(_curHorizonal, _curVetical, 200, 30), cameraShakeInfo.Duration.ToString()), cameraShakeInfo.Duration);
            AddVetical(_vetical, true);

            GUI.Label(new Rect(_curHorizonal, _curVetical, 600, _vetical), "相机震动次数");
            AddVetical(_vetical - 10, false);
            cameraShakeInfo.Times = Util.ParseOrKeep(GUI.TextField(new Rect(_curHorizonal, _curVetical, 200, 30), cameraShakeInfo.Times.ToString()), cameraShakeInfo.Times);
            AddVetical(_vetical, true);

            // The damping toggle exists only in the LerpShake layout; the other layout has isFixed
            // and shakeType instead.
            cameraShakeInfo.Damp = GUI.Toggle(new Rect(_curHorizonal, _curVetical, 200, 30), cameraShakeInfo.Damp, "震动是否衰减");
            AddVetical(_vetical, true);

            // Writes the edited values back into the string before the controller reload below, so
            // the reload sees this pass's values.
            skilLCompData.CameraShakeParam = cameraShakeInfo.ToString();

            // The controller is looked up by the character's CurSkillId rather than by
            // _skillData.Id, together with the component's Id. If no controller matches, the
            // lookup returns null and the reload is skipped, but the string has already been
            // saved.
            SkillCompController compCtrl = _character.SkillCtrl.GetCompCtrlById(_character.SkillCtrl.CurSkillId, skilLCompData.Id);
            if (compCtrl != null)
            {
                compCtrl.InitCameraShakeInfo();
            }
        }
        else
        {
            CameraShake2Info cameraShakeInfo = new CameraShake2Info();

            // Parses the same CameraShakeParam string as the LerpShake branch, but through the
            // CameraShake2Info layout.
            cameraShakeInfo.Parse(skilLCompData.CameraShakeParam);
            GUI.Label(new Rect(_curHorizonal, _curVetical, 600, _vetical), "相机震动X轴幅度");
            AddVetical(_vetical - 10, false);
            cameraShakeInfo.amplitudeX = Util.ParseOrKeep(GUI.TextField(new Rect(_curHorizonal, _curVetical, 200, 30), cameraShakeInfo.amplitudeX.ToString()), cameraShakeInfo.amplitudeX);
            AddVetical(_vetical, true);

            GUI.Label(new Rect(_curHorizonal, _curVetical, 600, _vetical), "相机震动Y轴幅度");
            AddVetical(_vetical - 10, false);
            cameraShakeInfo.amplitudeY = Util.ParseOrKeep(GUI.TextField(new Rect(_curHorizonal, _curVetical, 200, 30), cameraShakeInfo.amplitudeY.ToString()), cameraShakeInfo.amplitudeY);
            AddVetical(_vetical, true);

            GUI.Label(new Rect(_curHorizonal, _curVetical, 600, _vetical), "相机震动时间");
            AddVetical(_vetical - 10, false);
            cameraShakeInfo.duration = Util.ParseOrKeep(GUI.TextField(new Rect(_curHorizonal, _curVetical, 200, 30), cameraShakeInfo.duration.ToString()), cameraShakeInfo.duration);
            AddVetical(_vetical, true);

            GUI.Label(new Rect(_curHorizonal, _curVetical, 600, _vetical), "相机震动次数");
            AddVetical(_vetical - 10, false);
            cameraShakeInfo.times = Util.ParseOrKeep(GUI.TextField(new Rect(_curHorizonal, _curVetical, 200, 30), cameraShakeInfo.times.ToString()), cameraShakeInfo.times);
            AddVetical(_vetical, true);

            // Only this layout has the isFixed flag, so it is lost when the type is switched to
            // LerpShake and the string is rebuilt from CameraShakeInfo.
            cameraShakeInfo.isFixed = GUI.Toggle(new Rect(_curHorizonal, _curVetical, 200, 30), cameraShakeInfo.isFixed, "固定震动不随机位置");
            AddVetical(_vetical, true);

            GUI.Label(new Rect(_curHorizonal, _curVetical, 600, _vetical), "震动类型 1位置偏移 2大小变化");
            AddVetical(_vetical - 10, false);
            // The enum is edited as an integer: its current value is shown as an int, the parsed
            // result is cast back to ShakeType, and unparsable text keeps the old value. Any
            // integer is accepted, including ones that match no ShakeType member.
            cameraShakeInfo.shakeType = (ShakeType)Util.ParseOrKeep(GUI.TextField(new Rect(_curHorizonal, _curVetical, 200, 30), ((int)cameraShakeInfo.shakeType).ToString()), (int)cameraShakeInfo.shakeType);
            AddVetical(_vetical, true);


            // Serializes the CameraShake2Info values back into the shared parameter string,
            // mirroring the LerpShake branch.
            skilLCompData.CameraShakeParam = cameraShakeInfo.ToString();

            // Same reload as in the LerpShake branch: it uses CurSkillId and is skipped when no
            // controller is found.
            SkillCompController compCtrl = _character.SkillCtrl.GetCompCtrlById(_character.SkillCtrl.CurSkillId, skilLCompData.Id);
            if (compCtrl != null)
            {
                compCtrl.InitCameraShakeInfo();
            }
        }


        // Drawn after both shake branches, so it appears whichever shake type is selected.
        skilLCompData.CameraShakeOnlyHit = GUI.Toggle(new Rect(_curHorizonal, _curVetical, 200, 30), skilLCompData.CameraShakeOnlyHit, "是否只有打到才会震动");
        AddVetical(_vetical, true);





        // This label has a single line of text but is given the double height and double cursor
        // step of the two-line labels.
        GUI.Label(new Rect(_curHorizonal, _curVetical, 600, _vetical + _vetical), "碎裂震动程度");
        AddVetical(_vetical - 10 + _vetical - 10, false);
        skilLCompData.BreakShakeLevel = Util.ParseOrKeep(GUI.TextField(new Rect(_curHorizonal, _curVetical, 200, 30), skilLCompData.BreakShakeLevel.ToString()), skilLCompData.BreakShakeLevel);
        AddVetical(_vetical, true);

        GUI.Label(new Rect(_curHorizonal, _curVetical, 600, _vetical + _vetical), "卡帧时间");
        AddVetical(_vetical - 10 + _vetical - 10, false);
        // The last field: it is parsed and kept the same way as the other numeric fields. After it
        // the cursor sits below the last control, and nothing else is drawn in this panel.
        skilLCompData.HitFeeling = Util.ParseOrKeep(GUI.TextField(new Rect(_curHorizonal, _curVetical, 200, 30), skilLCompData.HitFeeling.ToString()), skilLCompData.HitFeeling);
        AddVetical(_vetical, true);

    }


}
