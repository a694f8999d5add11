/// <summary>
/// Holds achievement and leaderboard identifiers as compile-time string constants, so callers refer
/// to them by name rather than repeating literals. The entries cover star-count, challenge and
/// multiplayer achievements, plus star, gold, multiplayer and challenge leaderboards. Because they
/// are const, their values are copied into calling code at compile time, so changing one means
/// rebuilding every caller.
/// </summary>
public static class GPGSIds
{
    public const string achievement_50_stars = "ACHIEVEMENT_50_STARS_ID";
    public const string leaderboard_star_ranking = "LEADERBOARD_STAR_RANKING_ID";
    public const string achievement_100_stars = "ACHIEVEMENT_100_STARS_ID";
    public const string leaderboard_gold_ranking = "LEADERBOARD_GOLD_RANKING_ID";
    public const string leaderboard_multiplayer_ranking = "LEADERBOARD_MULTIPLAYER_RANKING_ID";
    public const string achievement_challenge_100_cans = "ACHIEVEMENT_CHALLENGE_100_CANS_ID";
    public const string achievement_1000_stars = "ACHIEVEMENT_1000_STARS_ID";
    public const string achievement_multiplayer_50_wins = "ACHIEVEMENT_MULTIPLAYER_50_WINS_ID";
    public const string leaderboard_challenge_ranking = "LEADERBOARD_CHALLENGE_RANKING_ID";
    public const string achievement_first_multiplayer_win = "ACHIEVEMENT_FIRST_MULTIPLAYER_WIN_ID";
    public const string achievement_multiplayer_100_wins = "ACHIEVEMENT_MULTIPLAYER_100_WINS_ID";
    public const string achievement_10_stars = "ACHIEVEMENT_10_STARS_ID";
    public const string achievement_multiplayer_1000_wins = "ACHIEVEMENT_MULTIPLAYER_1000_WINS_ID";
    public const string achievement_two_player = "ACHIEVEMENT_TWO_PLAYER_ID";
}
