using UnityEngine;
using DG.Tweening;

public class UI_ReviveUI : UI_Base
{

    public UIButton u_reviveBtn;

    public UILabel u_recevieItemCount;

    public UISprite u_countdownbar;
    public UILabel u_countdown;
    public UILabel u_car;
    public GameObject u_mv;

    Tweener countdownTweener;
    bool adCallBack = false;

    int countTime = 5;
    public override void Init()
    {
        base.Init();
        EventDelegate.Add(u_reviveBtn.onClick, OnClickBtn);

        u_countdown.text = countTime.ToString();
        u_countdownbar.fillAmount = 1;

        // The bar drains from 1 to 0 over countTime seconds. When it finishes, the game ends
        // through OnClickCancel.
        countdownTweener = DOTween.To(() => u_countdownbar.fillAmount, (x) => u_countdownbar.fillAmount = x, 0, countTime);

        countdownTweener.OnComplete(OnClickCancel);
        countdownTweener.OnUpdate(OnUpdateCountdown);

        if (DataServer.ReviveItemCount > 0)
        {
            u_car.gameObject.SetActive(false);
            u_mv.gameObject.SetActive(false);            
        }
        else
        {
            u_car.gameObject.SetActive(false);
            u_mv.gameObject.SetActive(false);
        }
    }

    void OnUpdateCountdown()
    { 
        // For example, fill 0.41 × 5 = 2.05 rounds up to 3. A full bar shows 5.
        u_countdown.text = Mathf.CeilToInt(u_countdownbar.fillAmount * countTime).ToString();
    }

    public void OnClickBtn()
    {
        // The countdown waits while the ad plays, and goes on if the ad fails. The ad result only
        // sets a flag. Update then closes the screen and revives on a later frame.
        countdownTweener.Pause();
        SDK.playVideoAd(-1,(bool ret) => {
            if (ret)
            {
                adCallBack = true;
            }
            else
            {
                countdownTweener.Play();
            }
        });
    }

    public void OnClickCancel()
    {
        u_countdown.text = "0";
        Close();

        GameManager.Instance.ChangeGameState(GameState.StateType.GameOver);
    }

    // The countdown stops whenever the screen closes, so a revive is not ended by it.
    public override void Close()
    {
        countdownTweener.Kill();
        base.Close();
    }

    void SDKCallBack(string value)
    {
        // "5" is the ad-closed code. Any other value resumes the countdown.
        if (value == "5")
        {
            Close();
            GameManager.Instance.Revive();
        }
        else
        {
            countdownTweener.Play();
        }
    }

    void Update()
    {
        if(adCallBack)
        {
            adCallBack = false;

            Close();
            GameManager.Instance.Revive();
        }
    }
}
