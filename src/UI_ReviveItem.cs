/*
 * Notice panel that clears DataServer.isClewReviveItem on Init and closes only when the click
 * comes from its yes button.
 */
using UnityEngine;

public class UI_ReviveItem : UI_Base
{

    public UIButton u_yesBtn;
    public override void Init()
    {
        base.Init();
        EventDelegate.Add(u_yesBtn.onClick, OnClickBtn);
        DataServer.isClewReviveItem = false;
    }

    public void OnClickBtn()
    {
        if (UIButton.current == u_yesBtn)
            Close();
    }
}
