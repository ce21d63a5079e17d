// Stand-in for Unity's Java bridge (AndroidJavaObject, AndroidJavaClass, AndroidJavaRunnable): no Java
// runs. Calls answer defaults, `runOnUiThread` runs the runnable at once, and a Toast made by
// `makeText` prints its text through Debug.Log when it is shown.
using System;

namespace UnityEngine
{
    public delegate void AndroidJavaRunnable();

    public class AndroidJavaObject
    {
        private readonly string m_ClassName;
        private readonly object[] m_Args;

        public AndroidJavaObject(string className, params object[] args)
        {
            m_ClassName = className;
            m_Args = args ?? new object[0];
        }

        public void Call(string methodName, params object[] args)
        {
            if (methodName == "runOnUiThread" && args.Length > 0 && args[0] is AndroidJavaRunnable)
            {
                ((AndroidJavaRunnable)args[0])();
            }
            else if (methodName == "show" && m_ClassName == "android.widget.Toast")
            {
                Debug.Log("Toast: " + (m_Args.Length > 1 ? Str(m_Args[1]) : ""));
            }
        }

        public ReturnType Call<ReturnType>(string methodName, params object[] args)
        {
            return Answer<ReturnType>(methodName, args);
        }

        public ReturnType CallStatic<ReturnType>(string methodName, params object[] args)
        {
            return Answer<ReturnType>(methodName, args);
        }

        public FieldType GetStatic<FieldType>(string fieldName)
        {
            return Answer<FieldType>(fieldName, new object[0]);
        }

        private T Answer<T>(string member, object[] args)
        {
            if (typeof(T) != typeof(AndroidJavaObject))
            {
                return default(T);
            }
            // Any reply typed as AndroidJavaObject is a new placeholder named after this class and
            // member (makeText gives a Toast holding the call's arguments), not a real Java object
            // as in Unity.
            string className = member == "makeText" ? "android.widget.Toast" : m_ClassName + "." + member;
            return (T)(object)new AndroidJavaObject(className, args);
        }

        private static string Str(object o)
        {
            AndroidJavaObject j = o as AndroidJavaObject;
            if (j != null)
            {
                return j.m_ClassName == "java.lang.String" && j.m_Args.Length > 0 ? Convert.ToString(j.m_Args[0]) : j.m_ClassName;
            }
            return Convert.ToString(o);
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}
