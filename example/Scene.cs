/*
 * Builds the game's object tree for the console run. It resets the engine, then creates GameMain
 * with its components, layers, lights and cameras, the UI Root with the clew and loading views,
 * and the MangerInstance host, all while they are inactive, and only then activates them. Unity
 * defers a component's Awake until its object is active, so fields such as the HTTP url and the
 * clew's items are set before any Awake can read them. The activation order mainObj, rootObj, host
 * decides which of them wakes first.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Does what the game's Unity scene does: builds and wires its objects while they are inactive, then wakes them.
/// </summary>
public static class Scene
{
    public static GameMain Build(string rankUrl)
    {
        Engine.Reset();
        var mainObj = new GameObject("GameMain");
        mainObj.SetActive(false);
        GameMain main = mainObj.AddComponent<GameMain>();
        GameMap map = mainObj.AddComponent<GameMap>();
        main.soundManager = mainObj.AddComponent<SoundManager>();
        main.httpClient = mainObj.AddComponent<HttpClient>();
        // This must be set while the object is still inactive; SendScore and GetRankData append
        // their paths to it directly.
        main.httpClient.url = rankUrl;
        main.objPool = Child(mainObj, "objPool");
        main.groundLayer = Child(mainObj, "groundLayer");
        main.unitLayer = Child(mainObj, "unitLayer");
        map.light1 = Child(mainObj, "light1").gameObject;
        map.light2 = Child(mainObj, "light2").gameObject;
        map.floorObj = Child(mainObj, "floorObj").gameObject;
        main.gameCamer = new GameObject("gameCamer").AddComponent<Camera>();
        main.uiCamer = new GameObject("uiCamer").AddComponent<Camera>();

        var rootObj = new GameObject("UI Root");
        rootObj.SetActive(false);
        main.uiRoot = rootObj.AddComponent<UIRoot>();
        UI_Clew clew = Object.Instantiate(Resources.Load<GameObject>("UI/UI_Clew"), rootObj.transform).GetComponent<UI_Clew>();
        clew.name = "UI_Clew";
        // The true argument also collects inactive children, so items that are hidden in the
        // prefab still get a label.
        clew.items = new List<UI_ClewItem>(clew.GetComponentsInChildren<UI_ClewItem>(true));
        foreach (UI_ClewItem item in clew.items)
        {
            item.label = item.GetComponent<UILabel>();
        }
        clew.u_soundBtn = clew.transform.Find("soundBtn").GetComponent<UIButton>();
        clew.u_soundStateIcon = clew.u_soundBtn.transform.Find("soundStateIcon").GetComponent<UISprite>();
        clew.u_soundStateIcon.spriteName = "btn_1";
        Object.Instantiate(Resources.Load<GameObject>("UI/UI_Loading"), rootObj.transform).name = "UI_Loading";

        var host = new GameObject("MangerInstance");
        host.SetActive(false);
        host.AddComponent<MangerInstance>();

        mainObj.SetActive(true);
        rootObj.SetActive(true);
        host.SetActive(true);
        return main;
    }

    /// <summary>
    /// Creates an empty object under parent; under an inactive parent it is inactive in the
    /// hierarchy too.
    /// </summary>
    static Transform Child(GameObject parent, string name)
    {
        var go = new GameObject(name);
        go.transform.parent = parent.transform;
        return go.transform;
    }
}
