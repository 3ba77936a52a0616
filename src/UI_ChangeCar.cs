/*
 * Runs a car selection screen built from child UI_ChangeCar_Item objects. Init fills them from the
 * store list, Update centers the scroll view on the car in use once, and centering callbacks keep
 * curSelectItem and the action button in step. Owned car ids live in local storage as a
 * comma-terminated string such as "1,3,", which UpdateItems and Buy both read and extend. The
 * action button switches to an owned car, opens a coin purchase confirmation, or plays a video ad
 * whose success flag Update turns into a Buy call. Buy is static, so it can record a purchase
 * after the screen has closed, and it refreshes the items only while _instance is set.
 */
using DG.Tweening;
using UnityEngine;

public class UI_ChangeCar : UI_Base
{
    /// <summary>
    /// Set in Init and cleared in Close; Buy uses it to decide whether there is an open screen to
    /// refresh.
    /// </summary>
    private static UI_ChangeCar _instance;
    private UI_ChangeCar_Item[] items;
    /// <summary>
    /// The store entry picked in OnClickBtn for purchase; Buy reads it, so it has to be set before
    /// any Buy call, including the deferred one after an ad.
    /// </summary>
    public static GameConfigData.CarStore curCardata;
    /// <summary>
    /// Number of store entries, used by OnFinished and ChangePage as the upper page bound.
    /// </summary>
    private int maxCount;
    /// <summary>
    /// Original button positions, captured in Init so OnFinished can restore a button after moving
    /// it to hidePos.
    /// </summary>
    private Vector2 leftBtnPos;
    private Vector2 rightBtnPos;
    private UI_ChangeCar_Item curUseing;
    private UI_ChangeCar_Item curSelectItem;
    /// <summary>
    /// Becomes true after the first Update, so centering on the car in use happens on one frame
    /// only.
    /// </summary>
    private bool isInit;
    /// <summary>
    /// Set by the video ad callbacks and consumed by Update, which performs the purchase on a later
    /// frame rather than inside the callback.
    /// </summary>
    private bool adCallBack;
    private static System.Action<bool> bt;

    public UIButton u_closeBtn;
    public UILabel u_moneyLabel;
    public UIButton u_leftBtn;
    public UIButton u_rightBtn;
    public UICenterOnChild u_centerOnChild;
    public UIButton u_changeBtn;
    public UIButton u_mvBtn;
    public UILabel u_expendMoney;
    public UILabel u_scoreLabel;
    public UISprite u_expendIcon;
    public UILabel u_btnInfo;

    /// <summary>
    /// Far outside the visible area; assigning it to a paging button hides that button without
    /// deactivating it.
    /// </summary>
    Vector2 hidePos = new Vector2(100000f, 1000000f);

    public override void Init()
    {
        _instance = this;
        base.Init();
        EventDelegate.Add(u_closeBtn.onClick, OnClickBtn);
        EventDelegate.Add(u_leftBtn.onClick, OnClickBtn);
        EventDelegate.Add(u_rightBtn.onClick, OnClickBtn);
        EventDelegate.Add(u_mvBtn.onClick, OnClickBtn);
        EventDelegate.Add(u_changeBtn.onClick, OnClickBtn);

        maxCount = DataServer.configData.CarStoreList.Count;

        // Collects the child items in hierarchy order; UpdateItems pairs them with CarStoreList by
        // index, so that order decides which car each item shows.
        items = GetComponentsInChildren<UI_ChangeCar_Item>();
        leftBtnPos = u_leftBtn.transform.localPosition;
        rightBtnPos = u_rightBtn.transform.localPosition;
        // Runs before onFinished is hooked, and curSelectItem is still null here, so
        // UpdateCurSelect returns early on this first fill.
        UpdateItems();
        u_centerOnChild.onFinished = OnFinished;

        SDK.playScreenAd(Screen_Ad_Code._20016, (ret) =>
        {
            if (ret)
            {
                
            }
        });
    }

    void Update()
    {
        // The flag is cleared before Buy so one successful ad leads to one purchase.
        if (adCallBack)
        {
            adCallBack = false;
            Buy();
        }

        // After the first frame isInit stays true, even if no item matched the car in use.
        if(curUseing != null && !isInit)
        {
            u_centerOnChild.CenterOn(curUseing.transform);
        }

        isInit = true;
    }

    public override void Close()
    {
        base.Close();
        // Clearing the static reference makes a later Buy record the purchase without touching
        // this screen's items.
        _instance = null;
    }

    void UpdateItems()
    {
        string str = LocalDataSave.GetStringData(LocalDataSave.BuyCarIds);

        // The car in use always counts as owned, so its id is appended when missing; with car 1 in
        // use, a saved "2," becomes "2,1,".
        if (("," + str).IndexOf("," + DataServer.MyCarData.id + ",") == -1)
        {
            str += DataServer.MyCarData.id + ",";
            LocalDataSave.SaveData(LocalDataSave.BuyCarIds, str);
        }
        
        var itemList = DataServer.configData.CarStoreList;

        // isLock turns true right after the first unowned entry is initialized, so that entry
        // stays buyable while every later entry is locked. With cars 1 and 2 owned and 3 and 4
        // not, car 3 is buyable and car 4 shows the lock.
        bool isLock = false;
        bool isHas = false;

        for (int i = 0; i < items.Length; i++)
        {
            if (i < itemList.Count)
            {
                // Matching ",id," against "," + str keeps id 1 from matching inside "11,".
                isHas = ("," + str).IndexOf("," + itemList[i].carId + ",") != -1 || DataServer.MyCarData.id == itemList[i].carId;

                items[i].gameObject.SetActive(true);
                items[i].Init(itemList[i], isHas, isLock);

                if (itemList[i].carId == DataServer.MyCarData.id)
                {
                    curUseing = items[i];
                }

                if (!isLock && !isHas)
                {
                    isLock = true;
                }
            }
            else
            {
                // Spare child items beyond the store list are hidden.
                items[i].gameObject.SetActive(false);
            }
        }
        u_moneyLabel.text = DataServer.Money.ToString();
        UpdateCurSelect();
    }

    void OnFinished()
    {
        // Falls back to index 0 when the centered object is not one of the items.
        int index = 0;

        for (int i = 0; i < items.Length; i++)
        {
            if (items[i].gameObject == u_centerOnChild.centeredObject)
            {
                index = i;
                break;
            }
        }
        // The left button hides on the first page and the right button on the last; with 5
        // entries, index 4 hides the right button.
        u_leftBtn.transform.localPosition = (index > 0) ? leftBtnPos : hidePos;
        u_rightBtn.transform.localPosition = (index < maxCount - 1) ? rightBtnPos : hidePos;
        // The centered item becomes the selection, and the action button is redrawn for it.
        curSelectItem = u_centerOnChild.centeredObject.GetComponent<UI_ChangeCar_Item>();
        UpdateCurSelect();
    }

    /// <summary>
    /// Steps one page from the centered item: true moves to the next index, false to the previous,
    /// and a step past either end is ignored.
    /// </summary>
    void ChangePage(bool isLeft)
    {
        int index = 0;

        for (int i = 0; i < items.Length; i++)
        {
            if (items[i].gameObject == u_centerOnChild.centeredObject)
            {
                index = i;
                break;
            }
        }

        if (isLeft)
        {
            index++;
        }
        else
        {
            index--;
        }

        if (index >= 0 && index < maxCount)
        {
            u_centerOnChild.CenterOn(items[index].transform);
        }
    }

    void OnClickBtn()
    {
        if(UIButton.current == u_closeBtn)
        {
            Close();
        }
        else if(UIButton.current == u_leftBtn)
        {
            // The left button steps back one index and the right button forward, matching the
            // button visibility set in OnFinished.
            ChangePage(false);
        }
        else if(UIButton.current == u_rightBtn)
        {
            ChangePage(true);
        }
        else if(curSelectItem != null)
        {
            // Both action buttons share one flow; which one is visible depends on the purchase
            // type chosen in UpdateCurSelect.
            if(UIButton.current == u_changeBtn || UIButton.current == u_mvBtn)
            {
                // Selecting the car already in use does nothing.
                if(DataServer.MyCarData.id == curSelectItem.car.id)
                {
                    return;
                }

                if (curSelectItem.isHas)
                {
                    // An owned car becomes the car in use and the screen closes.
                    DataServer.MyCarData = curSelectItem.car;
                    UIManager.CloseUI("UI/UI_ChangeCar");
                }
                else
                {
                    // The lock overlay's alpha carries the lock state set by
                    // UI_ChangeCar_Item.Init, so an entry cannot be bought until all earlier
                    // entries are owned.
                    if(curSelectItem.u_lock.alpha > 0.0f)
                    {
                        UI_Clew.Show("需解锁前一辆车", Vector3.zero, Color.yellow);
                        return;
                    }

                    curCardata = curSelectItem.carData;
                    // expendType 1 is a coin price: with enough money the confirmation screen
                    // opens, otherwise a prompt is shown.
                    if (curSelectItem.carData.expendType == 1)
                    {
                        if (DataServer.Money >= curCardata.expendValue)
                        {
                            UIManager.ShowUI("UI/UI_BuyCar_Confirm");
                        }
                        else
                        {
                            UI_Clew.Show("金币不足！", Vector3.zero, Color.yellow);
                        }
                    }
                    else
                    {
                        // Types 2, 4 and 7 each play a different video ad whose success sets
                        // adCallBack; any other type does nothing on click.
                        if(curSelectItem.carData.expendType == 2)
                        {
                            SDK.playVideoAd(Video_Ad_Code.拥有金币车辆, (ret) =>
                            {
                                if (ret)
                                {
                                    adCallBack = true;
                                }
                            });
                        }
                        else if(curSelectItem.carData.expendType == 4)
                        {
                            SDK.playVideoAd(Video_Ad_Code.拥有防爆车辆, (ret) =>
                            {
                                if (ret)
                                {
                                    adCallBack = true;
                                }
                            }); 
                        }
                        else if(curSelectItem.carData.expendType == 7)
                        {
                            SDK.playVideoAd(Video_Ad_Code.拥有透视车辆, (ret) =>
                            {
                                if (ret)
                                {
                                    adCallBack = true;
                                }
                            });
                        }
                    }
                }
            }
        }
    }

    void UpdateCurSelect()
    {
        // Nothing to draw until OnFinished has picked an item.
        if (curSelectItem == null)
        {
            return;
        }

        u_changeBtn.isEnabled = true;
        u_scoreLabel.text = "性能评分：" + curSelectItem.car.score;

        // Three states: the car in use with a disabled change button, an owned car ready to use,
        // and an unowned car, where coin-priced entries show their price and other types switch to
        // the video button.
        if (DataServer.MyCarData == curSelectItem.car)
        {
            u_btnInfo.text = "使用中";
            u_changeBtn.isEnabled = false;

            u_expendMoney.gameObject.SetActive(false);
            u_expendIcon.gameObject.SetActive(false);
            u_changeBtn.gameObject.SetActive(true);
            u_mvBtn.gameObject.SetActive(false);
        }
        else if (curSelectItem.isHas)
        {
            u_btnInfo.text = "使用";
            u_expendMoney.gameObject.SetActive(false);
            u_expendIcon.gameObject.SetActive(false);
            u_changeBtn.gameObject.SetActive(true);
            u_mvBtn.gameObject.SetActive(false);
        }
        else
        {
            if (curSelectItem.carData.expendType == 1)
            {
                u_btnInfo.text = "购买";
                u_expendMoney.gameObject.SetActive(true);
                u_expendMoney.text = curSelectItem.carData.expendValue.ToString();
                // Resizing the label to its new text first lets the icon offset use the updated
                // width: a 60-wide label puts the icon at x = -55.
                u_expendMoney.MakePixelPerfect();
                u_expendIcon.spriteName = curSelectItem.carData.expendType == 2 ? "UI_shop07" : "UI_zhu03";
                u_expendIcon.transform.localPosition = new Vector3(-u_expendMoney.width * 0.5f - 25f, u_expendMoney.transform.localPosition.y);
                u_expendIcon.gameObject.SetActive(true);
                u_changeBtn.gameObject.SetActive(true);
                u_mvBtn.gameObject.SetActive(false);
            }
            else
            {
                // The video button replaces the change button, and the price label and icon are
                // hidden.
                u_expendIcon.spriteName = curSelectItem.carData.expendType == 2 ? "UI_shop07" : "UI_zhu03";
                u_expendIcon.gameObject.SetActive(false);
                u_expendMoney.gameObject.SetActive(false);
                u_changeBtn.gameObject.SetActive(false);
                u_mvBtn.gameObject.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Public and static, so it can be called whether or not this screen is open; it reads
    /// curCardata, which must already hold the bought entry.
    /// </summary>
    public static void Buy()
    {
        GameMain.AddEvent("bugcar_" + curCardata.carId, "购买车辆");
        UI_Clew.Show("购买车辆成功！", new Vector3(0f, -200f, 0f), Color.green);
        
        string str = LocalDataSave.GetStringData(LocalDataSave.BuyCarIds);

        // Appends the id only when absent, so repeated calls leave a single entry.
        if (("," + str).IndexOf("," + curCardata.carId + ",") == -1)
        {
            str += curCardata.carId + ",";
            LocalDataSave.SaveData(LocalDataSave.BuyCarIds, str);
        }

        if (_instance != null)
        {
            // Plays the effect on the item whose car id matches, then redraws all items so the car
            // shows as owned and the next entry unlocks.
            for (int i = 0; i < _instance.items.Length; i++)
            {
                if (_instance.items[i].car.id == curCardata.carId)
                {
                    EffectPlay.PlayEffect("EFX_shouyi", 2f, _instance.items[i].transform, new Vector2(0f, 80f));
                    break;
                }
            }
            _instance.UpdateItems();
        }
    }

    void SDKCallBack(string value)
    {
        // A value of "5" takes the same purchase path as a successful ad.
        if (value == "5")
        {
            Buy();
        }
    }
}
