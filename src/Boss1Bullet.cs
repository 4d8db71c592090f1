/*
 * Moves a Boss1 projectile toward the player car and handles what it hits. When bulletType is
 * Bullet, touching the car turns it around so it flies back and can damage its boss. Any other
 * type acts as a bomb, calling PlayerCar.flashCar or the crash movement. dynamicReset (parented to
 * the car) or fixedReset (world space) places it, and each calls reset first. FixedUpdate then
 * moves it until OnCollisionEnter sets hittedCar. recycleSelf disables it and hands it back
 * through boss.recycleItem.
 */
using UnityEngine;

public class Boss1Bullet : Item
{
    public BulletType bulletType = BulletType.Bullet;
    /// <summary>
    /// Speeds are per second: reset multiplies a random value in this range by fixedDeltaTime, so
    /// 30..50 at a 0.02 step gives 0.6..1.0 units per FixedUpdate.
    /// </summary>
    public float minSpeedToCar = 30f;
    public float maxSpeedToCar = 50f;
    public int  damage = 1;
    public float minSpeedToBoss = 30f;
    public float maxSpeedToBoss = 50f;
    private float speedZ = 1f;
    private bool fixedMove = false;
    private Vector3 targetPos = Global.VECTOR_ZERO;
    private Boss1 boss = null;
    private Transform arrow = null;

	void Awake () 
    {
        // Stays disabled, so FixedUpdate does not run until reset enables it.
        enabled = false;
        isDynamic = true;

        trans = transform;
        rigid = rigidbody;

        arrow = trans.Find("Arrow");
	}

    void FixedUpdate()
    {
        // All movement and timers freeze while the game is paused or the run has failed or
        // completed.
        if (UIGameForm.IsGamePause || PlayerCar.failed || PlayerCar.completed) return;

        if (hittedCar)
        {
            if (bulletType == BulletType.Bullet)
            {
                // delayTime also grows before the hit, so this 5 s limit includes the time spent
                // flying toward the car.
                delayTime += Time.fixedDeltaTime;
                if (delayTime > 5f)
                {
                    recycleSelf();
                    return;
                }
                moveToBoss();
            }
            else
            {
                delayTime += Time.fixedDeltaTime;
                // A positive crashTime selects the crash movement, and the bomb is recycled once
                // crashTime drops below 0.01.
                if (crashTime > 0f)
                {
                    crashTime -= Time.fixedDeltaTime;
                    if (crashTime < 0.01f)
                    {
                        recycleSelf();
                        return;
                    }
                    else checkCrashMove();
                }
                else
                {
                    if (delayTime > 3f)
                        recycleSelf();
                    if (fixedMove) trans.position = Vector3.Lerp(trans.position, targetPos, 0.1f);
                    else moveToPlayer();
                }
            }
        }
        else 
        {
            // A fixed shot covers 10% of the remaining gap to targetPos each step, so it slows as
            // it closes in. A dynamic one slides along local z at speedZ.
            if (fixedMove) trans.position = Vector3.Lerp(trans.position, targetPos, 0.1f);
            else moveToPlayer();
            checkRotate();
            delayTime += Time.fixedDeltaTime;
        }
    }
	
    void OnCollisionEnter(Collision colInfo)
    {
        string tempName = colInfo.transform.name;
        if (tempName.Equals(Global.CAR_NAME))
        {
            if (bulletType == BulletType.Bullet)
            {
                hittedCar = true;
                // The return speed is rolled again from the boss range for the flight back.
                speedZ = Random.Range(minSpeedToBoss, maxSpeedToBoss) * Time.fixedDeltaTime;
                if (null != arrow) arrow.gameObject.SetActive(false);
                if (null != boss)
                {
                    // A reflected bullet while the boss has one blood left tells the car to
                    // prepare the final blow.
                    if (boss.getBlood() == 1)
                    {
                        PlayerCar.instance.bossLastBloodReadyDie();
                    }
                }
            }
            else
            {
                // A bomb acts only when lossLife is negative, and that value is passed on to
                // flashCar.
                if (lossLife < 0)
                {
                    hittedCar = true;

                    if (PlayerCar.sprintState)
                    {
                        checkCrashDir();
                        // It is unparented so the knocked-away bomb stops following the car.
                        trans.parent = null;
                    }
                    else
                    {
                        // If the car is hidden or flashing, the bomb stays alive with hittedCar
                        // set and is recycled by the 3 s timeout in FixedUpdate.
                        if (!PlayerCar.hideState && !PlayerCar.flashState)
                        {
                            recycleSelf();
                            PlayerCar.instance.flashCar(lossLife);
                        }
                    }
                }
            }
        }
        else if (tempName.Equals(Global.CYCLE_FLAG))
        {
            recycleSelf();
        }
        else
        {
            if (bulletType == BulletType.Bullet)
            {
                // Boss hits in the first 0.7 s of delayTime are ignored; dynamicReset starts the
                // bullet at the boss's z, so it would otherwise touch the boss at launch.
                if(delayTime > 0.7f)
                {
                    if (null != boss)
                    {
                        if (colInfo.transform == boss.trans)
                        {
                            boss.hurt(damage);
                            recycleSelf();
                        }
                    }
                }
            }
        }
    }

    public override void reset()
    {
        base.reset();
        speedZ = Random.Range(minSpeedToCar, maxSpeedToCar) * Time.fixedDeltaTime;
        // Velocities are cleared only on a non-kinematic body, so pooled reuse starts without
        // leftover physics motion.
        if (null != rigid && !rigid.isKinematic)
        {
            rigid.velocity = Global.VECTOR_ZERO;
            rigid.angularVelocity = Global.VECTOR_ZERO;
        }
        if (null != arrow) arrow.gameObject.SetActive(true);
        enabled = true;
    }

    public void dynamicReset(int roadIdx, Boss1 boss)
    {
        reset();
        fixedMove = false;
        this.boss = boss;
        trans.parent = PlayerCar.instance.trans;
        Vector3 tempV = trans.localPosition;
        // The lane index scales by roadWidth: roadIdx -1 with roadWidth 5.5 gives local x -5.5.
        tempV.x = roadIdx * Game.instance.roadWidth;
        tempV.y = 0f;
        tempV.z = boss.trans.localPosition.z;
        trans.localPosition = tempV;
        trans.localEulerAngles = Global.VECTOR_ZERO;
    }

    public void fixedReset(Vector3 startPos, Vector3 targetPos, Boss1 boss)
    {
        reset();
        fixedMove = true;
        this.targetPos = targetPos;
        this.boss = boss;
        trans.parent = null;
        trans.position = startPos;
        if (bulletType != BulletType.Bullet)
        {
            // Bombs face their target; a Bullet keeps its current rotation.
            trans.LookAt(targetPos);
        }
    }

    public override void recycleSelf()
    {
        enabled = false;
        trans.parent = null;
        if (null != boss)
        {
            boss.recycleItem(this);
            // Clearing boss after handing the item back means a second recycleSelf call does not
            // return it twice.
            boss = null;
        }
    }

    private void moveToPlayer()
    {
        Vector3 tempV = trans.localPosition;
        // y is forced to 0 each step and z drops by speedZ in the parent's space.
        tempV.y = 0f;
        tempV.z -= speedZ;
        trans.localPosition = tempV;
    }

    private void moveToBoss()
    {
        if (fixedMove)
        {
            // In fixed mode the bullet covers 15% of the world-space gap to the boss per step.
            trans.position = Vector3.Lerp(trans.position, boss.trans.position, 0.15f);
        }
        else
        {
            Vector3 tempV = trans.localPosition;
            // x eases 3% and y 5% per step toward the boss, aiming 2 units above it. An x gap of
            // 5.5 becomes 5.335 after one step.
            tempV.x = Mathf.Lerp(tempV.x, boss.trans.localPosition.x, 0.03f);
            tempV.y = Mathf.Lerp(tempV.y, boss.trans.localPosition.y + 2f, 0.05f);
            tempV.z += speedZ;
            trans.localPosition = tempV;
        }
    }

    /// <summary>
    /// Any value other than Bullet takes the bomb branches in FixedUpdate and OnCollisionEnter.
    /// </summary>
    public enum BulletType
    {
        None,
        Bullet,
        BombSmall,
        BombBig,
    }
}
