// Stand-in for the Unity engine's Android bridge (AndroidJavaClass/AndroidJavaObject). No device is
// here: each call is recorded, and the device's answer, if any, comes back through
// GameObject.SendMessage on the callback object, as the device would send it (see AndroidDevice).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        public string className { get; private set; }
        public AndroidJavaObject(string className, params object[] args) { this.className = className; }
        public void Call(string methodName, params object[] args) { AndroidDevice.Receive(className, methodName, args); }
        public T Call<T>(string methodName, params object[] args)
        {
            AndroidDevice.Receive(className, methodName, args);
            return default(T);
        }
        public T GetStatic<T>(string fieldName)
        {
            if (typeof(T) == typeof(AndroidJavaObject)) return (T)(object)new AndroidJavaObject(className + "." + fieldName);
            return default(T);
        }
        public T Get<T>(string fieldName) { return GetStatic<T>(fieldName); }
        public void Dispose() { }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }

    // The device side: records calls and answers those it answers through SendMessage.
    public static class AndroidDevice
    {
        public struct CallRecord { public string target, method; public object[] args; }
        public static readonly List<CallRecord> Calls = new List<CallRecord>();
        // How the device answers a call: (method, args) -> (callback object, callback method, argument), or null.
        public static Func<string, object[], (string obj, string method, string arg)?> Answer = (m, a) => null;

        internal static void Receive(string target, string method, object[] args)
        {
            Calls.Add(new CallRecord { target = target, method = method, args = args });
            var reply = Answer(method, args);
            if (reply == null) return;
            GameObject go = GameObject.Find(reply.Value.obj);
            if (go != null) go.SendMessage(reply.Value.method, reply.Value.arg, SendMessageOptions.DontRequireReceiver);
        }
    }
}
