using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The running game: the item pool, camera shake, the game mode and the Boss1 tuning.
/// </summary>
public class Game : MonoBehaviour
{
    public enum GameMode
    {
        Level, Endless
    }

    public static Game instance;
    public static GameMode gameMode = GameMode.Level;
    public static Transform mainCamTrans;
    public static bool levelComplete = false;

    // Boss1 tuning; intervals are in tenths of a second.
    public static int boss1SmallBombRate = 50;
    public static int boss1BulletInterval = 28;
    public static int boss1ThreeBombRate = 30;
    public static int boss1TwoBombRate = 60;
    public static int boss1AttackInterval = 7;
    public static int boss1InitBlood = 8;

    public float roadWidth = 3f;

    Dictionary<string, List<Item>> itemPool = new Dictionary<string, List<Item>>();
    Vector3 shakeAmount;
    Vector3 camPos;
    float shakeTime = 0f;

    void Awake()
    {
        instance = this;
        mainCamTrans = Camera.main.transform;
        LocalDB.Init();
    }

    void Update()
    {
        if (shakeTime <= 0f)
        {
            return;
        }
        shakeTime -= Time.deltaTime;
        if (shakeTime > 0f)
        {
            mainCamTrans.localPosition = camPos + new Vector3(Random.Range(-shakeAmount.x, shakeAmount.x),
                Random.Range(-shakeAmount.y, shakeAmount.y), Random.Range(-shakeAmount.z, shakeAmount.z));
        }
        else
        {
            mainCamTrans.localPosition = camPos;
        }
    }

    /// <summary>
    /// A pooled item of that prefab, or a new one from Resources.
    /// </summary>
    public Item getItem(string name)
    {
        List<Item> pool;
        if (itemPool.TryGetValue(name, out pool) && pool.Count > 0)
        {
            Item item = pool[pool.Count - 1];
            pool.RemoveAt(pool.Count - 1);
            return item;
        }
        Item newItem = Instantiate(Resources.Load<Item>(Global.PROP_PATH + name)) as Item;
        newItem.name = name;
        return newItem;
    }

    public void recycleItem(Item item)
    {
        item.gameObject.SetActive(false);
        if (!itemPool.ContainsKey(item.name))
        {
            itemPool[item.name] = new List<Item>();
        }
        itemPool[item.name].Add(item);
    }

    /// <summary>
    /// Shakes the main camera around its place for time seconds, then puts it back.
    /// </summary>
    public void shakeCam(Vector3 amount, float time)
    {
        if (shakeTime <= 0f)
        {
            camPos = mainCamTrans.localPosition;
        }
        shakeAmount = amount;
        shakeTime = time;
    }

    public static float WrapValue(float value, float min, float max, WrapMode mode)
    {
        if (mode == WrapMode.PingPong)
        {
            return min + Mathf.PingPong(value - min, max - min);
        }
        if (mode == WrapMode.Loop)
        {
            return min + Mathf.Repeat(value - min, max - min);
        }
        return Mathf.Clamp(value, min, max);
    }
}
