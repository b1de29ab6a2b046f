// Stand-ins for what only the device or Unity's standard assets give: the Android Java bridge
// (a share intent is recorded and its start logged), the Blur image effect (only its enabled flag
// is read) and the Assertions namespace, which the scripts name but do not call.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class AndroidJavaObject
    {
        public static readonly List<AndroidJavaObject> Started = new List<AndroidJavaObject>();
        public readonly string className;
        public readonly List<string> calls = new List<string>();

        public AndroidJavaObject(string className, params object[] args)
        {
            this.className = className;
        }

        public void Call(string methodName, params object[] args)
        {
            calls.Add(methodName + "(" + string.Join(", ", args.Select(a => (a as AndroidJavaObject)?.className ?? a)) + ")");
            if (methodName == "startActivity" && args.Length > 0 && args[0] is AndroidJavaObject intent)
            {
                Started.Add(intent);
                Debug.Log("Android: startActivity " + string.Join("; ", intent.calls));
            }
        }

        public T Call<T>(string methodName, params object[] args)
        {
            Call(methodName, args);
            return this is T self ? self : default(T);
        }

        public T GetStatic<T>(string fieldName)
        {
            if (typeof(T) == typeof(string))
            {
                return (T)(object)(className + "." + fieldName);
            }
            return (T)(object)new AndroidJavaObject(className + "." + fieldName);
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className)
        {
        }
    }
}

namespace UnityStandardAssets.ImageEffects
{
    public class Blur : UnityEngine.Behaviour
    {
    }
}

namespace UnityEngine.Assertions
{
    public static class Assert
    {
    }
}
