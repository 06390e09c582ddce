/// <summary>
/// Groups string constants for five achievement identifiers, one high-scores leaderboard identifier
/// and a package name. Being const, each value is compiled into the code that uses it, so callers
/// must be rebuilt after any change.
/// </summary>
public static class stuntmadnessGS
{
    public const string achievement_achievement_5 = "YOUR_ACHIEVEMENT_5_ID";
    public const string achievement_achievement_1 = "YOUR_ACHIEVEMENT_1_ID";
    public const string leaderboard_high_scores = "YOUR_LEADERBOARD_HIGH_SCORES_ID";
    public const string package_name = "com.example.stuntmadness";
    public const string achievement_achievement_2 = "YOUR_ACHIEVEMENT_2_ID";
    public const string achievement_achievement_3 = "YOUR_ACHIEVEMENT_3_ID";
    public const string achievement_achievement_4 = "YOUR_ACHIEVEMENT_4_ID";

}
