/*
 * Keeps the shared state of a boss that rides attached to the player car: health, readiness flags,
 * distance settings and a list of the projectiles it has launched. Projectiles come from
 * Game.instance through getItem and stay in bullets until recycleItem takes them out and hands
 * them back, so recycleAllItem can clear every live one at once. reset restores health, parents
 * the boss under the player car and clears the flags, and must run before the boss is used.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public abstract class BaseBoss : MonoBehaviour
{
    public enum BossType
    {
        Boss1, Boss2, test
    }
    public enum BossAnimState
    {
        Run, Die, Appear, Attack1, Attack2
    }

    public BossType type;
    [HideInInspector]
    public Transform trans;

    protected int blood;
    protected bool activated;
    protected bool isReady;
    protected bool canAttack;
    protected bool canMove;
    protected float attackInterval = 0.7f;
    protected int initBlood = 8;

    public float maxDis = 50f;
    public Vector3 initPos = new Vector3(0f, 5f, -20f);
    public float targetY = 0f;
    protected List<Item> bullets = new List<Item>();
    protected float curDis = 30f;

    public virtual void animEventTrigger(BossAnimState state)
    {

    }

    public virtual void checkRangeCrashItem()
    {

    }

    /// <summary>
    /// Adds the item to bullets only once, so an item that is reused is never listed twice.
    /// </summary>
    protected Item getItem(string prefabName)
    {
        Item item = Game.instance.getItem(prefabName);
        if (!bullets.Contains(item))
        {
            bullets.Add(item);
        }
        return item;
    }

    public void recycleItem(Item bullet)
    {
        bullets.Remove(bullet);
        Game.instance.recycleItem(bullet);
    }

    public virtual void hurt(int damage)
    {
        blood -= damage;
    }

    public void recycleAllItem()
    {
        // Counts down so the loop stays valid if recycling an item removes it from bullets.
        for (int i = bullets.Count - 1; i >= 0; i--)
        {
            bullets[i].recycleSelf();
        }
    }


    public virtual void reset()
    {
        blood = initBlood;
        trans.parent = PlayerCar.instance.trans;
        trans.localEulerAngles = Global.VECTOR_ZERO;
        trans.localPosition = initPos;
        canAttack = false;
        isReady = false;
        canMove = true;
        activated = false;
        // Moving bosses start at maxDis ahead of the car.
        curDis = maxDis;
        gameObject.SetActive(true);
        enabled = true;
    }

    public int getBlood()
    {
        return blood;
    }
}
