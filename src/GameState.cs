/*
 * Holds the current state value, which GameManager compares against and sets on each transition.
 */
using UnityEngine;

//游戏状态  游戏管理器的逻辑变化取决于当前游戏状态
public class GameState
{
    public enum StateType
    {
        None,
        Login,
        Ready,
        Game,
        Pause,
        Revive,
        GameOver,
    }

    public StateType curState;
}
