// Replacement of the publisher SDK's consent manager. It decides from the country code that the
// app's Java side reports (the machine's locale): an EU/EEA country whose user has not agreed gets
// the consent screen, and a missing country code, whose region cannot be told, asks for consent too.
// There is no IP look-up service here, so the region check is over once checkGdprOn returns.
// Consent is stored in a file under persistentDataPath.
using System.IO;
using UnityEngine;

public class GdprManager : MonoBehaviour
{
    static readonly string[] EEA =
    {
        "at", "be", "bg", "hr", "cy", "cz", "dk", "ee", "fi", "fr", "de", "gr", "hu", "ie", "it", "lv", "lt",
        "lu", "mt", "nl", "pl", "pt", "ro", "sk", "si", "es", "se", "is", "li", "no",
    };

    static GdprManager _instance;
    public static GdprManager Instance
    {
        get
        {
            if (_instance == null)
            {
                var go = new GameObject("GdprManager");
                DontDestroyOnLoad(go);
                _instance = go.AddComponent<GdprManager>();
            }
            return _instance;
        }
    }

    public bool isGdprPopOn { get; private set; }
    public bool isGDPROptionBtnOn { get; private set; }
    public bool isNoCountryCode { get; private set; }
    public bool isGdprIpChecking { get; private set; }

    static string agreeFile { get { return Path.Combine(Application.persistentDataPath, "gdpr_agree"); } }

    public void checkGdprOn()
    {
        isGdprIpChecking = true;
        var plugins = new AndroidJavaClass("com.velrovo.utils.Plugins").CallStatic<AndroidJavaObject>("Instance");
        string country = plugins.Call<string>("GetNationalCode");
        isNoCountryCode = string.IsNullOrEmpty(country) || country == "none";
        bool applies = isNoCountryCode || System.Array.IndexOf(EEA, country.ToLowerInvariant()) >= 0;
        isGDPROptionBtnOn = applies;
        isGdprPopOn = applies && !File.Exists(agreeFile);
        isGdprIpChecking = false;
    }

    public void setAgree()
    {
        Directory.CreateDirectory(Application.persistentDataPath);
        File.WriteAllText(agreeFile, "1");
        isGdprPopOn = false;
    }

    // Asks the Java side to open the privacy policy page.
    public void goDetailView()
    {
        new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity").Call("openGdprDetail");
    }
}
