/*
 * Tests a run from the menu to game over: driving and the HUD, braking, boost, pause, revive,
 * reward and best score, level and endless modes, the full-gauge perk, and the ready countdown.
 * Drive.Enter starts each run, and Drive.CarAhead parks a stopped traffic car three units ahead so
 * the next frame crashes into it.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class RunTests
{
    [Fact]
    public void PlayDrivesAndTheHudGrows()
    {
        GameMain main = Game.Start();
        MyCar car = Drive.Enter();
        Engine.Run(2);
        Assert.Contains("♪bgm", Game.Console("show\n"));
        // After two seconds the speed label reads 36 km/h, with the playerMaxSpeed of 0.2 that
        // Game.Start sets.
        Assert.Equal("36千米/时", Game.Text("speedLabel"));
        int score = car.CurrentScore;
        float z = car.transform.localPosition.z;
        Engine.Run(1);
        Assert.True(car.CurrentScore > score && car.transform.localPosition.z > z);
        // Mileage shows in kilometres with two decimals, and the score label has a trailing space.
        Assert.Equal((car.mileage * 0.001f).ToString("0.00") + "千米", Game.Text("mileageLabel"));
        Assert.Equal(car.CurrentScore + " ", Game.Text("scoreLabel"));
        Assert.True(Game.Find("angerBar").GetComponent<UISprite>().fillAmount > 0);
    }

    [Fact]
    public void BrakeStopsTheCarAndDrainsTheGauge()
    {
        Game.Start();
        MyCar car = Drive.Enter();
        Engine.Run(1);
        float anger = car.curAnger;
        // Pressing the screen holds the brake: a second later the speed is 0 and the gauge has
        // dropped, and releasing lets the car drive again.
        Game.Find("screenEvent").SendMessage("OnPress", true);
        Engine.Run(1);
        Assert.Equal("0千米/时", Game.Text("speedLabel"));
        Assert.True(car.curAnger < anger);
        Game.Find("screenEvent").SendMessage("OnPress", false);
        Engine.Run(1);
        Assert.True(car.speed > 0);
    }

    [Fact]
    public void BoostSmashesTrafficForPointsThenEnds()
    {
        Game.Start();
        MyCar car = Drive.Enter();
        Assert.Null(Game.Find("addSpeedBtn"));
        // The boost button appears one frame after curAnger reaches levelMaxAnger.
        car.curAnger = DataServer.levelMaxAnger;
        Engine.Frame();
        Game.Click("addSpeedBtn");
        Assert.True(car.dazhao);
        int score = car.CurrentScore;
        Car other = Drive.CarAhead(car);
        Engine.Frame();
        // During boost the car ahead is removed instead of ending the run, and its carScore is
        // added and shown as a plus value.
        Assert.DoesNotContain(other, Car.cars);
        Assert.True(car.CurrentScore >= score + DataServer.carScore[other.id]);
        Assert.Contains("+" + DataServer.carScore[other.id], Game.Console("show\n"));
        Drive.Until(() => !car.dazhao, 2);
        // Boost lasts dazhaoTimeLeng seconds of realtimeSinceStartup, to one decimal, and leaves
        // the gauge at 0.
        Assert.Equal(DataServer.dazhaoTimeLeng, Time.realtimeSinceStartup - car.dazhaoStartTime, 1);
        Assert.Equal(0, car.curAnger);
    }

    [Fact]
    public void PauseFreezesTheCarAndTheTraffic()
    {
        Game.Start();
        MyCar car = Drive.Enter();
        Game.Click("pauseBtn");
        Vector3 pos = car.transform.localPosition;
        Vector3 traffic = Car.cars[0].transform.localPosition;
        Engine.Run(1);
        // While paused, neither the player's car nor the traffic moves.
        Assert.Equal(pos, car.transform.localPosition);
        Assert.Equal(traffic, Car.cars[0].transform.localPosition);
        Game.Click("playBtn");
        Engine.Run(0.5f);
        Assert.True(car.transform.localPosition.z > pos.z);
    }

    [Fact]
    public void ARevivedRunOutlivesTheOldCountdown()
    {
        Game.Start();
        MyCar car = Drive.Enter();
        Drive.CarAhead(car);
        Engine.Frame();
        Assert.True(car.isDead);
        // A crash shows the revive countdown starting at 5.
        Assert.Equal("5", Game.Text("countdown"));
        Game.Click("reviveBtn");
        Engine.Run(0.5f);
        Assert.Equal(GameState.StateType.Game, Game.Manager.gameState.curState);
        Assert.False(car.isDead);
        Engine.Run(6);
        Assert.Equal(GameState.StateType.Game, Game.Manager.gameState.curState);
        Assert.Null(Game.Find("UI_GameOver"));
        // One revive a run: the next crash ends it.
        Drive.CarAhead(car);
        Engine.Frame();
        Assert.NotNull(Game.Find("UI_GameOver"));
    }

    [Fact]
    public void GameOverPaysTheRewardAndKeepsTheBestScore()
    {
        Game.Start();
        DataServer.moneyDoubleRound = 1;
        MyCar car = Drive.Enter();
        Engine.Run(3);
        Drive.CarAhead(car);
        Engine.Frame();
        Engine.Run(5.5f);
        int score = car.CurrentScore;
        // The reward is 15% of the score, truncated, then doubled because moneyDoubleRound is 1: a
        // score of 1000 gives 150, then 300.
        int reward = (int)(score * 0.15f) * 2;
        Assert.Equal("本局分数：" + score, Game.Text("curScore"));
        Assert.Equal("总获得金币：" + reward, Game.Text("allReward"));
        Game.Click("reviveBtn");
        Engine.Frame();
        // On the game-over screen the revive button doubles the reward once and then disappears.
        Assert.Equal("总获得金币：" + reward * 2, Game.Text("allReward"));
        Assert.Null(Game.Find("reviveBtn"));
        Game.Click("reStartBtn");
        // Restart pays the reward, stores the score as the best, and uses up the double-coin
        // round.
        Assert.Equal(reward * 2, DataServer.Money);
        Assert.Equal(score, DataServer.HistoryMaxScore);
        Assert.Equal(0, DataServer.moneyDoubleRound);
        Assert.NotNull(Game.Find("UI_LoginUI"));
        Drive.Enter();
        Assert.Equal(0, Game.Manager.myCar.CurrentScore);
    }

    [Fact]
    public void LevelModePassesALevelAndEndlessModeEndsAtTheLastChunk()
    {
        GameMain main = Game.Start();
        main.isWudi = true;
        GameConst.playerMaxSpeed = 2;
        Game.Click("yesBtn");
        Game.Click("modelBtn");
        Assert.Equal("关卡模式", Game.Text("modelLabel"));
        MyCar car = Drive.Enter();
        // With isWudi set and speed 2, the first level ends within 60 seconds of frames.
        Drive.Until(() => Game.Find("UI_PassLevel") != null, 60);
        Assert.Equal("通过第1关", Game.Text("infolabel"));
        int score = car.CurrentScore;
        Game.Click("nextBtn");
        Engine.Frame();
        Assert.Null(Game.Find("UI_PassLevel"));
        Assert.Equal("第 2 关", Game.Text("mileageLabel"));
        // After the next level starts, some road chunk spans the car's z, so the car stands on the
        // new level's road and its score carries over.
        Assert.Contains(Enumerable.Range(0, main.groundLayer.childCount).Select(main.groundLayer.GetChild),
            (road) => road.localPosition.z <= car.transform.localPosition.z && car.transform.localPosition.z < road.localPosition.z + DataServer.mapHeight);
        Assert.Equal(score, car.CurrentScore);
        Drive.Until(() => Game.Find("UI_GameOver") != null, 60);

        Game.Click("reStartBtn");
        Game.Click("modelBtn");
        Drive.Enter();
        Drive.Until(() => Game.Find("UI_GameOver") != null, 60);
        // In endless mode the run goes past LevelMaxMapCount chunks of mapHeight before it ends.
        Assert.True(Game.Manager.myCar.mileage > DataServer.LevelMaxMapCount * DataServer.mapHeight);
    }

    [Fact]
    public void FullBoostPerkStartsTheRunWithAFullGauge()
    {
        Game.Start();
        DataServer.startFullAngerRound = 2;
        MyCar car = Drive.Enter();
        // A perk count of 2 starts the run with a full gauge and drops to 1.
        Assert.Equal(DataServer.levelMaxAnger, car.curAnger);
        Assert.Equal(1, DataServer.startFullAngerRound);
    }

    [Fact]
    public void ReadyCountsDownThenStartsTheRun()
    {
        Game.Start();
        Game.Click("yesBtn");
        UIManager.CloseAllUI();
        Game.Manager.ChangeGameState(GameState.StateType.Ready);
        // Ready shows 3, then 2 after just over a second, and about three seconds in it hands over
        // to the main HUD in Game state.
        Assert.Equal("3", Game.Text("readyLabel"));
        Engine.Run(1.05f);
        Assert.Equal("2", Game.Text("readyLabel"));
        Engine.Run(2.1f);
        Assert.Null(Game.Find("UI_ReadyUI"));
        Assert.NotNull(Game.Find("UI_MainUI"));
        Assert.Equal(GameState.StateType.Game, Game.Manager.gameState.curState);
    }
}
