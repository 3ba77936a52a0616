/*
 * Holds the game's shared static data: tuning values copied from the loaded config, plus the
 * player's money, upgrade levels, chosen car and daily counters, which property setters save to
 * LocalDataSave on every write. Init must run once the config is deserialized, since the level
 * setters and Strengthen methods index configData.StrengthenList. Init copies constants, loads
 * saved values through the setters so the derived bonus fields are refreshed, picks the car and
 * then grants daily rewards. The three Strengthen methods spend money to raise one level, and
 * GetMoney adds money with an optional UI and sound effect.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
internal class DataServer
{
    //各种车辆的吃分数
    public static List<int> carScore = new List<int>()
    {0,100,75,75,75,200,150,100,75,75,150,75,75,100,100,100};

    /// <summary>
    /// Must be set by Init before any level property or Strengthen method is used, since they read
    /// StrengthenList from it.
    /// </summary>
    public static GameConfigData.ConfDataList configData;

    public enum PropType
    {
        money = 1,
        advertisement,
    }

    public static float mapHeight = 29.7f;//地图高
    public static float mapMaxX = 24f;//地图宽

    /// <summary>
    /// These defaults, like the other tuning fields below, are replaced by Init with values from
    /// ConstDataList.
    /// </summary>
    public static float dazhaoAddMaxSpeed = 0.2f;//释放怒气，当怒气满时怒气恢复变成最大
    public static float angerAddMaxSpeed = 0.2f;//速度快时怒气恢复的最大倍数

    static float _dazhaoTimeLeng = 1.2f;//大招释放的持续时间
    public static float dazhaoTimeLeng
    {
        get
        {
            // Base duration plus the anger-upgrade bonus; the setter changes only the base.
            return _dazhaoTimeLeng + DazhaoTimeLengAdd;
        }
        set
        {
            _dazhaoTimeLeng = value;
        }
    }
    public static float DazhaoTimeLengAdd
    {
        get
        {
            // AngerLevelAdd is read as a percent of the base: base 1.2 with AngerLevelAdd 10 gives
            // 1.2 * 10 * 0.01 = 0.12, so dazhaoTimeLeng returns 1.32.
            return _dazhaoTimeLeng * AngerLevelAdd * 0.01f;
        }
    }

    public static float cutDownAngerPerSecond = -150f;//每秒钟怒气下降
    public static float addAngerPerSecond = 200f;//每秒钟值增加的怒气
    public static float levelMaxAnger = 500f;//怒气上线
    /// <summary>
    /// Init overwrites this with half of levelMaxAnger, for example 250 when the maximum is 500.
    /// </summary>
    public static float levelMaxAngerHalf = 500f;//用于计算怒气增长倍数
    public static int scoreRewardMeter = 1;

    static GameConfigData.CarData _myCarData;

    #region 用户数据
    static int _Money = 0;//用户拥有的金币数量
    static int _MoneyLevel = 0;//金币强化的等级  从0开始
    static int _AngerLevel = 0;//怒气值强化等级
    static int _OffLineLevel = 0;//离线收益强化

    /// <summary>
    /// Bonuses from the Strengthen entry of the current level; the level setters keep them in step,
    /// and each becomes 0 at level 0 or below.
    /// </summary>
    public static int MoneyLevelAdd = 0;
    public static int AngerLevelAdd = 0;
    /// <summary>
    /// Starts at 1, but Init resets it through the OffLineLevel setter.
    /// </summary>
    public static int OfflineLevelAdd = 1;
    public static bool isClewReviveItem = false;
    /// <summary>
    /// Init loads these three counts raw; their properties clamp at 0 and save on every write.
    /// </summary>
    public static int _reviveItemCount = 0;
    public static int _fuliReceiveCount = 0;
    public static int _moneyReceiveCount = 0;
    #endregion
    #region 配置参数
    public static int moneyDoubleRound = 0;
    /// <summary>
    /// PlayerMove uses up one round each time it fills anger at the start.
    /// </summary>
    public static int startFullAngerRound = 0;
    /// <summary>
    /// Whole-hour offline minutes set by GameMain when focus returns; the login screen offers the
    /// offline reward when this and OfflineLevelAdd are both above 0.
    /// </summary>
    public static int canReviveOffLineTime = 0;
    #endregion
    /// <summary>
    /// In level mode, level n uses chunk indices (n-1)*30 up to but excluding n*30, as GameMap.Init
    /// computes.
    /// </summary>
    public static int LevelMaxMapCount = 30;
    /// <summary>
    /// Incremented by GameManager.Restart and kept only in memory.
    /// </summary>
    public static int gameRound = 0;
    /// <summary>
    /// Reads ConstDataList entries 0 to 5 by position, so the config must list these constants in
    /// this order.
    /// </summary>
    public static void Init(GameConfigData.ConfDataList value) {

        configData = value;
        dazhaoAddMaxSpeed = value.ConstDataList[0].value;
        angerAddMaxSpeed = value.ConstDataList[1].value;

        _dazhaoTimeLeng = value.ConstDataList[2].value;

        cutDownAngerPerSecond = value.ConstDataList[3].value;
        addAngerPerSecond = value.ConstDataList[4].value;
        levelMaxAnger = value.ConstDataList[5].value;

        levelMaxAngerHalf = levelMaxAnger * 0.5f;

        // Money goes to the field, not the property, so the loaded value is not written back. The
        // three levels use their setters so their bonus fields are recomputed and capped to the
        // config.
        _Money = LocalDataSave.GetIntData(LocalDataSave.Money);
        MoneyLevel = LocalDataSave.GetIntData(LocalDataSave.MoneyLevel);
        AngerLevel = LocalDataSave.GetIntData(LocalDataSave.AngerLevel);
        OffLineLevel = LocalDataSave.GetIntData(LocalDataSave.OffLineLevel);
        _reviveItemCount = LocalDataSave.GetIntData(LocalDataSave.ReviveItemCount);
        _fuliReceiveCount = LocalDataSave.GetIntData(LocalDataSave.ReceiveFuliCount);
        _moneyReceiveCount = LocalDataSave.GetIntData(LocalDataSave.ReceiveMoneyCount);

        // The saved id is 1-based, so id 5 picks CarDataList[4]; 0 or below picks index 3.
        // Assigning MyCarData also saves the id and calls GameManager.ChangeCar, which returns at
        // once here because GameManager.Init runs after this.
        int id = LocalDataSave.GetIntData(LocalDataSave.PlayerCarId);
        if (id > 0)
        {
            MyCarData = configData.CarDataList[id - 1];
        }
        else {
            MyCarData = configData.CarDataList[3];
        }
        // Runs last so the counts it increments build on the values just loaded.
        InitDayReceive();
    }

    public void Clear() {

    }
    /// <summary>
    /// Grants daily rewards once per day. The whole date is compared, as a count of days, so the
    /// same day of the month in a later month grants again.
    /// </summary>
    static void InitDayReceive() {
        int day = LocalDataSave.GetIntData(LocalDataSave.LastReceiveTime);
        int today = (int)(DateTime.Today.Ticks / TimeSpan.TicksPerDay);
        // The day number counts days since DateTime's zero date, so any difference from the stored
        // one, even an earlier day, grants once and stores today.
        if (day == today)
        {
            return;
        }
        else
        {
            LocalDataSave.SaveData(LocalDataSave.LastReceiveTime, today);
            // Rewards add to what is left, through setters that save at once: 1 revive item and
            // counts of 3 and 10. isClewReviveItem makes the login state show the revive-item
            // prompt.
            ReviveItemCount++;
            FuliReceiveCount+=3;
            MoneyReceiveCount+=10;
            isClewReviveItem = true;
        }
    }

    //离线收益强化等级
    public static int OffLineLevel
    {
        get
        {
            return _OffLineLevel;
        }
        set
        {
            // The level is capped at the number of Strengthen entries; level n takes its bonus
            // from entry n-1.
            _OffLineLevel = value > configData.StrengthenList.Count ? configData.StrengthenList.Count : value;
            LocalDataSave.SaveData(LocalDataSave.OffLineLevel, _OffLineLevel);
            if (_OffLineLevel > 0)
            {
                GameConfigData.Strengthen strengten = configData.StrengthenList[_OffLineLevel - 1];
                OfflineLevelAdd = strengten.offlineAdd;
            }
            else
            {
                OfflineLevelAdd = 0;
            }
        }
    }
    //金币强化等级
    public static int MoneyLevel
    {
        get
        {
            return _MoneyLevel;
        }
        set
        {
            // Same cap and entry lookup as OffLineLevel.
            _MoneyLevel = value > configData.StrengthenList.Count ? configData.StrengthenList.Count : value;
            LocalDataSave.SaveData(LocalDataSave.MoneyLevel, _MoneyLevel);
            if (_MoneyLevel > 0)
            {
                GameConfigData.Strengthen strengten = configData.StrengthenList[_MoneyLevel - 1];
                MoneyLevelAdd = strengten.moneyAdd;
            }
            else
            {
                MoneyLevelAdd = 0;
            }
        }
    }
    //怒气强化等级
    public static int AngerLevel
    {
        get
        {
            return _AngerLevel;
        }
        set
        {
            // Same cap and entry lookup as OffLineLevel.
            _AngerLevel = value > configData.StrengthenList.Count ? configData.StrengthenList.Count : value;
            LocalDataSave.SaveData(LocalDataSave.AngerLevel, _AngerLevel);
            if (_AngerLevel > 0)
            {
                GameConfigData.Strengthen strengten = configData.StrengthenList[_AngerLevel - 1];
                AngerLevelAdd = strengten.angerAdd;
            }
            else {
                AngerLevelAdd = 0;
            }
        }
    }

    public static GameConfigData.CarData MyCarData {
        get {
            return _myCarData;
        }
        set {
            // The car object is swapped before the id is saved; Init later reads this id back as a
            // 1-based index.
            _myCarData = value;
            GameManager.Instance.ChangeCar();
            LocalDataSave.SaveData(LocalDataSave.PlayerCarId,_myCarData.id);
        }
    }

    /// <summary>
    /// The login counter step is a sixtieth of the amount, at least 1: 300 gives 5, while 30 gives
    /// 0 and becomes 1. The effect and sound run only when requested and while the login UI exists;
    /// the money is added in either case.
    /// </summary>
    public static void GetMoney(int value,bool isEffect) {
        if (isEffect && UI_LoginUI.instance != null)
        {
            UI_LoginUI.instance.getMoneyAddStep = value / 60;
            if (UI_LoginUI.instance.getMoneyAddStep < 1)
            {
                UI_LoginUI.instance.getMoneyAddStep = 1;
            }
            GameManager.Instance.main.soundManager.PlaySound(SoundManager.SoundType.GetMoney);
        }
        Money += value;
    }
    public static int Money {
        set {

            // Negative totals are stored as 0, so subtracting more than is held leaves 0.
            _Money = value;
            if (_Money < 0) {
                _Money = 0;
            }
            LocalDataSave.SaveData(LocalDataSave.Money, _Money);
        }
        get {
            return _Money;
        }
    }

    public static int HistoryMaxScore {
        get {
            // Read from storage on each access rather than cached.
            return LocalDataSave.GetIntData(LocalDataSave.HistoryMaxScore);
        }
        set {
            LocalDataSave.SaveData(LocalDataSave.HistoryMaxScore,value);
        }
    }


    public static int GetMoneyByScore()
    {
        // Fifteen percent of the car's current score, truncated: 1000 gives 150, and 6 gives 0.
        return (int)(GameManager.Instance.myCar.CurrentScore * 0.15f);
    }

    /// <summary>
    /// The price of the next level is in StrengthenList[current level], which is also the entry
    /// whose bonus the new level uses: at level 2, both the cost and the new bonus come from index
    /// 2. Money is taken before the level rises, and both are saved. Returns false with a notice
    /// when money is short or the level is at its maximum.
    /// </summary>
    public static bool OfflineStrengthen() {
        if (OffLineLevel < DataServer.configData.StrengthenList.Count)
        {
            GameConfigData.Strengthen strengten = configData.StrengthenList[OffLineLevel];
            if (Money < strengten.offlineExpends)
            {
                UI_Clew.Show("强化失败，金币不足", new Vector3(0, -200, 0), Color.red, 36, false, false);
                return false;
            }
            else {
                Money -= strengten.offlineExpends;
                OffLineLevel++;
                GameMain.AddEvent("offline_strengthen", "离线收益升级次数");
                return true;
            }
        }
        else
        {
            UI_Clew.Show("强化等级已达上限", new Vector3(0, -200, 0), Color.yellow, 36, false, false);
            return false;
        }
    }
    public static bool MoneyStrengthen() {
        // Same flow as OfflineStrengthen, with moneyExpends as the price.
        if (MoneyLevel < DataServer.configData.StrengthenList.Count)
        {
            GameConfigData.Strengthen strengten = configData.StrengthenList[MoneyLevel];
            if (Money < strengten.moneyExpends)
            {
                UI_Clew.Show("强化失败，金币不足", new Vector3(0, -200, 0), Color.red, 36, false, false);
                return false;
            }
            else
            {
                Money -= strengten.moneyExpends;
                MoneyLevel++;
                GameMain.AddEvent("gold_strengthen", "金币强化升级次数");
                return true;
            }
        }
        else {
            UI_Clew.Show("强化等级已达上限", new Vector3(0, -200, 0), Color.yellow, 36, false, false);
            return false;
        }
    }
    public static bool AngerStrengthen() {
        // Same flow as OfflineStrengthen, with angerExpends as the price.
        if (AngerLevel < DataServer.configData.StrengthenList.Count)
        {
            GameConfigData.Strengthen strengten = configData.StrengthenList[AngerLevel];
            if (Money < strengten.angerExpends)
            {
                UI_Clew.Show("强化失败，金币不足", new Vector3(0, -200, 0), Color.red, 36, false, false);
                return false;
            }
            else
            {
                Money -= strengten.angerExpends;
                AngerLevel++;
                GameMain.AddEvent("anger_strengthen", "怒气强化升级次数");
                return true;
            }
        }
        else
        {
            UI_Clew.Show("强化等级已达上限", new Vector3(0, -200, 0), Color.yellow, 36, false, false);
            return false;
        }
    }

    //免费复活道具数量
    public static int ReviveItemCount
    {
        set
        {
            // This count and the two below never go below 0, and each write is saved.
            if (value < 0)
            {
                value = 0;
            }
            _reviveItemCount = value;
            LocalDataSave.SaveData(LocalDataSave.ReviveItemCount, _reviveItemCount);
        }
        get
        {
            return _reviveItemCount;
        }
    }
    //救护车次数
    public static int FuliReceiveCount
    {
        set
        {
            if (value < 0)
            {
                value = 0;
            }
            _fuliReceiveCount = value;
            LocalDataSave.SaveData(LocalDataSave.ReceiveFuliCount, _fuliReceiveCount);
        }
        get
        {
            return _fuliReceiveCount;
        }
    }
    //领取金币次数
    public static int MoneyReceiveCount
    {
        set
        {
            if (value < 0)
            {
                value = 0;
            }
            _moneyReceiveCount = value;
            LocalDataSave.SaveData(LocalDataSave.ReceiveMoneyCount, _moneyReceiveCount);
        }
        get
        {
            return _moneyReceiveCount;
        }
    }
}
