/*
 * Shows floating text prompts from a pool of UI_ClewItem objects. The static Show forwards to the
 * live instance, and ShowItem takes an idle item or clones a new one, then positions and tilts it.
 * Each item hands itself back through ReturnItem when its animation ends. A sound button also
 * toggles global audio.
 */
using System.Collections.Generic;
using UnityEngine;

public class UI_Clew : MonoBehaviour
{
    private static UI_Clew _instance;
    /// <summary>
    /// Idle items used as a stack with lastIndex at the top; Awake needs at least one entry, since
    /// items[0] is the clone template.
    /// </summary>
    public List<UI_ClewItem> items;
    private GameObject prefab;
    private UI_ClewItem item;
    private int lastIndex = -1;

    public UIButton u_soundBtn;
    public UISprite u_soundStateIcon;

    public static void Show(string value, Vector3 pos, Color color, int size = 36, bool isWordPos = false, bool isXie = false)
    {
        if (_instance != null)
        {
            _instance.ShowItem(value, pos, color, size, isWordPos, isXie);
        }
    }

    void Awake()
    {
        prefab = items[0].gameObject;
        lastIndex = items.Count - 1;
        _instance = this;
        EventDelegate.Add(u_soundBtn.onClick, OnClickBtn);
    }

    void OnDestroy()
    {
        _instance = null;
    }

    public void ShowItem(string value, Vector3 pos, Color color, int size,  bool isWordPos = false, bool isXie = false)
    {
        if (_instance == null)
        {
            return;
        }

        if (lastIndex > -1)
        {
            item = items[lastIndex];
            items.RemoveAt(lastIndex);
            lastIndex -= 1;
        }
        else
        {
            // With the pool empty, a new item is cloned from the first item's object under this
            // panel.
            item = NGUITools.AddChild(gameObject, prefab).GetComponent<UI_ClewItem>();
        }

        item.completeFun = ReturnItem;

        if (isWordPos)
        {
            // A world position goes through the game camera to screen space, then through the UI
            // camera back to world space, so the text appears over that object on screen.
            pos = GameManager.Instance.main.gameCamer.WorldToScreenPoint(pos);
            pos.z = 0f;
            pos = GameManager.Instance.main.uiCamer.ScreenToWorldPoint(pos);
            item.transform.position = pos;
        }
        else
        {
            item.transform.localPosition = pos;
        }

        pos = item.transform.localPosition;

        if (isXie)
        {
            // Items more than 20 units from center tilt 12 degrees, leaning opposite ways on each
            // side; near center they stay upright.
            if (pos.x < -20f || pos.x > 20f)
            {
                item.transform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, pos.x > 0f ? -12 : 12));
            }
            else
            {
                item.transform.localRotation = Quaternion.identity;
            }
        }
        else
        {
            item.transform.localRotation = Quaternion.identity;
        }

        item.Show(value, color, size);
    }

    public void ReturnItem(UI_ClewItem value)
    {
        items.Add(value);
        lastIndex++;
    }
    
    public void OnClickBtn()
    {
        if (UIButton.current == u_soundBtn)
        {
            // The icon's sprite name holds the mute state: btn_1 switches to muted at volume 0,
            // and any other name switches to full volume.
            if (u_soundStateIcon.spriteName == "btn_1")
            {
                u_soundStateIcon.spriteName = "btn_4";
                AudioListener.volume = 0f;
            }
            else
            {
                u_soundStateIcon.spriteName = "btn_1";
                AudioListener.volume = 1f;
            }
        }
    }
}
