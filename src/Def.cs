/*
 * Holds game-wide constants: scene names, the save file name, stage and tutorial numbers, the turn
 * time limit, player and result codes, the touch range, mask names, and leaderboard and
 * achievement identifiers.
 */
using UnityEngine;

//全局定义
public class Def {
	//场景定义
	public const string SCENE_AGREE = "AgreeScene";	//许可场景
	public const string SCENE_GDPR = "GdprScene";	//gdpr场景
	public const string SCENE_MORE = "MoreScene";	//更多场景
	public const string SCENE_MAIN = "GameScene";	//主场景
	
	//商品包名
	public const string PACKAGE_NAME = "com.velrovo.throwball";
	//最大关卡
	public const int MAX_STAGE = 1000;
	//引导关卡
	public const int TUTORIAL_THROW = 1;
	public const int TUTORIAL_POWER = 6;

	//存档数据的文件名
	public const string SAVE_DATA = "/player.dat";

	//玩家回合时间限制
	public const float TURN_LIMIT_TIME = 10.0f;

	//暂定值  0:2P玩家信息 1:跳过操作
	public const byte MULTI_DATA = 0;
	/// <summary>
	/// These are byte values, so each fits into a single byte as a message type code.
	/// </summary>
	public const byte MULTI_SKIP = 1;

    //玩家定义
    public const int PLAYER_1 = 0;
    /// <summary>
    /// Players are numbered from zero, with a separate value after them for the two-player mode.
    /// </summary>
    public const int PLAYER_2 = 1;
    public const int PLAYER_MULTI = 2;

    //胜负结果
    public const int WIN = 1;
    /// <summary>
    /// Win and lose differ only in sign, and draw is zero.
    /// </summary>
    public const int LOSE = -1;
    public const int DRAW = 0;
    //球类数量
    public const int BALL_PRODUCT_COUNT = 14;


	//屏幕X轴相对于镜头左边的绝对值，可触摸范围为|-0.6 ~ 0.6|之间
	public const float READY_AREA_LIMIT_X = 0.6f;
	//内购的ID
	public const string INAPP_PRICE = "BUY";

	//遮罩名字
	public const string MASK_BALL = "Ball";//普通球
	public const string MASK_FIREBALL = "Fireball";//火球

	//排行榜类型
    public const string LEADER_STAR = "YOUR_LEADERBOARD_STAR_ID";		//星#榜单
    public const string LEADER_CHALLENGE = "YOUR_LEADERBOARD_CHALLENGE_ID";	//挑战#榜单
    public const string LEADER_GOLD = "YOUR_LEADERBOARD_GOLD_ID";		//金币#榜单
    public const string LEADER_MULTI = "YOUR_LEADERBOARD_MULTI_ID";	//双人对战

    //成就编号
    public const string ACHI_STAR_10 = "YOUR_ACHIEVEMENT_STAR_10_ID";		//星#10
    public const string ACHI_STAR_50 = "YOUR_ACHIEVEMENT_STAR_50_ID";		//星#50
    public const string ACHI_STAR_100 = "YOUR_ACHIEVEMENT_STAR_100_ID";		//星#100
    public const string ACHI_STAR_1000 = "YOUR_ACHIEVEMENT_STAR_1000_ID";		//星#1000
    public const string ACHI_CHALLENGE_CAN_100 = "YOUR_ACHIEVEMENT_CHALLENGE_ID";	//挑战#1
    public const string ACHI_MULTI_WIN_1 = "YOUR_ACHIEVEMENT_MULTI_WIN_1_ID";	//对战胜利#1
    public const string ACHI_MULTI_WIN_10 = "YOUR_ACHIEVEMENT_MULTI_WIN_10_ID";	//对战胜利#10
    public const string ACHI_MULTI_WIN_100 = "YOUR_ACHIEVEMENT_MULTI_WIN_100_ID";	//对战胜利#100
    public const string ACHI_MULTI_WIN_1000 = "YOUR_ACHIEVEMENT_MULTI_WIN_1000_ID";	//对战胜利#1000
    public const string ACHI_TWO_PLAY = "YOUR_ACHIEVEMENT_TWO_PLAY_ID";		//开启双人对战
}
