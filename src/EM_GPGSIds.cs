/// <summary>
/// Exposes a single leaderboard identifier as a compile-time string constant.
/// </summary>
public static class EM_GPGSIds
{
    public const string leaderboard_orb_2048__highscore = "YOUR_LEADERBOARD_ID";
}
