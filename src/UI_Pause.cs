/*
 * Pauses the game while open: Init sets the state to Pause and shows a screen ad whose result is
 * ignored, and the play button sets the state back to Game and closes.
 */
using UnityEngine;

public class UI_Pause : UI_Base
{
    public UIButton u_playBtn;
    // Use this for initialization
    public override void Init()
    {
        base.Init();
        GameManager.Instance.gameState.curState = GameState.StateType.Pause;
        EventDelegate.Add(u_playBtn.onClick, OnClickBtn);
        SDK.playScreenAd(4, (ret) => 
        {
        });
    }

    public void OnClickBtn()
    {
        // Resumes by setting the state directly, so the HUD's pause button reappears on the next
        // LateUpdate.
        GameManager.Instance.gameState.curState = GameState.StateType.Game;
        Close();
    }

    void SDKCallBack(string value)
    {
    }
}
