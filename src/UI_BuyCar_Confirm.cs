using UnityEngine;

/// <summary>
/// Confirms a coin purchase chosen in the garage: yes takes the price, buys the car and closes; no closes.
/// </summary>
public class UI_BuyCar_Confirm : UI_Base
{
    public UIButton u_yesBtn;
    public UIButton u_noBtn;
    public UILabel u_info;

    public override void Init()
    {
        base.Init();
        EventDelegate.Add(u_yesBtn.onClick, OnClickBtn);
        EventDelegate.Add(u_noBtn.onClick, OnClickBtn);
        u_info.text = "花费" + UI_ChangeCar.curCardata.expendValue + "金币购买？";
    }

    void OnClickBtn()
    {
        if (UIButton.current == u_yesBtn)
        {
            DataServer.Money -= UI_ChangeCar.curCardata.expendValue;
            UI_ChangeCar.Buy();
        }
        Close();
    }
}
