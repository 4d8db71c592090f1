/*
 * Drives the first boss in one of two modes: it hovers a set distance ahead of the player car and
 * attacks on timers, or, in fixed mode, it follows a spline and attacks only when a BossTrigger
 * calls fixedAttack. FixedUpdate first brings the boss in until it activates and plays Appear,
 * then runs the attack timers or keeps it on the spline. Bombs are launched from the Attack1 case
 * of animEventTrigger, which takes lanes from getAttackRoad so that one volley never reuses a
 * lane. hurt lowers health, and at zero starts a chain of explosions that ends in the Die
 * animation.
 */
using UnityEngine;
using System.Collections.Generic;

public class Boss1 : BaseBoss
{
    public string hurtSound = "";
    public string dieSound = "";
    public string appearSound = "";

    /// <summary>
    /// Lanes still free in the current volley, filled with -1, 0 and 1 by resetRoad; getAttackRoad
    /// removes each lane it hands out.
    /// </summary>
    List<int> roadList = new List<int>();

    /// <summary>
    /// Warm-up and attack timers in seconds, zeroed by reset(bool, BossTrigger).
    /// </summary>
    float readyTime = 0f;
    float attackTime = 0f;
    float bulletTime = 0f;
    float moveTime = 0f;
    Animation anim;
    public enum AttackType
    {
        None, Bullet, Attack
    }
    AttackType attackType = AttackType.None;

    /// <summary>
    /// When true the boss is placed on a spline every step instead of at a local offset from the
    /// car, and the attack timers are skipped.
    /// </summary>
    bool isFixedAttack = false;
    Scene curScene;
    Spline curSpline;
    /// <summary>
    /// Fraction along curSpline, wrapped with PingPong into 0..1 before the spline is sampled.
    /// </summary>
    float passedTime = 0f;
    /// <summary>
    /// Spline fraction advanced per second on the boss's own spline; reset(bool, BossTrigger)
    /// recomputes it from the trigger.
    /// </summary>
    float moveSpeed = 0.07f;
    bool useSelfSpline;
    float curSplineLen;

    /// <summary>
    /// Percent thresholds compared with Random.Range(0, 100); reset replaces these defaults with
    /// values from Game.
    /// </summary>
    int smallBombRate = 50;
    float bulletInterval = 2.8f;
    int threeBombRate = 30;
    int twoBombRate = 60;

    /// <summary>
    /// Target of fixed-mode shots, set by fixedAttack and cleared by reset, so a fixed Attack1
    /// event needs fixedAttack to have run first.
    /// </summary>
    BossTrigger targetTrigger;
    Transform bombEf;
    Transform dieBombEf;
    List<Transform> dieBombs = new List<Transform>();

    void Awake()
    {
        enabled = true;
        trans = transform;
        // Needs children named Body (with an Animation), Bomb and DieBomb; Find returns null for a
        // missing child and these lines then throw.
        anim = trans.Find("Body").GetComponent<Animation>();
        anim.Stop();
        bombEf = trans.Find("Bomb");
        bombEf.gameObject.SetActive(false);

        dieBombEf = trans.Find("DieBomb");
        dieBombEf.gameObject.SetActive(false);
        // Caches each DieBomb child and hides it so the death sequence can reveal them in order.
        for (int i = 0, imax = dieBombEf.childCount; i < imax; i++)
        {
            dieBombs.Add(dieBombEf.GetChild(i));
            dieBombEf.GetChild(i).gameObject.SetActive(false);
        }
    }

    void FixedUpdate()
    {
        // Freezes all movement and timers while the game is paused or after the run has failed or
        // finished.
        if (UIGameForm.IsGamePause || PlayerCar.failed || PlayerCar.completed)
        {
            return;
        }

        if (activated)
        {
            // Once active in fixed mode, only the position changes; attacks come from fixedAttack,
            // not from timers.
            if (isFixedAttack)
            {
                if (useSelfSpline)
                {
                    // On its own spline the boss moves at moveSpeed and stops at the end, since
                    // passedTime is clamped to 1.
                    passedTime += moveSpeed * Time.fixedDeltaTime;
                    if (passedTime > 1f)
                    {
                        passedTime = 1f;
                    }
                }
                else
                {
                    // Puts the boss curDis units ahead of the car. If that point is still in the
                    // car's scene, its fraction is the car's fraction plus curDis over the spline
                    // length; otherwise it lies in the next scene at the leftover distance.
                    // Example: curDis 30, 10 units left, next spline 300 long gives (30 - 10) /
                    // 300 ≈ 0.067.
                    if (PlayerCar.instance.getCurSceneLeftLen() >= curDis)
                    {
                        if (PlayerCar.instance.getCurScene() != curScene)
                        {
                            updateScene(PlayerCar.instance.getCurScene());
                        }
                        passedTime = PlayerCar.instance.getPassedTime() + curDis / curSplineLen;
                    }
                    else
                    {
                        // Switches only when a next scene exists; otherwise the current spline
                        // stays in use.
                        if (null != PlayerCar.instance.getCurScene().nextScene && PlayerCar.instance.getCurScene().nextScene != curScene)
                        {
                            updateScene(PlayerCar.instance.getCurScene().nextScene);
                        }
                        passedTime = (curDis - PlayerCar.instance.getCurSceneLeftLen()) / curSplineLen;
                    }
                }
                // Rotation and position both use the same PingPong-wrapped fraction, so the sample
                // stays inside 0..1.
                trans.rotation = curSpline.GetOrientationOnSpline(Game.WrapValue(passedTime, 0f, 1f, WrapMode.PingPong));
                trans.position = curSpline.GetPositionOnSpline(Game.WrapValue(passedTime, 0f, 1f, WrapMode.PingPong));
                return;
            }
            // Normal mode: after a 2 second warm-up, two timers run while no attack is pending.
            // The bullet timer wins: if both run out on the same step, only the bullet fires and
            // attackTime keeps counting.
            if (isReady)
            {
                if (!canAttack)
                {
                    attackTime += Time.fixedDeltaTime;
                    bulletTime += Time.fixedDeltaTime;
                    if (bulletTime > bulletInterval)
                    {
                        bulletTime = 0f;
                        attackType = AttackType.Bullet;
                        Boss1Bullet bullet = (Boss1Bullet)getItem("Boss1Bullet");
                        // 100 asks for no preferred lane, so a random free lane is used; this
                        // bullet fires at once with no animation, and the lanes are refilled right
                        // after.
                        bullet.dynamicReset(getAttackRoad(100), this);
                        resetRoad();
                    }
                    else if (attackTime > attackInterval)
                    {
                        // canAttack stops both timers until the Attack1 animation event launches
                        // the bombs and clears it.
                        canAttack = true;
                        attackTime = 0f;
                        attackType = AttackType.Attack;
                        anim.Play(BossAnimState.Attack1.ToString());
                    }
                }
            }
            else
            {
                readyTime += Time.fixedDeltaTime;
                if (readyTime > 2f)
                {
                    isReady = true;
                }
            }
            // Pins the boss at lane center and targetY height, curDis ahead in the car's local
            // space.
            Vector3 temp = trans.localPosition;
            temp.x = 0f;
            temp.y = targetY;
            temp.z = curDis;
            trans.localPosition = temp;
        }
        else
        {
            if (isFixedAttack)
            {
                if (useSelfSpline)
                {
                    passedTime += moveSpeed * Time.fixedDeltaTime;
                    // Self spline: the boss moves until it is more than 10 units in front of the
                    // car in the car's local space, then activates.
                    if (PlayerCar.instance.trans.InverseTransformPoint(trans.position).z > 10)
                    {
                        activated = true;
                        anim.Play(BossAnimState.Appear.ToString());
                        Game.instance.shakeCam(Global.VECTOR_ONE * 0.5f, 0.2f);
                    }
                }
                else
                {
                    // Track spline: curDis closes 7% of its gap to maxDis each step and activates
                    // within 1 unit. It starts negative (see reset), so the boss comes up from
                    // behind the car.
                    curDis = Mathf.Lerp(curDis, maxDis, 0.07f);
                    if (Mathf.Abs(curDis - maxDis) < 1f)
                    {
                        activated = true;
                        anim.Play(BossAnimState.Appear.ToString());
                        Game.instance.shakeCam(Global.VECTOR_ONE * 0.5f, 0.2f);
                    }
                    if (PlayerCar.instance.getCurSceneLeftLen() >= curDis)
                    {
                        if (PlayerCar.instance.getCurScene() != curScene)
                        {
                            updateScene(PlayerCar.instance.getCurScene());
                        }
                        passedTime = PlayerCar.instance.getPassedTime() + curDis / curSplineLen;
                    }
                    else
                    {
                        if (null != PlayerCar.instance.getCurScene().nextScene && PlayerCar.instance.getCurScene().nextScene != curScene)
                        {
                            updateScene(PlayerCar.instance.getCurScene().nextScene);
                        }
                        passedTime = (curDis - PlayerCar.instance.getCurSceneLeftLen()) / curSplineLen;
                    }
                }
                trans.rotation = curSpline.GetOrientationOnSpline(Game.WrapValue(passedTime, 0f, 1f, WrapMode.PingPong));
                trans.position = curSpline.GetPositionOnSpline(Game.WrapValue(passedTime, 0f, 1f, WrapMode.PingPong));
                return;
            }
            // Normal entry: x and y ease to lane center and targetY, z eases toward curDis (equal
            // to maxDis after reset). Activation comes once z passes maxDis - 0.5. Example: from
            // initPos z -20 to maxDis 50 the gap shrinks by 0.93 per step and drops below 0.5
            // after about 68 steps.
            Vector3 tempPos = trans.localPosition;
            tempPos.x = Mathf.Lerp(tempPos.x, 0f, 0.04f);
            tempPos.y = Mathf.Lerp(tempPos.y, targetY, 0.04f);
            tempPos.z = Mathf.Lerp(tempPos.z, curDis, 0.07f);
            if (tempPos.z + 0.5f > maxDis)
            {
                tempPos.x = 0f;
                tempPos.y = targetY;
                activated = true;
                AudioPlayer.instance.playSound(appearSound);
                anim.Play(BossAnimState.Appear.ToString());
                Game.instance.shakeCam(Global.VECTOR_ONE * 0.5f, 0.2f);
            }
            trans.localPosition = tempPos;
        }
    }

    /// <summary>
    /// Clears a pending attack so the normal-mode timers start again.
    /// </summary>
    public void nearAttackOver()
    {
        canAttack = false;
    }
    //移动逻辑
    void checkMove()
    {
    }

    /// <summary>
    /// Loads tuning from Game before base.reset, so blood is set from the new initBlood. The
    /// intervals are stored in tenths of a second: 28 becomes 2.8 seconds.
    /// </summary>
    public override void reset()
    {
        smallBombRate = Game.boss1SmallBombRate;
        bulletInterval = Game.boss1BulletInterval * 0.1f;
        threeBombRate = Game.boss1ThreeBombRate;
        twoBombRate = Game.boss1TwoBombRate;
        attackInterval = Game.boss1AttackInterval * 0.1f;
        initBlood = Game.boss1InitBlood;
        base.reset();
    }
    #region 固定Boss
    /// <summary>
    /// Full restart for either mode; trigger is read only when isFixed is true, and a null trigger
    /// then throws.
    /// </summary>
    public void reset(bool isFixed, BossTrigger trigger)
    {
        reset();
        anim.Stop();
        readyTime = 0f;
        attackTime = 0f;
        bulletTime = 0f;
        moveTime = 0f;
        targetTrigger = null;
        isFixedAttack = isFixed;
        if (isFixedAttack)
        {
            if (null == trigger.bossSelfSpline)
            {
                useSelfSpline = false;
                updateScene(PlayerCar.instance.getCurScene());
                passedTime = PlayerCar.instance.getPassedTime() - 0.2f;
                if (passedTime < 0f)
                {
                    passedTime = 0f;
                }
                // Starts 0.2 of the spline behind the car, or less if clamped at 0, so curDis is
                // negative. Example: car at 0.5 on a 250-long spline gives passedTime 0.3 and
                // curDis -50.
                curDis = (passedTime - PlayerCar.instance.getPassedTime()) * curSplineLen;
            }
            else
            {
                useSelfSpline = true;
                passedTime = 0f;
                curSpline = trigger.bossSelfSpline;
                curSplineLen = curSpline.Length;
                // Turns the trigger speed, given in NORMAL_ROAD_LEN (250) units, into spline
                // fraction per second. Example: 0.07 on a 500-long spline gives 0.07 * 250 / 500 =
                // 0.035.
                moveSpeed = trigger.bossMoveSpeed * Global.NORMAL_ROAD_LEN / curSplineLen;
            }
        }
        UIGameForm.Instance.UpdateBossHpPer(1f);
    }

    /// <summary>
    /// Returns a lane and removes it, so calls within one volley give different lanes until the
    /// list empties and is refilled. A preferred lane is used only if it is still free. Example:
    /// from {-1, 0, 1}, asking for 0 returns 0; asking for 0 again returns -1 or 1.
    /// </summary>
    int getAttackRoad(int wantIdx = 100)
    {
        if (roadList.Count < 1)
        {
            resetRoad();
        }
        int toRoadIdx = 0;
        if (wantIdx != 100 && roadList.Contains(wantIdx))
        {
            toRoadIdx = wantIdx;
        }
        else
        {
            toRoadIdx = Random.Range(0, roadList.Count);
            toRoadIdx = roadList[toRoadIdx];
        }
        //去除此状态的已选目标路线
        roadList.Remove(toRoadIdx);

        return toRoadIdx;
    }

    void resetRoad()
    {
        roadList.Clear();
        for (int i = -1; i < 2; i++)
        {
            roadList.Add(i);
        }
    }

    public override void animEventTrigger(BossAnimState state)
    {
        switch (state)
        {
            case BossAnimState.Attack1:
                // Fixed mode: one projectile flies from the boss to the trigger; the prefab
                // depends on the trigger type, and any other type fires nothing.
                if (isFixedAttack)
                {
                    if (targetTrigger.triggerType == BossTrigger.TriggerType.Boss1Bullet)
                    {
                        Boss1Bullet bullet = (Boss1Bullet)getItem("Boss1Bullet");
                        bullet.fixedReset(trans.position, targetTrigger.transform.position, this);
                    }
                    else if (targetTrigger.triggerType == BossTrigger.TriggerType.Boss1AttackBig)
                    {
                        Boss1Bullet bullet = (Boss1Bullet)getItem("Boss1BombBig");
                        bullet.fixedReset(trans.position, targetTrigger.transform.position, this);
                    }
                    else if (targetTrigger.triggerType == BossTrigger.TriggerType.Boss1AttackSmall)
                    {
                        Boss1Bullet bullet = (Boss1Bullet)getItem("Boss1BombSmall");
                        bullet.fixedReset(trans.position, targetTrigger.transform.position, this);
                    }
                }
                else
                {
                    // Normal mode: goes back to the Run loop and launches the volley for the
                    // pending attack type.
                    anim.Play(BossAnimState.Run.ToString());
                    if (attackType == AttackType.Bullet)
                    {
                        Boss1Bullet bullet = (Boss1Bullet)getItem("Boss1Bullet");
                        bullet.dynamicReset(getAttackRoad(), this);
                    }
                    else
                    {
                        int maxBombNum = 1;
                        // The two rates are cumulative thresholds: with 30 and 60, rolls 0-29 give
                        // three bombs, 30-59 two and 60-99 one.
                        int randomNum = Random.Range(0, 100);
                        if (randomNum < threeBombRate)
                        {
                            maxBombNum = 3;
                        }
                        else if (randomNum < twoBombRate)
                        {
                            maxBombNum = 2;
                        }
                        // In a three-bomb volley one bomb is always small; each other bomb is
                        // small with smallBombRate percent chance, else big. Each asks for the
                        // player's lane, so the first free request lands there and the rest take
                        // other lanes.
                        if (maxBombNum == 3)
                        {
                            maxBombNum--;
                            Boss1Bullet bullet = (Boss1Bullet)getItem("Boss1BombSmall");
                            bullet.dynamicReset(getAttackRoad(PlayerCar.instance.getCurRoadIdx()), this);
                        }
                        for (int i = maxBombNum; i > 0; i--)
                        {
                            if (Random.Range(0, 100) < smallBombRate)
                            {
                                Boss1Bullet bullet = (Boss1Bullet)getItem("Boss1BombSmall");
                                bullet.dynamicReset(getAttackRoad(PlayerCar.instance.getCurRoadIdx()), this);
                            }
                            else
                            {
                                Boss1Bullet bullet = (Boss1Bullet)getItem("Boss1BombBig");
                                bullet.dynamicReset(getAttackRoad(PlayerCar.instance.getCurRoadIdx()), this);
                            }
                        }
                    }
                    // Clears the pending attack and refills the lanes so the next volley can use
                    // all three.
                    canAttack = false;
                    resetRoad();
                }
                break;
            case BossAnimState.Die:
                // Only level mode reports the boss death and shows victory; in every mode the main
                // camera is unparented and the boss destroyed.
                if (Game.gameMode == Game.GameMode.Level)
                {
                    UIGameForm.Instance.BossDead();
                    UIGameForm.Instance.ShowVictory();
                }
                Game.mainCamTrans.parent = null;
                Destroy(gameObject);
                break;
            case BossAnimState.Appear:
                // After the entrance animation the boss loops Run.
                anim.Play(BossAnimState.Run.ToString());
                break;
            default:
                break;
        }
    }

    public override void hurt(int damage)
    {
        base.hurt(damage);
        // Shows health as a fraction of initBlood, e.g. 6 of 8 gives 0.75, and flashes the hit
        // effect for half a second.
        UIGameForm.Instance.UpdateBossHpPer(blood * 1f / initBlood);
        AudioPlayer.instance.playSound(hurtSound);
        bombEf.gameObject.SetActive(true);
        DelayInvoke.delayDo(() =>
        {
            bombEf.gameObject.SetActive(false);
        }, 0.5f);
        // At zero or below: stops FixedUpdate, marks the level complete, recycles every live
        // projectile and starts the death explosions.
        if (blood < 1)
        {
            PlayerCar.instance.bossDie();
            enabled = false;
            Game.levelComplete = true;
            recycleAllItem();
            dieBombEf.gameObject.SetActive(true);
            showDieBomb(0);
        }
    }

    /// <summary>
    /// Shows one explosion every 0.3 seconds by calling itself with the next index; after the last
    /// it plays Die at 0.7 speed. Example: four children finish after 1.2 seconds.
    /// </summary>
    void showDieBomb(int idx)
    {
        if (idx < dieBombs.Count)
        {
            dieBombs[idx].gameObject.SetActive(true);
            DelayInvoke.delayDo(() =>
            {
                showDieBomb(idx + 1);
            }, 0.3f);
        }
        else
        {
            anim[BossAnimState.Die.ToString()].speed = 0.7f;
            anim.Play(BossAnimState.Die.ToString());
            AudioPlayer.instance.playSound(dieSound);
        }
    }

    /// <summary>
    /// Asks each live bomb, but not plain bullets, to check for a range crash; the cast means every
    /// tracked item must be a Boss1Bullet.
    /// </summary>
    public override void checkRangeCrashItem()
    {
        for (int i = bullets.Count - 1; i >= 0; i--)
        {
            if (((Boss1Bullet)bullets[i]).bulletType != Boss1Bullet.BulletType.Bullet)
            {
                bullets[i].checkRangeCrash(-1f);
            }
        }
    }

    void updateScene(Scene scene)
    {
        curScene = scene;
        // A null scene is still stored as curScene, but the old spline and length are kept.
        if (null == scene)
        {
            return;
        }
        curSpline = scene.spline;
        curSplineLen = curSpline.Length;
    }

    /// <summary>
    /// Stores the trigger and attack type and plays Attack1; the projectile leaves later, from the
    /// Attack1 event in animEventTrigger. Any type other than Bullet becomes Attack.
    /// </summary>
    public void fixedAttack(AttackType type, BossTrigger trigger)
    {
        attackType = type;
        targetTrigger = trigger;
        if (type == AttackType.Bullet)
        {
            attackType = AttackType.Bullet;
            anim.Play(BossAnimState.Attack1.ToString());
        }
        else
        {
            attackType = AttackType.Attack;
            anim.Play(BossAnimState.Attack1.ToString());
        }
    }
    #endregion
}
