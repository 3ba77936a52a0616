/*
 * Counts down before play. Each second StartEffect shows the current number, scales it from three
 * times size down to normal, decrements it and schedules itself again.
 */
using UnityEngine;

public class UI_ReadyUI : UI_Base
{
    public UILabel u_readyLabel;

    public int readyTime=3;
    public override void Init()
    {
        base.Init();
        StartEffect();
    }
    
    void StartEffect()
    {
        // With readyTime 3, the panel shows 3, 2 and 1. The fourth call then switches the state to
        // Game and closes.
        if (readyTime <= 0)
        {
            GameManager.Instance.ChangeGameState(GameState.StateType.Game);
            Close();
        }
        else
        {
            u_readyLabel.text = readyTime.ToString();

            u_readyLabel.transform.localScale = Vector3.one * 3;
            Atween.toScale(u_readyLabel.transform, Vector3.one);

            readyTime--;
            Invoke("StartEffect", 1);
        }

        
    }
}
