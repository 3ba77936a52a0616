/*
 * Shows a reward offer chosen by the static curFuli and applies it when accepted. The reward
 * object whose list index equals curFuli is the only one shown. Accepting adds five rounds to the
 * matching DataServer counter, closes the screen and refreshes the login screen if one is open.
 */
using System.Collections.Generic;
using UnityEngine;

public class UI_Fuli : UI_Base
{
    public List<GameObject> u_reward;
    public UIButton u_yesBtn;
    public UIButton u_noBtn;

    public static int curFuli = 1;

    public override void Init()
    {
        base.Init();
        EventDelegate.Add(u_yesBtn.onClick, OnClickBtn);
        EventDelegate.Add(u_noBtn.onClick, OnClickBtn);

        for (int i = 0; i < u_reward.Count; i++)
        {
            u_reward[i].gameObject.SetActive(i == curFuli);
        }

        EffectPlay.PlayEffect("EFX_shouyi", 2f, transform, new Vector2(0f, 195f));
    }

    void OnClickBtn()
    {
        if (UIButton.current == u_yesBtn)
        {
            // Only values 1 and 2 carry a reward; with any other value the yes button leaves the
            // screen open.
            if (curFuli == 1)
            {
                DataServer.startFullAngerRound += 5;
                Close();
                if (UI_LoginUI.instance != null)
                {
                    UI_LoginUI.instance.UpdateFuli();
                }
            }
            else if (curFuli == 2)
            {
                DataServer.moneyDoubleRound += 5;
                Close();
                if (UI_LoginUI.instance != null)
                {
                    UI_LoginUI.instance.UpdateFuli();
                }
            }
        }
        else if (UIButton.current == u_noBtn)
        {
            Close();
        }
    }
}
