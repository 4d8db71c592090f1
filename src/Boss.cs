/*
 * Timer-driven boss: before it is ready it only adds to readyTime. Once isReady is set, it counts
 * fixed-step time until attackInterval passes, raises canAttack, and waits for nearAttackOver to
 * clear the flag before counting again.
 */
using UnityEngine;

public class Boss : MonoBehaviour
{
    public enum BossType
    {
        Boss1 = 0,
        Boss2,
        Boss3
    }

    public BossType bossType = BossType.Boss2;
    public float attackInterval = 2f;

    bool isReady = false;
    bool canAttack = false;
    float readyTime = 0f;
    float attackTime = 0f;
    float moveTime = 0f;
    bool canMove = false;
    void Awake()
    {
        enabled = true;
    }

    void FixedUpdate()
    {
        if (isReady)
        {
            if (canAttack)
            {
                // Holds the timer still while an attack is pending, so attacks never overlap.
                return;
            }
            attackTime += Time.fixedDeltaTime;
            if (attackTime > attackInterval)
            {
                canAttack = true;
                attackTime = 0f;
            }
        }
        else
        {
            readyTime += Time.fixedDeltaTime;
        }
    }

    public void nearAttackOver()
    {
        canAttack = false;
    }
    //移动逻辑
    void checkMove()
    {
    }
}
