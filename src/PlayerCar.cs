using UnityEngine;

/// <summary>
/// The player's car: its frame runs along the centre line of the track's splines, scene after
/// scene; its Body sits in the lane roadIdx. Holds the run's state flags and its lives.
/// </summary>
public class PlayerCar : MonoBehaviour
{
    public static PlayerCar instance;
    public static bool failed;
    public static bool completed;
    public static bool fightingBoss;
    public static bool bossFighted;
    public static bool sprintState;
    public static bool hideState;
    public static bool flashState;

    [HideInInspector]
    public Transform trans;
    public Scene curScene;
    public float speed = 20f;
    public int roadIdx = 0;
    public int lives = 3;
    [HideInInspector]
    public Boss1 boss;

    Transform body;
    float passedTime = 0f;
    float flashTime = 0f;

    void Awake()
    {
        instance = this;
        trans = transform;
        body = trans.Find("Body");
        // A new run.
        failed = false;
        completed = false;
        fightingBoss = false;
        bossFighted = false;
        sprintState = false;
        hideState = false;
        flashState = false;
    }

    void FixedUpdate()
    {
        if (UIGameForm.IsGamePause || failed || completed)
        {
            return;
        }
        passedTime += speed * Time.fixedDeltaTime / curScene.spline.Length;
        if (passedTime >= 1f)
        {
            if (null == curScene.nextScene)
            {
                passedTime = 1f;
                completed = true;
            }
            else
            {
                passedTime = (passedTime - 1f) * curScene.spline.Length / curScene.nextScene.spline.Length;
                curScene = curScene.nextScene;
            }
        }
        trans.position = curScene.spline.GetPositionOnSpline(passedTime);
        trans.rotation = curScene.spline.GetOrientationOnSpline(passedTime);
        Vector3 pos = body.localPosition;
        pos.x = roadIdx * Game.instance.roadWidth;
        body.localPosition = pos;

        if (flashState)
        {
            flashTime -= Time.fixedDeltaTime;
            flashState = flashTime > 0f;
        }
    }

    public Scene getCurScene()
    {
        return curScene;
    }

    /// <summary>
    /// 0..1 along the current scene's spline.
    /// </summary>
    public float getPassedTime()
    {
        return passedTime;
    }

    public float getCurSceneLeftLen()
    {
        return (1f - passedTime) * curScene.spline.Length;
    }

    public int getCurRoadIdx()
    {
        return roadIdx;
    }

    public void meetBoss(Boss1 boss)
    {
        fightingBoss = true;
        this.boss = boss;
    }

    public void bossDie()
    {
        fightingBoss = false;
        bossFighted = true;
    }

    /// <summary>
    /// The camera goes under the boss to watch it die; Boss1's Die event detaches it again.
    /// </summary>
    public void bossLastBloodReadyDie()
    {
        Game.mainCamTrans.parent = boss.trans;
    }

    /// <summary>
    /// lossLife is negative for a hit; the car fails below one life, else it flashes for a while.
    /// </summary>
    public void flashCar(int lossLife)
    {
        lives += lossLife;
        if (lives < 1)
        {
            failed = true;
        }
        else
        {
            flashState = true;
            flashTime = Global.PLAYER_STATE_TIME;
        }
    }
}
