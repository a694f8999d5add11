/*
 * Holds the settings of one game level and converts them between scene objects and binary files
 * under Resources/Map. save writes three files for _level: the main file with star thresholds, the
 * wind range, the game type and a type-specific block, a hard-mode flag file, and an obstacle
 * file. load reads them back in the same order, applies ground, theme, wind and ball settings to
 * the Game singletons, and rebuilds obstacles. For the PARASUIT and DRUM types it starts a spawner
 * coroutine whose pacing depends on how far playTime has progressed through _limit. The two
 * trigger callbacks keep a count that pauses drum spawning.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;

public class Maptool : MonoBehaviour
{
    public GameManager.GameMode _mode;
    public GameManager.GameType _type;
    public bool _isHardMode = false;
    /// <summary>
    /// Bounds of the wind force; load picks a value in this range and flips its sign half the time.
    /// </summary>
    public float _windMin;
    public float _windMax;
    /// <summary>
    /// For CAN, PANEL, PLATE and FRUITS this is the ball count handed to the ball manager. The
    /// spawner coroutines divide playTime by it to get the progress percentage.
    /// </summary>
    public int _limit;
    public int _missionValue;
    /// <summary>
    /// Names the files save writes; load takes its level as a parameter instead.
    /// </summary>
    public int _level;
    /// <summary>
    /// Number of colliders currently inside this object's trigger. While it is above zero,
    /// createDrum spawns nothing.
    /// </summary>
    private int _stayObstacleCount = 0;

    public GameObject _normalGround;
    public GameObject _drumGround;
    public GameObject _plateGround;

    /// <summary>
    /// Star thresholds; these are the first two int32 values in every main map file.
    /// </summary>
    public int _star2 = 10;
    public int _star3 = 20;

    public GameObject _themeOutside;
    public GameObject _themeCircus;

    /// <summary>
    /// Fruits
    /// </summary>
    public int _fruitB;
    public int _fruitM;
    public int _fruitS;

    /// <summary>
    /// RTarget
    /// </summary>
    public int _rTargetBigTarget;

    /// <summary>
    /// Parasuit
    /// </summary>
    public int _parasuitBig;
    public int _parasuitMiddle;
    public int _parasuitSmall;
    public int _parasuitLong;
    public int _parasuitShort;
    /// <summary>
    /// Progress percentages (0-100) splitting play into three stages. At or below AreaA the spawn
    /// interval is DurationA, at or below AreaB it is DurationB, and beyond that it is DurationC.
    /// </summary>
    public int _parasuitDurationAreaA;
    public int _parasuitDurationAreaB;
    public float _parasuitDurationA;
    public float _parasuitDurationB;
    public float _parasuitDurationC;
    public int _parasuitCountAreaA;
    public int _parasuitCountAreaB;
    /// <summary>
    /// Bit masks of allowed group sizes per stage: bit 0 allows 1, bit 1 allows 2 and bit 2 allows
    /// 3. For example 5 (binary 101) allows groups of 1 or 3.
    /// </summary>
    public int _parasuitCountA;
    public int _parasuitCountB;
    public int _parasuitCountC;
    /// <summary>
    /// Gravity is picked from Min upward in steps of Tic.
    /// </summary>
    public float _parasuitGravityMin;
    public float _parasuitGravityMax;
    public float _parasuitGravityTic;

    /// <summary>
    /// HTarget
    /// </summary>
    public int _htargetBig;

    /// <summary>
    /// Drum
    /// </summary>
    public int _drumBig;
    public int _drumSmall;
    public int _drumDoubleSide;
    public int _drumSingleSide;
    public int _drumDurationAreaA;
    public int _drumDurationAreaB;
    public float _drumDurationA;
    public float _drumDurationB;
    public float _drumDurationC;
    /// <summary>
    /// Stage boundaries and size masks as for the parachute fields, but only bits 0 and 1 (groups
    /// of 1 or 2) are read.
    /// </summary>
    public int _drumCountAreaA;
    public int _drumCountAreaB;
    public int _drumCountA;
    public int _drumCountB;
    public int _drumCountC;
    public float _drumGravityMin;
    public float _drumGravityMax;
    public float _drumGravityTic;

    /// <summary>
    /// Turns the ground objects on and off for a game type. PLATE turns on both the normal and the
    /// plate ground, DRUM only the drum ground, and HTARGET or any unlisted type turns all three
    /// off.
    /// </summary>
    public void setGround(GameManager.GameType type)
    {
        bool isNormalGround = false;
        switch (type)
        {
            case GameManager.GameType.CAN:
            case GameManager.GameType.PANEL:
            case GameManager.GameType.PLATE:
            case GameManager.GameType.FRUITS:
            case GameManager.GameType.RTARGET:
            case GameManager.GameType.PARASUIT:
                isNormalGround = true;
                break;
            case GameManager.GameType.HTARGET:
            case GameManager.GameType.DRUM:
            default:
                isNormalGround = false;
                break;
        }
        _normalGround.SetActive(isNormalGround);
        _drumGround.SetActive(type == GameManager.GameType.DRUM);
        _plateGround.SetActive(type == GameManager.GameType.PLATE);
    }

    /// <summary>
    /// Turns on exactly one theme: circus for PLATE, HTARGET, DRUM and ONESHOT, outside for every
    /// other type.
    /// </summary>
    public void setTheme(GameManager.GameType type)
    {
        bool isOutside = false;
        bool isCircus = false;

        switch(type)
        {
            case GameManager.GameType.CAN:
            case GameManager.GameType.PANEL:
            default:
                isOutside = true;
                break;

            case GameManager.GameType.PLATE:
            case GameManager.GameType.HTARGET:
            case GameManager.GameType.DRUM:
            case GameManager.GameType.ONESHOT:
                isCircus = true;
                break;
        }
        _themeOutside.SetActive(isOutside);
        _themeCircus.SetActive(isCircus);
    }

    public void save()
    {
        // Writes into Assets/Resources/Map so that load can later find the file through
        // Resources.Load as Map/<level>.
        string fullPath = string.Format("{0}/Resources/Map/{1}.bytes", Application.dataPath, _level);
        FileStream fs = new FileStream(fullPath, FileMode.Create);
        BinaryWriter bWriter = new BinaryWriter(fs);

        byte[] data = new byte[4];
        int index = 0;
        byte[] byteVal = System.BitConverter.GetBytes(_level);
        byteCopy(ref byteVal, ref data, ref index, byteVal.Length);
        byteVal = System.BitConverter.GetBytes(_star2);
        byteCopy(ref byteVal, ref data, ref index, byteVal.Length);
        
        // Main file layout: star2 and star3 as int32, windMin and windMax as float, the type as
        // int32, then the type block. load reads the values in exactly this order, so both sides
        // must change together.
        bWriter.Write(_star2);
        bWriter.Write(_star3);
        bWriter.Write(_windMin);
        bWriter.Write(_windMax);
        bWriter.Write((int)_type);
        switch (_type)
        {
            case GameManager.GameType.CAN:
            default:
                // CAN and unknown types store only _limit, matching the reader's default branch.
                saveMissionData(ref bWriter);
                break;
            case GameManager.GameType.PANEL:
                savePanelData(ref bWriter);
                break;
            case GameManager.GameType.PLATE:
                savePlateData(ref bWriter);
                break;
            case GameManager.GameType.FRUITS:
                saveFruitsData(ref bWriter);
                break;
            case GameManager.GameType.RTARGET:
                saveRTargetData(ref bWriter);
                break;
            case GameManager.GameType.PARASUIT:
                saveParasuitData(ref bWriter);
                break;
            case GameManager.GameType.HTARGET:
                saveHTargetData(ref bWriter);
                break;
            case GameManager.GameType.DRUM:
                saveDrumData(ref bWriter);
                break;
        }
        bWriter.Flush();
        fs.Flush();
        bWriter.Close();
        fs.Close();

        // The hard flag and obstacles go into separate sidecar files, each of which is deleted
        // when it has nothing to hold.
        saveHard();
        saveObstacle();
    }

    private void saveMissionData(ref BinaryWriter bWriter)
    {
        bWriter.Write(_limit);
    }

    /// <summary>
    /// PANEL and PLATE blocks share one layout: limit, then mission value.
    /// </summary>
    private void savePanelData(ref BinaryWriter bWriter)
    {
        bWriter.Write(_limit);
        bWriter.Write(_missionValue);
    }

    private void savePlateData(ref BinaryWriter bWriter)
    {
        bWriter.Write(_limit);
        bWriter.Write(_missionValue);
    }

    private void saveFruitsData(ref BinaryWriter bWriter)
    {
        bWriter.Write(_limit);
        bWriter.Write(_fruitB);
        bWriter.Write(_fruitM);
        bWriter.Write(_fruitS);
    }

    private void saveRTargetData(ref BinaryWriter bWriter)
    {
        bWriter.Write(_limit);
        bWriter.Write(_missionValue);
        bWriter.Write(_rTargetBigTarget);
    }

    /// <summary>
    /// Ints and floats are interleaved; the order here must match loadParasuitData field for field
    /// or every later value is misread.
    /// </summary>
    private void saveParasuitData(ref BinaryWriter bWriter)
    {
        bWriter.Write(_limit);
        bWriter.Write(_missionValue);
        bWriter.Write(_parasuitBig);
        bWriter.Write(_parasuitMiddle);
        bWriter.Write(_parasuitSmall);
        bWriter.Write(_parasuitLong);
        bWriter.Write(_parasuitShort);
        bWriter.Write(_parasuitDurationAreaA);
        bWriter.Write(_parasuitDurationAreaB);
        bWriter.Write(_parasuitDurationA);
        bWriter.Write(_parasuitDurationB);
        bWriter.Write(_parasuitDurationC);
        bWriter.Write(_parasuitCountAreaA);
        bWriter.Write(_parasuitCountAreaB);
        bWriter.Write(_parasuitCountA);
        bWriter.Write(_parasuitCountB);
        bWriter.Write(_parasuitCountC);
        bWriter.Write(_parasuitGravityMin);
        bWriter.Write(_parasuitGravityMax);
        bWriter.Write(_parasuitGravityTic);
    }

    private void saveHTargetData(ref BinaryWriter bWriter)
    {
        bWriter.Write(_limit);
        bWriter.Write(_missionValue);
        bWriter.Write(_htargetBig);
    }

    /// <summary>
    /// Same shape as the parachute block, with four size/side ints in place of five; mirrored by
    /// loadDrumData.
    /// </summary>
    private void saveDrumData(ref BinaryWriter bWriter)
    {
        bWriter.Write(_limit);
        bWriter.Write(_missionValue);
        bWriter.Write(_drumBig);
        bWriter.Write(_drumSmall);
        bWriter.Write(_drumDoubleSide);
        bWriter.Write(_drumSingleSide);
        bWriter.Write(_drumDurationAreaA);
        bWriter.Write(_drumDurationAreaB);
        bWriter.Write(_drumDurationA);
        bWriter.Write(_drumDurationB);
        bWriter.Write(_drumDurationC);
        bWriter.Write(_drumCountAreaA);
        bWriter.Write(_drumCountAreaB);
        bWriter.Write(_drumCountA);
        bWriter.Write(_drumCountB);
        bWriter.Write(_drumCountC);
        bWriter.Write(_drumGravityMin);
        bWriter.Write(_drumGravityMax);
        bWriter.Write(_drumGravityTic);
    }

    /// <summary>
    /// Rebuilds the scene for a level from its resources. Running spawners are stopped and
    /// obstacles cleared first, so a reload never leaves two spawners or stale obstacles. If the
    /// main file is missing, the method returns after that reset and leaves the fields unchanged.
    /// </summary>
    public void load(int level)
    {
        StopAllCoroutines();

        clearObstalce();

        Game.Instance.resetData(GameManager.Instance.gameMode == GameManager.GameMode.CHALLENGE);
        // The format ignores argument 0, so this resolves to Map/<level>, the Resources path of
        // the file save writes.
        string fullPath = string.Format("Map/{1}", Application.dataPath, level);
        TextAsset ta = Resources.Load<TextAsset>(fullPath);
        if (ta == null)
        {
            return;
        }
        MemoryStream ms = new MemoryStream(ta.bytes);
        BinaryReader bReader = new BinaryReader(ms);

        _star2 = bReader.ReadInt32();
        _star3 = bReader.ReadInt32();
        _windMin = bReader.ReadSingle();
        _windMax = bReader.ReadSingle();

        // Float Random.Range includes both ends. Random.Range(0, 2) on ints returns 0 or 1, so the
        // wind blows left or right with equal odds; windMin 1 and windMax 3 give a value in -3..-1
        // or 1..3.
        float windForce = UnityEngine.Random.Range(_windMin, _windMax);
        if (UnityEngine.Random.Range(0, 2) == 0)
        {
            windForce *= -1;
        }
        Game.Instance.wind = windForce;

        _type = (GameManager.GameType)bReader.ReadInt32();
        GameManager.Instance.gameType = _type;

		// Challenge mode plays only CAN levels. Any other type advances the player level and
		// recursively loads the level mapped from it, and this call ends before touching ground,
		// theme or the type block.
		if( GameManager.Instance.gameMode == GameManager.GameMode.CHALLENGE && _type != GameManager.GameType.CAN )
		{
			PlayerInfo.Instance.level ++;
			load( GameManager.Instance.getChallengeIndex( PlayerInfo.Instance.level ) );
			return;
		}

        setGround(_type);
        setTheme(_type);
        // Each branch must call the reader that matches the block save wrote for the type. The
        // time-based types (RTARGET, PARASUIT, HTARGET, DRUM) set isInfinityBall, so _limit acts
        // as a time limit rather than a ball count.
        switch (_type)
        {
            case GameManager.GameType.CAN:
            default:
                loadMissionData(ref bReader);
                Game.Instance.isInfinityBall = false;
                break;
            case GameManager.GameType.PANEL:
                loadPanelData(ref bReader);
                Game.Instance.isInfinityBall = false;
                break;
            case GameManager.GameType.PLATE:
                loadPlateData(ref bReader);
                Game.Instance.isInfinityBall = false;
                break;
            case GameManager.GameType.FRUITS:
                loadFruitsData(ref bReader);
                Game.Instance.isInfinityBall = false;
                break;
            case GameManager.GameType.RTARGET:
                loadRTargetData(ref bReader);
                Game.Instance.isInfinityBall = true;
                break;
            case GameManager.GameType.PARASUIT:
                loadParasuitData(ref bReader);
                // Spawners run only in play mode, so loading in the editor just reads the data.
                if (Application.isPlaying)
                {
                    StartCoroutine(createParasuit());
                }
                Game.Instance.isInfinityBall = true;
                break;
            case GameManager.GameType.HTARGET:
                loadHTargetData(ref bReader);
                Game.Instance.isInfinityBall = true;
                break;
            case GameManager.GameType.DRUM:
                loadDrumData(ref bReader);
                if (Application.isPlaying)
                {
                    StartCoroutine(createDrum());
                }
                Game.Instance.isInfinityBall = true;
                break;
        }

        bReader.Close();
        ms.Close();

        // The hard flag and obstacles are read after the main file because they live in sidecar
        // files keyed by the same level.
        _isHardMode = isHardmode(level);
        loadObstalce(level);

        if (Application.isPlaying)
        {
            Game.Instance.ballManager.reset(GameManager.Instance.gameMode == GameManager.GameMode.CHALLENGE);
            if (Game.Instance.isInfinityBall == false)
            {
                // Limited types get _limit balls; infinite types start with 5.
                Game.Instance.ballManager.setBall(0, _limit);
            }
            else
            {
                Game.Instance.ballManager.setBall(0, 5);
            }
            // Obstacles already exist at this point, so setFruits and setRTargetSize act on the
            // freshly loaded set.
            Game.Instance.obstacleManager.setFruits();

            if (GameManager.Instance.gameType == GameManager.GameType.RTARGET)
            {
                Game.Instance.obstacleManager.setRTargetSize();
            }
        }
    }

    private void loadMissionData(ref BinaryReader bReader)
    {
        _limit = bReader.ReadInt32();
    }

    private void loadPanelData(ref BinaryReader bReader)
    {
        _limit = bReader.ReadInt32();
        _missionValue = bReader.ReadInt32();
    }

    private void loadPlateData(ref BinaryReader bReader)
    {
        _limit = bReader.ReadInt32();
        _missionValue = bReader.ReadInt32();
    }

    /// <summary>
    /// Besides storing the counts, this publishes them to Game as the fruit mission targets.
    /// </summary>
    private void loadFruitsData(ref BinaryReader bReader)
    {
        _limit = bReader.ReadInt32();
        _fruitB = bReader.ReadInt32();
        _fruitM = bReader.ReadInt32();
        _fruitS = bReader.ReadInt32();

        Game.Instance.missionFruitB = _fruitB;
        Game.Instance.missionFruitM = _fruitM;
        Game.Instance.missionFruitS = _fruitS;
    }

    private void loadRTargetData(ref BinaryReader bReader)
    {
        _limit = bReader.ReadInt32();
        _missionValue = bReader.ReadInt32();
        _rTargetBigTarget = bReader.ReadInt32();
    }

    private void loadParasuitData(ref BinaryReader bReader)
    {
        _limit = bReader.ReadInt32();
        _missionValue = bReader.ReadInt32();
        _parasuitBig = bReader.ReadInt32();
        _parasuitMiddle = bReader.ReadInt32();
        _parasuitSmall = bReader.ReadInt32();
        _parasuitLong = bReader.ReadInt32();
        _parasuitShort = bReader.ReadInt32();
        _parasuitDurationAreaA = bReader.ReadInt32();
        _parasuitDurationAreaB = bReader.ReadInt32();
        _parasuitDurationA = bReader.ReadSingle();
        _parasuitDurationB = bReader.ReadSingle();
        _parasuitDurationC = bReader.ReadSingle();
        _parasuitCountAreaA = bReader.ReadInt32();
        _parasuitCountAreaB = bReader.ReadInt32();
        _parasuitCountA = bReader.ReadInt32();
        _parasuitCountB = bReader.ReadInt32();
        _parasuitCountC = bReader.ReadInt32();
        _parasuitGravityMin = bReader.ReadSingle();
        _parasuitGravityMax = bReader.ReadSingle();
        _parasuitGravityTic = bReader.ReadSingle();
    }

    private void loadHTargetData(ref BinaryReader bReader)
    {
        _limit = bReader.ReadInt32();
        _missionValue = bReader.ReadInt32();
        _htargetBig = bReader.ReadInt32();
    }

    private void loadDrumData(ref BinaryReader bReader)
    {
        _limit = bReader.ReadInt32();
        _missionValue = bReader.ReadInt32();
        _drumBig = bReader.ReadInt32();
        _drumSmall = bReader.ReadInt32();
        _drumDoubleSide = bReader.ReadInt32();
        _drumSingleSide = bReader.ReadInt32();
        _drumDurationAreaA = bReader.ReadInt32();
        _drumDurationAreaB = bReader.ReadInt32();
        _drumDurationA = bReader.ReadSingle();
        _drumDurationB = bReader.ReadSingle();
        _drumDurationC = bReader.ReadSingle();
        _drumCountAreaA = bReader.ReadInt32();
        _drumCountAreaB = bReader.ReadInt32();
        _drumCountA = bReader.ReadInt32();
        _drumCountB = bReader.ReadInt32();
        _drumCountC = bReader.ReadInt32();
        _drumGravityMin = bReader.ReadSingle();
        _drumGravityMax = bReader.ReadSingle();
        _drumGravityTic = bReader.ReadSingle();
    }

    /// <summary>
    /// Copies length bytes from the start of src into dst at dstIndex and advances dstIndex by
    /// length, so repeated calls append one after another. dst is passed by ref because the method
    /// may swap in a larger array that keeps the old contents.
    /// </summary>
    private void byteCopy(ref byte[] src, ref byte[] dst, ref int dstIndex, int length)
    {
        if (dstIndex + length > src.Length)
        {
            byte[] dstSwap = new byte[dstIndex + length];
            System.Array.Copy(dst, 0, dstSwap, 0, dst.Length);
            dst = dstSwap;
        }
        System.Array.Copy(src, 0, dst, dstIndex, length );
        dstIndex += length;
    }

    /// <summary>
    /// A level is hard only if its _h file exists. When not hard, the file is removed instead of
    /// written with false; File.Delete does not throw if the file is already absent.
    /// </summary>
    public void saveHard()
    {
        string fullPath = string.Format("{0}/Resources/Map/{1}_h.bytes", Application.dataPath, _level);
        if (_isHardMode == false)
        {
            File.Delete(fullPath);
            return;
        }

        FileStream fs = new FileStream(fullPath, FileMode.Create);
        BinaryWriter bWriter = new BinaryWriter(fs);

        bWriter.Write(_isHardMode);

        bWriter.Flush();
        fs.Flush();
        bWriter.Close();
        fs.Close();
    }

    /// <summary>
    /// Reads the one-byte boolean from Map/&lt;level&gt;_h. A missing resource means not hard. The
    /// result is stored in _isHardMode as well as returned.
    /// </summary>
    public bool isHardmode(int level)
    {
        string fullPath = string.Format("Map/{0}_h", level);
        TextAsset ta = Resources.Load<TextAsset>(fullPath);
        if (ta == null)
        {
            _isHardMode = false;
            return false;
        }
        MemoryStream m = new MemoryStream(ta.bytes);
        BinaryReader bReader = new BinaryReader(m);
        bool isHard = bReader.ReadBoolean();
        _isHardMode = isHard;
        bReader.Close();
        m.Close();

        return _isHardMode;
    }

    /// <summary>
    /// Collects every Obstacle component under the obstacle manager. With none, the obstacle file
    /// is deleted so a later load keeps the cleared scene.
    /// </summary>
    public void saveObstacle()
    {
        string fullPath = string.Format("{0}/Resources/Map/{1}_ob.bytes", Application.dataPath, _level);
        Obstacle[] obstacles = Game.Instance.obstacleManager.GetComponentsInChildren<Obstacle>();
        if (obstacles.Length <= 0)
        {
            File.Delete(fullPath);
            return;
        }

        FileStream fs = new FileStream(fullPath, FileMode.Create);
        BinaryWriter bWriter = new BinaryWriter(fs);

        // Layout: an int32 count, then per obstacle an int32 type and fifteen 4-byte values: world
        // position, Euler rotation, local scale, world position of _extPos, and three extra
        // values. loadObstalce reads all fifteen as floats.
        bWriter.Write(obstacles.Length);
        foreach (var obs in obstacles)
        {
            bWriter.Write((int)obs._obstacleType);
            bWriter.Write(obs.transform.position.x);
            bWriter.Write(obs.transform.position.y);
            bWriter.Write(obs.transform.position.z);
            bWriter.Write(obs.transform.eulerAngles.x);
            bWriter.Write(obs.transform.eulerAngles.y);
            bWriter.Write(obs.transform.eulerAngles.z);
            bWriter.Write(obs.transform.localScale.x);
            bWriter.Write(obs.transform.localScale.y);
            bWriter.Write(obs.transform.localScale.z);
            bWriter.Write(obs._extPos.transform.position.x);
            bWriter.Write(obs._extPos.transform.position.y);
            bWriter.Write(obs._extPos.transform.position.z);
            bWriter.Write(obs._extraValue);
            bWriter.Write(obs._extraValue2);
            bWriter.Write(obs._extraValue3);
        }

        bWriter.Flush();
        fs.Flush();
        bWriter.Close();
        fs.Close();
    }

    /// <summary>
    /// Recreates obstacles from Map/&lt;level&gt;_ob through the obstacle manager, whose argument
    /// order is type, position, rotation, scale, extra position and three extra values. A missing
    /// file returns before clearing, leaving the existing obstacles in place.
    /// </summary>
    public void loadObstalce(int level)
    {
        string fullPath = string.Format("Map/{0}_ob", level);
        TextAsset ta = Resources.Load<TextAsset>(fullPath);
        if (ta == null)
        {
            return;
        }

        clearObstalce();

        MemoryStream m = new MemoryStream(ta.bytes);
        BinaryReader bReader = new BinaryReader(m);
        // Every record has a fixed size, so reading the count first is enough to walk the whole
        // file.
        int obsCount = bReader.ReadInt32();
        for (int i = 0; i < obsCount; i++)
        {
            Obstacle.ObstacleType obsType = Obstacle.ObstacleType.CAN;
            Vector3 obsPos = Vector3.zero;
            Vector3 obsRot = Vector3.zero;
            Vector3 obsScale = Vector3.zero;
            Vector3 obsExtPos = Vector3.zero;
            float obsExtValue = 0;
            float obsExtValue2 = 0;
            float obsExtValue3 = 0;

            obsType = (Obstacle.ObstacleType)bReader.ReadInt32();
            obsPos.x = bReader.ReadSingle();
            obsPos.y = bReader.ReadSingle();
            obsPos.z = bReader.ReadSingle();
            obsRot.x = bReader.ReadSingle();
            obsRot.y = bReader.ReadSingle();
            obsRot.z = bReader.ReadSingle();
            obsScale.x = bReader.ReadSingle();
            obsScale.y = bReader.ReadSingle();
            obsScale.z = bReader.ReadSingle();
            obsExtPos.x = bReader.ReadSingle();
            obsExtPos.y = bReader.ReadSingle();
            obsExtPos.z = bReader.ReadSingle();
            obsExtValue = bReader.ReadSingle();
            obsExtValue2 = bReader.ReadSingle();
            obsExtValue3 = bReader.ReadSingle();

            GameObject obsObject;
            obsObject = Game.Instance.obstacleManager.createObstacle(obsType, obsPos, obsRot, obsScale, obsExtPos, obsExtValue, obsExtValue2, obsExtValue3);

            // Extra data and HTarget sizing are applied only in play mode; in the editor the
            // objects are just placed.
            if (Application.isPlaying)
            {
                obsObject.GetComponent<Obstacle>().setExtraData();
                if (obsType == Obstacle.ObstacleType.HTARGET)
                {
                    obsObject.GetComponent<HTargetManager>().setHTargetSize();
                }
            }
        }

        bReader.Close();
        m.Close();
    }

    /// <summary>
    /// Disables every tracked obstacle component, then destroys all children of the obstacle
    /// manager and empties its list.
    /// </summary>
    public void clearObstalce()
    {
        foreach (var obs in Game.Instance.obstacleManager._obstacles)
        {
            obs.enabled = false;
        }
        // Children are walked from the last index down, so removing one during the loop does not
        // shift the indices still to be visited.
        for (int i = Game.Instance.obstacleManager.transform.childCount - 1; i >= 0; i--)
        {
            // Destroy cannot be used outside play mode, so the editor path uses DestroyImmediate.
            // In play mode the objects stay until the end of the frame, but their components are
            // already disabled.
            if (Application.isPlaying)
            {
                Destroy(Game.Instance.obstacleManager.transform.GetChild(i).gameObject);
            }
            else
            {
                DestroyImmediate(Game.Instance.obstacleManager.transform.GetChild(i).gameObject);
            }
        }
        Game.Instance.obstacleManager._obstacles.Clear();
    }

    /// <summary>
    /// Each collider entering this trigger adds to _stayObstacleCount; createDrum waits until every
    /// one has left.
    /// </summary>
    void OnTriggerEnter(Collider other)
    {
        _stayObstacleCount++;
    }

    void OnTriggerStay(Collider other)
    {
    }

    /// <summary>
    /// A drum leaving the trigger is marked ready.
    /// </summary>
    void OnTriggerExit(Collider other)
    {
        _stayObstacleCount--;
        Drum drum = other.GetComponent<Drum>();
        if (drum != null)
        {
            drum.isReady = true;
        }
    }

    /// <summary>
    /// Spawns falling parachutes for as long as the game mode stays STAGE. The
    /// interval and the set of allowed group sizes each depend on how far playTime has progressed
    /// through _limit.
    /// </summary>
    IEnumerator createParasuit()
    {
        // time counts seconds since the last wave. isAPos flips after every wave to switch between
        // odd and even horizontal columns.
        float time = 0f;
        bool isAPos = true;
        while (true)
        {
            yield return new WaitForEndOfFrame();

            // Any mode other than STAGE ends the spawner for good.
            if (GameManager.Instance.gameMode != GameManager.GameMode.STAGE)
            {
                break;
            }
            // While frozen, time does not advance, so the wave interval effectively pauses.
            if (Game.Instance.isFreeze == true)
            {
                continue;
            }

            time += Time.deltaTime;

            float createTime = 0f;
            int createCount = 0;
            float gravity = 0f;
            // Progress through the level: playTime 15 with _limit 60 gives 25, which with AreaA 30
            // selects DurationA.
            int percent = (int)((Game.Instance.playTime / this._limit) * 100f);
            if (percent <= _parasuitDurationAreaA)
            {
                createTime = _parasuitDurationA;
            }
            else if (percent <= _parasuitDurationAreaB)
            {
                createTime = _parasuitDurationB;
            }
            else
            {
                createTime = _parasuitDurationC;
            }
            // A wave spawns only once time strictly exceeds the interval for the current stage;
            // time then restarts from zero.
            if (time <= createTime)
            {
                continue;
            }
            time = 0f;

            List<int> createList = new List<int>();
            // The count stages use their own boundaries, independent of the duration stages.
            if (percent <= _parasuitCountAreaA)
            {
                if (((_parasuitCountA >> 0) & 0x01) == 1)
                {
                    createList.Add(1);
                }
                if (((_parasuitCountA >> 1) & 0x01) == 1)
                {
                    createList.Add(2);
                }
                if (((_parasuitCountA >> 2) & 0x01) == 1)
                {
                    createList.Add(3);
                }
            }
            else if (percent <= _parasuitCountAreaB)
            {
                if (((_parasuitCountB >> 0) & 0x01) == 1)
                {
                    createList.Add(1);
                }
                if (((_parasuitCountB >> 1) & 0x01) == 1)
                {
                    createList.Add(2);
                }
                if (((_parasuitCountB >> 2) & 0x01) == 1)
                {
                    createList.Add(3);
                }
            }
            else
            {
                if (((_parasuitCountC >> 0) & 0x01) == 1)
                {
                    createList.Add(1);
                }
                if (((_parasuitCountC >> 1) & 0x01) == 1)
                {
                    createList.Add(2);
                }
                if (((_parasuitCountC >> 2) & 0x01) == 1)
                {
                    createList.Add(3);
                }
            }
            // With no bits set, a wave still spawns one parachute.
            if (createList.Count <= 0)
            {
                createCount = 1;
            }
            else
            {
                int index = UnityEngine.Random.Range(0, createList.Count);
                createCount = createList[index];
            }

            // Picks a whole number of steps above the minimum. Min 1, max 2 and tic 0.25 give a
            // step of 0..3 (4 only if Range returns exactly its top), so gravity is 1, 1.25, 1.5
            // or 1.75.
            int rnd = (int)UnityEngine.Random.Range(0f, (_parasuitGravityMax - _parasuitGravityMin) / _parasuitGravityTic);
            gravity = _parasuitGravityMin + (_parasuitGravityTic * rnd);

            List<int> rndPosList = new List<int>();

            // Four slots per wave. Each chosen slot is removed, so parachutes in one wave never
            // share a column; groups are at most 3, so slots never run out.
            for (int i = 0; i < 4; i++)
            {
                rndPosList.Add(i);
            }

            for (int i = 0; i < createCount; i++)
            {
                int r = UnityEngine.Random.Range(0, rndPosList.Count);
                int v = rndPosList[r] * 2;
                if (isAPos)
                {
                    v++;
                }
                // v runs from 0 to 7, so the viewport x ranges from 0.15 to 0.7625. For example
                // slot 2 on an A wave gives v 5 and x 0.5875.
                float valx = 0.15f + (v * 0.0875f);

                rndPosList.RemoveAt(r);

                // Viewport y 1.25 lies above the top of the screen, at a depth of 19 from the main
                // camera. Each later parachute in the wave is pushed 2.3 further along z.
                UnityEngine.Vector3 viewPos = new Vector3(valx, 1.25f, 19f);
                UnityEngine.Vector3 pos = UnityEngine.Camera.main.ViewportToWorldPoint(viewPos);
                pos.z += (i * 2.3f);

                // Gravity goes in as the first extra value and 0.5 as the second; rotation and
                // scale are overwritten below.
                GameObject obj = Game.Instance.obstacleManager.createObstacle(Obstacle.ObstacleType.PARASUIT, pos, Vector3.one, Vector3.one, Vector3.zero, gravity, 0.5f, 0f);

                float scale = 1f;
                // One roll of 0-99: below _parasuitBig gives 1.8, below Big+Middle gives 1.26, and
                // anything else gives 0.9. Big 20 and Middle 30 mean 20%, 30% and 50%.
                rnd = UnityEngine.Random.Range(0, 100);
                if (rnd < _parasuitBig)
                {
                    scale = 1.8f;
                }
                else if (rnd < _parasuitBig + _parasuitMiddle)
                {
                    scale = 1.26f;
                }
                else
                {
                    scale = 0.9f;
                }

                // Tilt of 15 degrees to either side, doubled to 30 with a _parasuitLong percent
                // chance.
                float rz = 15f;
                if(UnityEngine.Random.Range(0,2) == 0)
                {
                    rz *= -1;
                }
                if (UnityEngine.Random.Range(0, 100) < this._parasuitLong)
                {
                    rz *= 2;
                }

                obj.transform.localScale = new Vector3(scale, scale, scale);
                obj.transform.localEulerAngles = new Vector3(0f, 0f, rz);
            }

            isAPos = !isAPos;
        }
    }

    /// <summary>
    /// Spawns drums while the mode stays STAGE, pacing waves like createParasuit. It additionally
    /// waits while anything is inside this object's trigger, so a new wave never lands on drums
    /// that have not cleared it.
    /// </summary>
    IEnumerator createDrum()
    {
        float time = 0f;
        // Resets the trigger count when the spawner starts.
        _stayObstacleCount = 0;
        while (true)
        {
            yield return new WaitForEndOfFrame();

            if (GameManager.Instance.gameMode != GameManager.GameMode.STAGE)
            {
                break;
            }
            if (Game.Instance.isFreeze == true)
            {
                continue;
            }

            time += Time.deltaTime;

            float createTime = 0f;
            int createCount = 0;
            float gravity = 0f;
            int percent = (int)((Game.Instance.playTime / this._limit) * 100f);
            if (percent <= _drumDurationAreaA)
            {
                createTime = _drumDurationA;
            }
            else if (percent <= _drumDurationAreaB)
            {
                createTime = _drumDurationB;
            }
            else
            {
                createTime = _drumDurationC;
            }
            // time has already advanced, so when the trigger clears after a long wait the next
            // wave can spawn on the same frame.
            if (_stayObstacleCount > 0)
            {
                continue;
            }
            if (time <= createTime)
            {
                continue;
            }
            time = 0f;

            List<int> createList = new List<int>();
            if (percent <= _drumCountAreaA)
            {
                if (((_drumCountA >> 0) & 0x01) == 1)
                {
                    createList.Add(1);
                }
                if (((_drumCountA >> 1) & 0x01) == 1)
                {
                    createList.Add(2);
                }
            }
            else if (percent <= _drumCountAreaB)
            {
                if (((_drumCountB >> 0) & 0x01) == 1)
                {
                    createList.Add(1);
                }
                if (((_drumCountB >> 1) & 0x01) == 1)
                {
                    createList.Add(2);
                }
            }
            else
            {
                if (((_drumCountC >> 0) & 0x01) == 1)
                {
                    createList.Add(1);
                }
                if (((_drumCountC >> 1) & 0x01) == 1)
                {
                    createList.Add(2);
                }
            }
            if (createList.Count <= 0)
            {
                createCount = 1;
            }
            else
            {
                int index = UnityEngine.Random.Range(0, createList.Count);
                createCount = createList[index];
            }

            // Same stepped gravity as the parachutes, using the drum range.
            int rnd = (int)UnityEngine.Random.Range(0f, (_drumGravityMax - _drumGravityMin) / _drumGravityTic);
            gravity = _drumGravityMin + (_drumGravityTic * rnd);

            // lastPosX starts far away so the first drum can take any column.
            int lastPosX = 100;
            for (int i = 0; i < createCount; i++)
            {
                // Columns are x = -2..2. A later drum in the wave must be at least 2 units from
                // the previous one; with five columns there is always such a column, so the retry
                // loop ends.
                int rndPos = UnityEngine.Random.Range(0, 5);
                int posX = rndPos - 2;

                while (Mathf.Abs(lastPosX - posX) < 2)
                {
                    rndPos = UnityEngine.Random.Range(0, 5);
                    posX = rndPos - 2;
                }
                lastPosX = posX;

                // Drums start at height 10 and depth 37 in world space, not viewport space.
                UnityEngine.Vector3 pos = new UnityEngine.Vector3(posX, 10f, 37f);
                UnityEngine.Vector3 scale = Vector3.one;

                rnd = UnityEngine.Random.Range(0, 100);
                // The comparison includes its top (<=), so 0-99 rolls at or below _drumBig keep
                // full size; everything else is halved.
                if (rnd <= _drumBig)
                {
                }
                else
                {
                    scale *= 0.5f;
                }

                rnd = UnityEngine.Random.Range(0, 100);
                // Reads the double-sided chance through Game.Instance.mapTool, not this instance:
                // below it the drum is DRUM_D, otherwise DRUM_S.
                if (rnd < Game.Instance.mapTool._drumDoubleSide)
                {
                    Game.Instance.obstacleManager.createObstacle(Obstacle.ObstacleType.DRUM_D, pos, Vector3.one, scale, Vector3.zero, gravity, 0f, 0f);
                }
                else
                {
                    Game.Instance.obstacleManager.createObstacle(Obstacle.ObstacleType.DRUM_S, pos, Vector3.one, scale, Vector3.zero, gravity, 0f, 0f);
                }
            }
        }
    }
}
