/*
 * Drives the player's car while the game state is Game. Update moves it forward by step each
 * frame, speeding up toward a cap or slowing down, adds to mileage and anger, ends dazhao after
 * its time, and then CheckHit tests the car against every road car. Init resets a run's state;
 * StartMove, Stop and BrakeCar set the flags that Update reads. A hit without dazhao or isWudi
 * switches the game to Revive.
 */
using UnityEngine;

//玩家车辆：前进、刹车、怒气、大招和碰撞，只在 Game 状态下运动
public class MyCar : MonoBehaviour
{
    public static Vector3 initPlayerPos = GameConst.initPlayerPos;

    public static float addStep = 0.005f;//每帧加速
    public static float brakeStep = 0.01f;//每帧刹车减速
    public static float hitWidth = 2.5f;//碰撞范围
    public static float hitLength = 4.5f;

    public float step;//当前每帧移动距离
    public float speed;//米/秒
    public float mileage;//本局行驶米数
    public float curAnger;
    public int reviveCount = 1;
    public bool isDead;
    public float dazhaoStartTime;

    private int startScore;
    private int hitScore;//撞毁车辆得分
    private bool isMove;
    private bool isBrake;
    private float stopStep;
    private bool _dazhao;

    //开启大招时记录开始时间
    public bool dazhao
    {
        get { return _dazhao; }
        set
        {
            _dazhao = value;
            if (value)
            {
                dazhaoStartTime = Time.realtimeSinceStartup;
            }
        }
    }

    public int CurrentScore
    {
        // The cast truncates mileage before scaling: with mileage 12.7 and scoreRewardMeter 2, 24
        // is added to startScore and hitScore.
        get { return startScore + (int)mileage * DataServer.scoreRewardMeter + hitScore; }
    }

    public void Init(Vector3 pos, int score)
    {
        transform.localPosition = pos;
        startScore = score;
        hitScore = 0;
        mileage = 0;
        step = 0;
        speed = 0;
        curAnger = 0;
        reviveCount = 1;
        isDead = false;
        dazhao = false;
        isMove = false;
        isBrake = false;
    }

    public void StartMove()
    {
        isMove = true;
    }

    //每帧减速 step 直到停下
    public void Stop(float step)
    {
        isMove = false;
        stopStep = step;
    }

    public void BrakeCar(bool isBrake)
    {
        this.isBrake = isBrake;
    }

    void Update()
    {
        if (GameManager.Instance.gameState.curState != GameState.StateType.Game)
        {
            return;
        }
        float maxStep = GameConst.playerMaxSpeed + (dazhao ? DataServer.dazhaoAddMaxSpeed : 0);
        if (isMove && !isBrake)
        {
            // A step at or above the cap snaps to it, so when dazhao ends a faster step drops
            // straight to the normal cap. With addStep 0.005, a step of 0.498 under a cap of 0.5
            // becomes 0.5.
            step = step < maxStep ? Mathf.Min(step + addStep, maxStep) : maxStep;
        }
        else
        {
            // Braking while moving takes off brakeStep; after Stop, the step given to Stop is
            // taken off instead. Either way, step never goes below 0.
            step = Mathf.Max(step - (isMove ? brakeStep : stopStep), 0);
        }
        Vector3 pos = transform.localPosition;
        pos.z += step;
        transform.localPosition = pos;
        mileage += step;
        speed = step / Time.deltaTime;

        if (dazhao)
        {
            // realtimeSinceStartup ignores Time.timeScale, so dazhao lasts dazhaoTimeLeng real
            // seconds.
            if (Time.realtimeSinceStartup - dazhaoStartTime >= DataServer.dazhaoTimeLeng)
            {
                dazhao = false;
                curAnger = 0;
            }
        }
        else if (isMove)
        {
            curAnger = Mathf.Clamp(curAnger + (isBrake ? DataServer.cutDownAngerPerSecond : DataServer.addAngerPerSecond) * Time.deltaTime, 0, DataServer.levelMaxAnger);
        }
        CheckHit();
    }

    //大招中撞毁车辆得分，否则撞车进入复活
    void CheckHit()
    {
        Vector3 pos = transform.localPosition;
        // The loop runs backward because Recycle removes the car from Car.cars. A car counts as
        // hit when it is within hitWidth sideways and within hitLength along z.
        for (int i = Car.cars.Count - 1; i >= 0; i--)
        {
            Car car = Car.cars[i];
            Vector3 carPos = car.transform.localPosition;
            if (Mathf.Abs(carPos.x - pos.x) > hitWidth || Mathf.Abs(carPos.z - pos.z) > hitLength)
            {
                continue;
            }
            if (dazhao)
            {
                int score = DataServer.carScore[car.id];
                hitScore += score;
                UI_Clew.Show("+" + score, car.transform.position, UI_ClewItem.addScoreColor, 36, true, true);
                car.Recycle();
            }
            else if (!GameManager.Instance.main.isWudi)
            {
                step = 0;
                speed = 0;
                isDead = true;
                GameManager.Instance.ChangeGameState(GameState.StateType.Revive);
                // Returning stops the scan, so only the first hit in a frame is handled. With
                // isWudi set, contacts are ignored.
                return;
            }
        }
    }
}
