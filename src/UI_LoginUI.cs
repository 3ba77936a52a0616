/*
 * Runs the main menu. It shows the coin balance and three upgrade buttons (money, anger, offline
 * earnings), each with its price or a max-level mark. It also has buttons for free coins, two
 * perks unlocked by video ads, game mode, sound, ranking, car change and starting the game.
 * OnClickBtn sends each press by UIButton.current. Ad callbacks only set flags that Update acts
 * on. Update also animates the displayed balance toward DataServer.Money. PlayFuliEffect keeps
 * pulsing the ad buttons in a repeating chain of tweens, and OnDestroy kills those tweens.
 */
using UnityEngine;

public class UI_LoginUI : UI_Base
{
    /// <summary>
    /// Static, so the 15-second perk cooldown outlasts this menu being closed and reopened.
    /// </summary>
    public static float nextFuliRewardTime = 0;
    public UIButton u_enterBtn;
    public UIButton u_receiveBtn;
    public UIButton u_fuliBtn;
    public UILabel u_fuliname;
    public UIButton u_fuliBtn2;
    public UILabel u_fuliname2;
    public UIButton u_modelBtn;
    public UILabel u_modelLabel;
    public UIButton u_rankBtn;
    public UIButton u_moneyStrBtn;
    public UIButton u_angerStrBtn;
    public UIButton u_offLineBtn;
    public UIButton u_changeBtn;
    public UILabel u_moneyStrLabel;
    public UILabel u_angerStrLabel;
    public UILabel u_offLineStrLabel;
    public UILabel u_moneyLabel;
    public UISprite u_moneyBg;
    public UILabel u_moneyExpends;
    public UILabel u_angerExpends;
    public UILabel u_offLineExpends;
    public UIButton u_soundBtn;
    public UISprite u_soundStateIcon;

    /// <summary>
    /// Set in Init and cleared in OnDestroy, so it is non-null only while a menu exists.
    /// </summary>
    public static UI_LoginUI instance;
    public int curMoneyCount;
    /// <summary>
    /// 钱数量增加步长
    /// </summary>
    public int getMoneyAddStep = 0;

    public override void Init()
    {
        instance = this;
        // The display starts at the real balance, so nothing animates until getMoneyAddStep is
        // set.
        curMoneyCount = DataServer.Money;
        base.Init();
        UpdateMoneyStrengthen();
        UpdateAngerStrengthen();
        UpdateOffLineStrengthen();

        EventDelegate.Add(u_enterBtn.onClick, OnClickBtn);
        EventDelegate.Add(u_moneyStrBtn.onClick, OnClickBtn);
        EventDelegate.Add(u_angerStrBtn.onClick, OnClickBtn);
        EventDelegate.Add(u_offLineBtn.onClick, OnClickBtn);
        EventDelegate.Add(u_changeBtn.onClick, OnClickBtn);
        EventDelegate.Add(u_receiveBtn.onClick, OnClickBtn);
        EventDelegate.Add(u_fuliBtn.onClick, OnClickBtn);
        EventDelegate.Add(u_fuliBtn2.onClick, OnClickBtn);
        EventDelegate.Add(u_soundBtn.onClick, OnClickBtn);
        EventDelegate.Add(u_modelBtn.onClick, OnClickBtn);
        EventDelegate.Add(u_rankBtn.onClick, OnClickBtn);

        // The sound icon follows the current listener volume, so it matches after the menu is
        // reopened.
        u_soundStateIcon.spriteName = AudioListener.volume > 0 ? "btn_4" : "btn_1";

        UpdateFuli();
        PlayFuliEffect();
        UpdateModel();
    }

    public void UpdateFuli()
    {
        if(DataServer.startFullAngerRound > 0)
        {
            u_fuliname.text = "开局冲刺x" + DataServer.startFullAngerRound.ToString();
        }
        else
        {
            u_fuliname.text = "开局冲刺";
        }
        if (DataServer.moneyDoubleRound > 0)
        {
            u_fuliname2.text = "双倍金币x" + DataServer.moneyDoubleRound.ToString();
        }
        else
        {
            u_fuliname2.text = "双倍金币";
        }
    }

    public void UpdateModel()
    {
        if(GameManager.Instance.gameModel == 0)
        {
            u_modelLabel.text = "无尽模式";
        }
        else
        {
            u_modelLabel.text = "关卡模式";
        }
    }

    void OnDestroy()
    {
        instance = null;
        DG.Tweening.DOTween.Kill(u_fuliBtn.transform);
        DG.Tweening.DOTween.Kill(u_fuliBtn2.transform);
        DG.Tweening.DOTween.Kill(u_receiveBtn.transform);
    }
    
    void Update()
    {
        if(adCallBack)
        {
            adCallBack = false;
            // A successful free-coin ad uses up one daily free-coin claim and opens the coin popup
            // in mode 1.
            DataServer.MoneyReceiveCount--;
            UI_GetMoney.Show(1);
        }
        if (fuliAdCallBack)
        {
            fuliAdCallBack = false;
            // A successful perk ad opens the perk screen and uses up one shared perk claim. It
            // starts the 15-second cooldown that both perk buttons check.
            UIManager.ShowUI("UI/UI_Fuli");
            DataServer.FuliReceiveCount--;
            nextFuliRewardTime = Time.realtimeSinceStartup + 15f;
        }
        // Count-up example: a display of 900, a balance of 1000 and a step of 50 show 950, then
        // 1000. On the next frame the else branch resets the step and snaps the display to the
        // exact balance.
        if (getMoneyAddStep > 0 && curMoneyCount < DataServer.Money)
        {
            curMoneyCount += getMoneyAddStep;
        }
        else
        {
            getMoneyAddStep = 0;
            curMoneyCount = DataServer.Money;
        }
        u_moneyLabel.text = curMoneyCount.ToString();
        // The coin background grows with the label. A label under 80 wide gets a 140 background,
        // and a label 100 wide gets 160.
        u_moneyBg.width = ((u_moneyLabel.width < 80) ? 140 : (u_moneyLabel.width + 60));
    }

    /// <summary>
    /// 跟新金币强化
    /// </summary>
    private void UpdateMoneyStrengthen()
    {
        u_moneyStrLabel.text = "金币强化\n+" + DataServer.MoneyLevelAdd + "%";
        // MoneyLevel is the index of the next upgrade. Once it reaches the list length there is no
        // next price, so the button is shown as maxed instead.
        if (DataServer.MoneyLevel < DataServer.configData.StrengthenList.Count)
        {
            GameConfigData.Strengthen strengthen = DataServer.configData.StrengthenList[DataServer.MoneyLevel];
            u_moneyExpends.text = "" + strengthen.moneyExpends;
        }
        else
        {
            u_moneyExpends.text = "已满级";
            ChangeBtnColor(u_moneyStrBtn);
        }
    }

    /// <summary>
    /// 更新离线收益强化
    /// </summary>
    private void UpdateOffLineStrengthen()
    {
        // The stored offline rate is multiplied by 60 for the hourly figure shown. A rate of 5
        // shows "+300".
        u_offLineStrLabel.text = "离线收益\n+" + DataServer.OfflineLevelAdd*60 + "/时";
        if (DataServer.OffLineLevel < DataServer.configData.StrengthenList.Count)
        {
            GameConfigData.Strengthen strengthen = DataServer.configData.StrengthenList[DataServer.OffLineLevel];
            u_offLineExpends.text = "" + strengthen.offlineExpends;
        }
        else
        {
            u_offLineExpends.text = "已满级";
            ChangeBtnColor(u_offLineBtn);
        }
    }

    private void UpdateAngerStrengthen()
    {
        // Truncates the bonus to two decimals. For example, 1.2345 becomes 123, which becomes
        // 1.23.
        u_angerStrLabel.text = "怒气强化\n+" + (int)(DataServer.DazhaoTimeLengAdd*100) / 100.0f + "秒";
        if (DataServer.AngerLevel < DataServer.configData.StrengthenList.Count)
        {
            GameConfigData.Strengthen strengthen = DataServer.configData.StrengthenList[DataServer.AngerLevel];
            u_angerExpends.text = "" + strengthen.angerExpends;
        }
        else
        {
            u_angerExpends.text = "已满级";
            ChangeBtnColor(u_angerStrBtn);
        }
    }
    
    private void OnClickBtn()
    {
        if (UIButton.current == u_rankBtn)
        {
            UIManager.ShowUI("UI/UI_Rank");
        }
        else if(UIButton.current == u_modelBtn)
        {
            // Toggles between mode 0 and mode 1. Any other value becomes 0.
            GameManager.Instance.gameModel = GameManager.Instance.gameModel == 0 ? 1 : 0;
            UpdateModel();
        }
        else if (UIButton.current == u_soundBtn)
        {
            // The current icon is used as the sound state. "btn_1" means muted.
            if (u_soundStateIcon.spriteName == "btn_1")
            {
                u_soundStateIcon.spriteName = "btn_4";
                AudioListener.volume = 1;
            }
            else
            {
                u_soundStateIcon.spriteName = "btn_1";
                AudioListener.volume = 0;
            }
        }
        else if (UIButton.current == u_moneyStrBtn)
        {
            // The upgrade method decides success. Only on success are the label, sound, message
            // and effect refreshed, so a failed upgrade gives no feedback here.
            if (DataServer.MoneyStrengthen())
            {
                UpdateMoneyStrengthen();
                GameManager.Instance.main.soundManager.PlaySound(SoundManager.SoundType.uplevel, false, 0);
                UI_Clew.Show("金币强化成功！", new Vector3(0, -200, 0), UI_ClewItem.addScoreColor, 36, false, false);
                EffectPlay.PlayEffect("EFX_qianghua", 1, u_moneyStrBtn.transform, Vector3.zero, default(Vector3), 3000);
            }
        }
        else if (UIButton.current == u_angerStrBtn)
        {
            if (DataServer.AngerStrengthen())
            {
                UpdateAngerStrengthen();
                GameManager.Instance.main.soundManager.PlaySound(SoundManager.SoundType.uplevel, false, 0);
                UI_Clew.Show("怒气强化成功！", new Vector3(0, -200, 0), UI_ClewItem.addScoreColor, 36, false, false);
                EffectPlay.PlayEffect("EFX_qianghua", 1, u_angerStrBtn.transform, Vector3.zero, default(Vector3), 3000);
            }
        }
        else if(UIButton.current == u_changeBtn)
        {
            UIManager.ShowUI("UI/UI_ChangeCar");
        }
        else if (UIButton.current == u_offLineBtn)
        {
            if (DataServer.OfflineStrengthen())
            {
                UpdateOffLineStrengthen();
                GameManager.Instance.main.soundManager.PlaySound(SoundManager.SoundType.uplevel, false, 0);
                UI_Clew.Show("离线收益强化成功！", new Vector3(0, -200, 0), UI_ClewItem.addScoreColor, 36, false, false);
                EffectPlay.PlayEffect("EFX_qianghua", 1, u_offLineBtn.transform, Vector3.zero, default(Vector3), 3000);
            }
        }
        else if (UIButton.current == u_receiveBtn)
        {
            GameMain.AddEvent("free_glod", "免费金币");
            SDK.playVideoAd(-2, (ret) =>
            {
                if (ret)
                {
                    adCallBack = true;
                }
            });
        }
        else if (UIButton.current == u_fuliBtn)
        {
            if(DataServer.FuliReceiveCount > 0)
            {
                // Both perk buttons share the claim count and the cooldown. The remaining time is
                // rounded up, so 3.2 seconds shows as 4.
                if(nextFuliRewardTime > 0 && (Time.realtimeSinceStartup < nextFuliRewardTime))
                {
                    UI_Clew.Show(Mathf.CeilToInt(nextFuliRewardTime - Time.realtimeSinceStartup)+ "秒后可领取！", Vector3.zero, Color.yellow, 36, false, false);
                    return;
                }
                // Which perk to grant is stored before the ad plays. The perk screen opened by
                // Update or FuliMVFinish can then tell the two buttons apart.
                UI_Fuli.curFuli = 1;
                SDK.playVideoAd(-5, (ret) =>
                {
                    if (ret)
                    {
                        fuliAdCallBack = true;
                    }
                });
                GameMain.AddEvent("start_reward", "开始奖励");
            }
            else
            {
                UI_Clew.Show("今日领取次数已达上限", Vector3.zero, Color.red, 36, false, false);
            }
        }
        else if(UIButton.current == u_fuliBtn2)
        {
            if (DataServer.FuliReceiveCount > 0)
            {
                if (nextFuliRewardTime > 0 && (Time.realtimeSinceStartup < nextFuliRewardTime))
                {
                    UI_Clew.Show(Mathf.CeilToInt(nextFuliRewardTime - Time.realtimeSinceStartup) + "秒后可领取！", Vector3.zero, Color.yellow, 36, false, false);
                    return;
                }
                // Same flow as the first perk button, but with perk 2 and a different ad slot and
                // event.
                UI_Fuli.curFuli = 2;
                SDK.playVideoAd(-4, (ret) =>
                {
                    if (ret)
                    {
                        fuliAdCallBack = true;
                    }
                });
                GameMain.AddEvent("double_profit", "双倍收益");
            }
            else
            {
                UI_Clew.Show("今日领取次数已达上限", Vector3.zero, Color.red, 36, false, false);
            }
        }
        else if (UIButton.current == u_enterBtn)
        {
            GameManager.Instance.ChangeGameState(GameState.StateType.Game);
            Close();
        }
    }

    public void OnClickStartGame()
    {
        // Does the same as the enter button, but is not registered in Init.
        GameManager.Instance.ChangeGameState(GameState.StateType.Game);
        Close();
    }

    private bool adCallBack = false;
    private bool fuliAdCallBack = false;
    /// <summary>
    /// Given "5", grants the free-coin claim the same way the adCallBack branch in Update does.
    /// </summary>
    void SDKCallBack(string value)
    {
        if (value == "5")
        {
            DataServer.MoneyReceiveCount--;
            UI_GetMoney.Show(1);
        }
    }

    /// <summary>
    /// The delays are measured from each call, so the buttons pulse at 3, 6 and 9 seconds, and each
    /// pulse lasts 0.8 seconds. The last pulse scheduled passes PlayFuliEffect as its callback,
    /// which restarts the cycle. This is the free-coin pulse when free claims remain, otherwise the
    /// second perk pulse. When neither perk nor free claims remain, no pulses are scheduled and the
    /// loop stops.
    /// </summary>
    private void PlayFuliEffect()
    {
        float delay = 3.0f;
        if (DataServer.FuliReceiveCount > 0)
        {
            Atween.toScale(u_fuliBtn.transform, new Vector2(1.2f, 1.2f), 0.2f, DG.Tweening.Ease.Linear, delay);
            Atween.toScale(u_fuliBtn.transform, Vector2.one, 0.2f, DG.Tweening.Ease.Linear, delay + 0.2f);
            Atween.toScale(u_fuliBtn.transform, new Vector2(1.2f, 1.2f), 0.2f, DG.Tweening.Ease.Linear, delay + 0.4f);
            // The second perk button always pulses after this one, so this pulse does not call back.
            Atween.toScale(u_fuliBtn.transform, Vector2.one, 0.2f, DG.Tweening.Ease.Linear, delay + 0.6f);
        }
        if (DataServer.FuliReceiveCount > 0)
        {
            delay = 6.0f;
            Atween.toScale(u_fuliBtn2.transform, new Vector2(1.2f, 1.2f), 0.2f, DG.Tweening.Ease.Linear, delay);
            Atween.toScale(u_fuliBtn2.transform, Vector2.one, 0.2f, DG.Tweening.Ease.Linear, delay + 0.2f);
            Atween.toScale(u_fuliBtn2.transform, new Vector2(1.2f, 1.2f), 0.2f, DG.Tweening.Ease.Linear, delay + 0.4f);
            if (DataServer.MoneyReceiveCount > 0)
            {
                Atween.toScale(u_fuliBtn2.transform, Vector2.one, 0.2f, DG.Tweening.Ease.Linear, delay + 0.6f);
            }
            else
            {
                Atween.toScale(u_fuliBtn2.transform, Vector2.one, 0.2f, DG.Tweening.Ease.Linear, delay + 0.6f, false, PlayFuliEffect);
            }
        }
        if(DataServer.MoneyReceiveCount > 0)
        { 
            delay = 9.0f;
            Atween.toScale(u_receiveBtn.transform, new Vector2(1.2f, 1.2f), 0.2f, DG.Tweening.Ease.Linear, delay);
            Atween.toScale(u_receiveBtn.transform, Vector2.one, 0.2f, DG.Tweening.Ease.Linear, delay + 0.2f);
            Atween.toScale(u_receiveBtn.transform, new Vector2(1.2f, 1.2f), 0.2f, DG.Tweening.Ease.Linear, delay + 0.4f);
            Atween.toScale(u_receiveBtn.transform, Vector2.one, 0.2f, DG.Tweening.Ease.Linear, delay + 0.6f, false, PlayFuliEffect);
        }
    }

    void ChangeBtnColor(UIButton btn)
    {
        // Sets every button state and every child sprite to the same cyan, so a maxed button looks
        // the same whether pressed, hovered or disabled.
        btn.disabledColor = new Color(0, 1, 1);
        btn.defaultColor = new Color(0, 1, 1);
        btn.hover = new Color(0, 1, 1);
        btn.pressed = new Color(0, 1, 1);
        var sprites = btn.GetComponentsInChildren<UISprite>();
        for (int i = 0; i < sprites.Length; i++)
        {
            sprites[i].color = new Color(0, 1, 1);
        }
    }

    private void FuliMVFinish(string value)
    {
        // Given "5", does the same perk grant and cooldown as the fuliAdCallBack branch in Update.
        if (value == "5")
        {
            UIManager.ShowUI("UI/UI_Fuli");
            DataServer.FuliReceiveCount--;
            nextFuliRewardTime = Time.realtimeSinceStartup + 15f;
        }
    }
}
