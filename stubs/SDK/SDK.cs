// Stand-in for the ad service: every ad shows at once and calls back true; exitGame quits.
using System;
using UnityEngine;

public static class SDK
{
    public static void playVideoAd(int code, Action<bool> callback)
    {
        Debug.Log("SDK: video ad " + code + " played");
        if (callback != null) callback(true);
    }

    public static void playScreenAd(int code, Action<bool> callback)
    {
        Debug.Log("SDK: screen ad " + code + " shown");
        if (callback != null) callback(true);
    }

    public static void exitGame()
    {
        Debug.Log("SDK: exit game");
        Application.Quit();
    }
}

// The video ad codes that the garage names.
public static class Video_Ad_Code
{
    public const int 拥有金币车辆 = -7;
    public const int 拥有防爆车辆 = -8;
    public const int 拥有透视车辆 = -9;
}

// The screen ad codes that the garage names.
public static class Screen_Ad_Code
{
    public const int _20016 = 20016;
}
