using System;
using UnityEngine;

/// <summary>
/// Runs an action once, after a delay in game time.
/// </summary>
public class DelayInvoke : MonoBehaviour
{
    Action action;
    float doTime;

    public static void delayDo(Action action, float seconds)
    {
        DelayInvoke delay = new GameObject("DelayInvoke").AddComponent<DelayInvoke>();
        delay.action = action;
        delay.doTime = Time.time + seconds;
    }

    void Update()
    {
        if (Time.time >= doTime)
        {
            Destroy(gameObject);
            action();
        }
    }
}
