/*
 * Base for movement strategies: Init stores the moving transform, target, parameters and flip
 * flag, and Update does nothing until overridden. Init is to run before Update, since the shown
 * subclasses read these fields there.
 */
using UnityEngine;

public class TransMoveBase
{
    protected Transform _target;
    protected Transform _trans;
    protected TransMoveParamBase _param;

    protected bool _flipped;
    protected Callback hitCallback;

    public Transform Target
    {
        get { return _target; }
    }

    public Transform Trans
    {
        get { return _trans; }
    }

    public TransMoveBase()
    {
    }

    public virtual void Init(Transform trans, Transform target, TransMoveParamBase param, bool flipped)
    {
        _trans = trans;
        _target = target;
        _param = param;
        _flipped = flipped;
    }

    public virtual void Update()
    {
    }


}
[System.Serializable]
public class TransMoveParamBase
{
    /// <summary>
    /// World units per second; the shown subclasses multiply it by Time.deltaTime.
    /// </summary>
    public float Speed = 7f;
}
