// Stand-in for NGUI's EventDelegate (library not available here): a callback or a target method called by name through reflection.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

[Serializable]
public class EventDelegate
{
    public delegate void Callback();

    [Serializable]
    public class Parameter
    {
        public UnityEngine.Object obj;
        public string field;
        [NonSerialized] private object mValue;
        [NonSerialized] private bool mHasValue;

        public Parameter()
        {
        }

        public Parameter(UnityEngine.Object obj, string field)
        {
            this.obj = obj;
            this.field = field;
        }

        public Parameter(object val)
        {
            mValue = val;
            mHasValue = true;
        }

        // The value given directly, else the named field or property of obj read now, else obj itself.
        public object value
        {
            get
            {
                if (mHasValue)
                {
                    return mValue;
                }
                if ((object)obj != null && !string.IsNullOrEmpty(this.field))
                {
                    Type t = obj.GetType();
                    FieldInfo fi = t.GetField(this.field, Flags);
                    if (fi != null)
                    {
                        return fi.GetValue(obj);
                    }
                    PropertyInfo pi = t.GetProperty(this.field, Flags);
                    if (pi != null)
                    {
                        return pi.GetValue(obj, null);
                    }
                }
                return obj;
            }
            set
            {
                mValue = value;
                mHasValue = true;
            }
        }
    }

    const BindingFlags Flags = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;

    public MonoBehaviour target;
    public string methodName;
    public bool oneShot;
    [NonSerialized] private Callback mCallback;
    [SerializeField] private Parameter[] mParameters;

    public EventDelegate()
    {
    }

    public EventDelegate(Callback call)
    {
        Set(call);
    }

    public EventDelegate(MonoBehaviour target, string methodName)
    {
        Set(target, methodName);
    }

    public Parameter[] parameters
    {
        get
        {
            if (mParameters == null)
            {
                MethodInfo mi = FindMethod();
                int n = mi != null ? mi.GetParameters().Length : 0;
                mParameters = new Parameter[n];
                for (int i = 0; i < n; i++)
                {
                    mParameters[i] = new Parameter();
                }
            }
            return mParameters;
        }
    }

    public bool isValid
    {
        get { return mCallback != null || (target != null && !string.IsNullOrEmpty(methodName)); }
    }

    public void Set(Callback call)
    {
        mCallback = call;
        mParameters = null;
        target = call != null ? call.Target as MonoBehaviour : null;
        methodName = call != null ? call.Method.Name : null;
    }

    public void Set(MonoBehaviour target, string methodName)
    {
        mCallback = null;
        mParameters = null;
        this.target = target;
        this.methodName = methodName;
    }

    // Looks the method up on the target's class and its bases, public or not.
    MethodInfo FindMethod()
    {
        if ((object)target == null || string.IsNullOrEmpty(methodName))
        {
            return null;
        }
        for (Type t = target.GetType(); t != null; t = t.BaseType)
        {
            foreach (MethodInfo mi in t.GetMethods(Flags | BindingFlags.DeclaredOnly))
            {
                if (mi.Name == methodName)
                {
                    return mi;
                }
            }
        }
        return null;
    }

    public bool Execute()
    {
        // A callback made in code runs as is, unless a copy of its object re-pointed the target.
        if (mCallback != null && ((object)target == null || ReferenceEquals(mCallback.Target, target)))
        {
            mCallback();
            return true;
        }
        if (target == null)
        {
            return false;
        }
        MethodInfo mi = FindMethod();
        if (mi == null)
        {
            Debug.LogError("EventDelegate: " + target.GetType() + " has no method " + methodName);
            return false;
        }
        ParameterInfo[] pis = mi.GetParameters();
        object[] args = null;
        if (pis.Length > 0)
        {
            Parameter[] ps = parameters;
            args = new object[pis.Length];
            for (int i = 0; i < pis.Length; i++)
            {
                args[i] = i < ps.Length && ps[i] != null ? ps[i].value : null;
            }
        }
        try
        {
            mi.Invoke(target, args);
        }
        catch (TargetInvocationException ex)
        {
            System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(ex.InnerException).Throw();
        }
        return true;
    }

    // Runs every delegate of the list; a callback may change the list while it runs.
    // As in NGUI, an exception in one handler is logged and the others still run.
    public static void Execute(List<EventDelegate> list)
    {
        if (list == null)
        {
            return;
        }
        for (int i = 0; i < list.Count;)
        {
            EventDelegate del = list[i];
            if (del != null)
            {
                try
                {
                    del.Execute();
                }
                catch (Exception ex)
                {
                    Debug.LogException(ex);
                }
                if (i >= list.Count)
                {
                    break;
                }
                if (list[i] != del)
                {
                    continue;
                }
                if (del.oneShot)
                {
                    list.RemoveAt(i);
                    continue;
                }
            }
            i++;
        }
    }

    bool Same(Callback call)
    {
        return mCallback != null && mCallback.Equals(call);
    }

    public static EventDelegate Add(List<EventDelegate> list, Callback callback)
    {
        foreach (EventDelegate d in list)
        {
            if (d != null && d.Same(callback))
            {
                return d;
            }
        }
        EventDelegate del = new EventDelegate(callback);
        list.Add(del);
        return del;
    }

    public static void Add(List<EventDelegate> list, EventDelegate ev)
    {
        // Contains compares references here because this stub does not override Equals. NGUI's
        // EventDelegate overrides Equals to match the same callback, or the same target and method
        // name, so a separate but equal instance already counts as present there.
        if (!list.Contains(ev))
        {
            list.Add(ev);
        }
    }

    public static void Set(List<EventDelegate> list, Callback callback)
    {
        list.Clear();
        list.Add(new EventDelegate(callback));
    }

    public static bool Remove(List<EventDelegate> list, Callback callback)
    {
        return list.RemoveAll(d => d != null && d.Same(callback)) > 0;
    }

    public static bool Remove(List<EventDelegate> list, EventDelegate ev)
    {
        // Only this exact instance is removed, since Equals is not overridden here. In NGUI an
        // equal delegate (same callback, or same target and method) is also matched.
        return list.Remove(ev);
    }
}
