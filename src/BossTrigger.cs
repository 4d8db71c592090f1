/*
 * A level item that fires once when the player car comes close. Update checks the distance every
 * frame, then disables itself and acts on triggerType. It removes itself from its Scene's item
 * list, and reset arms it again.
 */
using UnityEngine;

/// <summary>
/// When the car comes within activateDis, spawns Boss1 in dynamic or fixed mode, or has the fixed
/// boss attack this trigger's position. Boss1Escape and Boss2Appear do nothing here.
/// </summary>
public class BossTrigger : Item
{
    public TriggerType triggerType;
    public float bossMoveSpeed = 0.07f;
    public Spline bossSelfSpline = null;

    private void Awake()
    {
        trans = transform;
        curScene = trans.root.GetComponent<Scene>();
        if (null != curScene) curScene.removeItem(this, false);
        // Stored squared so Update can compare with SqrMagnitude without a square root;
        // activateDis 20 gives 400.
        objActivateDis = activateDis * activateDis;
    }

    private void Start()
    {
        curScene = trans.root.GetComponent<Scene>();
        if (null != curScene) curScene.removeItem(this, false);
    }
    
    private void Update () 
    {
        if (Vector3.SqrMagnitude(trans.position - PlayerCar.instance.trans.position) < objActivateDis)
        {
            // Clearing enabled stops Update, so each trigger acts at most once until reset.
            activated = true;
            enabled = false;
            
            switch (triggerType)
            {
                case TriggerType.DynamicBoss1Appear:
                    // A boss is spawned only when no fight is running and no boss has been fought
                    // yet.
                    if (!PlayerCar.fightingBoss && !PlayerCar.bossFighted)
                    {
                        Boss1 tempBoss = Object.Instantiate(Resources.Load<Boss1>(Global.PROP_PATH + Global.BOSS_NAME[0])) as Boss1;
                        // The bool passed to Boss1.reset chooses dynamic (false) or fixed (true)
                        // mode, and the trigger itself is passed along.
                        tempBoss.reset(false, this);
                        PlayerCar.instance.meetBoss(tempBoss);
                    }
                    break;
                case TriggerType.FixedBoss1Appear:
                    if (!PlayerCar.fightingBoss && !PlayerCar.bossFighted)
                    {
                        Boss1 tempBoss = Object.Instantiate(Resources.Load<Boss1>(Global.PROP_PATH + Global.BOSS_NAME[0])) as Boss1;
                        tempBoss.reset(true, this);
                        PlayerCar.instance.meetBoss(tempBoss);
                    }
                    break;
                case TriggerType.Boss1Bullet:
                case TriggerType.Boss1AttackBig:
                case TriggerType.Boss1AttackSmall:
                    // Outside a fight this trigger is spent with no effect. Boss1Bullet maps to a
                    // Bullet attack and both attack sizes map to Attack.
                    if (PlayerCar.fightingBoss)
                    {
                        PlayerCar.instance.boss.fixedAttack(triggerType == TriggerType.Boss1Bullet ? Boss1.AttackType.Bullet : Boss1.AttackType.Attack, this);
                    }
                    break;
                default:
                    break;
            }
        }
    }

    public override void reset()
    {
        activated = false;
        enabled = true;
    }

    public enum TriggerType
    {
        DynamicBoss1Appear,
        FixedBoss1Appear,
        Boss1Escape,
        Boss1AttackBig,
        Boss1AttackSmall,
        Boss1Bullet,
        Boss2Appear,
    }
}
