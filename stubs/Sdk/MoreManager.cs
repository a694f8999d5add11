// Replacement of the publisher SDK's cross-promotion ("more games") service. There is no
// promotion server here: it works from what its folder (persistentDataPath "more/") holds. The
// promotion view is ready when the background "bg.png" is there; the icon and button images are
// read from the files named below, and icon i's package from line i of "packages.txt" (one
// package a line; no list or no line leaves it empty).
using System.IO;
using UnityEngine;

public class MoreManager : MonoBehaviour
{
    public enum MOBI_EXIST { _notExist, _exist }

    public class IconInfo
    {
        public string strPackage = string.Empty;
        public string strImgfile = string.Empty;
        public MOBI_EXIST nExist = MOBI_EXIST._notExist;
    }

    public class MoreEtcImgInfo
    {
        public string strBackgroundfile = string.Empty;
        public string strBtnbackfile = string.Empty;
        public string strGotitfile = string.Empty;
        public string strXbtnfile = string.Empty;
        public string strMorebtnfile = string.Empty;
        public string strStartbtnfile = string.Empty;
    }

    static MoreManager _instance;
    public static MoreManager Instance
    {
        get
        {
            if (_instance == null)
            {
                var go = new GameObject("MoreManager");
                DontDestroyOnLoad(go);
                _instance = go.AddComponent<MoreManager>();
            }
            return _instance;
        }
    }

    // Screen layout of the promotion page: 0 is the 2 by 6 grid.
    public int m_cScreen = 0;

    static string folder { get { return Path.Combine(Application.persistentDataPath, "more"); } }

    public bool isMoreViewOk() { return File.Exists(Path.Combine(folder, "bg.png")); }

    public void getIconlist(ref IconInfo[] iconList, ref MoreEtcImgInfo etcImgInfo)
    {
        string dir = folder;
        string list = Path.Combine(dir, "packages.txt");
        string[] packages = File.Exists(list) ? File.ReadAllLines(list) : new string[0];
        for (int i = 0; i < iconList.Length; i++)
            iconList[i] = new IconInfo
            {
                strPackage = i < packages.Length ? packages[i] : string.Empty,
                strImgfile = Path.Combine(dir, "icon" + i + ".png"),
            };
        etcImgInfo = new MoreEtcImgInfo
        {
            strBackgroundfile = Path.Combine(dir, "bg.png"),
            strBtnbackfile = Path.Combine(dir, "btnback.png"),
            strGotitfile = Path.Combine(dir, "gotit.png"),
            strXbtnfile = Path.Combine(dir, "xbtn.png"),
            strMorebtnfile = Path.Combine(dir, "morebtn.png"),
            strStartbtnfile = Path.Combine(dir, "startbtn.png"),
        };
    }
}
