/*
 * Fixed default start position, map height, per-frame car speed and anger limits, kept as public
 * static fields.
 */
using UnityEngine;

public class GameConst
{
    public static Vector3 initPlayerPos = new Vector3(0,1.8f,2);
    public static float mapHeight = 29.0f;//地图高
    public static float playerMaxSpeed = 0.2f;//小车每帧移动距离
    public static int cutDownAngerPerSecond = -150;//每秒钟怒气下降
    public static int addAngerPerSecond = 200;//每秒钟值增加的怒气
    public static int levelMaxAnger = 500;//怒气上线
}
