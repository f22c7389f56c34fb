/*
 * Builds buffs, buff parameters and parameter editors by BuffType, through a singleton created on
 * first access. CreateBuffParam turns a semicolon string into the typed parameter object.
 * CreateBuff makes a buff for a character, replacing an existing buff of the same type unless the
 * new level is lower. The constructor fills a list with pre-initialised buffs.
 */
using UnityEngine;
using System.Collections.Generic;

public class BuffFactory
{
    /// <summary>
    /// Filled at construction with four BuffFixedBody and two BuffInvincible instances, each bound
    /// to no character and no parameters.
    /// </summary>
    private List<BuffBase> _buffsPool;
    private static BuffFactory _instance;

    public BuffFactory()
    {
        _buffsPool = new List<BuffBase>();
        // 初始化 buff 对象池
        BuffBase buff = new BuffFixedBody();
        // With null parameters, BuffBase.Init takes its zero-delay branch, so each entry gets
        // level 1, no delay, and the type and effect name from its subclass Init.
        buff.Init(null, null, 1);
        _buffsPool.Add(buff);
        buff = new BuffFixedBody();
        buff.Init(null, null, 1);
        _buffsPool.Add(buff);
        buff = new BuffFixedBody();
        buff.Init(null, null, 1);
        _buffsPool.Add(buff);
        buff = new BuffFixedBody();
        buff.Init(null, null, 1);
        _buffsPool.Add(buff);

        buff = new BuffInvincible();
        buff.Init(null, null, 1);
        _buffsPool.Add(buff);
        buff = new BuffInvincible();
        buff.Init(null, null, 1);
        _buffsPool.Add(buff);
    }

    public static BuffFactory Instance
    {
        get
        {
            if (_instance == null)
            {
                // Built on the first call, which also fills the list above.
                _instance = new BuffFactory();
            }
            return _instance;
        }
    }

    /// <summary>
    /// Maps each supported BuffType to a new buff of the matching class. Any other type gives null.
    /// </summary>
    private BuffBase _createBuff(BuffType buffType)
    {
        BuffBase buff = null;
        if (buffType == BuffType.BuffFixedBody)
        {
            buff = new BuffFixedBody();
        }
        else if (buffType == BuffType.BuffInvincible)
        {
            buff = new BuffInvincible();
        }
        else if (buffType == BuffType.BuffAddSpeed)
        {
            buff = new BuffAddSpeed();
        }
        else if (buffType == BuffType.BuffReduceSpeed)
        {
            buff = new BuffReduceSpeed();
        }
        else if (buffType == BuffType.BuffAddHealth)
        {
            buff = new BuffAddHealth();
        }
        else if (buffType == BuffType.BuffPoison)
        {
            buff = new BuffPoison();
        }
        else if (buffType == BuffType.BuffBaTi)
        {
            buff = new BuffBaTi();
        }
        else if (buffType == BuffType.BuffVertigo)
        {
            buff = new BuffVertigo();
        }
        else if (buffType == BuffType.BuffAddAttack)
        {
            buff = new BuffAddAttack();
        }
        else if (buffType == BuffType.BuffGanDian)
        {
            buff = new BuffGanDian();
        }
        return buff;
    }

    /// <summary>
    /// If the character already holds this buff type, a lower level is refused with null, and an
    /// equal or higher level ends the old buff first. For example, when level 2 is held, a level 1
    /// request returns null and a level 2 request replaces it. The new buff is initialised but not
    /// started, so the caller still has to call Start.
    /// </summary>
    public BuffBase CreateBuff(BuffType buffType, CharacterBase character, BuffParamBase buffParam, int level=1)
    {
        BuffBase tempBuff = character.GetBuff(buffType);
        if (tempBuff != null)
        {
            if (level < tempBuff.Level)
            {
                return null;
            }
            tempBuff.End();
        }
        BuffBase buff = _createBuff(buffType);
        // Unsupported types give null here, so callers must check the result.
        if (buff != null)
        {
            buff.Init(character, buffParam, level);
        }
        return buff;
    }

    public BuffParamBase CreateBuffParam(BuffType buffType, string paramStr)
    {
        // Unsupported types fall back to a plain BuffParamBase, which still reads duration and
        // delay.
        BuffParamBase param = new BuffParamBase();
        if (buffType == BuffType.BuffFixedBody)
        {
            param = new BuffFixedBodyParam();
        }
        else if (buffType == BuffType.BuffInvincible)
        {
            param = new BuffInvincibleParam();
        }
        else if (buffType == BuffType.BuffAddSpeed)
        {
            param = new BuffAddSpeedParam();
        }
        else if (buffType == BuffType.BuffReduceSpeed)
        {
            param = new BuffReduceSpeedParam();
        }
        else if (buffType == BuffType.BuffAddHealth)
        {
            param = new BuffAddHealthParam();
        }
        else if (buffType == BuffType.BuffPoison)
        {
            param = new BuffPoisonParam();
        }
        else if (buffType == BuffType.BuffBaTi)
        {
            param = new BuffBaTiParam();
        }
        else if (buffType == BuffType.BuffVertigo)
        {
            param = new BuffVertigoParam();
        }
        else if (buffType == BuffType.BuffAddAttack)
        {
            param = new BuffAddAttackParam();
        }
        else if (buffType == BuffType.BuffGanDian)
        {
            param = new BuffGanDianParam();
        }
        param.Init(buffType);
        // Fields are read in order. For BuffPoison, "5;0;20;0.5" gives a 5 second duration, no
        // delay, and 20 percent of max health lost every 0.5 seconds. A non-numeric field makes
        // float.Parse throw.
        param.Parse(paramStr);
        return param;
    }

    public BuffParamGUIBase CreateBuffParamGUI(BuffType buffType)
    {
        // Unsupported types fall back to a plain BuffParamGUIBase.
        BuffParamGUIBase param = new BuffParamGUIBase();
        if (buffType == BuffType.BuffFixedBody)
        {
            param = new BuffParamGUIFixedBody();
        }
        else if (buffType == BuffType.BuffInvincible)
        {
            param = new BuffParamGUIInvincible();
        }
        else if (buffType == BuffType.BuffAddSpeed)
        {
            param = new BuffParamGUIAddSpeed();
        }
        else if (buffType == BuffType.BuffReduceSpeed)
        {
            param = new BuffParamGUIReduceSpeed();
        }
        else if (buffType == BuffType.BuffAddHealth)
        {
            param = new BuffParamGUIAddHealth();
        }
        else if (buffType == BuffType.BuffPoison)
        {
            param = new BuffParamGUIPoison();
        }
        else if (buffType == BuffType.BuffBaTi)
        {
            param = new BuffParamGUIBaTi();
        }
        else if (buffType == BuffType.BuffVertigo)
        {
            param = new BuffParamGUIVertigo();
        }
        else if (buffType == BuffType.BuffAddAttack)
        {
            param = new BuffParamGUIAddAttack();
        }
        else if (buffType == BuffType.BuffGanDian)
        {
            param = new BuffParamGUIGanDian();
        }
        return param;
    }
}
