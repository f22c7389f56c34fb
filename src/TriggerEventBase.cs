/*
 * Base for parameterized trigger events: Init binds a character, and Trigger splits a ';'
 * separated parameter string for subclasses to read.
 */
using UnityEngine;

public class TriggerEventBase
{
    protected string _paramStr;
    protected CharacterBase _character;

    protected string[] _paramStrs;

    /// <summary>
    /// 触发参数(格式eg: buff;4527;1;7;0)
    /// </summary>
    public virtual void Init(CharacterBase character)
    {
        _character = character;
    }

    /// <summary>
    /// 触发
    /// </summary>
    public virtual void Trigger(string paramStr)
    {
        _paramStr = paramStr;
        // Subclasses read their fields from this array after calling the base method.
        _paramStrs = Util.GetStringArrayFromString(paramStr, ';');
    }

    public virtual void End()
    {

    }
}
