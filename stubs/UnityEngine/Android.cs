// Part of the stand-in for the Unity engine: the Android bridge (a device with nothing unusual to report) and permissions.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class AndroidJavaProxy
    {
        public AndroidJavaProxy(string javaInterface) { }
    }

    // Every call is logged and answered with defaults; a proxy handed over is called back on its own methods, with default arguments.
    public class AndroidJavaObject
    {
        readonly string className;

        public AndroidJavaObject(string className, params object[] args)
        {
            this.className = className;
            Answer("<init>", args);
        }

        private protected AndroidJavaObject(string className, bool silent) { this.className = className; }

        object Answer(string member, object[] args, Type returns = null)
        {
            Debug.Log("[android] " + className + "." + member);
            foreach (AndroidJavaProxy proxy in (args ?? Array.Empty<object>()).OfType<AndroidJavaProxy>())
                foreach (MethodInfo m in proxy.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                             .Where(m => !m.IsSpecialName && !m.Name.Contains('<') && !m.IsGenericMethodDefinition))
                {
                    try { m.Invoke(proxy, m.GetParameters().Select(p => p.ParameterType.IsValueType ? Activator.CreateInstance(p.ParameterType) : null).ToArray()); }
                    catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
                }
            if (returns != null && StandIn.Player.AndroidAnswers.TryGetValue(className + "." + member, out object answer)) return answer;
            if (returns == null || returns == typeof(string)) return null;
            if (typeof(AndroidJavaObject).IsAssignableFrom(returns)) return new AndroidJavaObject(className + "." + member, true);
            return returns.IsValueType ? Activator.CreateInstance(returns) : null;
        }

        public void Call(string methodName, params object[] args) => Answer(methodName, args);
        public T Call<T>(string methodName, params object[] args) => (T)Answer(methodName, args, typeof(T));
        public void CallStatic(string methodName, params object[] args) => Answer(methodName, args);
        public T CallStatic<T>(string methodName, params object[] args) => (T)Answer(methodName, args, typeof(T));
        public T Get<T>(string fieldName) => (T)Answer(fieldName, null, typeof(T));
        public T GetStatic<T>(string fieldName) => (T)Answer(fieldName, null, typeof(T));
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className, true) { }
    }
}

namespace UnityEngine.Android
{
    public struct Permission
    {
        public const string FineLocation = "android.permission.ACCESS_FINE_LOCATION";
        public const string ExternalStorageRead = "android.permission.READ_EXTERNAL_STORAGE";
        public const string ExternalStorageWrite = "android.permission.WRITE_EXTERNAL_STORAGE";

        internal static readonly HashSet<string> granted = new HashSet<string>();

        public static bool HasUserAuthorizedPermission(string permission) => granted.Contains(permission);

        // The user grants what is asked.
        public static void RequestUserPermission(string permission)
        {
            if (granted.Add(permission)) Debug.Log("[permission] granted " + permission);
        }
    }
}
