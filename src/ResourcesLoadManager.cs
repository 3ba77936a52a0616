using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps the started loads; Update, which GameMain calls each frame, hands each finished one to its callback.
/// </summary>
public class ResourcesLoadManager
{
    public delegate void LoadComplete(WWW value);

    private static List<KeyValuePair<WWW, LoadComplete>> loads = new List<KeyValuePair<WWW, LoadComplete>>();

    public static void Load(string url, LoadComplete callBack)
    {
        loads.Add(new KeyValuePair<WWW, LoadComplete>(new WWW(url), callBack));
    }

    public static void Update()
    {
        for (int i = 0; i < loads.Count; i++)
        {
            KeyValuePair<WWW, LoadComplete> load = loads[i];
            if (load.Key.isDone)
            {
                // Removed before the callback runs, so a callback may start a new load.
                loads.RemoveAt(i);
                i--;
                if (load.Key.error != null)
                {
                    Debug.LogError(load.Key.error);
                }
                if (load.Value != null)
                {
                    load.Value(load.Key);
                }
            }
        }
    }
}
