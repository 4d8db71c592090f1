using System.Linq;
using UnityEngine;

/// <summary>
/// Builds the scenes in code, as the Unity editor would: an object's fields are set while it is
/// inactive, and it wakes when it is switched on.
/// </summary>
public static class Scenes
{
    public static GameObject obj(string name, Transform parent, float x = 0f, float y = 0f, float z = 0f)
    {
        GameObject go = new GameObject(name);
        go.transform.parent = parent;
        go.transform.localPosition = new Vector3(x, y, z);
        return go;
    }

    static GameObject asset(string name)
    {
        GameObject go = new GameObject(name);
        Resources.Register(Global.PROP_PATH + name, go);
        return go;
    }

    /// <summary>
    /// A track tile with its spline, still off so that items can be put on it.
    /// </summary>
    public static Scene tile(string name, params Vector3[] nodes)
    {
        GameObject go = obj(name, null);
        go.SetActive(false);
        Scene scene = go.AddComponent<Scene>();
        scene.spline = go.AddComponent<Spline>();
        scene.spline.nodes = nodes;
        return scene;
    }

    public static BossTrigger trigger(Scene tile, BossTrigger.TriggerType type, float x, float z, float activateDis)
    {
        BossTrigger trigger = obj(type.ToString(), tile.transform, x, 0f, z).AddComponent<BossTrigger>();
        trigger.triggerType = type;
        trigger.activateDis = activateDis;
        return trigger;
    }

    /// <summary>
    /// The car at the start of the first tile, with its Body, the Cycle collider behind it and the
    /// main camera; then Game, the UI and the audio player.
    /// </summary>
    public static PlayerCar car(Scene start)
    {
        GameObject root = obj(Global.CAR_NAME, null);
        root.SetActive(false);
        root.transform.position = start.spline.GetPositionOnSpline(0f);
        root.transform.rotation = start.spline.GetOrientationOnSpline(0f);
        root.AddComponent<Rigidbody>().isKinematic = true;
        obj("Body", root.transform).AddComponent<SphereCollider>().radius = 1f;
        GameObject cycle = obj(Global.CYCLE_FLAG, root.transform, 0f, 0f, -12f);
        cycle.AddComponent<Rigidbody>().isKinematic = true;
        cycle.AddComponent<SphereCollider>().radius = 5f;
        obj("Main Camera", root.transform, 0f, 6f, -12f).AddComponent<Camera>();
        PlayerCar car = root.AddComponent<PlayerCar>();
        car.curScene = start;
        root.SetActive(true);

        GameObject ui = obj("UIGameForm", null);
        ui.SetActive(false);
        UIGameForm form = ui.AddComponent<UIGameForm>();
        form.bossHpBar = obj("BossHp", ui.transform);
        form.bossHpBar.SetActive(false);
        form.victoryPanel = obj("Victory", ui.transform);
        form.victoryPanel.SetActive(false);
        ui.SetActive(true);

        GameObject audio = obj("AudioPlayer", null);
        audio.SetActive(false);
        audio.AddComponent<AudioSource>();
        audio.AddComponent<AudioPlayer>().clips = new[] { "BossAppear", "BossHurt", "BossDie" }.Select(n => new AudioClip { name = n }).ToArray();
        audio.SetActive(true);

        obj("Game", null).AddComponent<Game>();
        return car;
    }

    /// <summary>
    /// Props/Boss1 and its bullets and bombs.
    /// </summary>
    public static void prefabs()
    {
        GameObject boss = asset(Global.BOSS_NAME[0]);
        boss.AddComponent<Rigidbody>().isKinematic = true;
        boss.AddComponent<SphereCollider>().radius = 2.5f;
        Boss1 boss1 = boss.AddComponent<Boss1>();
        boss1.appearSound = "BossAppear";
        boss1.hurtSound = "BossHurt";
        boss1.dieSound = "BossDie";
        GameObject body = obj("Body", boss.transform);
        Animation anim = body.AddComponent<Animation>();
        clip(anim, BaseBoss.BossAnimState.Appear, 1f, WrapMode.Once, "appearOver");
        clip(anim, BaseBoss.BossAnimState.Run, 0.5f, WrapMode.Loop, null);
        clip(anim, BaseBoss.BossAnimState.Attack1, 0.5f, WrapMode.Once, "attack1Over");
        clip(anim, BaseBoss.BossAnimState.Die, 1f, WrapMode.Once, "dieOver");
        body.AddComponent<BossAnimEvent>();
        obj("Bomb", boss.transform);
        GameObject dieBomb = obj("DieBomb", boss.transform);
        for (int i = 0; i < 3; i++)
        {
            obj("DieBomb" + i, dieBomb.transform);
        }

        bullet("Boss1Bullet", Boss1Bullet.BulletType.Bullet, 0);
        bullet("Boss1BombSmall", Boss1Bullet.BulletType.BombSmall, -1);
        bullet("Boss1BombBig", Boss1Bullet.BulletType.BombBig, -2);
    }

    static void clip(Animation anim, BaseBoss.BossAnimState state, float length, WrapMode wrapMode, string eventName)
    {
        AnimationClip clip = new AnimationClip();
        clip.length = length;
        clip.wrapMode = wrapMode;
        if (null != eventName)
        {
            clip.AddEvent(new AnimationEvent { time = length, functionName = eventName });
        }
        anim.AddClip(clip, state.ToString());
    }

    static void bullet(string name, Boss1Bullet.BulletType type, int lossLife)
    {
        GameObject go = asset(name);
        go.AddComponent<Rigidbody>().isKinematic = true;
        go.AddComponent<SphereCollider>().radius = 0.5f;
        Boss1Bullet bullet = go.AddComponent<Boss1Bullet>();
        bullet.bulletType = type;
        bullet.lossLife = lossLife;
        bullet.rotateSpeed = new Vector3(0f, 0f, 360f);
        obj("Arrow", go.transform);
    }

    /// <summary>
    /// The dynamic boss fight: two linked tiles, the second bending right, and a DynamicBoss1Appear
    /// trigger on the first.
    /// </summary>
    public static PlayerCar boss()
    {
        Engine.Clear();
        prefabs();
        Scene first = tile("Tile1", new Vector3(0f, 0f, 0f), new Vector3(0f, 0f, 500f));
        Scene second = tile("Tile2", new Vector3(0f, 0f, 500f), new Vector3(0f, 0f, 1100f), new Vector3(200f, 0f, 1400f));
        first.nextScene = second;
        trigger(first, BossTrigger.TriggerType.DynamicBoss1Appear, 0f, 40f, 30f);
        first.gameObject.SetActive(true);
        second.gameObject.SetActive(true);
        return car(first);
    }

    /// <summary>
    /// The fixed boss: two linked tiles, the second bending right; a FixedBoss1Appear trigger,
    /// then a Boss1Bullet trigger in the middle lane and bomb triggers in the side lanes. With
    /// selfSpline the boss rides a path of its own beside the track.
    /// </summary>
    public static PlayerCar fixedBoss(bool selfSpline)
    {
        Engine.Clear();
        prefabs();
        Scene first = tile("Tile1", new Vector3(0f, 0f, 0f), new Vector3(0f, 0f, 300f));
        Scene second = tile("Tile2", new Vector3(0f, 0f, 300f), new Vector3(0f, 0f, 350f), new Vector3(200f, 0f, 550f));
        first.nextScene = second;
        BossTrigger appear = trigger(first, BossTrigger.TriggerType.FixedBoss1Appear, 0f, 30f, 20f);
        if (selfSpline)
        {
            appear.bossMoveSpeed = 0.1f;
            appear.bossSelfSpline = obj("BossPath", null).AddComponent<Spline>();
            appear.bossSelfSpline.nodes = new[] { new Vector3(6f, 4f, 0f), new Vector3(6f, 4f, 500f) };
        }
        trigger(first, BossTrigger.TriggerType.Boss1Bullet, 0f, 120f, 30f);
        trigger(first, BossTrigger.TriggerType.Boss1AttackBig, 3f, 180f, 30f);
        trigger(first, BossTrigger.TriggerType.Boss1AttackSmall, -3f, 240f, 30f);
        first.gameObject.SetActive(true);
        second.gameObject.SetActive(true);
        return car(first);
    }

    /// <summary>
    /// The Demo prototype: a camera, the car with its Body and four wheels, three road tiles
    /// roadLen apart, and the Demo object.
    /// </summary>
    public static Demo demo()
    {
        Engine.Clear();
        obj("Main Camera", null).AddComponent<Camera>();
        Transform car = obj("playerCar", null).transform;
        Transform body = obj("Body", car).transform;
        GameObject go = obj("Demo", null);
        go.SetActive(false);
        Demo demo = go.AddComponent<Demo>();
        demo.playerCar = car;
        demo.carWheels = Enumerable.Range(0, 4).Select(i => obj("Wheel" + i, body).transform).ToArray();
        demo.scenes = Enumerable.Range(0, 3).Select(i => obj("Road" + i, null, 0f, 0f, i * demo.roadLen).transform).ToArray();
        go.SetActive(true);
        return demo;
    }
}
