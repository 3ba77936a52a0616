/*
 * Singleton that owns the run: it holds the map, the player's car and the current state, and
 * ChangeGameState moves between the login, ready, play, revive and game-over screens. Init must be
 * called once the config is loaded; until then main is null and ChangeCar does nothing. Play
 * starts through the Game state, which resets the map and calls PlayerMove. GameMap raises
 * GameOver when the level's chunks run out, GameOver then chooses between the end screen and the
 * pass-level screen, and StartNextLevel or Restart resets the map and car.
 */
using UnityEngine;

//游戏管理器，主要管理游戏当前状态，地图，以及车辆控制
public class GameManager : SingletonClass<GameManager>
{
    public GameMap gameMap;

    public MyCar myCar;

    public GameMain main;

    public GameState gameState;

    public int gameModel = 0;
    public int curLevel = 1;

    public void Init(GameMain main)
    {
        this.main = main;
        // GameMap must sit on the same GameObject as GameMain.
        gameMap = this.main.gameObject.GetComponent<GameMap>();
        gameMap.UpdatMap(MyCar.initPlayerPos);
        ChangeCar();
        gameState = new GameState();
    }

    public void ChangeCar() {
        if (main == null) {
            return;
        }
        if (myCar != null) {
            // The old car's Rigidbody and MyCar component are destroyed, so the pooled object does
            // not carry them when reused.
            GameObject.Destroy(myCar.gameObject.GetComponent<Rigidbody>());
            ResManager.Instance.ReturnObj( myCar.gameObject.name, myCar.gameObject, false);
            GameObject.Destroy(myCar);
        }
        // The pool key is "car_" plus the CarData id; the fetched object gets a new MyCar
        // component and loses any Car component.
        myCar = ResManager.Instance.GetObj("car_" + DataServer.MyCarData.id, main.unitLayer, 15).AddComponent<MyCar>();
        Car oldCar = myCar.GetComponent<Car>();
       
        if (oldCar != null)
        {
            GameObject.Destroy(oldCar);
        }
        Rigidbody rider = myCar.gameObject.AddComponent<Rigidbody>();
        // Kinematic and without gravity, so physics does not move the car; code does.
        rider.useGravity = false;
        rider.isKinematic = true;
        gameMap.target = myCar.transform;
        // The score starts at 0, and the map is rebuilt around the start position.
        myCar.Init(MyCar.initPlayerPos, 0);
        gameMap.UpdatMap(MyCar.initPlayerPos);
    }

    //游戏不同状态的逻辑处理，包含加载UI，游戏玩法等
    public void ChangeGameState(GameState.StateType type) {
        // Asking for the current state again does nothing. The new state is stored before the
        // switch, so a case can call back in with another state, as Revive does for GameOver.
        if (gameState.curState != type)
        {
            gameState.curState = type;
            switch (gameState.curState)
            {
                case GameState.StateType.Login:
                    UIManager.ShowUI("UI/UI_LoginUI");
                    // The offline reward comes first; the revive-item prompt shows only when there
                    // is no reward to show.
                    if (DataServer.canReviveOffLineTime > 0 && DataServer.OfflineLevelAdd > 0)
                    {
                        UI_GetMoney.Show(2);
                    }
                    else if (DataServer.isClewReviveItem) {
                        UIManager.ShowUI("UI/UI_ReviveItem");
                    }
                    break;
                case GameState.StateType.Ready:
                    UIManager.ShowUI("UI/UI_ReadyUI");
                    break;
                case GameState.StateType.Game:
                    gameMap.Init();
                    gameMap.UpdatMap(MyCar.initPlayerPos);
                    GameManager.Instance.main.soundManager.PlayBgm();
                    UIManager.ShowUI("UI/UI_MainUI");
                    PlayerMove();
                    break;
                case GameState.StateType.Revive:
                    // With no revives left, the state moves straight on to GameOver.
                    if (myCar.reviveCount > 0)
                    {
                        GameManager.Instance.main.soundManager.StopSound(SoundManager.SoundType.bgm);
                        UIManager.ShowUI("UI/UI_ReviveUI");
                    }
                    else {
                        ChangeGameState(GameState.StateType.GameOver);
                        return;
                    }
                    break;
                case GameState.StateType.GameOver:
                    GameManager.Instance.main.soundManager.StopSound(SoundManager.SoundType.bgm);
                    // The run ends on death, in mode 0, or when this level's range reached the end
                    // of the map list. With 70 maps and 30 per level, level 2 ends at 60 and
                    // passes, while level 3 is capped to 70 and ends.
                    if (myCar.isDead || gameModel == 0 || gameMap.levelmapCount >= DataServer.configData.MapDataList.Count)
                    {//游戏终结
                        GameOver();
                    }
                    else {
                        PassLevel();
                    }
                    break;
            }
        }
    }

    //过关表现
    public void PassLevel()
    {
        UIManager.ShowUI("UI/UI_PassLevel");
        PlayerStopMove();
    }

    public void StartNextLevel()
    {
        // Raised before gameMap.Init so the map computes the next level's chunk range; the car
        // keeps its score.
        curLevel++;
        gameMap.Init();
        gameMap.UpdatMap(MyCar.initPlayerPos);
        myCar.Init(MyCar.initPlayerPos, myCar.CurrentScore);
        UIManager.CloseAllUI();
        GameManager.Instance.main.soundManager.PlayBgm();
        UIManager.ShowUI("UI/UI_MainUI");
        PlayerMove();
    }

    //游戏结束表现
    public void GameOver() {
        UIManager.ShowUI("UI/UI_GameOver");
        PlayerStopMove();
    }

    public void PlayerStopMove(float step = 0.5f) {
        myCar.Stop(step);
    }

    void PlayerMove() {
        myCar.isDead = false;
        if (DataServer.startFullAngerRound > 0)
        {
            // A pending full-anger round fills anger at the start and uses up one round.
            myCar.curAnger = DataServer.levelMaxAnger;
            DataServer.startFullAngerRound--;
        }

        // The state is set directly rather than through ChangeGameState, so returning from Revive
        // resumes the Game state without repeating its setup.
        gameState.curState = GameState.StateType.Game;
        myCar.StartMove();
    }

    //复活
    public void Revive() {
        // Spends one revive and sets dazhao on the car before play resumes.
        myCar.reviveCount--;
        myCar.dazhao = true;
        GameManager.Instance.main.soundManager.PlayBgm(false);
        PlayerMove();
    }

    //重新开始
    public void Restart() {
        DataServer.gameRound++;
        GameMain.AddEvent("GameRound_" + DataServer.gameRound, "游戏局数");
        curLevel = 1;
        gameMap.Init(true);
        // The high score is compared here, before myCar.Init below resets the score to 0, and the
        // best score is then sent.
        if (DataServer.HistoryMaxScore < GameManager.Instance.myCar.CurrentScore)
        {
            DataServer.HistoryMaxScore = GameManager.Instance.myCar.CurrentScore;
        }
        GameManager.Instance.main.httpClient.SendScore(DataServer.HistoryMaxScore);
        Car.RemoveAllCar();
        gameMap.UpdatMap(MyCar.initPlayerPos);
        myCar.Init(MyCar.initPlayerPos, 0);
        // Unloads unused assets and forces a garbage collection between runs.
        Resources.UnloadUnusedAssets();
        System.GC.Collect();
    }

    public void ShowStoveUI() {
        UIManager.ShowUI("UI/StoreNUI");
    }

    public void Flaunt()
    {
    }
}
