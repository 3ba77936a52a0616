using System;
using UnityEngine;

// The start: runs the rank server stand-in on loopback, builds the scene and reads console commands.
public static class Program
{
    public static void Main()
    {
        int port;
        int.TryParse(Environment.GetEnvironmentVariable("RANK_PORT"), out port);
        var server = new RankServer(port);
        Scene.Build(server.Url);
        Engine.RunConsole(Console.In, Console.Out);
    }
}
