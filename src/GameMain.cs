/*
 * Unity entry component that starts the game. Awake can wipe saved data, then fixes the frame rate
 * and starts loading the config asynchronously. When the bytes arrive, the config is deserialized
 * with protobuf, three car store prices are overridden, and DataServer.Init then GameManager.Init
 * run in that order, because the manager's map and car read DataServer. Each frame it drives
 * ResourcesLoadManager and handles the Android back key. Losing focus or quitting saves a minute
 * timestamp, which regaining focus turns into offline time for DataServer.
 */
using UnityEngine;
using System;
using System.IO;

//游戏逻辑总汇
public class GameMain : MonoBehaviour {

    public Transform objPool;
    public Transform groundLayer;
    public Transform unitLayer;

    public Camera gameCamer;
    public Camera uiCamer;
    public UIRoot uiRoot;

    public SoundManager soundManager;

    public bool isWudi;

    public bool isPlayMV = true;

    public bool isClearLocalData;
    public static string youmengAppkey = "YOUR_UMENG_APPKEY";
    public HttpClient httpClient;

    void Awake() {
        // Checked before the config loads, so the wipe happens before DataServer.Init reads saved
        // values.
        if (isClearLocalData) {
            LocalDataSave.ClearAllData();
        }
        Application.targetFrameRate = 50;
        LoadConfig();
        ResManager.Instance.Init();
    }  

  
    void Start () {
    }

    void LoadConfig() {
        gameObject.AddComponent<ResLoad>().Load(Application.streamingAssetsPath + "/ConfDataList.bytes",ConfigLoadComplete);
    }

    void ConfigLoadComplete(WWW value) {
        MemoryStream configMs = new MemoryStream(value.bytes);
        GameConfigData.ConfDataList configData = ProtoBuf.Serializer.Deserialize<GameConfigData.ConfDataList>(configMs);
        // Entries 1, 3 and 6 of the store list are overwritten after deserializing, so these
        // prices replace the ones in the file.
        configData.CarStoreList[1].expendType = 2;
        configData.CarStoreList[1].expendValue = 18000;
        configData.CarStoreList[3].expendType = 4;
        configData.CarStoreList[3].expendValue = 80000;
        configData.CarStoreList[6].expendType = 7;
        configData.CarStoreList[6].expendValue = 400000;
        // DataServer must be ready first: GameManager.Init builds the map and car from its config
        // and car data.
        DataServer.Init(configData);
        GameManager.Instance.Init(this);
    }

    void Update() {
        ResourcesLoadManager.Update();
        if (Input.GetKeyDown(KeyCode.Escape) && Application.platform == RuntimePlatform.Android)
        {
            SDK.exitGame();
        }
    }

    void PlayStateChange(string value) {
        Debug.LogError(value);
    }

    void OnApplicationFocus(bool focusStatus)
    {
        if (focusStatus)
        {
            int offLineTime = LocalDataSave.GetIntData(LocalDataSave.OfflineMoney);
            if (offLineTime > 0)
            {
                // Ticks divided by TicksPerMinute gives whole minutes.
                // Offline time counts only from 60 minutes up, rounds down to whole hours, and is
                // capped at 720 minutes.
                offLineTime = (int)(DateTime.Now.Ticks / TimeSpan.TicksPerMinute) - offLineTime;
                if (offLineTime >= 60) {
                    // 150 minutes away gives 150 / 60 * 60 = 120, and 800 gives 780, which is
                    // capped to 720. Under 60 minutes leaves the previous value unchanged.
                    DataServer.canReviveOffLineTime = offLineTime / 60 * 60;
                    if (DataServer.canReviveOffLineTime > 720) {
                        DataServer.canReviveOffLineTime = 720;
                    }
                }
            }
        }
        else
        {
            // Saved as whole minutes since DateTime's zero date, the same unit the focus branch
            // subtracts from.
            LocalDataSave.SaveData(LocalDataSave.OfflineMoney,(int)(DateTime.Now.Ticks / TimeSpan.TicksPerMinute));
        }
    }
    void OnApplicationQuit()
    {
        LocalDataSave.SaveData(LocalDataSave.OfflineMoney, (int)(DateTime.Now.Ticks / TimeSpan.TicksPerMinute));
    }

    public static void AddEvent(string key,string info) {
    }

    public void GeMoney(string value) {
        int temp = 0;
        // Non-numeric text is ignored; otherwise the amount is added with the login effect.
        if (int.TryParse(value, out temp)) {
            DataServer.GetMoney(temp, true);
        }
    }
    /// <summary>
    /// The argument is not used; this closes the revive screen and revives through GameManager.
    /// </summary>
    public void Reborn(string value)
    {
        UIManager.CloseUI("UI/UI_ReviveUI");
        GameManager.Instance.Revive();
    }
}
