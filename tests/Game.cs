using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Builds the start's scene with its own saved data and drives it as the console does.
public static class Game
{
    static RankServer server;

    public static RankServer Server { get { return server ?? (server = new RankServer(0)); } }

    // A fresh start with empty saved data (or the data in dir), run until the menu is up.
    public static GameMain Start(string dir = null)
    {
        dir = dir ?? Path.Combine(Path.GetTempPath(), "cargame-" + Guid.NewGuid().ToString("N"));
        Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", dir);
        GameManager.Instance.gameModel = 0;
        GameManager.Instance.curLevel = 1;
        DataServer.moneyDoubleRound = 0;
        DataServer.startFullAngerRound = 0;
        GameConst.playerMaxSpeed = 0.2f;
        Time.realtimeSinceStartup = 0;
        UI_LoginUI.nextFuliRewardTime = 0;
        GameMain main = Scene.Build(Server.Url);
        Engine.Run(0.5f);
        return main;
    }

    public static GameObject Find(string name) { return Engine.Newest(name); }
    public static void Click(string name) { Find(name).SendMessage("OnClick"); }
    public static string Text(string name) { return Find(name).GetComponent<UILabel>().text; }
    public static GameManager Manager { get { return GameManager.Instance; } }

    public static string Console(string commands)
    {
        var output = new StringWriter();
        Engine.RunConsole(new StringReader(commands), output);
        return output.ToString();
    }
}

public static class Drive
{
    // Runs frames until the condition holds, at most the given seconds.
    public static void Until(System.Func<bool> condition, float seconds)
    {
        for (float t = 0; t < seconds && !condition(); t += Time.deltaTime) Engine.Frame();
        Assert.True(condition());
    }

    // Enters a run from the menu.
    public static MyCar Enter()
    {
        if (Game.Find("yesBtn") != null) Game.Click("yesBtn");
        Game.Click("enterBtn");
        Engine.Run(0.1f);
        return Game.Manager.myCar;
    }

    // Puts a traffic car, standing still, just ahead of the player's car.
    public static Car CarAhead(MyCar car, float distance = 3)
    {
        Car other = Car.cars[Car.cars.Count - 1];
        other.speed = 0;
        other.transform.localPosition = car.transform.localPosition + new Vector3(0, 0, distance);
        return other;
    }
}
