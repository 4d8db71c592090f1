/*
 * Passes animation events from a boss model to the BaseBoss on its parent. Each method sends its
 * matching BossAnimState to animEventTrigger; it stays disabled because it needs no per-frame
 * update.
 */
using UnityEngine;

public class BossAnimEvent : MonoBehaviour
{
    private BaseBoss boss = null;

    void Awake()
    {
        enabled = false;
        boss = transform.parent.GetComponent<BaseBoss>();
    }

    public void attack1Over()
    {
        boss.animEventTrigger(BaseBoss.BossAnimState.Attack1);
    }

    public void attack2Over()
    {
        boss.animEventTrigger(BaseBoss.BossAnimState.Attack2);
    }

    public void dieOver()
    {
        boss.animEventTrigger(BaseBoss.BossAnimState.Die);
    }

    public void appearOver()
    {
        boss.animEventTrigger(BaseBoss.BossAnimState.Appear);
    }
}
