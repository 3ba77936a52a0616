/*
 * Starts the game, checks through the text console that the first screen lists a button over the
 * menu labels, then clicks it and expects only the menu, in the Login state.
 */
using Xunit;

public class StartTests
{
    [Fact]
    public void FirstStartShowsTheReviveNoticeOverTheMenu()
    {
        Game.Start();
        string notice = Game.Console("show\n");
        Assert.Contains("yesBtn: (button)", notice);
        Assert.Contains("modelLabel: 无尽模式", notice);
        Assert.Contains("fuliname: 开局冲刺", notice);
        // The doubled backslash matches a literal backslash-n in the label text, not a line break.
        Assert.Contains("moneyStrLabel: 金币强化\\n+0%", notice);
        Assert.Contains("moneyExpends: 200", notice);

        // Commands run in order, so show reflects the screen after the click.
        string menu = Game.Console("click yesBtn\nshow\n");
        Assert.DoesNotContain("yesBtn", menu);
        Assert.Contains("modelLabel: 无尽模式", menu);
        Assert.Equal(GameState.StateType.Login, Game.Manager.gameState.curState);
    }
}
