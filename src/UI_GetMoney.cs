/*
 * Shows a coin-collection popup in two modes. Mode 1 is a random free amount based on the next
 * upgrade prices, and mode 2 is offline earnings. The static Show opens the popup through
 * UIManager and then calls InitData with the mode. InitData fixes moneyCount and the title. Coins
 * are credited only when u_yesBtn is pressed. The other button plays a video ad, and when it
 * succeeds Update doubles moneyCount before the player collects.
 */
using UnityEngine;

/// <summary>
/// 免费领取金币
/// </summary>
public class UI_GetMoney :UI_Base
{
    public UIButton u_yesBtn;
    public UIButton u_doubalBtn;
    public UILabel u_money;
    public UILabel u_title;
    private int moneyCount;
    /// <summary>
    /// The mode passed to Show. OnClickBtn reads it again to decide whether the revive-item screen
    /// follows.
    /// </summary>
    private int showType;

    public static void Show(int type)
    {
        UI_GetMoney ui = UIManager.ShowUI("UI/UI_GetMoney") as UI_GetMoney;
        if (ui != null)
        {
            ui.InitData(type);
        }
    }

    public override void Init()
    {
        base.Init();
        EventDelegate.Add(u_yesBtn.onClick, OnClickBtn);
        EventDelegate.Add(u_doubalBtn.onClick, OnClickBtn);
    }

    private void InitData(int type)
    {
        showType = type;
        // The gift effect is created only once per popup instance. A later InitData call on the
        // same instance reuses it.
        if(effect == null)
        { 
            effect = EffectPlay.PlayEffect("Effect_libao", 0, transform, new Vector2(0, 150), Vector3.one, 4000);
        }
        if (type == 1)
        {
            int moneyLevel = DataServer.MoneyLevel;
            // Levels past the end of StrengthenList are clamped to the last entry, so a fully
            // upgraded stat still indexes a valid price.
            if (moneyLevel >= DataServer.configData.StrengthenList.Count)
            {
                moneyLevel = DataServer.configData.StrengthenList.Count - 1;
            }
            int angerLevel = DataServer.AngerLevel;
            if (angerLevel >= DataServer.configData.StrengthenList.Count)
            {
                angerLevel = DataServer.configData.StrengthenList.Count - 1;
            }
            // Adds the next money-upgrade price and the next anger-upgrade price, halves the sum,
            // adds a random offset in -85..84 as the other bound of a random pick, then halves
            // again. For example, prices of 300 and 100 give 400, then 200, then a value near 200,
            // which ends near 100.
            moneyCount = DataServer.configData.StrengthenList[moneyLevel].moneyExpends + DataServer.configData.StrengthenList[angerLevel].angerExpends;
            moneyCount /= 2;
            moneyCount = Random.Range(moneyCount, moneyCount + Random.Range(-85, 85));
            moneyCount /= 2;
            u_title.text = "免费金币领取";
        }
        else if(type == 2)
        {
            moneyCount = DataServer.OfflineLevelAdd * DataServer.canReviveOffLineTime;
            u_title.text = "离线收益领取";
            // Offline time is cleared as soon as the amount is computed, so reopening the popup
            // gives 0 for the same time. For example, a rate of 5 and a time of 120 give 600.
            DataServer.canReviveOffLineTime = 0;
        }
        // Any type other than 1 or 2 keeps the previous moneyCount and title.
        u_money.text = "" + moneyCount;
    }

    private void OnClickBtn()
    {
        if(UIButton.current == u_yesBtn)
        {
            // The credit uses the current moneyCount, so it includes any doubling already applied.
            // Closing comes before the optional revive-item screen opens.
            DataServer.GetMoney(moneyCount, true);
            Close();
            if(showType == 2 && DataServer.isClewReviveItem)
            {
                UIManager.ShowUI("UI/UI_ReviveItem");
            }
        }
        else
        {
            // Any button other than u_yesBtn is treated as the double button.
            SDK.playVideoAd(-3, (ret) =>
            {
                if (ret)
                {
                    adCallBack = true;
                }
            });
        }
    }

    private bool adCallBack = false;
    void Update()
    {
        if(adCallBack)
        {
            adCallBack = false;
            moneyCount *= 2;
            u_money.text = "" + moneyCount;
            // After doubling, the double button is hidden and the yes button is centred on x = 0
            // at its current height. The gift effect is swapped for a reward effect.
            u_doubalBtn.gameObject.SetActive(false);
            u_yesBtn.transform.localPosition = new Vector3(0, u_yesBtn.transform.localPosition.y);
            EffectPlay.PlayEffect("EFX_shouyi", 2, transform, new Vector2(0, 150), default(Vector3), 3000);
            if(effect != null)
            {
                effect.Destroy();
                effect = null;
            }
        }
    }

    private EffectPlay effect;
    void SDKCallBack(string value)
    {
        // Given "5", does the same doubling as Update.
        if (value == "5")
        {
            moneyCount *= 2;
            u_money.text = "" + moneyCount;
            u_doubalBtn.gameObject.SetActive(false);
            u_yesBtn.transform.localPosition = new Vector3(0, u_yesBtn.transform.localPosition.y);
            EffectPlay.PlayEffect("EFX_shouyi", 2, transform, new Vector2(0, 150), default(Vector3), 3000);
            if (effect != null)
            {
                effect.Destroy();
                effect = null;
            }
        }
    }
}
