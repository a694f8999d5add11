/// <summary>
/// Names passed to UIManager, which finds each screen and popup by its object's name.
/// </summary>
public class UIScreens
{
	/// <summary>
	/// GooglePopup passes POPUP_MULTI to showPopup, and MatchPopup passes SCREEN_INGAME to
	/// switchScreen.
	/// </summary>
	public const string SCREEN_MAIN = "MainScene";

	public const string SCREEN_INGAME = "IngameScene";

	public const string POPUP_CONTINUE = "ContinuePopup";

	public const string POPUP_GAMEOVER = "GameoverPopup";

	/// <summary>
	/// Values must match object names exactly, so TURN_ALERT maps to "TurnPopup" and not to a name
	/// built from the constant.
	/// </summary>
	public const string POPUP_TURN_ALERT = "TurnPopup";

	public const string POPUP_MISSION = "MissionPopup";

	public const string POPUP_TUTORIAL = "TutorialPopup";

	public const string POPUP_SHOP = "ShopPopup";

	public const string POPUP_MULTI = "MultiPopup";

	public const string POPUP_GOOGLE = "GooglePopup";

	public const string POPUP_SETTING = "SettingPopup";

	public const string POPUP_MATCH = "MatchPopup";

	public const string POPUP_GDPR = "GdprPopup";

	public const string POPUP_QUIT_APPLICATION = "QuitPopup";

	public const string POPUP_ATTENDANCE = "AttendancePopup";

	public const string POPUP_CROSS = "CrossPopup";

	public const string POPUP_PAUSE = "PausePopup";

	public const string POPUP_ALERT = "AlertPopup";

	public const string POPUP_CHOICE = "ChoicePopup";

	/// <summary>
	/// POPUP_TIMEUP likewise maps to "TimeoverPopup", so a renamed object needs its value here
	/// updated to the same spelling.
	/// </summary>
	public const string POPUP_TIMEUP = "TimeoverPopup";

	public const string POPUP_CHALLENGE = "ChallengePopup";

	public const string POPUP_CHALLENGE_CLEAR = "ChallengeClearPopup";
}
