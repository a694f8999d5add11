// Stand-in for the app's Java side (the Android activity and its plug-ins: ads, billing, sign-in,
// real-time multiplayer, sharing, store pages) behind AndroidJavaClass/AndroidJavaObject.
// It records every "send" and answers only what can be answered on this machine: the locale, the
// version, a device id, sign-in (always succeeds) and matchmaking (no other player is online, so
// it offers a computer opponent). No ad is ever ready, no purchase is paid, no reward is granted.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        // Codes of the app's Java protocol that this stand-in answers.
        const int MULTIPLAY = 13, REMATCH = 14, SIGNIN = 20, SIGNOUT = 21;
        const int SIGNED_IN = 21, NOT_SIGNED = 27, FIND_NEW_MATCH = 12;

        internal readonly string className;
        internal AndroidJavaObject(string className) { this.className = className; }

        public void Call(string method, params object[] args)
        {
            Host.JavaCalls.Add(new Host.JavaCall { method = method, args = args });
            if (method != "send" || args.Length == 0 || !(args[0] is int type)) return;
            if (type == SIGNIN)
            {
                Host.SendMessage("Adapter", "receive", SIGNED_IN.ToString());
                if (args.Length > 1 && args[1] is int followUp) CarryOut(followUp);
            }
            else if (type == SIGNOUT) Host.SendMessage("Adapter", "receive", NOT_SIGNED.ToString());
            else if (type == MULTIPLAY || type == REMATCH) CarryOut(type);
        }

        // The matchmaker answers "find new match"; anything else a sign-in carried (achievements,
        // leaderboards) is opened, which is recorded.
        static void CarryOut(int type)
        {
            if (type == MULTIPLAY || type == REMATCH) Host.SendMessage("Adapter", "receive", FIND_NEW_MATCH.ToString());
            else Host.JavaCalls.Add(new Host.JavaCall { method = "opened", args = new object[] { type } });
        }

        public T Call<T>(string method, params object[] args)
        {
            Host.JavaCalls.Add(new Host.JavaCall { method = method, args = args });
            object answer = null;
            switch (method)
            {
                case "GetLanguageCode": answer = Host.LanguageCode; break;
                case "GetNationalCode": answer = Host.CountryCode; break;
                case "getVersionName": answer = Application.version; break;
            }
            return answer is T t ? t : default(T);
        }

        public T GetStatic<T>(string field)
        {
            return typeof(T) == typeof(AndroidJavaObject) ? (T)(object)new AndroidJavaObject(field) : default(T);
        }

        public T CallStatic<T>(string method, params object[] args)
        {
            if (typeof(T) == typeof(AndroidJavaObject)) return (T)(object)new AndroidJavaObject(method);
            if (method == "getDeviceUuid" && typeof(T) == typeof(string)) return (T)(object)Host.DeviceId;
            return default(T);
        }

        public void Dispose() { }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}
