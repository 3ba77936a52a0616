/// <summary>
/// One leaderboard row.
/// </summary>
public class RankData
{
    public string uid;
    public string uname;
    public int score;
}
