// Stand-in for Unity's AndroidJava bridge, written for this project from how src calls it; not
// Unity's code. There is no Java here: every call is logged, and results are empty (a fresh
// object, 0, null; a constant's own name for GetStatic<string>).
using System.Linq;

namespace UnityEngine
{
    public class AndroidJavaObject
    {
        readonly string name;

        public AndroidJavaObject(string className, params object[] args)
        {
            name = className;
            Record("new " + className + "(" + Join(args) + ")");
        }

        // An empty result object or a class, named without recording a "new".
        protected AndroidJavaObject(string objectName, bool unused)
        {
            name = objectName;
        }

        public override string ToString() => name;

        public void Call(string methodName, params object[] args)
        {
            Record(name + "." + methodName + "(" + Join(args) + ")");
        }

        public T Call<T>(string methodName, params object[] args)
        {
            string call = name + "." + methodName + "(" + Join(args) + ")";
            Record(call);
            return Empty<T>(call);
        }

        public T CallStatic<T>(string methodName, params object[] args) => Call<T>(methodName, args);

        public T GetStatic<T>(string fieldName)
        {
            Record(name + "." + fieldName);
            if (typeof(T) == typeof(string))
                return (T)(object)fieldName;
            return Empty<T>(name + "." + fieldName);
        }

        public T Get<T>(string fieldName)
        {
            Record(name + "." + fieldName);
            return Empty<T>(name + "." + fieldName);
        }

        static T Empty<T>(string resultName)
        {
            if (typeof(T) == typeof(AndroidJavaObject))
                return (T)(object)new AndroidJavaObject(resultName, false);
            return default(T);
        }

        static string Join(object[] args)
        {
            if (args == null)
                return "";
            return string.Join(", ", args.Select(a => a == null ? "null" : a.ToString()));
        }

        static void Record(string call)
        {
            Debug.Log("AndroidJava: " + call);
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className, false)
        {
        }
    }
}
