using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Opens screens from their views under GameMain's UI root, one copy a view, and closes them.
/// </summary>
public class UIManager
{
    private static Dictionary<string, UI_Base> uis = new Dictionary<string, UI_Base>();

    /// <summary>
    /// A view already open is returned as it is; otherwise its copy is named after the view and inited.
    /// </summary>
    public static UI_Base ShowUI(string path)
    {
        UI_Base ui;
        if (uis.TryGetValue(path, out ui) && ui != null)
        {
            return ui;
        }
        GameObject obj = Object.Instantiate(Resources.Load<GameObject>(path), GameManager.Instance.main.uiRoot.transform);
        obj.name = path.Substring(path.LastIndexOf('/') + 1);
        ui = obj.GetComponent<UI_Base>();
        uis[path] = ui;
        ui.Init();
        return ui;
    }

    public static void CloseUI(string path)
    {
        UI_Base ui;
        if (uis.TryGetValue(path, out ui) && ui != null)
        {
            ui.Close();
        }
    }

    public static void CloseAllUI()
    {
        foreach (UI_Base ui in new List<UI_Base>(uis.Values))
        {
            if (ui != null)
            {
                ui.Close();
            }
        }
    }

    //界面关闭时从列表中移除
    public static void RemoveUI(UI_Base ui)
    {
        foreach (KeyValuePair<string, UI_Base> pair in new List<KeyValuePair<string, UI_Base>>(uis))
        {
            if (pair.Value == ui)
            {
                uis.Remove(pair.Key);
            }
        }
    }
}
