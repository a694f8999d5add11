/*
 * Bridges game code and the Android host. Outgoing MESSAGE values are cast to int and forwarded
 * through AndroidManager. Incoming calls arrive as strings and are parsed into a type code plus an
 * optional int, string or byte payload. The type code picks a branch that updates GameManager,
 * Game or PlayerInfo state. Adapter is a singleton that survives scene loads, and its manager is
 * created only in Awake, so every send depends on Awake having run. gamestart rebuilds the board
 * from the opponent's info bytes, mirroring the computer-opponent setup in receive.
 */
using System;
using System.Xml.Serialization;
using UnityEngine;

public class Adapter : MonoBehaviour
{
    private static Adapter _instance = null;

    /// <summary>
    /// Set in Awake, and every send overload dereferences it, so a send on an instance whose Awake
    /// has not run fails.
    /// </summary>
    private AndroidManager _manager;

    /// <summary>
    /// Returns the cached instance, else the first Adapter found, else a new GameObject named
    /// Adapter carrying this component. AddComponent runs Awake at once, so a freshly created
    /// instance already has its manager.
    /// </summary>
    public static Adapter Instance
    {
        get
        {
            if (_instance == null)
                _instance = (Adapter)FindObjectOfType(typeof(Adapter));
            if (_instance == null)
            {
                var go = new GameObject("Adapter");
                _instance = go.AddComponent<Adapter>();
            }
            return _instance;
        }
    }

    void Awake()
    {
        DontDestroyOnLoad(gameObject);
        createManager();
    }

    void createManager()
    {
        _manager = new AndroidManager();
    }

    public void send(MESSAGE type)
    {
        // This one message type is dropped silently only when reviewVisibleCount is exactly 2. Any
        // other count lets it through.
        if (type == MESSAGE.SHOW_ADMOB_INTER && PlayerInfo.Instance.reviewVisibleCount == 2)
            return;

        send((int)type);
    }

    void send(int type)
    {
        _manager.send(type);
    }

    public void send(MESSAGE type, int data)
    {
        send((int)type, data);
    }

    void send(int type, int data)
    {
        _manager.send(type, data);
    }

    public void send(MESSAGE type, string data)
    {
        send((int)type, data);
    }

    void send(int type, string data)
    {
        _manager.send(type, data);
    }

    public void send(MESSAGE type, string strData, int intData)
    {
        send((int)type, strData, intData);
    }

    void send(int type, string strData, int intData)
    {
        _manager.send(type, strData, intData);
    }

    public void send(MESSAGE type, byte[] data)
    {
        send((int)type, data);
    }

    void send(int type, byte[] data)
    {
        _manager.send(type, data);
    }

    public void send(MESSAGE type, int data, byte[] byteArray)
    {
        send((int)type, data, byteArray);
    }

    void send(int type, int data, byte[] byteArray)
    {
        _manager.send(type, data, byteArray);
    }
    


    /// <summary>
    /// Takes messages with no payload: the whole string must be an integer type code, or int.Parse
    /// throws and nothing is handled.
    /// </summary>
    public void receive(string data)
    {
        int type = int.Parse(data);
        receive(type);
    }

    public void receive(int type)
    {
        // Unlisted codes have no effect, and 14 is listed but does nothing.
        switch (type)
        {
            case 21:    // SIGNIN
                GameManager.Instance.isSignin = true;
                break;
            case 27:    // NOT SIGNED
                GameManager.Instance.isSignin = false;
                break;
            case 18:
                GameManager.Instance.isEnemyLeft = false;
                break;
            case 19:    // ENEMY EXIT WRONGWAY
                GameManager.Instance.isEnemyLeft = true;
                Debug.Log("Enemy left enemy left ");
                break;
            case 2:     // START RECEIVE
                GameManager.Instance.isReadyForStart = true;
                break;
            case 6: // GET NOWAY
                if (GameManager.Instance.gameMode == GameManager.GameMode.MULTI)
                {
                    // Only MULTI mode reacts. Both flags are set before checkGameOver runs, so it
                    // sees the finished state.
                    Game.Instance.isWin = Def.LOSE;
                    Game.Instance.isGameOver = true;
                    Game.Instance.checkGameOver();
                }
                break;
            case 4:
            case 7: // GET POINT
                if (GameManager.Instance.gameMode == GameManager.GameMode.MULTI)
                {
                    Game.Instance.isWin = Def.WIN;
                    Game.Instance.isGameOver = true;
                    Game.Instance.checkGameOver();
                }
                break;
            case 15:    // CG SEND INFO
                // Reading myMultiInfo reshuffles GameManager.panelNumList, so the layout sent here
                // becomes the local layout if this side later starts first in gamestart.
                send(MESSAGE.SEND_MYINFO, GameManager.Instance.myMultiInfo);
                break;
            case 9: // ENEMY CANCEL
                GameManager.Instance.isWaiting = true;
                break;
            case 12:    // FIND NEW MATCH
                // Sets up a computer opponent inside MULTI mode: isComputer and isEnemyLeft are
                // raised, and a random name and national code are picked.
                GameManager.Instance.gameMode = GameManager.GameMode.MULTI;
                GameManager.Instance.isComputer = true;
                GameManager.Instance.isEnemyLeft = true;
                GameManager.Instance.setRandomAI();
                // Old round state, obstacles and balls are cleared before the new panel is built.
                Game.Instance.resetData(false);
                Game.Instance.mapTool.clearObstalce();
                Game.Instance.ballManager.reset(false);
                // Integer Range excludes its upper bound, so this is 0 or 1, an even chance for
                // either side to start.
                if (UnityEngine.Random.Range(0, 2) == 0)
                {
                    Game.Instance.currentPlayer = Def.PLAYER_1;
                }
                else
                {
                    Game.Instance.currentPlayer = Def.PLAYER_MULTI;
                }
                GameManager.Instance.enemyBallType = UnityEngine.Random.Range(0, Def.BALL_PRODUCT_COUNT);
                Game.Instance.isInfinityBall = false;
                // Each side gets 3 balls. setPlayer reads isMyTurn, so it must come after
                // currentPlayer is assigned; my turn maps to index 0 and the opponent's turn to 1.
                Game.Instance.ballManager.setBall(0, 3);
                Game.Instance.ballManager.setBall(1, 3);
                Game.Instance.ballManager.setPlayer(Game.Instance.isMyTurn ? 0 : 1);
                // Any earlier MultiPanel is destroyed before a new MULTI_PANEL obstacle is created
                // at (0, 1, 13) and its component is cached.
                if(Game.Instance._multiPanel != null)
                {
                    GameObject.Destroy(Game.Instance._multiPanel);
                }
                Game.Instance.mapTool.setTheme(GameManager.GameType.PANEL);
                Game.Instance.mapTool.setGround(GameManager.GameType.PANEL);
                GameObject go = Game.Instance.obstacleManager.createObstacle(Obstacle.ObstacleType.MULTI_PANEL, new Vector3(0, 1, 13), Vector3.zero, Vector3.one, Vector3.zero, 0, 0, 0);
                Game.Instance._multiPanel = go.GetComponent<MultiPanel>();
                GameManager.Instance.isMatching = true;
                break;
            case 43:    // CANCEL BY ME MULTI 
                if(GameManager.Instance.gameMode == GameManager.GameMode.MULTI)
                {
                    GameManager.Instance.isComputer = true;
                    GameManager.Instance.isEnemyLeft = true;
                }
                break;
            case 44:    // SEND INFO
                send(MESSAGE.SEND_MYINFO, GameManager.Instance.myMultiInfo);
                break;
            case 14:    // TIMEOUT
                break;

            case 61:    // REWARD AD READY
                GameManager.Instance.isRewardAdReady = true;
                break;
            case 60:    // REWARD REWARD_COMPLETE
                PlayerInfo.Instance.diamond += 30;
                break;
        }
    }

    /// <summary>
    /// Expects "type|data" with two integers, e.g. "39|150" becomes receiveInt(39, 150). Extra
    /// fields are ignored, and a missing or non-numeric field throws.
    /// </summary>
    public void receiveInt(string receiveData)
    {
        string[] datas = receiveData.Split('|');
        int type = int.Parse(datas[0]);
        int data = int.Parse(datas[1]);
        receiveInt(type, data);
    }

    public void receiveInt(int type, int data)
    {
        switch (type)
        {
            case 49:    // inapp purchase
                GameManager.Instance.rewardInappPurchase(data);
                break;
            case 39:    // set reward amount
                // Negative amounts leave the previous reward unchanged.
                if (data >= 0)
                {
                    PlayerInfo.Instance.reward = data;
                }
                break;

            case 1: // ping send time
                GameManager.Instance.pingDelayTime = data;
                break;
        }
    }

    /// <summary>
    /// Only the first '|' separates the type. Later fields are joined back with '|', so "48|a|b|c"
    /// gives type 48 and data "a|b|c". Input without any '|' throws on datas[1].
    /// </summary>
    public void receiveString(string receiveData)
    {
        string[] datas = receiveData.Split('|');
        int type = int.Parse(datas[0]);
        string data = datas[1];
        for(int i = 2; i < datas.Length; ++i)
        {
            data = string.Format("{0}|{1}", data, datas[i]);
        }
        receiveString(type, data);
    }

    public void receiveString(int type, string data)
    {
        switch (type)
        {
            case 52:    // set enemy name
                GameManager.Instance.enemyName = data;
                break;
            case 53:    // set my name
                GameManager.Instance.myName = data;
                break;
            case 48:    // inapp purchase price array
                GameManager.Instance.setInappPrice(data);
                break;
            case 29:
                // The received JSON is loaded into PlayerInfo before the forced cloud save, so the
                // save writes the parsed state.
                GameManager.Instance.isCloudSaveAble = true;
                PlayerInfo.Instance.jsonParse(data);
                PlayerInfo.Instance.saveCloudForce();
                break;
            case 62:
                // Each known status string becomes a toast with localized text looked up by index.
                // Any other string shows nothing.
                if (data.Equals("USER_CANCEL"))
                {
                    send(MESSAGE.TOAST, XmlLocalization.GetValue(7));
                }
                else if (data.Equals("CONNECT_FAIL"))
                {
                    send(MESSAGE.TOAST, XmlLocalization.GetValue(8));
                }
                else if (data.Equals("CONNECTED"))
                {
                    send(MESSAGE.TOAST, XmlLocalization.GetValue(9));
                }
                else if (data.Equals("WAIT_RESPONSE"))
                {
                    // i call multi, but receive response fail.
                    send(MESSAGE.TOAST, XmlLocalization.GetValue(11));
                }
                break;
            case 45:
                callbackAchievement(data);
                break;
        }
    }

    /// <summary>
    /// Format is "type|b1|b2|..." with decimal bytes, e.g. "3|12|0|255" gives type 3 and {12, 0,
    /// 255}. A type alone gives an empty array. A value above 255 makes byte.Parse throw.
    /// </summary>
    public void receiveByteArray(string data)
    {
        string[] datas = data.Split('|');
        byte[] buf = new byte[datas.Length - 1];
        for(int i = 0; i < buf.Length; ++i)
        {
            buf[i] = byte.Parse(datas[i + 1]);
        }
        if (int.Parse(datas[0]) == 3)
        {
            Debug.Log("data receive :" + data);
        }
        receiveByteArray(int.Parse(datas[0]), buf);
    }

    public void receiveByteArray(int type, byte[] data)
    {
        switch (type)
        {
            case 3:
                // Type 3 payloads queue in arrival order on GameManager.multiData, and other types
                // are dropped.
                GameManager.Instance.multiData.Enqueue(data);
                break;
        }
    }

    /// <summary>
    /// Input is "flag|a,b,...|c,d,...", where a flag of 1 means the local player moves first. The
    /// third field mirrors GameManager.myMultiInfo: bytes 0-1 hold the national code, byte 2 the
    /// ball type and bytes 3 onward the panel numbers. It needs 3 bytes, or 28 when the flag is not
    /// 1.
    /// </summary>
    public void gamestart(string receiveData)
    {
        string[] datas = receiveData.Split('|');
        bool isFirst = int.Parse(datas[0]) == 1;
        // bytes
        string[] _bytes = datas[1].Split(',');
        byte[] firstData = new byte[_bytes.Length];
        for(int i = 0; i < firstData.Length; ++i)
        {
            firstData[i] = byte.Parse(_bytes[i]);
        }
        string[] _bytes2 = datas[2].Split(',');
        byte[] secondData = new byte[_bytes2.Length];
        for (int i = 0; i < secondData.Length; ++i)
        {
            secondData[i] = byte.Parse(_bytes2[i]);
        }
        // Two zero bytes mean no code and map to "none", matching how myMultiInfo encodes it.
        // Otherwise the two bytes are read as UTF-8.
        if (secondData[0] == 0 && secondData[1] == 0)
        {
            GameManager.Instance.enemyNational = "none";
        }
        else
        {
            string national = new string(System.Text.Encoding.UTF8.GetChars(secondData, 0, 2));
            GameManager.Instance.enemyNational = national;
        }

        int ballType = secondData[2];
        // Bytes are never negative, so only the upper bound needs clamping: any value at or above
        // BALL_PRODUCT_COUNT becomes BALL_PRODUCT_COUNT - 1.
        if(ballType >= Def.BALL_PRODUCT_COUNT)
        {
            ballType = Def.BALL_PRODUCT_COUNT - 1;
        }
        GameManager.Instance.enemyBallType = ballType;

        GameManager.Instance.startPlayer = isFirst ? Def.PLAYER_1 : Def.PLAYER_MULTI;
        Game.Instance.currentPlayer = GameManager.Instance.startPlayer;
        GameManager.Instance.isComputer = false;
        GameManager.Instance.gameMode = GameManager.GameMode.MULTI;
        Game.Instance.resetData(false);
        Game.Instance.mapTool.clearObstalce();
        Game.Instance.ballManager.reset(false);
        Game.Instance.isInfinityBall = false;
        Game.Instance.ballManager.setBall(0, 3);
        Game.Instance.ballManager.setBall(1, 3);
        Game.Instance.ballManager.setPlayer(Game.Instance.isMyTurn ? 0 : 1);
        if (Game.Instance._multiPanel != null)
        {
            GameObject.Destroy(Game.Instance._multiPanel);
        }
        // Only the second player copies the starter's panel numbers. The starter keeps the
        // panelNumList produced the last time myMultiInfo was read.
        if(!isFirst)
        {
            for(int i = 0; i < GameManager.Instance.panelNumList.Length; ++i)
            {
                GameManager.Instance.panelNumList[i] = secondData[3 + i];
            }
        }
        Game.Instance.mapTool.setTheme(GameManager.GameType.PANEL);
        Game.Instance.mapTool.setGround(GameManager.GameType.PANEL);
        GameObject go = Game.Instance.obstacleManager.createObstacle(Obstacle.ObstacleType.MULTI_PANEL, new Vector3(0, 1, 13), Vector3.zero, Vector3.one, Vector3.zero, 0, 0, 0);
        Game.Instance._multiPanel = go.GetComponent<MultiPanel>();
        GameManager.Instance.isMatching = true;
    }

    public void callbackAchievement(string achiID)
    {
    }

    public string getNationalCode()
    {
        return _manager.getNationalCode();
    }
    public string getLanguageCode()
    {
        return _manager.getLanguageCode();
    }

    public string getUUID()
    {
        return UUID.M_Create_UUID();
    }

    public string getVersionName()
    {
        return _manager.getVersionName();
    }


}
