/*
 * Tests the main menu once the opening dialog is dismissed: upgrades and their costs, free coins,
 * perks with a cooldown and a daily limit, the mode and sound toggles, offline income and the
 * daily reward. Menu starts a fresh game, clicks yesBtn, then sets the coin total. Prefs writes a
 * PlayerPrefs.txt into a new temp folder so Game.Start can begin from chosen saved values.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class MenuTests
{
    static string Shown() { return Game.Console("show\n"); }

    static void Menu(int money)
    {
        Game.Start();
        Game.Click("yesBtn");
        DataServer.Money = money;
    }

    [Fact]
    public void UpgradesTakeTheCostUntilTheTopLevel()
    {
        Menu(1000);
        Game.Click("moneyStrBtn");
        // The first coin upgrade costs 200, so 1000 drops to 800, and the next one is priced at
        // 800.
        Assert.Equal(800, DataServer.Money);
        Assert.Equal("金币强化\n+10%", Game.Text("moneyStrLabel"));
        Assert.Equal("800", Game.Text("moneyExpends"));
        string shown = Shown();
        Assert.Contains("clewItem: 金币强化成功！", shown);
        Assert.Contains("♪uplevel", shown);
        // The upgrade effect is attached as a child of the button.
        Assert.NotNull(Game.Find("moneyStrBtn").transform.Find("EFX_qianghua"));
        Game.Click("angerStrBtn");
        Assert.Equal("怒气强化\n+0.12秒", Game.Text("angerStrLabel"));
        Game.Click("offLineBtn");
        Assert.Equal("离线收益\n+60/时", Game.Text("offLineStrLabel"));
        // The anger and offline upgrades take 550 more, leaving 250, which is less than the 800
        // the next coin upgrade needs.
        Assert.Equal(250, DataServer.Money);
        Game.Click("moneyStrBtn");
        Assert.Contains("强化失败，金币不足", Shown());
        Assert.Equal(1, DataServer.MoneyLevel);

        // Setting the level to the list's count makes it the top level, and the menu is closed and
        // reopened so its labels are rebuilt from that level.
        DataServer.MoneyLevel = DataServer.configData.StrengthenList.Count;
        UIManager.CloseUI("UI/UI_LoginUI");
        UIManager.ShowUI("UI/UI_LoginUI");
        Assert.Equal("已满级", Game.Text("moneyExpends"));
        Game.Click("moneyStrBtn");
        Assert.Contains("强化等级已达上限", Shown());
    }

    [Fact]
    public void FreeCoinsAreDoubledOnceThenPaidAndCountedUp()
    {
        Menu(0);
        Game.Click("receiveBtn");
        Engine.Frame();
        Assert.Equal("免费金币领取", Game.Text("title"));
        // Opening the screen uses one of the day's ten claims, which the daily-reward test below
        // shows start at 10.
        Assert.Equal(9, DataServer.MoneyReceiveCount);
        int amount = int.Parse(Game.Text("money"));
        Game.Click("doubalBtn");
        Engine.Frame();
        Assert.Equal((amount * 2).ToString(), Game.Text("money"));
        Assert.Null(Game.Find("doubalBtn"));
        Game.Click("yesBtn");
        Assert.Equal(amount * 2, DataServer.Money);
        Engine.Frame();
        // The menu's coin label counts up to the new total: it is still below it after one frame
        // and equal to it after two seconds.
        Assert.True(int.Parse(Game.Text("moneyLabel")) < amount * 2);
        Engine.Run(2);
        Assert.Equal((amount * 2).ToString(), Game.Text("moneyLabel"));
    }

    [Fact]
    public void PerksAddFiveRunsWithACooldownAndADailyLimit()
    {
        Menu(0);
        Game.Click("fuliBtn");
        Engine.Frame();
        Assert.False(Game.Find("reward0") != null || Game.Find("reward2") != null);
        Assert.NotNull(Game.Find("reward1"));
        Game.Click("yesBtn");
        Assert.Equal("开局冲刺x5", Game.Text("fuliname"));
        Game.Click("fuliBtn2");
        Assert.Contains("clewItem: 15秒后可领取！", Shown());
        // 15.1 seconds clears the 15-second cooldown with a small margin.
        Engine.Run(15.1f);
        Game.Click("fuliBtn2");
        Engine.Frame();
        Assert.NotNull(Game.Find("reward2"));
        Game.Click("yesBtn");
        Assert.Equal("双倍金币x5", Game.Text("fuliname2"));
        // The day starts with 3 perk claims, so the two claims leave 1.
        Assert.Equal(1, DataServer.FuliReceiveCount);
        DataServer.FuliReceiveCount = 0;
        Game.Click("fuliBtn");
        Assert.Contains("clewItem: 今日领取次数已达上限", Shown());
    }

    [Fact]
    public void PerkButtonsPulseInOneLoopWhenNoFreeCoinsRemain()
    {
        Menu(0);
        DataServer.MoneyReceiveCount = 0;
        Engine.Run(40);
        // Forty seconds with no free-coin claims left must leave the second perk button with
        // between one and four tweens, so the pulse does not pile up on each loop.
        Assert.InRange(DG.Tweening.DOTween.TweensByTarget(Game.Find("fuliBtn2").transform).Count, 1, 4);
    }

    [Fact]
    public void ModeAndSoundButtonsSwitch()
    {
        Menu(0);
        Game.Click("modelBtn");
        Assert.Equal("关卡模式", Game.Text("modelLabel"));
        Game.Click("modelBtn");
        Assert.Equal("无尽模式", Game.Text("modelLabel"));
        Game.Click("soundBtn");
        Assert.Equal(0, AudioListener.volume);
        Assert.Equal("btn_1", Game.Find("soundStateIcon").GetComponent<UISprite>().spriteName);
        Game.Click("soundBtn");
        Assert.Equal(1, AudioListener.volume);
        UIManager.CloseAllUI();
        // After CloseAllUI the click reaches the newest sound button, whose muted icon is btn_4
        // instead of btn_1.
        Game.Click("soundBtn");
        Assert.Equal(0, AudioListener.volume);
        Assert.Equal("btn_4", Game.Find("soundStateIcon").GetComponent<UISprite>().spriteName);
        Game.Click("soundBtn");
        Assert.Equal(1, AudioListener.volume);
    }

    static string Prefs(string lines)
    {
        string dir = Path.Combine(Path.GetTempPath(), "cargame-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dir);
        File.WriteAllText(Path.Combine(dir, "PlayerPrefs.txt"), lines);
        return dir;
    }

    [Fact]
    public void OfflineIncomeCountsWholeHoursThenTheNoticeFollows()
    {
        // The saved value is a count of minutes, set 130 minutes back. Only whole hours count, so
        // 120 of those minutes are paid at OfflineLevelAdd each.
        int minute = (int)(DateTime.Now.Ticks / TimeSpan.TicksPerMinute);
        Game.Start(Prefs("OffLineLevel=1\nOfflineMoney=" + (minute - 130) + "\n"));
        Assert.Equal("离线收益领取", Game.Text("title"));
        Assert.Equal((DataServer.OfflineLevelAdd * 120).ToString(), Game.Text("money"));
        // The daily item notice appears only after the offline income is collected.
        Assert.Null(Game.Find("UI_ReviveItem"));
        Game.Click("yesBtn");
        Assert.Equal(DataServer.OfflineLevelAdd * 120, DataServer.Money);
        Assert.NotNull(Game.Find("UI_ReviveItem"));
    }

    [Fact]
    public void DailyRewardComesOnceADayComparingTheWholeDate()
    {
        string dir = Prefs("");
        Game.Start(dir);
        // The first start of a day grants 1, 3 and 10, and a second start on the same day adds
        // nothing.
        Assert.Equal(new[] { 1, 3, 10 }, new[] { DataServer.ReviveItemCount, DataServer.FuliReceiveCount, DataServer.MoneyReceiveCount });
        Game.Start(dir);
        Assert.Equal(3, DataServer.FuliReceiveCount);
        // The same day of the month, a month ago, grants again.
        LocalDataSave.SaveData(LocalDataSave.LastReceiveTime, DateTime.Now.Day);
        Game.Start(dir);
        // The counts double to 2, 6 and 20, so a new grant adds to what is left instead of
        // resetting it.
        Assert.Equal(new[] { 2, 6, 20 }, new[] { DataServer.ReviveItemCount, DataServer.FuliReceiveCount, DataServer.MoneyReceiveCount });
    }
}
