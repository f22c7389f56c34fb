// Stand-in for UnityEngine's AndroidJavaClass and AndroidJavaObject (engine not available here): there is no Android runtime, so creating one throws (the callers catch it and skip the Java side).
using System;

namespace UnityEngine
{
    public class AndroidJavaObject
    {
        protected AndroidJavaObject()
        {
            throw new Exception("no Android runtime");
        }

        public void Call(string methodName, params object[] args)
        {
            throw new Exception("no Android runtime");
        }

        public ReturnType Call<ReturnType>(string methodName, params object[] args)
        {
            throw new Exception("no Android runtime");
        }

        public FieldType Get<FieldType>(string fieldName)
        {
            throw new Exception("no Android runtime");
        }

        public FieldType GetStatic<FieldType>(string fieldName)
        {
            throw new Exception("no Android runtime");
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className)
        {
        }
    }
}
