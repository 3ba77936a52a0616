/*
 * Draws one leaderboard row: a background on alternate ranks, a medal icon for the top three or
 * the number otherwise, then the name and score, coloured yellow for the player's own row.
 */
using UnityEngine;

public class UI_RankItem : UI_Base
{
    public UILabel u_rankLable;
    public UILabel u_nameLable;
    public UILabel u_scoreLable;
    public UISprite u_rankIcon;
    public UISprite u_bg;

    private static Color myselfColor=new Color(0.99215686f,0.9843137f,0.3254902f);

    public void UpdateItem(RankData value,int rank, bool isMyself = false)
    {
        // Runs Init lazily when the labels are unset, so the row can be filled before its own Init
        // has run.
        if (u_rankLable == null)
            Init();

        if(u_bg != null)
        {
            // The background shows only on even ranks, which gives striped rows.
            u_bg.gameObject.SetActive(rank % 2 == 0);
        }

        if (rank  < 4)
        {            
            u_rankIcon.gameObject.SetActive(true);
            // Ranks 1 to 3 map to sprites RankIcon_1 to RankIcon_3, and the number label is
            // cleared.
            u_rankIcon.spriteName = "RankIcon_" + rank;

            u_rankLable.text = string.Empty;
        }
        else
        {
            u_rankIcon.gameObject.SetActive(false);
            u_rankLable.text = rank.ToString();
        }
        // An empty row keeps its rank display but clears the name and score. Colours are left
        // unchanged.
        if(value == null)
        {
            u_nameLable.text =string.Empty;
            u_scoreLable.text = string.Empty;
            return;
        }
        
        if (isMyself)
        {
            u_nameLable.text = value.uname+"[自己]";
            u_nameLable.color = myselfColor;
            u_rankLable.color = myselfColor;
            u_scoreLable.color = myselfColor;
        }
        else
        {
            u_nameLable.text = value.uname;
            u_nameLable.color = Color.white;
            u_rankLable.color = Color.white;
            u_scoreLable.color = Color.white;
        }
        u_scoreLable.text = value.score.ToString();
        gameObject.SetActive(true);

        // A rank above 10, such as the default 100 for the own row, replaces the number with fixed
        // text. The 30 is added to the current position, so each such call moves the label a
        // further 30.
        if(rank > 10)
        {
            Vector3 tempVector = u_rankLable.transform.localPosition;
            tempVector.x += 30;
            u_rankLable.transform.localPosition = tempVector;

            u_rankLable.fontSize = 36;
            u_rankLable.text = "未上榜";
        }
    }
}
