/*
 * Shows a leaderboard panel. Init fills each row with a placeholder, requests rank data over HTTP
 * and shows a screen ad. When the reply arrives, the static UpdateData routes it to the open panel
 * through _instance, and drops it if the panel is gone. Both buttons close the panel, and the
 * continue button also counts its presses in PlayerPrefs to space out a screen ad.
 */
using UnityEngine;
using DG.Tweening;

public class UI_Rank : UI_Base
{
    public UIPanel u_panel;
    public UISprite u_bg;
    public UIButton u_closeBtn;
    public UIButton u_goonBtn;

    public UI_RankItem u_myself;

    UI_RankItem[] items;
    bool isInit = false;

    private static UI_Rank _instance;

    private void OnDestroy()
    {
        _instance = null;
    }

    public override void Init()
    {
        base.Init();
        EventDelegate.Add(u_closeBtn.onClick, OnClickBtn);
        EventDelegate.Add(u_goonBtn.onClick, OnClickBtn);

        _instance = this;

        // Passing true includes inactive children, so hidden rows are filled as well.
        items = GetComponentsInChildren<UI_RankItem>(true);

        for(int i = 0; i < items.Length; i++)
        {
            items[i].UpdateItem(null,i+1);
        }
        // The player's own row starts as an empty placeholder at rank 100.
        u_myself.UpdateItem(null,100);

        GameManager.Instance.main.httpClient.GetRankData();

        SDK.playScreenAd(6, (ret) => {
            if (ret)
            {                
            }
            else
            {
            }
        });

    }

    void  OnClickBtn()
    {
        Close();

        if(UIButton.current == u_goonBtn)
        {
            // The count is 0 when the key is missing. On the third press the stored count is 2 and
            // the ad plays. The count resets only if the ad reports success, so a failed ad is
            // retried on the next press.
            int times = PlayerPrefs.GetInt("RANKCLOSE");

            if(times >= 2)
            {
                SDK.playScreenAd(2, (ret) => {
                    if (ret)
                    {
                        PlayerPrefs.SetInt("RANKCLOSE",0);
                    }
                    else
                    {
                    }
                });
            }
            else
            {
                PlayerPrefs.SetInt("RANKCLOSE", ++times);
            }
        }
    }

    void UpdateRankDatas(RankData[] datas)
    {
        int rank = 100;

        int newLen = datas.Length;

        RankData myself = null;

        // When the last entry's uid matches the player, it is taken as the player's own record and
        // left out of the list. For example, 11 entries whose last is the player's give newLen 10.
        if (newLen > 0 && datas[newLen - 1].uid == HttpClient.uid)
        {
            myself = datas[newLen - 1];
            newLen--;
        }
        for (int i = 0; i < items.Length; i++)
        {           
            if (i < newLen)
            {
                items[i].UpdateItem(datas[i], i + 1);
                if (datas[i].uid == HttpClient.uid)
                    rank = i + 1;
            }
            else
            {
                items[i].UpdateItem(null, i + 1);
            }
        }

        u_panel.GetComponent<UIScrollView>().ResetPosition();

        // The own row is updated only when the reply carries the player's record.
        if (myself != null)
        {
            u_myself.UpdateItem(myself,rank,true);
        }
    }

    void Update()
    {
        if(!isInit)
        {
            isInit = true;
        }
    }

    public static void UpdateData(RankData[] datas)
    {
        if (_instance == null)
            return;

        _instance.UpdateRankDatas(datas);
    }
}
