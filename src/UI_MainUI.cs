/*
 * Runs the in-race HUD. LateUpdate shows score, distance, speed or level number, and the anger
 * bar, read from the player's car each frame after all Update calls. It shows the boost button
 * only when anger is full and no boost is running. The pause button is shown only while the game
 * state is Game. Pressing anywhere on the screen brakes the car, and the boost button sets the
 * car's dazhao flag.
 */
using UnityEngine;

public class UI_MainUI : UI_Base
{
    public static string testStr = "----";
    public UIEventListener u_screenEvent;
    public UILabel u_scoreLabel;
    public UILabel u_moneyLabel;
    public UILabel u_mileageLabel;
    public UILabel u_speedLabel;
    public UISprite u_angerBar;
    public UIButton u_addSpeedBtn;
    public UIButton u_pauseBtn;
    public UILabel u_testLabel;

    public override void Init()
    {
        base.Init();
        u_screenEvent.onPress = ScreenOnPress;
        u_moneyLabel.text = DataServer.Money.ToString();
        EventDelegate.Add(u_addSpeedBtn.onClick, OnClickBtn);
        EventDelegate.Add(u_pauseBtn.onClick, OnClickBtn);
        u_testLabel.text = testStr;
    }

    void LateUpdate()
    {
        if (GameManager.Instance.myCar == null)
        {
            return;
        }
        if(GameManager.Instance.gameModel == 0)
        {
            u_speedLabel.alpha = 1;
            // Speed is multiplied by 3.6 for km/h, so 25 becomes 90. Mileage is multiplied by
            // 0.001 and printed to two decimals, so 1234 becomes "1.23".
            u_speedLabel.text = ((int)(GameManager.Instance.myCar.speed * 3.6f)).ToString() + "千米/时";
            u_mileageLabel.text = (GameManager.Instance.myCar.mileage * 0.001f).ToString("0.00") + "千米";
        }
        else
        {
            // Level mode shows the level number in the mileage label and hides speed by alpha
            // instead of deactivating it.
            u_mileageLabel.text = "第 " + GameManager.Instance.curLevel + " 关";
            u_speedLabel.alpha = 0;
        }
        u_scoreLabel.text = GameManager.Instance.myCar.CurrentScore + " ";
        if (GameManager.Instance.myCar.dazhao)
        {
            float curT = Time.realtimeSinceStartup - GameManager.Instance.myCar.dazhaoStartTime;
            // The bar uses only half its fill range. While boosting it drains from 0.5 to 0 over
            // dazhaoTimeLeng seconds. Otherwise it fills with anger, so 30 of 60 gives 0.25.
            u_angerBar.fillAmount = (1 - curT / DataServer.dazhaoTimeLeng) * 0.5f;
        }
        else
        {
            u_angerBar.fillAmount = GameManager.Instance.myCar.curAnger / DataServer.levelMaxAnger * 0.5f;
        }
        if (GameManager.Instance.myCar.curAnger >= DataServer.levelMaxAnger && !GameManager.Instance.myCar.dazhao)
        {
            // The activeSelf check plays the boost-ready sound only on the frame the button first
            // appears.
            if (!u_addSpeedBtn.gameObject.activeSelf)
            {
                GameManager.Instance.main.soundManager.PlaySound(SoundManager.SoundType.luqipengshe, true, 0);
                u_addSpeedBtn.gameObject.SetActive(true);
            }
        }
        else
        {
            u_addSpeedBtn.gameObject.SetActive(false);
        }
        // UI_Pause sets the state to Pause, so the button hides while the pause screen is open.
        u_pauseBtn.gameObject.SetActive(GameManager.Instance.gameState.curState == GameState.StateType.Game);

    }

    private void OnClickBtn()
    {
        if(UIButton.current == u_pauseBtn)
        {
            UIManager.ShowUI("UI/UI_Pause");
        }
        else
        {
            // Checks again at click time, because anger or boost state may have changed since the
            // button was shown.
            if (GameManager.Instance.myCar.curAnger < DataServer.levelMaxAnger || GameManager.Instance.myCar.dazhao)
            {
                return;
            }
            u_addSpeedBtn.gameObject.SetActive(false);
            GameManager.Instance.myCar.dazhao = true;
            GameManager.Instance.main.soundManager.PlaySound(SoundManager.SoundType.dazaoqiliu, false, 0);
        }
    }

    private void ScreenOnPress(GameObject go, bool state)
    {
        // Brakes while the screen is held and releases on lift, using the press state passed in.
        GameManager.Instance.myCar.BrakeCar(state);
    }
}
