/*
 * Wraps Android Java calls made from Unity. The current activity is looked up once through
 * UnityPlayer and cached. Each send overload calls the activity's Java send with the same
 * arguments, and Java picks the matching overload. Each query creates a helper Java object, reads
 * one string, disposes both references and falls back to a fixed default on a null or empty
 * result.
 */
using UnityEngine;

public class AndroidManager
{
    private AndroidJavaClass _jc;
    private AndroidJavaObject _jo;

    /// <summary>
    /// Created on first use and kept for the life of this object; it serves only to reach
    /// currentActivity.
    /// </summary>
    private AndroidJavaClass jc
    {
        get
        {
            if (_jc == null)
            {
                _jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            }
            return _jc;
        }
    }
    /// <summary>
    /// The activity reference is read once and reused for every later call.
    /// </summary>
    private AndroidJavaObject jo
    {
        get
        {
            if (_jo == null)
            {
                _jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
            }
            return _jo;
        }
    }

    public void send(int type)
    {
        // Arguments are passed boxed, so the activity needs a send method with matching
        // parameters, e.g. (int) here and (int, String) for the string overload.
        jo.Call("send", type);
    }

    public void send(int type, int data)
    {
        jo.Call("send", type, data);
    }

    public void send(int type, string data)
    {
        jo.Call("send", type, data);
    }

    public void send(int type, string strData, int intData)
    {
        jo.Call("send", type, strData, intData);
    }

    public void send(int type, byte[] data)
    {
        jo.Call("send", type, data);
    }

    public void send(int type, int data, byte[] byteArray)
    {
        jo.Call("send", type, data, byteArray);
    }

    public void send(int type, string strData0, string strData1, string strData2)
    {
        jo.Call("send", type, strData0, strData1, strData2);
    }

    public string getNationalCode()
    {
        // "none" is returned on a null or empty result, and GameManager treats "none" as no known
        // national code.
        string data = "none";
        AndroidJavaClass playerClass = new AndroidJavaClass("com.velrovo.utils.Plugins");
        AndroidJavaObject playerActivityContext = playerClass.CallStatic<AndroidJavaObject>("Instance");
        string national = playerActivityContext.Call<string>("GetNationalCode");
        // Both references are disposed right after the call, so every query does a fresh lookup.
        playerClass.Dispose();
        playerActivityContext.Dispose();
        if (!string.IsNullOrEmpty(national))
        {
            data = national;
        }
        return data;
    }

    public string getLanguageCode()
    {
        string data = "en";
        AndroidJavaClass playerClass = new AndroidJavaClass("com.velrovo.utils.Plugins");
        AndroidJavaObject playerActivityContext = playerClass.CallStatic<AndroidJavaObject>("Instance");
        string language = playerActivityContext.Call<string>("GetLanguageCode");
        playerClass.Dispose();
        playerActivityContext.Dispose();
        if (!string.IsNullOrEmpty(language))
        {
            data = language;
        }
        return data;
    }

    public string getUUID()
    {
        string data = string.Empty;
        AndroidJavaClass uuidClass = new AndroidJavaClass("com.velrovo.utils.Reward");        
        // The activity is passed as the argument, and an empty string is returned on a null or
        // empty result.
        string _uuid = uuidClass.CallStatic<string>("getDeviceUuid", jo);
        uuidClass.Dispose();
        if (!string.IsNullOrEmpty(_uuid))
        {
            data = _uuid;
        }
        return data;
    }

    public string getVersionName()
    {
        string data = "1.0.0";
        AndroidJavaClass playerClass = new AndroidJavaClass("com.velrovo.utils.Plugins");
        AndroidJavaObject playerActivityContext = playerClass.CallStatic<AndroidJavaObject>("Instance");
        string version = playerActivityContext.Call<string>("getVersionName");
        playerClass.Dispose();
        playerActivityContext.Dispose();
        if(!string.IsNullOrEmpty(version))
        {
            data = version;
        }
        return data;
    }
}
