// Stand-in for the Unity engine's Java bridge (billing, ads, sign-in, rating, offers on the phone): every call is
// printed to the console as "[host] name(args)" and does nothing else, so billing stays unpaid and never calls back.
using System;
using System.Linq;

namespace UnityEngine
{
    public class AndroidJavaObject
    {
        public AndroidJavaObject(string className, params object[] args) { }

        static string Arg(object a) { return a is string s ? "\"" + s + "\"" : Convert.ToString(a, System.Globalization.CultureInfo.InvariantCulture); }

        public void Call(string methodName, params object[] args) { Console.WriteLine("[host] " + methodName + "(" + string.Join(", ", args.Select(Arg)) + ")"); }
        public T GetStatic<T>(string fieldName)
        {
            Console.WriteLine("[host] " + fieldName);
            return typeof(T) == typeof(AndroidJavaObject) ? (T)(object)new AndroidJavaObject(fieldName) : default(T);
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}

namespace UnityEngine.SocialPlatforms
{
    public enum TimeScope { Today, Week, AllTime }
}
