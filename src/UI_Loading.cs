/*
 * Works as a one-shot loading screen: Start runs Init itself, records the full width of the
 * progress sprite, and after 0.01 seconds switches the game to the Login state and closes.
 */
using UnityEngine;

/// <summary>
/// 加载页面，用于处理各种数据加载
/// </summary>
public class UI_Loading : UI_Base
{
    public UILabel u_pLabel;
    public UISprite u_p1;
    public UISprite u_p2;

    private int pv;
    private int maxW;
    // Use this for initialization
    void Start()
    {
        Init();
        maxW = u_p1.width;
        // The short Invoke delay moves the state change to a later frame instead of doing it
        // inside Start.
        Invoke("IntoGame", 0.01f);
    }

    private void IntoGame()
    {
        GameManager.Instance.ChangeGameState(GameState.StateType.Login);
        Close();
    }
}
