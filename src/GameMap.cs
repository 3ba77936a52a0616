/*
 * Streams the road as fixed-height chunks along Z. At most every 0.2 seconds, UpdatMap works out
 * which chunk indices lie around the target, recycles chunks outside that window into a free list,
 * and creates the missing ones from the config's map list. Init resets chunks and records, then
 * sets the index range of the current level, or the whole list outside level mode. Reaching an
 * index at or past that range's end asks GameManager for the GameOver state.
 */
using UnityEngine;
using System.Collections.Generic;

//地图管理器负责分块地图的加载和关卡控制
public class GameMap : MonoBehaviour
{
    public int maxShowCount = 5; //同时显示的最大地图块数量
    //关卡控制相关
    public int levelmapCount = 10;//当前关卡最多显示地图块数量
    public GameObject light1;
    public GameObject light2;
    public GameObject floorObj;//Z 轴偏移层如果为0经常出现闪烁的现象
    
    List<MapItem> freeItems = new List<MapItem>();//缓存的地图块 
    List<MapItem> items = new List<MapItem>();//地图块列表 
    /// <summary>
    /// Indices already handled in this run or level, including ones past the level's end.
    /// </summary>
    List<int> mapIds = new List<int>();//地图块列表

    public int levelMapStartIndex = 0;//当前关卡起始地图序号
    Transform _target;//摄像机跟随目标

    public bool isNight = false;
    /// <summary>
    /// 随机切换白天和黑夜的灯光
    /// </summary>
    public void ChangeLight() {
        // Random.Range with int arguments excludes 3, so night comes only on 2 out of 0, 1 and 2:
        // one chance in three.
        isNight = Random.Range(0, 3) == 2;
        if (isNight)
        {
            light1.SetActive(false);
            light2.SetActive(true);
        }
        else
        {
            light1.SetActive(true);
            light2.SetActive(false);
        }
    }
    public void Init(bool isChangeNight=false) {
        // A run or a level starts its map anew: the chunks and records of the last one are dropped.
        foreach (MapItem item in items)
        {
            item.Clear();
        }
        freeItems.AddRange(items);
        items.Clear();
        mapIds.Clear();
        if (isChangeNight)
        {
            ChangeLight();
        }
        if (GameManager.Instance.gameModel==1)
        {
            // Level 2 with 30 per level covers indices 30 to 59: start 30, end 60, capped to the
            // size of the map list.
            levelMapStartIndex = (GameManager.Instance.curLevel - 1) * DataServer.LevelMaxMapCount;
            levelmapCount = GameManager.Instance.curLevel * DataServer.LevelMaxMapCount;
            if (levelmapCount > DataServer.configData.MapDataList.Count)
            {
                levelmapCount = DataServer.configData.MapDataList.Count;
            }
        }
        else
        {
            levelMapStartIndex = 0;
            levelmapCount = DataServer.configData.MapDataList.Count;
        }
        
    }
    public Transform target
    {
        set
        {
            _target = value;
        }
        get
        {
            return _target;
        }
    }

    float lastUpdatTime;

    void Update()
    {//相机跟随偏移
        if (_target != null)
        {
            // The floor follows the target's Z distance from the start position.
            floorObj.transform.localPosition = new Vector3(0, 0, _target.transform.localPosition.z - MyCar.initPlayerPos.z);
        }
        for (int i = 0; i < items.Count; i++)
        {
            items[i].Update();
        }

        // The map refreshes at most every 0.2 seconds of real time, while the chunks update every
        // frame.
        if (target == null || Time.realtimeSinceStartup - lastUpdatTime < 0.2f)
            return;
        lastUpdatTime = Time.realtimeSinceStartup;
        UpdatMap(target.localPosition);
        
    }

    //更新地图，判断当前位置之后需要创建哪些地图块并销毁之前处于不可见位置的地图
    public void UpdatMap(Vector3 pos){
        // The cap changes the field itself, so it stays reduced.
        if (maxShowCount > DataServer.configData.MapDataList.Count)
        {
            maxShowCount = DataServer.configData.MapDataList.Count;
        }
        // One chunk behind the target is kept. With z 65 and height 29.7, 65 / 29.7 = 2.18
        // truncates to 2, minus 1 is 1, plus a start of 30 gives 31; with 5 shown, the window runs
        // from 31 to 36.
        int minIndex = (int)(pos.z / (DataServer.mapHeight)) - 1 + levelMapStartIndex;
        if (minIndex < 0)
        {
            minIndex = 0;
        }
        int maxIndex = minIndex + maxShowCount;
        for (int i = 0; i < items.Count; i++)
        {
            MapItem item = items[i];
            // Chunks are kept while their index lies in minIndex..maxIndex inclusive, one index
            // more than the creation loop reaches. The i-- keeps the loop from skipping the
            // element shifted into slot i.
            if (item.index < minIndex || item.index > maxIndex)
            {
                item.Clear();
                freeItems.Add(item);
                items.RemoveAt(i);
                mapIds.Remove(item.index);
                i--;
            }
        }
        for (int i = minIndex; i < maxIndex; i++)
        {
            if (mapIds.IndexOf(i) == -1)
            {
                CreatMapItem(i);
                // The index is recorded even when no chunk was made, so an out-of-range index ends
                // the game only once in this run or level; Init forgets the records.
                mapIds.Add(i);
            }
        }
    }

    //创建地图块，如果已经满了则最后一些操作包括游戏结束
    void CreatMapItem(int index) {
        if (index < levelmapCount)
        {
            GameConfigData.MapData mapdata = DataServer.configData.MapDataList[index];
            MapItem item;
            if (freeItems.Count > 0)
            {
                // The most recently freed chunk is reused before a new one is made.
                item = freeItems[freeItems.Count - 1];
                freeItems.RemoveAt(freeItems.Count - 1);
            }
            else
            {
                item = new MapItem();
            }

            item.Init(index, mapdata);
            items.Add(item);
        }
        else
        {
            // A past-end index asks for GameOver; ChangeGameState then decides between ending the
            // run and passing the level.
            GameManager.Instance.ChangeGameState(GameState.StateType.GameOver);
        }
    }
}
