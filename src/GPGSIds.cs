/// <summary>
/// Holds a leaderboard identifier as a constant string for other code to reference.
/// </summary>
public static class GPGSIds
{
    public const string leaderboard_asd = "YOUR_LEADERBOARD_ID";
}
