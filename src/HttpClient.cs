/*
 * Handles the leaderboard requests. Awake loads or creates a persistent player id. SendScore and
 * GetRankData queue GET requests through ResourcesLoadManager, and OnRankData parses the reply
 * once that manager's Update sees the request done.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Talks to the rank server at url: sends the best score and asks for the leaderboard, which goes to UI_Rank.
/// </summary>
public class HttpClient : MonoBehaviour
{
    public static string uid;//玩家唯一标识，首次生成后保存在本地
    public string url;//排行服务器地址，由场景设置

    void Awake()
    {
        uid = LocalDataSave.GetStringData(LocalDataSave.Uid);
        if (uid == string.Empty)
        {
            // Format N gives 32 hex digits without hyphens. The id is saved at once, so the same
            // id is reused on every run.
            uid = System.Guid.NewGuid().ToString("N");
            LocalDataSave.SaveData(LocalDataSave.Uid, uid);
        }
    }

    string PlayerName
    {
        get { return "玩家" + uid.Substring(0, 6); }
    }

    public void SendScore(int score)
    {
        // url is joined to the path directly, so it must end with its own separator. The name is
        // escaped because it holds Chinese characters.
        ResourcesLoadManager.Load(url + "score?uid=" + uid + "&name=" + System.Uri.EscapeDataString(PlayerName) + "&score=" + score, null);
    }

    public void GetRankData()
    {
        ResourcesLoadManager.Load(url + "rank?uid=" + uid, OnRankData);
    }

    //每行 "uid\t名字\t分数"
    void OnRankData(WWW value)
    {
        if (value.error != null)
        {
            return;
        }
        List<RankData> datas = new List<RankData>();
        // A trailing newline gives an empty last line; it fails the three-column check and is
        // skipped.
        foreach (string line in value.text.Split('\n'))
        {
            string[] cols = line.Split('\t');
            int score;
            if (cols.Length == 3 && int.TryParse(cols[2], out score))
            {
                datas.Add(new RankData { uid = cols[0], uname = cols[1], score = score });
            }
        }
        UI_Rank.UpdateData(datas.ToArray());
    }
}
