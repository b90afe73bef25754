/// <summary>
/// Holds string constants for twelve achievements and one leaderboard, each named after the goal it
/// tracks. The class has no state and no methods, only these values. Because each member is const,
/// its value is copied into any code that reads it when that code is compiled, so changing a value
/// takes effect only after those readers are recompiled.
/// </summary>
public static class GPGSIds{
    public const string achievement_collect_1000_gems_total = "ACHIEVEMENT_ID_PLACEHOLDER_1";
    public const string achievement_play_10_different_days = "ACHIEVEMENT_ID_PLACEHOLDER_2";
    public const string achievement_destroy_100_void_blocks = "ACHIEVEMENT_ID_PLACEHOLDER_3";
    public const string achievement_use_10_normal_bombs_total = "ACHIEVEMENT_ID_PLACEHOLDER_4";
    public const string achievement_get_a_high_score_of_1000 = "ACHIEVEMENT_ID_PLACEHOLDER_5";
    public const string achievement_destroy_100_blocks = "ACHIEVEMENT_ID_PLACEHOLDER_6";
    public const string achievement_destroy_30_blocks_in_one_sequence = "ACHIEVEMENT_ID_PLACEHOLDER_7";
    public const string achievement_get_25_super_combos = "ACHIEVEMENT_ID_PLACEHOLDER_8";
    public const string achievement_get_5_ultra_combos = "ACHIEVEMENT_ID_PLACEHOLDER_9";
    public const string achievement_unlock_any_background = "ACHIEVEMENT_ID_PLACEHOLDER_10";
    public const string achievement_unlock_any_color_scheme = "ACHIEVEMENT_ID_PLACEHOLDER_11";
    public const string achievement_revive_10_times_total = "ACHIEVEMENT_ID_PLACEHOLDER_12";
    public const string leaderboard_pivotol_overall = "LEADERBOARD_ID_PLACEHOLDER_1";
}
