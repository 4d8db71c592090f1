using UnityEngine;

/// <summary>
/// Base of the pooled track items: hit and knock-away state, timers and the recycle rules.
/// </summary>
public class Item : MonoBehaviour
{
    [HideInInspector]
    public Transform trans;
    [HideInInspector]
    public Rigidbody rigid;
    [HideInInspector]
    public Scene curScene;
    public bool isDynamic = false;
    public int lossLife = 0;
    public float activateDis = 0f;
    public Vector3 rotateSpeed = Global.VECTOR_ZERO;
    public float crashSpeed = 40f;

    public bool hittedCar = false;
    public bool activated = false;
    public float delayTime = 0f;
    public float crashTime = 0f;
    protected float objActivateDis = 0f;
    private Vector3 crashDir = Global.VECTOR_ZERO;

    public virtual void reset()
    {
        hittedCar = false;
        activated = false;
        delayTime = 0f;
        crashTime = 0f;
        gameObject.SetActive(true);
    }

    /// <summary>
    /// A dynamic item goes back to Game's pool; a scene item is only hidden.
    /// </summary>
    public virtual void recycleSelf()
    {
        if (isDynamic)
        {
            Game.instance.recycleItem(this);
        }
        else
        {
            gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Knocked away from the car, and upward; the knock-away lasts Global.ITEM_CRASH_TIME.
    /// </summary>
    protected void checkCrashDir()
    {
        crashDir = ((trans.position - PlayerCar.instance.trans.position).normalized + Global.VECTOR_UP).normalized;
        crashTime = Global.ITEM_CRASH_TIME;
    }

    protected void checkCrashMove()
    {
        trans.position += crashDir * crashSpeed * Time.fixedDeltaTime;
    }

    protected void checkRotate()
    {
        trans.Rotate(rotateSpeed * Time.fixedDeltaTime, Space.Self);
    }

    /// <summary>
    /// Knocks the item away when it is within range of the car; a negative range reaches any
    /// distance.
    /// </summary>
    public void checkRangeCrash(float range)
    {
        if (range < 0f || Vector3.SqrMagnitude(trans.position - PlayerCar.instance.trans.position) < range * range)
        {
            hittedCar = true;
            checkCrashDir();
        }
    }
}
