// Part of the stand-in for the Unity engine: the Android bridge (a device with nothing unusual to report) and permissions.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class AndroidJavaProxy
    {
        /// <summary>
        /// The interface name is ignored in this stub, while in Unity it names the Java interface
        /// whose calls reach this proxy's methods.
        /// </summary>
        public AndroidJavaProxy(string javaInterface) { }
    }

    // Every call is logged and answered with defaults; a proxy handed over is called back on its own methods, with default arguments.
    public class AndroidJavaObject : IDisposable
    {
        readonly string className;
        bool disposed;

        public AndroidJavaObject(string className, params object[] args)
        {
            this.className = className;
            Answer("<init>", args);
        }

        private protected AndroidJavaObject(string className, bool silent) { this.className = className; }

        object Answer(string member, object[] args, Type returns = null)
        {
            if (disposed) throw new ObjectDisposedException(className);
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

        // Releases the handle: the object answers no call after this.
        public void Dispose() => disposed = true;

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

        static readonly HashSet<string> granted = new HashSet<string>();

        // The user answers each dialog AnswerSeconds after it opens (at once by default) and grants
        // unless Denies; a test sets both, and they hold over a restart. While a dialog is open the application has no focus and
        // a second request shows nothing, as on Android.
        public static float AnswerSeconds;
        public static bool Denies;
        static string asking;
        static float answerAt;

        internal static bool DialogOpen
        {
            get
            {
                Answer();
                return asking != null;
            }
        }

        static void Answer()
        {
            if (asking == null || Time.time < answerAt) return;
            if (Denies) Debug.Log("[permission] denied " + asking);
            else if (granted.Add(asking)) Debug.Log("[permission] granted " + asking);
            asking = null;
        }

        public static bool HasUserAuthorizedPermission(string permission)
        {
            Answer();
            return granted.Contains(permission);
        }

        public static void RequestUserPermission(string permission)
        {
            if (DialogOpen) return;
            asking = permission;
            answerAt = Time.time + AnswerSeconds;
            Answer();
        }

        internal static void Reset()
        {
            granted.Clear();
            asking = null;
        }
    }
}
