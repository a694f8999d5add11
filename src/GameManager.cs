/*
 * Holds session-wide game state as a singleton that survives scene loads. It keeps the mode and
 * type, both players' names and national codes, and multiplayer flags set from Adapter callbacks.
 * Language and national code are fetched through Adapter on first read, and assigning the language
 * also selects the XmlLocalization language. It builds the 28-byte info block sent to an opponent,
 * shuffling the 25 panel numbers into panelNumList. It also turns in-app purchase indices and
 * price strings into diamonds and display prices.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class GameManager : MonoBehaviour
{
    private static GameManager _instance = null;
    private string _myNational;
    public enum GameMode
    {
        STAGE = 0, CHALLENGE, TWO_PLAYER, MULTI
    }
    public enum GameType
    {
        CAN = 0, PANEL, PLATE, FRUITS, RTARGET, PARASUIT, HTARGET, DRUM, ONESHOT
    }
    public enum Ads
    {
        ENGLISH = 0, KOREAN, JAPANESE, CHINA_CN, CHINA_TW, GERMANY, ITALIAN, SPANISH, FRENCH, INDONESIA, PORTUGUESE, VIETNAM, TURKISH, THAI, RUSSIAN, HINDI
    }
    public enum TutorialType
    {
        FIRST = 0
    }

    /// <summary>
    /// Every access runs init, which uses the cached, found or newly created instance, so the
    /// getter never returns null.
    /// </summary>
    public static GameManager Instance
    {
        get { init(); return _instance; }
    }

    static void init()
    {
        if (_instance == null)
            _instance = (GameManager)FindObjectOfType(typeof(GameManager));
        if (_instance == null)
        {
            var go = new GameObject("GameManager");
            _instance = go.AddComponent<GameManager>();
        }
    }

    void Awake()
    {
        DontDestroyOnLoad(gameObject);
    }

    public GameMode gameMode
    {
        get;
        set;
    }

    public GameType gameType
    {
        get;
        set;
    }

    public int gamePlayCount
    {
        get;
        set;
    }

    /// <summary>
    /// The getter assigns through the setter, so the first read both fetches the device language
    /// and applies the localization language.
    /// </summary>
    public string myLanguage
    {
        get
        {
            if (string.IsNullOrEmpty(_myLanguage))
            {
                myLanguage = Adapter.Instance.getLanguageCode();
            }
            return _myLanguage;
        }
        set
        {
            _myLanguage = value;
            // A null or empty value becomes "en". Unknown codes select English localization, but
            // _myLanguage keeps the code as given.
            if (string.IsNullOrEmpty(_myLanguage))
            {
                _myLanguage = "en";
            }
            if (_myLanguage.Equals("ko"))
            {
                XmlLocalization.Instance.m_GameLanguage = XmlLocalization.Language.ko;
            }
            else if (_myLanguage.Equals("ja"))
            {
                XmlLocalization.Instance.m_GameLanguage = XmlLocalization.Language.ja;
            }
            else if (_myLanguage.Equals("zhs"))
            {
                XmlLocalization.Instance.m_GameLanguage = XmlLocalization.Language.zhs;
            }
            else if (_myLanguage.Equals("zht"))
            {
                XmlLocalization.Instance.m_GameLanguage = XmlLocalization.Language.zht;
            }
            else if (_myLanguage.Equals("de"))
            {
                XmlLocalization.Instance.m_GameLanguage = XmlLocalization.Language.de;
            }
            else if (_myLanguage.Equals("it"))
            {
                XmlLocalization.Instance.m_GameLanguage = XmlLocalization.Language.it;
            }
            else if (_myLanguage.Equals("es"))
            {
                XmlLocalization.Instance.m_GameLanguage = XmlLocalization.Language.es;
            }
            else if (_myLanguage.Equals("fr"))
            {
                XmlLocalization.Instance.m_GameLanguage = XmlLocalization.Language.fr;
            }
            else if (_myLanguage.Equals("id"))
            {
                XmlLocalization.Instance.m_GameLanguage = XmlLocalization.Language.id;
            }
            else if (_myLanguage.Equals("pt"))
            {
                XmlLocalization.Instance.m_GameLanguage = XmlLocalization.Language.pt;
            }
            else if (_myLanguage.Equals("vi"))
            {
                XmlLocalization.Instance.m_GameLanguage = XmlLocalization.Language.vi;
            }
            else if (_myLanguage.Equals("tr"))
            {
                XmlLocalization.Instance.m_GameLanguage = XmlLocalization.Language.tr;
            }
            else if (_myLanguage.Equals("th"))
            {
                XmlLocalization.Instance.m_GameLanguage = XmlLocalization.Language.en;
            }
            else if (_myLanguage.Equals("ru"))
            {
                XmlLocalization.Instance.m_GameLanguage = XmlLocalization.Language.ru;
            }
            else if (_myLanguage.Equals("hi"))
            {
                XmlLocalization.Instance.m_GameLanguage = XmlLocalization.Language.hi;
            }
            else
            {
                XmlLocalization.Instance.m_GameLanguage = XmlLocalization.Language.en;
            }
        }
    }
    private string _myLanguage = string.Empty;

    public bool isKorLan
    {
        get
        {
            // Reads myLanguage, so it can trigger the first language lookup.
            return myLanguage.CompareTo("ko") == 0;
        }
    }

    public string myNational
    {
        get
        {
            // The raw value is cached, but longer codes are cut to two characters on every read,
            // e.g. "en-US" returns "en". "none" and codes of two or fewer characters come back
            // unchanged.
            if (string.IsNullOrEmpty(_myNational))
            {
                _myNational = Adapter.Instance.getNationalCode();
            }
            if (_myNational.Length <= 2 || _myNational.Equals("none"))
            {
                return _myNational;
            }
            return _myNational.Substring(0, 2);
        }

        set
        {
            _myNational = value;
        }
    }

    public string enemyNational
    {
        get
        {
            return _enemyNational;
        }

        set
        {
            _enemyNational = value;
        }
    }

    public string myName
    {
        get
        {
            return _myname;
        }

        set
        {
            _myname = value;
        }
    }

    public string enemyName
    {
        get
        {
            return _enemyName;
        }

        set
        {
            _enemyName = value;
        }
    }

    public bool isKorVer
    {
        get
        {
            // True when the language is "ko", the national code is "kr", or no national code is
            // known ("none").
            bool answer = myLanguage.Equals("ko") || myNational.Equals("none") || myNational.Equals("kr");
            return answer;
        }
    }

    private string _enemyNational = "none";
    private string _myname = "ME";
    private string _enemyName = "Player";

    public int displayMissionInfo
    {
        get;
        set;
    }

    public bool isYoutubeButton
    {
        get;
        set;
    }

    public int getChallengeIndex(int level)
    {
        // Levels 1 to 10 map straight to the first ten entries, and the level must be 1 or more.
        // From level 11 the result counts up from entry 10 and becomes entry 12 once it passes
        // entry 11. Example: level 11 gives 80, level 431 gives 500, and level 432 gives 501,
        // which exceeds 500, so 2222 is returned.
        int[] challengeIndexes = { 2001, 2002, 2003, 2004, 2005, 2006, 2007, 2008, 2009, 2010, 80, 500, 2222 };
        if (level <= 10)
        {
            return challengeIndexes[level - 1];
        }
        else
        {
            int index = challengeIndexes[10] + level - 11;
            if (index > challengeIndexes[11])
            {
                return challengeIndexes[12];
            }
            return index;
        }
    }

    public bool isSignin
    {
        get
        {
            return _isSignin;
        }

        set
        {
            // Every assignment of true, even a repeated one, reruns the achievement check and
            // resubmits all leaderboards. Assigning false only stores the flag.
            _isSignin = value;
            if(isSignin)
            {
                PlayerInfo.Instance.checkAchievement();
                PlayerInfo.Instance.submitAllLeaderboards();
            }
        }
    }
    private bool _isSignin;

    public bool isComputer
    {
        get;
        set;
    }

    public bool isEnemyLeft
    {
        get;
        set;
    }

    public bool isReadyForStart
    {
        get;
        set;
    }

    public int enemyBallType
    {
        get;
        set;
    }
    
    public int startPlayer
    {
        get;
        set;
    }

    public bool isCloudSaveAble
    {
        get;
        set;
    }

    /// <summary>
    /// Filled by Adapter.receiveByteArray with type 3 payloads in arrival order.
    /// </summary>
    public System.Collections.Generic.Queue<byte[]> multiData = new System.Collections.Generic.Queue<byte[]>();

    /// <summary>
    /// Layout: bytes 0-1 hold the national code as UTF-8 (both zero for "none"), byte 2 the
    /// equipped ball, and bytes 3-27 the 25 shuffled panel numbers. Every read reshuffles and
    /// overwrites panelNumList.
    /// </summary>
    public byte[] myMultiInfo
    {
        get
        {
            byte[] data = new byte[28];
            if (myNational.Equals("none"))
            {
                data[0] = 0;
                data[1] = 0;
            }
            else
            {
                byte[] bytes = System.Text.Encoding.UTF8.GetBytes(myNational);
                System.Array.Copy(bytes, 0, data, 0, 2);
            }
            data[2] = (byte)PlayerInfo.Instance.equipBall;
            // Two each of 5, 4, 3 and 2 plus seventeen 1s make 25 values, one per panelNumList
            // slot.
            byte[] rangeArray = new byte[] { 5, 5, 4, 4, 3, 3, 2, 2, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1 };
            for(int i = 0; i < rangeArray.Length; ++i)
            {
                // Draws without replacement: a random index is picked from the unused prefix and
                // refilled with the last unused value. E.g. at i=0, picking index 3 takes a 4 and
                // copies the final 1 into slot 3; then i=1 draws only from indices 0..23.
                int ran = UnityEngine.Random.Range(0, rangeArray.Length - i);
                panelNumList[i] = rangeArray[ran];
                data[3 + i] = panelNumList[i];
                rangeArray[ran] = rangeArray[rangeArray.Length - 1 - i];
            }
            return data;
    	}
    }

    /// <summary>
    /// Always 25 entries. myMultiInfo writes it, and Adapter.gamestart writes it for the second
    /// player.
    /// </summary>
    public byte[] panelNumList = new byte[25];

    public int pingDelayTime
    {
        get;
        set;
    }

    public bool isMatching
    {
        get;
        set;
    }

    public bool isWaiting
    {
        get;
        set;
    }

    public void setRandomAI()
    {
        List<string> names = new List<string>();
        List<string> nationals = new List<string>();
        names.Add("Sophia");
        names.Add("Aiden");
        names.Add("Emma");
        names.Add("Olivia");
        names.Add("Liam");
        names.Add("Ava");
        names.Add("Lucas");
        names.Add("Mia");
        names.Add("Noah");
        names.Add("Zoe");
        names.Add("Mason");
        names.Add("Lily");
        names.Add("Ethan");
        names.Add("Emily");
        names.Add("Caden");
        names.Add("Chloe");
        names.Add("Logan");
        names.Add("Avery");
        names.Add("Jack");
        names.Add("Layla");
        names.Add("Luke");
        names.Add("Harper");
        names.Add("James");
        names.Add("Ella");
        names.Add("Jayce");
        names.Add("Amelia");
        names.Add("Caleb");
        names.Add("Riley");
        names.Add("Aria");
        names.Add("Carter");
        names.Add("Hailey");
        names.Add("Ryan");
        names.Add("Hannah");
        names.Add("Oliver");
        names.Add("Evelyn");
        names.Add("Daniel");
        names.Add("Adalyn");
        names.Add("Henry");
        names.Add("Ellie");
        names.Add("Owen");
        names.Add("Nora");
        names.Add("Dylan");
        names.Add("Grace");
        names.Add("Isaac");
        names.Add("Anna");
        names.Add("Wyatt");
        names.Add("Sarah");
        names.Add("Andrew");
        names.Add("Leah");
        names.Add("Josha");
        names.Add("Kylie");
        names.Add("Eli");
        names.Add("Mila");
        names.Add("Claire");
        names.Add("David");
        names.Add("Samuel");
        names.Add("Evan");
        names.Add("Gavin");
        nationals.Add("us");
        nationals.Add("au");
        nationals.Add("ca");
        nationals.Add("gb");
        // The name and the national code are drawn independently and uniformly for the computer
        // opponent.
        int nameIndex = UnityEngine.Random.Range(0, names.Count);
        enemyName = names[nameIndex];
        nameIndex = UnityEngine.Random.Range(0, nationals.Count);
        enemyNational = nationals[nameIndex];
    }

    public bool isRewardAdReady
    {
        get;
        set;
    }
    /// <summary>
    /// Six slots, matching the indices 0..5 that rewardInappPurchase handles.
    /// </summary>
    private string[] _price = new string[6];
    public void setInappPrice(string prices)
    {
        string[] parse = prices.Split('|');
        // Exactly six fields replace the whole array. Any other count resets every slot to
        // Def.INAPP_PRICE rather than keeping partial data.
        if (parse.Length == _price.Length)
        {
            _price = parse;
        }
        else
        {
            for (int i = 0; i < _price.Length; ++i)
            {
                _price[i] = Def.INAPP_PRICE;
            }
        }
    }

    public string getInappPrice(int index)
    {
        // Empty slots fall back to Def.INAPP_PRICE. The index must be within 0..5.
        if (_price == null || string.IsNullOrEmpty(_price[index]))
        {
            return Def.INAPP_PRICE;
        }
        return _price[index];
    }


    public void rewardInappPurchase(int idx)
    {
        // Index 0 and every unlisted index grant 300 diamonds, so an unexpected index still
        // rewards.
        switch (idx)
        {
            case 0:
            default:
                PlayerInfo.Instance.diamond += 300;
                break;
            case 1:
                PlayerInfo.Instance.diamond += 500;
                break;
            case 2:
                PlayerInfo.Instance.diamond += 1100;
                break;
            case 3:
                PlayerInfo.Instance.diamond += 3600;
                break;
            case 4:
                PlayerInfo.Instance.diamond += 6500;
                break;
            case 5:
                PlayerInfo.Instance.diamond += 15000;
                break;
        }
    }
}
