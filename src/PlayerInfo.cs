/*
 * Holds the player's currencies, items, owned balls, stage grades, match record, settings and
 * achievement flags in one MonoBehaviour kept alive across scene loads and reached through
 * Instance. Most setters mark the state dirty (and usually due for cloud upload), raise a change
 * event where one exists, and call save. save turns the whole state into JSON through
 * getJsonSaveData, writes it to a local file framed by a length and a byte-sum checksum, and hands
 * the same JSON to saveCloud. load checks that frame and feeds the JSON to jsonParse, which
 * rejects data older than the in-memory save version. Achievement unlocks and leaderboard scores
 * go out through Adapter.Instance.send.
 */
using UnityEngine;
using System.IO;
using System.Text;
using LitJson;

public class PlayerInfo : MonoBehaviour {

	private	static	PlayerInfo		_instance	= null;
	/// <summary>
	/// Every read runs init, so the first access in any scene either adopts a PlayerInfo already in
	/// the scene or builds one on a new GameObject.
	/// </summary>
	public  static	PlayerInfo		Instance
	{
		get
		{
			init ();
			return _instance;
		}
	}

	/// <summary>
	/// FindObjectOfType runs only while _instance is null; a component is created only when that
	/// search also finds nothing.
	/// </summary>
	private static void			init ()
	{
		if ( _instance == null ) 
		{
			_instance	= FindObjectOfType< PlayerInfo > ();
		}
		if ( _instance == null )
		{
			GameObject	newObject	= new GameObject ( "PlayerInfo" );
			_instance		= newObject.AddComponent < PlayerInfo > ();
		}
	}

	/// <summary>
	/// A second PlayerInfo is destroyed; the one that init found or created, which may already be
	/// _instance while its Awake runs here, is kept across scene loads.
	/// </summary>
	void	Awake ()
	{
		if ( _instance	!= null && _instance != this )
		{
			Destroy ( this.gameObject );
		}
		else
		{
			DontDestroyOnLoad ( this.gameObject );
		}
	}

	/// <summary>
	/// Raised by the diamond setter and by jsonParse with the value just stored.
	/// </summary>
	public	delegate	void			refreshDiamond			( int diamond		);	public	event	refreshDiamond	diamondDelegate;
	private int						_diamond							= 180; //유료재화
	public	int						diamond
	{
		get { return _diamond; }
		// The event and save run on every assignment, even when the value did not change.
		set {
			if ( _diamond	!= value )
			{
				_isDirty	= true;
			    _isCloud = true;
			}
			_diamond		= value;
			if ( diamondDelegate != null )	diamondDelegate ( _diamond );
			save ();
		}
	}

	public	delegate	void			refreshChip				( int gold			);	public	event	refreshChip		goldDelegate;
	[SerializeField]
	private	int						_gold								= 5000; //무료재화
	public	int						gold
	{
		get { return _gold; }	
		// The dirty flags are set from the raw value before clamping: with gold at 0, assigning -5
		// marks the state dirty though _gold ends at 0 again.
		set {
			if ( _gold != value )
			{
				_isDirty	= true;
			    _isCloud = true;
			}
			_gold			= value;
            if (_gold < 0) _gold = 0;
			if ( goldDelegate != null ) goldDelegate ( _gold );
			// Gold is itself one of the leaderboard scores, so every assignment re-uploads all
			// four.
			submitAllLeaderboards ();
			save ();
		}
	}

	private int						_itemFireball						= 0;
	public	int						itemFireball
	{
		get { return _itemFireball; }
		set
		{
			if ( _itemFireball != value )
			{
				_isDirty	= true;
				_isCloud = true;
			}
			_itemFireball	= value;
			save ();
		}
	}

	private int 					_itemFreeze							= 0;
	public	int						itemFreeze
	{
		get { return _itemFreeze; }
		set
		{
			if ( _itemFreeze != value )
			{
				_isDirty	= true;
			    _isCloud = true;
			}
			_itemFreeze		= value;
			save ();
		}
	}

	private	int						_itemFireballFree					= 2;
	public	int						itemFireballFree
	{
		get { return _itemFireballFree; }
		set
		{
			if ( _itemFireballFree != value )
			{
				_isDirty	= true;
			    _isCloud = true;
			}
			_itemFireballFree	= value;
			save ();	
		}
	}

	private	int						_itemFreezeFree						= 2;
	public	int						itemFreezeFree
	{
		get { return _itemFreezeFree; }
		set
		{
			if ( _itemFreezeFree != value )
			{
				_isDirty	= true;
			    _isCloud = true;
			}
			_itemFreezeFree		= value;
			save ();	
		}
	}

	private	int						_itemContinueFree					= 2;
	public	int						itemContinueFree
	{
		get { return _itemContinueFree; }
		// Unlike the other item counts, a change here sets only _isDirty, not _isCloud, so on its
		// own it does not make saveCloud upload.
		set
		{
			if ( _itemContinueFree != value )
			{
				_isDirty	= true;
			}
			_itemContinueFree	= value;
			save ();	
		}
	}
	
	private int						_equipBall							= 0;
	public	int						equipBall
	{
		get { return _equipBall; }
		set
		{
			if ( _equipBall != value )
			{
				_isDirty	= true;
				_isCloud	= true;
			}
			_equipBall	= value;
			// Listeners receive the newly equipped index; no range check is made against the
			// owned-ball array.
			if ( ballChange != null ) ballChange ( equipBall );
			save ();
		}
	}
	
	/// <summary>
	/// Sized Def.BALL_PRODUCT_COUNT; each flag marks one ball as bought, and slot 0 is forced true
	/// by parseOwnedBallSaveData.
	/// </summary>
	private	bool[]					_ownedBall							= new bool[ Def.BALL_PRODUCT_COUNT ];
	public	delegate	void		delegateBallChange			( int equitBallIndex );
	public event delegateBallChange	ballChange;
	/// <summary>
	/// Any index other than 0 must lie in 0..Def.BALL_PRODUCT_COUNT-1, or the array access throws
	/// IndexOutOfRangeException.
	/// </summary>
	public	bool					isOwnedBall			( int index )
	{
		if ( index == 0 )
			return true; // 공 0은 항상 소유한 것으로...
		return _ownedBall[ index ];
	}
	public void						setOwnedBall		( int index )
	{
		if ( !_ownedBall[index] )
		{
			_isDirty		= true;
		    _isCloud = true;
			_ownedBall[ index ]	= true;
			// The event carries the equipped ball, not the one just bought, so listeners refresh
			// with the current selection.
			if ( ballChange != null ) ballChange ( equipBall );
		}
		save ();
	}

	/// <summary>
	/// Joins the flags as 1 or 0 with '|': three balls with only the first owned give "1|0|0"; an
	/// empty array gives an empty string.
	/// </summary>
	private string getOwnedBallSaveData()
	{
		string	data	= string.Empty;
		for ( int i = 0; i < _ownedBall.Length; i ++ )
		{
			if (i == 0 )
			{
				data	= string.Format ( "{0}", ( _ownedBall[i] ) ? 1 : 0 );
			}
			else
			{
				data	= string.Format ( "{0}|{1}", data, ( _ownedBall[i] ) ? 1 : 0 );
			}
		}
		
		return data;
	}

	/// <summary>
	/// Shorter input leaves the remaining balls unowned and extra entries are ignored; a
	/// non-numeric entry makes int.Parse throw.
	/// </summary>
	private void					parseOwnedBallSaveData ( string data )
	{
		string[]	ownedBalls	= data.Split ( '|' );
		
		for ( int i = 0; i < _ownedBall.Length; i ++ )
		{
			if ( i < ownedBalls.Length )
			{
				// An empty string still splits into one empty element, so this check keeps
				// int.Parse from running on it and ball 0 is cleared instead.
				if ( !string.IsNullOrEmpty ( data ) )
				{
					_ownedBall[ i ]	= ( int.Parse ( ownedBalls[i] ) == 1 );
				}
				else
				{
					_ownedBall[ i ]	= false;
				}
			}
			else
			{
				_ownedBall[ i ]	= false;
			}
		}
		
		_ownedBall[ 0 ]	= true; //공0은 항상 소유한 것으로...
	}



	/// <summary>
	/// Not written by getJsonSaveData, so it is not kept across save and load.
	/// </summary>
	public	int						level								{ get; set; }
	public	delegate	void		clearLevelChange			(							);	public	event	clearLevelChange	clearLevelDelegate;
	[SerializeField]
	private	int						_clearLevel							= 0;
	/// <summary>
	/// Only a higher value is stored, so the cleared level can never go back; lower values still
	/// trigger save.
	/// </summary>
	public	int						clearLevel
	{
		get { return _clearLevel; }
		set
		{
			if ( _clearLevel < value )
			{
				_isDirty		= true;
			    _isCloud = true;
				_clearLevel		= value;
				submitAllLeaderboards ();
				if ( clearLevelDelegate != null )	clearLevelDelegate ();
			}
			save ();
		}
	}

	private int[]					_clearGrade							= new int[ Def.MAX_STAGE ];
	/// <summary>
	/// Stages are numbered from 1, so stage 1 reads slot 0; stage 0 or a stage past the array
	/// returns 0 instead of throwing.
	/// </summary>
	public	int						getClearGrade		( int stage )
	{
		stage--;
		if ( stage < 0 )
			return 0;
		if ( _clearGrade.Length <= stage )
			return 0;
		return _clearGrade[ stage ];
	}
	/// <summary>
	/// A grade is kept only if it beats the stored one, so replaying a stage never lowers it;
	/// out-of-range stages are ignored without saving.
	/// </summary>
	public	void					setClearGrade		( int stage, int grade )
	{
		stage--;
		if ( stage < 0 )
			return;
		if ( _clearGrade.Length <= stage )
			return;
		if ( _clearGrade[ stage ] < grade )
		{
			_isDirty			= true;
		    _isCloud = true;
			_clearGrade[ stage ]= grade;
			checkAchievement ();
			submitAllLeaderboards ();
		}
		save ();
	}
	/// <summary>
	/// Sums grades over all stages with each capped at 3: grades 5, 2 and 0 give 3 + 2 + 0 = 5.
	/// </summary>
	public	int						totalStar
	{
		get
		{
			int	total	= 0;
			int	star	= 0;
			for ( int i = 0; i < Def.MAX_STAGE; i ++ )
			{
				star	= getClearGrade ( i + 1 );
				if ( star > 3 )	 total += 3;
				else	total	+= star;
			}
			return total;
		}
	}
	/// <summary>
	/// Same '|' format as the owned balls, e.g. "3|1|0"; returns null when the array is empty.
	/// </summary>
	private string					getClearGradeSaveData ()
	{
		string	strData	= null;
		for ( int i = 0; i < _clearGrade.Length; i ++ )
		{
			if ( i == 0 )
			{
				strData	= string.Format ( "{0}", _clearGrade[i] );
			}
			else
			{
				strData	= string.Format ( "{0}|{1}", strData, _clearGrade[i] );
			}
		}
		return strData;
	}

	/// <summary>
	/// Missing trailing entries become 0, so a string shorter than Def.MAX_STAGE still loads; the
	/// empty-string check mirrors parseOwnedBallSaveData.
	/// </summary>
	private void 					parseClearGradeSaveData ( string strData )
	{
		string[] arrLevelGrade = strData.Split ('|');
		for ( int i = 0; i < _clearGrade.Length; i ++ )
		{			
			if ( i < arrLevelGrade.Length )
			{
				if ( !string.IsNullOrEmpty ( strData ) )
				{
					_clearGrade[ i ] = int.Parse ( arrLevelGrade[i] );
				}
				else
				{
					_clearGrade[ i ] = 0;
				}
			}
			else
			{
				_clearGrade[ i ] = 0;
			}
		}	
	}

	private int						_challengeBestScore					= 0;
	public	int						challengeBestScore
	{
		get { return _challengeBestScore; }
		// Any change, up or down, is stored and re-checked against achievements and leaderboards,
		// but _isCloud is not set here.
		set
		{
			if ( _challengeBestScore != value )
			{
				_isDirty					= true;
				_challengeBestScore			= value;
				checkAchievement ();
				submitAllLeaderboards ();
			}
			save ();
		}
	}

	private int						_winCount							= 0;
	/// <summary>
	/// The three match counters only rise: assigning a value no larger than the current count is
	/// ignored, though save still runs.
	/// </summary>
	public	int						win
	{
		get { return _winCount; }
		set
		{
			if ( _winCount < value )
			{
				_isDirty	= true;
			    _isCloud = true;
				_winCount	= value;
				checkAchievement ();
				submitAllLeaderboards ();
			}
			save ();
		}
	}

	private int						_drawCount							= 0;
	public	int						draw
	{
		get { return _drawCount; }
		set
		{
			if ( _drawCount < value )
			{
				_isDirty	= true;
			    _isCloud = true;
				_drawCount	= value;
			}
			save ();
		}
	}

	private int						_loseCount							= 0;
	public	int						lose
	{
		get { return _loseCount; }
		set
		{
			if ( _loseCount < value )
			{
				_isDirty	= true;
			    _isCloud = true;
				_loseCount	= value;
			}
			save ();
		}
	}

	private bool					_isBgm								= true;
	public	bool					isBgm
	{
		get { return _isBgm; }
		set
		{
			if ( _isBgm != value )
			{
				_isBgm		= value;
				_isDirty	= true;
			}
			// Applied on every assignment, so reassigning the same value re-syncs the mixer with
			// the stored setting.
			SoundManager.SetMuteBgm ( !isBgm );
			save ();
		}
	}

	private bool					_isEffect							= true;
	public	bool					isEffect
	{
		get { return _isEffect; }
		set
		{
			if ( _isEffect != value )
			{
				_isEffect	= value;
				_isDirty	= true;
			}
			save ();
		}
	}

	private bool					_isFirstTime						= true;
	/// <summary>
	/// A one-way flag: only true to false is stored, so once cleared it cannot be turned back on
	/// through this setter.
	/// </summary>
	public bool						isFirstTime 
	{
		get { return _isFirstTime; }
		set
		{
			if ( value == false && _isFirstTime != value )
			{
				_isDirty			= true;
				_isFirstTime		= value;
			}
			save ();
		}
	}

	private bool					_isFirstTwoPlay						= false;
	/// <summary>
	/// One-way in the other direction: only false to true is stored; checkAchievement reads it for
	/// the two-player unlock.
	/// </summary>
	public bool						isFirstTwoPlay
	{
		get { return _isFirstTwoPlay; }
		set
		{
			if ( value == true && _isFirstTwoPlay != value )
			{
				_isDirty			= true;
				_isFirstTwoPlay		= value;
			}
			save ();
		}
	}
	
	private	bool					_isAgreeInfo						= false;
	public	bool					isAgreeInfo
	{
		get { return _isAgreeInfo; }
		set
		{
			if ( value == true && _isAgreeInfo != value )
			{
				_isAgreeInfo		= value;
				_isDirty			= true;
			}
			save ();
  		}
	}

	public	int						_reviewVisibleCount					= 2;
	/// <summary>
	/// Only decreases are stored: from 2, assigning 5 is ignored, while assigning -1 is first
	/// clamped and stores 0.
	/// </summary>
	public	int						reviewVisibleCount
	{
		get { return _reviewVisibleCount; }
		set 
		{
			if ( value < 0 ) value	= 0;
			if ( _reviewVisibleCount > value )
			{
				_isDirty					= true;
				_reviewVisibleCount			= value;
			}
			
			save ();
		}
	}
	
	public	long					_multiEventLimitTime				= 0;
	public	long					multiEventLimitTime
	{
		get { return _multiEventLimitTime; }
		set

		{
			if ( _multiEventLimitTime != value )
			{
				_isDirty				= true;
				_multiEventLimitTime	= value;
			}
			
			save ();
		}
	}
	
	private	string					_uuid								= string.Empty;
	public	string					userUUID
	{
		// When no id is stored yet, one is fetched from Adapter and stored through the setter,
		// which marks the state dirty and saves.
		get
		{
			if ( string.IsNullOrEmpty ( _uuid ) )
			{
				userUUID		= Adapter.Instance.getUUID ();
			}
			// Spaces are replaced with '0' in the stored field itself, not just in the returned
			// copy.
			if ( _uuid.Contains ( " " ) )
			{
				_uuid = _uuid.Replace ( " ", "0" );
			}
			// Only the last 12 characters are returned: a 16-character id yields characters 4 to
			// 15. getJsonSaveData writes this shortened form, so a reload keeps only it.
			if ( _uuid.Length > 12 )
			{
				return _uuid.Substring( _uuid.Length - 12 );
			}
			
			return _uuid;
		}
		set
		{
			if ( !string.Equals ( _uuid, value ) )
			{
				_isDirty	= true;
				_uuid		= value;
			}
			save ();
		}
	}

	private	int						_attendanceDay						= 0;
	/// <summary>
	/// attendanceDay and lastTimeReward only move forward; smaller or equal values are dropped.
	/// </summary>
	public	int						attendanceDay
	{
		get { return _attendanceDay; }
		set
		{
			if ( value > _attendanceDay)
			{
				_isDirty			= true;
				_attendanceDay		= value;
			}
			save ();
		}
	}

	private long				_lastTimeReward						= 0;
	public long					lastTimeReward
	{
		get { return _lastTimeReward; }
		set
		{
			if ( value > _lastTimeReward )
			{
				_isDirty			= true;
				_lastTimeReward		= value;
			}
			save ();
		}
	}

	/// <summary>
	/// -1 is the initial value and the jsonParse fallback; any assignment is stored.
	/// </summary>
	private	int						_reward								= -1;
	public	int						reward
	{
		get { return _reward; }
		set
		{
			if ( _reward != value )
			{
				_isDirty	= true;
			}
			_reward		= value;
			save ();
		}
	}
	
	#region Achievement
	private	bool					_achi_star_10						= false;
	/// <summary>
	/// Each achievement flag setter only moves from false to true; assigning false leaves it
	/// unchanged but still calls save.
	/// </summary>
	private bool					achi_star_10
	{
		get { return _achi_star_10; }
		set
		{
			if ( value && value != _achi_star_10 )
			{
				_isDirty			= true;
				_achi_star_10		= value;
			}
			save ();
		}
	}
	
	private	bool					_achi_star_50						= false;
	private bool					achi_star_50
	{
		get { return _achi_star_50; }
		set
		{
			if ( value && value != _achi_star_50 )
			{
				_isDirty			= true;
				_achi_star_50		= value;
			}
			save ();
		}
	}
	
	private	bool					_achi_star_100						= false;
	private bool					achi_star_100
	{
		get { return _achi_star_100; }
		set
		{
			if ( value && value != _achi_star_100 )
			{
				_isDirty			= true;
				_achi_star_100		= value;
			}
			save ();
		}
	}
	
	private	bool					_achi_star_1000						= false;
	private bool					achi_star_1000
	{
		get { return _achi_star_1000; }
		set
		{
			if ( value && value != _achi_star_1000 )
			{
				_isDirty			= true;
				_achi_star_1000		= value;
			}
			save ();
		}
	}
	
	private	bool					_achi_challenge_can_100				= false;
	private bool					achi_challenge_can_100
	{
		get { return _achi_challenge_can_100; }
		set
		{
			if ( value && value != _achi_challenge_can_100 )
			{
				_isDirty					= true;
				_achi_challenge_can_100		= value;
			}
			save ();
		}
	}
	
	private	bool					_achi_multi_win_1					= false;
	private bool					achi_multi_win_1
	{
		get { return _achi_multi_win_1; }
		set
		{
			if ( value && value != _achi_multi_win_1 )
			{
				_isDirty				= true;
				_achi_multi_win_1		= value;
			}
			save ();
		}
	}
	
	private	bool					_achi_multi_win_10					= false;
	private bool					achi_multi_win_10
	{
		get { return _achi_multi_win_10; }
		set
		{
			if ( value && value != _achi_multi_win_10 )
			{
				_isDirty				= true;
				_achi_multi_win_10		= value;
			}
			save ();
		}
	}
	
	private	bool					_achi_multi_win_100					= false;
	private bool					achi_multi_win_100
	{
		get { return _achi_multi_win_100; }
		set
		{
			if ( value && value != _achi_multi_win_100 )
			{
				_isDirty				= true;
				_achi_multi_win_100		= value;
			}
			save ();
		}
	}
	
	private	bool					_achi_multi_win_1000				= false;
	private bool					achi_multi_win_1000
	{
		get { return _achi_multi_win_1000; }
		set
		{
			if ( value && value != _achi_multi_win_1000 )
			{
				_isDirty				= true;
				_achi_multi_win_1000	= value;
			}
			save ();
		}
	}
	
	private	bool					_achi_two_play						= false;
	private bool					achi_two_play
	{
		get { return _achi_two_play; }
		set
		{
			if ( value && value != _achi_two_play )
			{
				_isDirty				= true;
				_achi_two_play			= value;
			}
			save ();
		}
	}
	
	/// <summary>
	/// Tests each achievement whose flag is still false against the current totals and asks Adapter
	/// to unlock it; it sends messages only and sets none of the flags.
	/// </summary>
	public void checkAchievement ()
	{
		int total = totalStar;
		
		if ( !achi_star_10 && total >= 10 )		Adapter.Instance.send ( MESSAGE.ACHI_UNLOCK, "ACHIEVEMENT_STAR_10_ID" );
		if ( !achi_star_50 && total >= 50 )		Adapter.Instance.send ( MESSAGE.ACHI_UNLOCK, "ACHIEVEMENT_STAR_50_ID" );
		if ( !achi_star_100 && total >= 100 )	Adapter.Instance.send ( MESSAGE.ACHI_UNLOCK, "ACHIEVEMENT_STAR_100_ID" );
		if ( !achi_star_1000 && total >= 1000 )	Adapter.Instance.send ( MESSAGE.ACHI_UNLOCK, "ACHIEVEMENT_STAR_1000_ID" );
		
		if ( !achi_challenge_can_100 && challengeBestScore >= 100 )	Adapter.Instance.send ( MESSAGE.ACHI_UNLOCK, "ACHIEVEMENT_CHALLENGE_100_ID" );
		
		if ( !achi_multi_win_1 && win >= 1 )	Adapter.Instance.send ( MESSAGE.ACHI_UNLOCK, "ACHIEVEMENT_MULTI_WIN_1_ID" );
		if ( !achi_multi_win_10 && win >= 10 )	Adapter.Instance.send ( MESSAGE.ACHI_UNLOCK, "ACHIEVEMENT_MULTI_WIN_10_ID" );
		if ( !achi_multi_win_100 && win >= 100 )Adapter.Instance.send ( MESSAGE.ACHI_UNLOCK, "ACHIEVEMENT_MULTI_WIN_100_ID" );
		// While this flag is false the current win count is sent as step progress on every call,
		// with no threshold check.
		if ( !achi_multi_win_1000 )				Adapter.Instance.send ( MESSAGE.ACHI_STEP, "ACHIEVEMENT_MULTI_WIN_1000_ID", win );
		
		if ( !achi_two_play && isFirstTwoPlay )	Adapter.Instance.send ( MESSAGE.ACHI_UNLOCK, "ACHIEVEMENT_TWO_PLAY_ID" );
	}
	#endregion
	
	#region Leaderboard
	/// <summary>
	/// Uploads total stars, best challenge score, gold and wins together, whichever of them
	/// changed.
	/// </summary>
	public	void				submitAllLeaderboards ()
	{
		Adapter.Instance.send ( MESSAGE.LEADER_UPLOAD, "LEADERBOARD_TOTAL_STAR_ID", totalStar );
		Adapter.Instance.send ( MESSAGE.LEADER_UPLOAD, "LEADERBOARD_CHALLENGE_BEST_ID", challengeBestScore );
		Adapter.Instance.send ( MESSAGE.LEADER_UPLOAD, "LEADERBOARD_GOLD_ID", gold );
		Adapter.Instance.send ( MESSAGE.LEADER_UPLOAD, "LEADERBOARD_WIN_ID", win );
	}
	#endregion
	
	#region JsonData
	private const string		KEY_SAVE_VERSION				= "save_version";
	
	private const string		KEY_USER_AGREE					= "agree_info";
	private const string		KEY_BGM							= "bgm";
	private const string		KEY_EFFECT						= "effect";	
	private const string		KEY_DIAMOND						= "diamond";
	private const string		KEY_GOLD						= "gold";
	private const string		KEY_UUID						= "uuid";
	private const string		KEY_REWARD						= "reward_v2";
	private const string		KEY_EQUIP_BALL					= "equip_ball";
	private const string		KEY_OWNED_BALL					= "owned_ball";
	
	private const string		KEY_FIRST_TIME					= "first_time";
	private const string		KEY_FIRST_TWO_PLAY				= "first_two_play";
	private const string		KEY_REVIEW_VISIBLE_COUNT		= "review_visible_count";
	private const string		KEY_ATTENDANCE_DAY				= "attendance_day";
	private const string		KEY_LAST_TIME_REWARD			= "lastTimeReward";
	
	private const string		KEY_ITEM_FIREBALL				= "item_fireball";
	private const string		KEY_ITEM_FREEZE					= "item_freeze";
	private const string		KEY_ITEM_FIREBALL_FREE			= "item_fireball_free";
	private const string		KEY_ITEM_FREEZE_FREE			= "item_freeze_free";
	private const string		KEY_ITEM_CONTINUE_FREE			= "item_continue_free";
	private const string		KEY_CLEAR_LEVEL					= "clear_level";
	private const string		KEY_CLEAR_GRADE					= "clear_grade";
	
	private const string		KEY_CHALLENGE_BEST				= "challenge_best";
	private const string		KEY_WIN							= "win";
	private const string		KEY_DRAW						= "draw";
	private const string		KEY_LOSE						= "lose";
	
	private const string		KEY_ACHI_STAR_10				= "achi_star_10";
	private const string		KEY_ACHI_STAR_50				= "achi_star_50";
	private const string		KEY_ACHI_STAR_100				= "achi_star_100";
	private	const string		KEY_ACHI_STAR_1000				= "achi_star_1000";
	private const string		KEY_ACHI_CHALLENGE_CAN_100		= "achi_challenge_can_100";
	private const string		KEY_ACHI_MULTI_WIN_1			= "achi_multi_win_1";
	private const string		KEY_ACHI_MULTI_WIN_10			= "achi_multi_win_10";
	private const string		KEY_ACHI_MULTI_WIN_100			= "achi_multi_win_100";
	private const string		KEY_ACHI_MULTI_WIN_1000			= "achi_multi_win_1000";
	private const string		KEY_ACHI_TWO_PLAY				= "achi_two_play";
	
	private const string		KEY_MULTI_EVENT_LIMIT_TIME		= "multi_event_limit_time";

	
	/// <summary>
	/// Set by any setter that changes state; save writes nothing while it is false.
	/// </summary>
	private	bool				_isDirty;
	/// <summary>
	/// Marks that a change should reach the cloud; saveCloud clears it before uploading.
	/// </summary>
	private	bool				_isCloud;
	/// <summary>
	/// Raised by one on every getJsonSaveData call and compared by jsonParse to refuse data older
	/// than what is in memory.
	/// </summary>
	private int					_saveVersion						= 0;
	private	int					saveVersion							{ get { return _saveVersion; } }

	/// <summary>
	/// The file holds a 4-byte length, the UTF-8 JSON, then an 8-byte sum of those bytes; for the
	/// JSON "{}" the sum is 123 + 125 = 248.
	/// </summary>
	public void	save ()
	{
		if ( !_isDirty )
			return;
		string jsonData			= getJsonSaveData ();
		// persistentDataPath and Def.SAVE_DATA are joined with no separator added, so any
		// separator must come from Def.SAVE_DATA.
		string filePath			= string.Format ( "{0}{1}", Application.persistentDataPath, Def.SAVE_DATA );
		byte[] byteData			= Encoding.UTF8.GetBytes ( jsonData );
		// FileMode.Create replaces any earlier file completely, so the old save is gone once this
		// opens.
		FileStream fs			= new FileStream ( filePath, FileMode.Create );
		BinaryWriter binWriter	= new BinaryWriter ( fs );
		int dataLength			= byteData.Length;
		binWriter.Write ( dataLength );
        binWriter.Write ( byteData );
        long checkSum = 0;
        for (long i = 0; i < byteData.Length; ++i)
        {
            checkSum += byteData[i];
        }
        binWriter.Write(checkSum);
        binWriter.Close ();
		fs.Close ();
		
		// The cloud copy gets the same JSON and version just written to disk instead of building a
		// new one.
		saveCloud ( jsonData );
	}

	/// <summary>
	/// Sets both the local flag and the GameManager permission first so the upload goes ahead; with
	/// no JSON passed, saveCloud builds it, which raises the version again.
	/// </summary>
	public	void		saveCloudForce ()
	{
		_isCloud = true;
		GameManager.Instance.isCloudSaveAble = true;
		saveCloud ();
	}
	
	/// <summary>
	/// Needs both _isCloud and GameManager's permission; otherwise it returns and _isCloud stays
	/// set for a later call.
	/// </summary>
	public	void		saveCloud ( string jsonData = null )
	{
		if ( _isCloud
		&& GameManager.Instance.isCloudSaveAble )
		{
			// Cleared before sending, so a second call during the same change does not upload
			// again.
			_isCloud = false;

			if ( string.IsNullOrEmpty ( jsonData) )
			{
				jsonData	= getJsonSaveData ();
			}
			
			Adapter.Instance.send ( MESSAGE.SAVE_SAVEDGAME, jsonData );
		}
	}
	
	/// <summary>
	/// With no file the fields keep their initial values; a bad checksum also returns without
	/// touching any state.
	/// </summary>
	public void	load ()
	{
		string filePath = string.Format ( "{0}{1}", Application.persistentDataPath, Def.SAVE_DATA );
		byte[] byteData = null;
		if ( !File.Exists ( filePath ) )
		{
			return;
		}
		FileStream fs = new FileStream ( filePath, FileMode.Open );
		BinaryReader binReader = new BinaryReader ( fs );
		try
		{
            // The length prefix says how many JSON bytes follow before the checksum.
            int dataLength = binReader.ReadInt32();
            byteData = binReader.ReadBytes(dataLength);

            // 유니티 내부파일을 수정하면 체크섬 불일치가 뜰수있음.
            long check_sum_recieved = binReader.ReadInt64();
            long check_sum_compared = 0;
            // Recomputes the same plain byte sum that save wrote, over the declared length.
            for( long i = 0; i < dataLength; ++i) check_sum_compared += byteData[i];
            if(!check_sum_recieved.Equals(check_sum_compared))
            {
                return;
            }
        
			jsonParse ( Encoding.UTF8.GetString ( byteData ) );
		}
		catch ( EndOfStreamException )
		{
			// A file cut short (a save that never finished) is ignored like a checksum mismatch.
		}
		finally
		{
            binReader.Close ();
			fs.Close ();
		}
	}

	#region 제이슨 생성 
	/// <summary>
	/// One JsonData object is reused for every save; each call overwrites every key, so no stale
	/// keys pile up.
	/// </summary>
	private	JsonData	data	= new JsonData ();
	public string		getJsonSaveData ()
	{
		// Pre-increment means each call, including a cloud-only one, produces a higher version
		// than the last.
		data [ KEY_SAVE_VERSION ]					= ++_saveVersion;
		
		data [ KEY_USER_AGREE ]				= isAgreeInfo;
		data [ KEY_BGM ]					= isBgm;
		data [ KEY_EFFECT ]					= isEffect;	
		data [ KEY_DIAMOND ]				= diamond;
		data [ KEY_GOLD ]					= gold;
		data [ KEY_UUID ]					= userUUID;
		data [ KEY_REWARD ]					= reward;
		data [ KEY_EQUIP_BALL ]				= equipBall;
		data [ KEY_OWNED_BALL ]				= getOwnedBallSaveData ();
		
		data [ KEY_FIRST_TIME ]				= isFirstTime;
		data [ KEY_FIRST_TWO_PLAY ]			= isFirstTwoPlay;
		data [ KEY_REVIEW_VISIBLE_COUNT ]	= reviewVisibleCount;
		data [ KEY_ATTENDANCE_DAY ]			= attendanceDay;
		data [ KEY_LAST_TIME_REWARD ]		= lastTimeReward;
		data [ KEY_ITEM_FIREBALL ]			= itemFireball;
		data [ KEY_ITEM_FREEZE ]			= itemFreeze;
		data [ KEY_ITEM_FIREBALL_FREE ]		= itemFireballFree;
		data [ KEY_ITEM_FREEZE_FREE ]		= itemFreezeFree;
		data [ KEY_ITEM_CONTINUE_FREE ]		= itemContinueFree;
		data [ KEY_CLEAR_LEVEL ]			= clearLevel;
		data [ KEY_CLEAR_GRADE ]			= getClearGradeSaveData ();
		
		data [ KEY_CHALLENGE_BEST ]			= challengeBestScore;
		data [ KEY_WIN ]					= win;
		data [ KEY_DRAW ]					= draw;
		data [ KEY_LOSE ]					= lose;
		
		data [ KEY_ACHI_STAR_10 ]			= achi_star_10;
		data [ KEY_ACHI_STAR_50 ]			= achi_star_50;
		data [ KEY_ACHI_STAR_100 ]			= achi_star_100;
		data [ KEY_ACHI_STAR_1000 ]			= achi_star_1000;
		data [ KEY_ACHI_CHALLENGE_CAN_100 ]	= achi_challenge_can_100;
		data [ KEY_ACHI_MULTI_WIN_1 ]		= achi_multi_win_1;
		data [ KEY_ACHI_MULTI_WIN_10 ]		= achi_multi_win_10;
		data [ KEY_ACHI_MULTI_WIN_100 ]		= achi_multi_win_100;
		data [ KEY_ACHI_MULTI_WIN_1000 ]	= achi_multi_win_1000;
		data [ KEY_ACHI_TWO_PLAY ]			= achi_two_play;
		
		data [ KEY_MULTI_EVENT_LIMIT_TIME ]	= multiEventLimitTime;

		string json		= data.ToJson();
		
		return json;
	}
	/// <summary>
	/// Writes straight to the backing fields, so no setter runs: nothing is marked dirty, nothing
	/// is saved and no achievement or leaderboard is sent.
	/// </summary>
	public void jsonParse ( string json )
	{
		if (string.IsNullOrEmpty(json)) return;
		JsonData data    = JsonMapper.ToObject ( json );
		
		// Data with no version counts as 0. Lower versions are refused and equal ones accepted:
		// with 7 in memory, 5 is ignored and 7 is applied.
		int	saveVersion		= data.Keys.Contains ( KEY_SAVE_VERSION )		? (int)data [ KEY_SAVE_VERSION ]		: 0;
		if ( saveVersion < this.saveVersion )
		{
			return;
		}
		_saveVersion		= saveVersion;
		
		// Each missing key falls back to the same value as the field's initializer, so an older
		// save without a key loads the defaults.
		_isAgreeInfo		= data.Keys.Contains ( KEY_USER_AGREE )			? (bool)data [ KEY_USER_AGREE ]		: false;
		_isBgm				= data.Keys.Contains ( KEY_BGM )				? (bool)data [ KEY_BGM ]			: true;
		_isEffect			= data.Keys.Contains ( KEY_EFFECT )				? (bool)data [ KEY_EFFECT ]			: true;
		// The mute state is applied here because _isBgm was written without going through the
		// isBgm setter.
		SoundManager.SetMuteBgm (!isBgm);
		_diamond			= data.Keys.Contains ( KEY_DIAMOND )				? (int)data [ KEY_DIAMOND ]			: 180;
		_gold				= data.Keys.Contains ( KEY_GOLD )				? (int)data [ KEY_GOLD ]			: 5000;
		_uuid				= data.Keys.Contains ( KEY_UUID )				? (string)data [ KEY_UUID ]			: string.Empty;
		_reward				= data.Keys.Contains ( KEY_REWARD )				? (int)data [ KEY_REWARD ]			: -1;
		_equipBall			= data.Keys.Contains ( KEY_EQUIP_BALL )			? (int)data [ KEY_EQUIP_BALL ]		: 0;
		parseOwnedBallSaveData ( data.Keys.Contains ( KEY_OWNED_BALL ) ? (string)data [ KEY_OWNED_BALL ] : string.Empty );
		// Only the diamond and gold listeners are told of the loaded values; ballChange and
		// clearLevelDelegate are not raised.
		if ( diamondDelegate != null )	diamondDelegate ( diamond );
		if ( goldDelegate != null )	goldDelegate ( gold );

		_isFirstTime		= data.Keys.Contains ( KEY_FIRST_TIME )			? (bool)data [ KEY_FIRST_TIME ]					: true;
		_isFirstTwoPlay		= data.Keys.Contains ( KEY_FIRST_TWO_PLAY )		? (bool)data [ KEY_FIRST_TWO_PLAY ]				: false;
		_reviewVisibleCount = data.Keys.Contains ( KEY_REVIEW_VISIBLE_COUNT ) ? (int)data [ KEY_REVIEW_VISIBLE_COUNT ]		: 2;
		_attendanceDay		= data.Keys.Contains ( KEY_ATTENDANCE_DAY )		? (int)data [ KEY_ATTENDANCE_DAY ]				: 0;
		// LitJson may hold a small number as int and a large one as long, so IsLong picks the cast
		// that fits the stored type.
		_lastTimeReward		= data.Keys.Contains ( KEY_LAST_TIME_REWARD ) ? ( data [ KEY_LAST_TIME_REWARD ].IsLong == true ? (long) data [ KEY_LAST_TIME_REWARD ]
																																	: (int) data [ KEY_LAST_TIME_REWARD ] ) : 0;
		_itemFireball		= data.Keys.Contains ( KEY_ITEM_FIREBALL )		? (int)data [ KEY_ITEM_FIREBALL ]				: 0;
		_itemFreeze			= data.Keys.Contains ( KEY_ITEM_FREEZE )		? (int)data [ KEY_ITEM_FREEZE ]					: 0;
		_itemFireballFree	= data.Keys.Contains ( KEY_ITEM_FIREBALL_FREE ) ? (int)data [ KEY_ITEM_FIREBALL_FREE ]			: 2;
		_itemFreezeFree		= data.Keys.Contains ( KEY_ITEM_FREEZE_FREE )	? (int)data [ KEY_ITEM_FREEZE_FREE ]			: 2;
		_itemContinueFree	= data.Keys.Contains ( KEY_ITEM_CONTINUE_FREE )	? (int)data [ KEY_ITEM_CONTINUE_FREE ]			: 2;
		_clearLevel			= data.Keys.Contains ( KEY_CLEAR_LEVEL )		? (int)data [ KEY_CLEAR_LEVEL ]					: 0;
		// Passing an empty string when the key is missing makes the parser reset every stage grade
		// to 0.
		parseClearGradeSaveData ( data.Keys.Contains ( KEY_CLEAR_GRADE ) ? (string)data [ KEY_CLEAR_GRADE ] : string.Empty );
		
		_challengeBestScore	= data.Keys.Contains ( KEY_CHALLENGE_BEST )		? (int)data [ KEY_CHALLENGE_BEST ]				: 0;
		_winCount			= data.Keys.Contains ( KEY_WIN )				? (int)data [ KEY_WIN ]							: 0;
		_drawCount			= data.Keys.Contains ( KEY_DRAW )				? (int)data [ KEY_DRAW ]						: 0;
		_loseCount			= data.Keys.Contains ( KEY_LOSE )				? (int)data [ KEY_LOSE ]						: 0;
		
		_achi_star_10				= data.Keys.Contains ( KEY_ACHI_STAR_10 )			? (bool)data [ KEY_ACHI_STAR_10 ]			: false;
		_achi_star_50				= data.Keys.Contains ( KEY_ACHI_STAR_50 )			? (bool)data [ KEY_ACHI_STAR_50 ]			: false;
		_achi_star_100				= data.Keys.Contains ( KEY_ACHI_STAR_100 )			? (bool)data [ KEY_ACHI_STAR_100 ]			: false;
		_achi_star_1000				= data.Keys.Contains ( KEY_ACHI_STAR_1000 )			? (bool)data [ KEY_ACHI_STAR_1000 ]			: false;
		_achi_challenge_can_100		= data.Keys.Contains ( KEY_ACHI_CHALLENGE_CAN_100 )	? (bool)data [ KEY_ACHI_CHALLENGE_CAN_100 ]	: false;
		_achi_multi_win_1			= data.Keys.Contains ( KEY_ACHI_MULTI_WIN_1 )		? (bool)data [ KEY_ACHI_MULTI_WIN_1 ]		: false;
		_achi_multi_win_10			= data.Keys.Contains ( KEY_ACHI_MULTI_WIN_10 )		? (bool)data [ KEY_ACHI_MULTI_WIN_10 ]		: false;
		_achi_multi_win_100			= data.Keys.Contains ( KEY_ACHI_MULTI_WIN_100 )		? (bool)data [ KEY_ACHI_MULTI_WIN_100 ]		: false;
		_achi_multi_win_1000		= data.Keys.Contains ( KEY_ACHI_MULTI_WIN_1000 )	? (bool)data [ KEY_ACHI_MULTI_WIN_1000 ]	: false;
		_achi_two_play				= data.Keys.Contains ( KEY_ACHI_TWO_PLAY )			? (bool)data [ KEY_ACHI_TWO_PLAY ]			: false;
		
		_multiEventLimitTime		= data.Keys.Contains ( KEY_MULTI_EVENT_LIMIT_TIME )	? ( data [ KEY_MULTI_EVENT_LIMIT_TIME ].IsLong ? (long)data [ KEY_MULTI_EVENT_LIMIT_TIME ]
																																			: (int)data [ KEY_MULTI_EVENT_LIMIT_TIME ] ) : 0;
	}
	#endregion
	
	#endregion
}
