/*
 * Shows the end-of-run reward screen: Init reads the run's score from the player's car and the
 * stored best score, then builds the coin total from the score reward, an optional double-gold
 * round and the money strengthen bonus. Init also shows a screen ad. A successful video ad from
 * u_reviveBtn only sets adCallBack, and Update applies the doubling on the next frame. The restart
 * button spends one double-gold round, credits allMoney to DataServer, returns to the login screen
 * and restarts the game. It also counts restarts in PlayerPrefs to decide when to show another
 * screen ad.
 */
using UnityEngine;

public class UI_GameOver : UI_Base
{
    public UILabel u_curScore;
    public UILabel u_maxScore;
    public UILabel u_scoreReward;
    public UILabel u_strengthenReward;
    public UILabel u_strengthenReward1;
    public UISprite u_double;
    public UILabel u_allReward;
    public UIButton u_reStartBtn;
    public UIButton u_reviveBtn;
    public UIButton u_shareBtn;
    /// <summary>
    /// Coin total for this screen. Init sets it, and the ad doubling changes it. The restart button
    /// credits whatever value it holds at that moment.
    /// </summary>
    private int allMoney;

    public override void Init()
    {
        base.Init();
        EventDelegate.Add(u_reviveBtn.onClick, OnClickBtn);
        EventDelegate.Add(u_reStartBtn.onClick, OnClickBtn);
        EventDelegate.Add(u_shareBtn.onClick, OnClickBtn);
        // The screen-ad result is ignored, so the screen works the same whether or not the ad
        // plays.
        SDK.playScreenAd(5, (ret) =>
        {
        });

        u_curScore.text = "本局分数：" + GameManager.Instance.myCar.CurrentScore.ToString();
        u_maxScore.text = "历史最高分数：" + DataServer.HistoryMaxScore.ToString();
        allMoney = DataServer.GetMoneyByScore();
        if (DataServer.moneyDoubleRound > 0)
        {
            u_double.gameObject.SetActive(true);
            // The double-gold round doubles the base reward before the strengthen bonus is worked
            // out, so the bonus also applies to the doubled amount.
            allMoney *= 2;
        }
        else
        {
            u_double.gameObject.SetActive(false);
        }
        // The bonus is a whole percentage of the base and is cut to an int. For example, a base of
        // 200 with MoneyLevelAdd 10 gives (int)(200*10*0.01) = 20, so the total is 220.
        int strengthenR = (int)(allMoney * DataServer.MoneyLevelAdd * 0.01f);
        u_scoreReward.text = allMoney.ToString();
        u_strengthenReward.text = string.Format("+{0}%", DataServer.MoneyLevelAdd);
        u_strengthenReward1.text = strengthenR.ToString();
        allMoney += strengthenR;
        u_allReward.text = "总获得金币：" + allMoney.ToString();
    }

    private void OnClickBtn()
    {
        if (UIButton.current == u_reviveBtn)
        {
            GameMain.AddEvent("double_gold", "双倍金币");
            // The ad callback only raises a flag. Update makes the widget and total changes inside
            // Unity's frame loop, not inside the SDK callback.
            SDK.playVideoAd(-6, (ret) =>
            {
                if (ret)
                {
                    adCallBack = true;
                }
            });
        }
        else if (UIButton.current == u_shareBtn)
        {
        }
        else if (UIButton.current == u_reStartBtn)
        {
            if(DataServer.moneyDoubleRound > 0)
            {
                // A double-gold round is used up only when the player restarts from this screen.
                // The count never drops below zero.
                DataServer.moneyDoubleRound--;
            }
            UIManager.CloseAllUI();
            UIManager.ShowUI("UI/UI_LoginUI");
            // allMoney is credited after the UI is swapped. If the ad succeeded earlier, the
            // credited amount is the doubled total.
            DataServer.GetMoney(allMoney, true);
            GameManager.Instance.Restart();
            int restartCount = PlayerPrefs.GetInt("RESTART");
            // RESTART counts restarts that had no ad. Counts 0 and 1 just increase. At 2 or more,
            // a screen ad plays on each restart, and the counter goes back to 0 only if that ad
            // reports success.
            if (restartCount >= 2)
            {
                SDK.playScreenAd(1, (ret) => {
                    if (ret)
                    {
                        PlayerPrefs.SetInt("RESTART", 0);
                    }
                });
            }
            else
            {
                PlayerPrefs.SetInt("RESTART", ++restartCount);
            }
        }
    }

    private bool adCallBack = false;
    void Update()
    {
        if(adCallBack)
        {
            adCallBack = false;
            // Hides the doubling button so the ad can be watched once, then moves the restart
            // button to x = 0 so it sits centred alone.
            u_reviveBtn.gameObject.SetActive(false);
            Vector2 pos = u_reStartBtn.transform.localPosition;
            pos.x = 0;
            u_reStartBtn.transform.localPosition = pos;
            // Doubles the full total, strengthen bonus included. For example, 220 becomes 440.
            allMoney *= 2;
            u_allReward.text = "总获得金币：" + allMoney.ToString();
        }
    }

    void SDKCallBack(string value)
    {
        // Given "5", does the same doubling and layout change as the adCallBack branch in Update.
        if(value == "5")
        {
            u_reviveBtn.gameObject.SetActive(false);
            Vector2 pos = u_reStartBtn.transform.localPosition;
            pos.x = 0;
            u_reStartBtn.transform.localPosition = pos;
            allMoney *= 2;
            u_allReward.text = "总获得金币：" + allMoney.ToString();
        }
    }

}
