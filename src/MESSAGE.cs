/// <summary>
/// Message codes sent to the app's Java side through Adapter.send. MULTIPLAY, SHOW_ACHIEVEMENTS and
/// SHOW_LEADERBOARDS are also the follow-up codes that a sign-in request carries as its data.
/// </summary>
public enum MESSAGE
{
    INAPP_INIT = 1,
    SHOW_ADMOB_BANNER = 2,
    HIDE_ADMOB_BANNER = 3,
    SHOW_ADMOB_INTER = 4,
    SHOW_ADMOB_MIDDLE = 5,
    HIDE_ADMOB_MIDDLE = 6,
    SHOW_ADMOB_REWARD = 7,
    TOAST = 8,
    SHARE = 9,
    MOREGAMES_DEV = 10,
    MOREGAMES_GAME = 11,
    DATA = 12,
    MULTIPLAY = 13,
    REMATCH = 14,
    MATCH_CANCEL = 15,
    LEFT_ROOM = 16,
    SEND_MYINFO = 17,
    SIGNIN = 20,
    SIGNOUT = 21,
    SHOW_ACHIEVEMENTS = 31,
    SHOW_LEADERBOARDS = 32,
    ACHI_UNLOCK = 33,
    ACHI_STEP = 34,
    LEADER_UPLOAD = 35,
    SAVE_SAVEDGAME = 36,
    REWARD = 37,
    SHOW_YOUTUBE = 38,
    SHOW_FACEBOOK = 39,
    ZENDESK = 40,
}
