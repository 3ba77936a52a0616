/*
 * Tests platform-dependent behaviour. The Escape key quits only on Android, host messages sent to
 * GameMain through the console add coins, log text and revive, a rewarded video answers through
 * its callback, and the Android sound pool loads and unloads clips. Environment variables are
 * shared by the whole process, so tests that set UNITY_PLATFORM clear it again in a finally block,
 * which lets later tests start on LinuxPlayer.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class AndroidTests
{
    /// <summary>
    /// The platform is set before Game.Start because the stub's Application.platform reads the
    /// variable on each access; passing null removes the variable.
    /// </summary>
    static GameMain StartOn(string platform)
    {
        Environment.SetEnvironmentVariable("UNITY_PLATFORM", platform);
        return Game.Start();
    }

    [Fact]
    public void BackKeyQuitsOnAndroidOnly()
    {
        try
        {
            StartOn(null);
            Game.Console("key Escape\n");
            Assert.False(Application.isQuitting);
            StartOn("Android");
            Game.Console("key Escape\nshow\n");
            Assert.True(Application.isQuitting);
        }
        finally
        {
            Environment.SetEnvironmentVariable("UNITY_PLATFORM", null);
        }
    }

    [Fact]
    public void HostMessagesAddCoinsReviveAndLog()
    {
        Game.Start();
        // The second message has a non-numeric amount and is expected to add nothing, so the total
        // stays at 300.
        Game.Console("send GameMain GeMoney 300\nsend GameMain GeMoney abc\n");
        Assert.Equal(300, DataServer.Money);
        var log = new StringWriter();
        TextWriter error = Console.Error;
        // Console.Error is swapped for a StringWriter so the text logged by PlayStateChange can be
        // compared, and the original writer is put back before the assert.
        Console.SetError(log);
        Game.Console("send GameMain PlayStateChange x\n");
        Console.SetError(error);
        Assert.Equal("x", log.ToString().Trim());

        MyCar car = Drive.Enter();
        Drive.CarAhead(car);
        Engine.Frame();
        Assert.True(car.isDead);
        Game.Console("send GameMain Reborn x\n");
        Assert.False(car.isDead);
        Assert.Null(Game.Find("UI_ReviveUI"));
        // Six seconds outlasts the five-second countdown a crash starts, so the state still being
        // Game shows that the revive cancelled it.
        Engine.Run(6);
        Assert.Equal(GameState.StateType.Game, Game.Manager.gameState.curState);
        Assert.Null(Game.Find("UI_GameOver"));
    }

    [Fact]
    public void VideoThroughTheBridgeAnswersWhenTheAdCloses()
    {
        GameMain main = Game.Start();
        string answer = null;
        GAVidSDKManger.Instance.PlayMV((value) => answer = value);
        // No answer arrives within half a second, but by 1.5 seconds the ad has closed and the
        // callback has had "5".
        Engine.Run(0.5f);
        Assert.Null(answer);
        Engine.Run(1);
        Assert.Equal("5", answer);

        answer = null;
        GAVidSDKManger.Instance.PlayMV((value) => answer = value);
        // A load failure answers "0" at once.
        Game.Console("send MangerInstance onAdLoadFailed x\n");
        Assert.Equal("0", answer);

        answer = null;
        // With isPlayMV false, PlayMV is expected to answer "5" straight away without waiting for
        // an ad.
        main.isPlayMV = false;
        GAVidSDKManger.Instance.PlayMV((value) => answer = value);
        Assert.Equal("5", answer);
    }

    [Fact]
    public void SoundPoolPlaysAndReleasesAndServesSoundManagerOnAndroid()
    {
        SoundPlayForAndroid pool = SoundPlayForAndroid.GetInstance();
        AndroidSoundPlay.ReleaseAllSound();
        AndroidSoundPlay.PlaySound("jump", "Sfx");
        AndroidSoundPlay.PlaySound("hit", "Sfx");
        Assert.Empty(pool.looping);
        // The loaded names are sorted before comparing, so the result does not depend on the
        // pool's own order.
        Assert.Equal(new[] { "Sfx/hit", "Sfx/jump" }, new System.Collections.Generic.SortedSet<string>(pool.loaded));
        AndroidSoundPlay.UnLoadSound("Sfx", "jump");
        Assert.Equal(new[] { "Sfx/hit" }, pool.loaded);
        AndroidSoundPlay.UnLoadSound("Sfx");
        Assert.Empty(pool.loaded);
        try
        {
            StartOn("Android");
            DataServer.Money = 1000;
            Game.Click("yesBtn");
            Game.Click("moneyStrBtn");
            Assert.Contains("Sound/uplevel", pool.loaded);
            // On Android the upgrade sound is expected to go through the pool, so no AudioSource
            // lists it as playing.
            Assert.DoesNotContain("♪uplevel", Game.Console("show\n"));
        }
        finally
        {
            Environment.SetEnvironmentVariable("UNITY_PLATFORM", null);
        }
    }
}
