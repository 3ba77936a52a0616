/*
 * Tests the leaderboard against the in-process RankServer. SendOthers posts eleven high scores
 * over HTTP through the stub WWW, then the rank view is checked for order, icons, the player's own
 * row, and the RANKCLOSE count kept by the Go On button. Row reads a named label under the nth
 * row.
 */
using UnityEngine;
using Xunit;

public class RankTests
{
    static string Row(int n, string label)
    {
        return Game.Find("row" + n).transform.Find(label).GetComponent<UILabel>().text;
    }

    // Eleven other players, all ahead of anything a short run scores.
    static void SendOthers()
    {
        for (int i = 1; i <= 11; i++)
        {
            // A null error means the GET returned a success status.
            Assert.Null(new WWW(Game.Server.Url + "score?uid=other" + i + "&name=p" + i + "&score=" + (9000000 + i)).error);
        }
    }

    [Fact]
    public void LeaderboardListsTheBestFirstAndThePlayerLast()
    {
        Game.Start();
        Game.Click("yesBtn");
        SendOthers();
        Game.Click("rankBtn");
        Engine.Frame();
        // p11 has the highest score, so it leads the list.
        Assert.Equal("p11", Row(1, "nameLable"));
        Assert.Equal("9000011", Row(1, "scoreLable"));
        Assert.Equal("RankIcon_1", Game.Find("row1").transform.Find("rankIcon").GetComponent<UISprite>().spriteName);
        // The top rank shows an icon and an empty number, while row 4 shows its number.
        Assert.Equal("", Row(1, "rankLable"));
        Assert.Equal("4", Row(4, "rankLable"));
        // Row 10 is p2, so only ten rows show and p1 is left out.
        Assert.Equal("p2", Row(10, "nameLable"));
        // The player has sent no score here, so the own row's name is blank.
        Assert.Equal("", Game.Find("myself").transform.Find("nameLable").GetComponent<UILabel>().text);
        Game.Click("closeBtn");
        Assert.Null(Game.Find("UI_Rank"));
    }

    [Fact]
    public void RestartSendsTheBestScoreWhichShowsAsThePlayersRow()
    {
        Game.Start();
        SendOthers();
        MyCar car = Drive.Enter();
        Engine.Run(2);
        Drive.CarAhead(car);
        Engine.Frame();
        Engine.Run(5.5f);
        Game.Click("reStartBtn");
        Engine.Frame();
        Game.Click("rankBtn");
        Engine.Frame();
        Transform myself = Game.Find("myself").transform;
        // The name is built from the first six characters of the uid plus a self marker, and
        // because the score is below all eleven others it reads as unranked.
        Assert.Equal("玩家" + HttpClient.uid.Substring(0, 6) + "[自己]", myself.Find("nameLable").GetComponent<UILabel>().text);
        Assert.Equal(DataServer.HistoryMaxScore.ToString(), myself.Find("scoreLable").GetComponent<UILabel>().text);
        Assert.Equal("未上榜", myself.Find("rankLable").GetComponent<UILabel>().text);
    }

    [Fact]
    public void EveryThirdGoOnShowsAScreenAd()
    {
        Game.Start();
        Game.Click("yesBtn");
        for (int i = 1; i <= 3; i++)
        {
            Game.Click("rankBtn");
            Game.Click("goonBtn");
            Assert.Null(Game.Find("UI_Rank"));
        }
        // Three open-and-close rounds leave RANKCLOSE at 0, and the fourth round sets it to 1.
        Assert.Equal(0, PlayerPrefs.GetInt("RANKCLOSE"));
        Game.Click("rankBtn");
        Game.Click("goonBtn");
        Assert.Equal(1, PlayerPrefs.GetInt("RANKCLOSE"));
    }
}
