/*
 * Runs the game's scenes headlessly, one mode per command-line argument. Each mode builds its
 * scene through Scenes, then calls Engine.Step once per frame, and after each step a watcher
 * prints what changed. In the boss mode, steer plays the car before every step: it picks a lane
 * from the live bullets, measuring their places in the car's frame through lane and ahead. Report
 * keeps the last state it saw for each key or bullet and prints only when that state turns to a
 * new non-null one; the demo mode watches the road tiles itself instead.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Object = UnityEngine.Object;

/// <summary>
/// Plays the host's part for a scene (builds it, steps the frames, plays the player)
/// and prints what the game's code makes happen, one line an event.
/// </summary>
public static class Program
{
    public static int Main(string[] args)
    {
        string mode = args.Length > 0 ? args[0] : "boss";
        if (mode == "boss")
        {
            // Exit code 0 only if the victory panel showed; the usage case below gives 2.
            return playBoss(Console.WriteLine) ? 0 : 1;
        }
        if (mode == "fixed")
        {
            playFixed(args.Length > 1 && args[1] == "self", Console.WriteLine);
            return 0;
        }
        if (mode == "demo")
        {
            playDemo(Console.WriteLine);
            return 0;
        }
        Console.WriteLine("usage: dotnet run --project example -- boss | fixed [self] | demo");
        return 2;
    }

    /// <summary>
    /// The dynamic boss fight until the victory panel shows or the run fails.
    /// </summary>
    public static bool playBoss(Action<string> print)
    {
        PlayerCar car = Scenes.boss();
        Report report = new Report(print);
        // At 0.02 s a frame, 5000 frames cap the fight at 100 s of game time; it also ends when
        // the car fails or runs off the end of its last tile.
        for (int i = 0; i < 5000 && !PlayerCar.failed && !PlayerCar.completed; i++)
        {
            steer(car);
            Engine.Step();
            report.frame();
            if (UIGameForm.Instance.victoryPanel.activeSelf)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// The fixed boss, with the car in the middle lane, for 20 seconds.
    /// </summary>
    public static void playFixed(bool selfSpline, Action<string> print)
    {
        Scenes.fixedBoss(selfSpline);
        Report report = new Report(print);
        // Makes Report print the boss's position once per whole second of game time.
        report.trackBoss = true;
        for (int i = 0; i < 1000; i++)
        {
            Engine.Step();
            report.frame();
        }
    }

    /// <summary>
    /// The Demo prototype: five mouse gestures, each followed by a second of driving.
    /// </summary>
    public static void playDemo(Action<string> print)
    {
        Demo demo = Scenes.demo();
        Transform body = demo.playerCar.Find("Body");
        Transform cam = Camera.main.transform;
        // Last seen z of each road tile; a differing z means the tile was moved, which frame
        // prints and then stores.
        float[] tileZ = demo.scenes.Select(t => t.position.z).ToArray();
        Action frame = () =>
        {
            for (int i = 0; i < tileZ.Length; i++)
            {
                if (demo.scenes[i].position.z != tileZ[i])
                {
                    tileZ[i] = demo.scenes[i].position.z;
                    print(string.Format("{0,6:F2}s  {1} jumps ahead to z {2:F1}, camera at z {3:F1}", Time.time, demo.scenes[i].name, tileZ[i], cam.position.z));
                }
            }
        };
        foreach ((string name, float dx, float dy) in new[] { ("swipe right", 40f, 3f), ("swipe right again", 40f, -3f), ("swipe left", -40f, 2f),
            ("drag of 5 px right", 5f, 0f), ("swipe up", 3f, 40f) })
        {
            swipe(dx, dy, frame);
            print(string.Format("{0,6:F2}s  after a {1}: body x {2:F2}, car z {3:F1}, camera at z {4:F1}", Time.time, name, body.localPosition.x,
                demo.playerCar.position.z, cam.position.z));
        }
    }

    /// <summary>
    /// Press, drag by (dx, dy) pixels, release, then a second of frames.
    /// </summary>
    public static void swipe(float dx, float dy, Action frame)
    {
        // Frame 0 presses at (200, 200), frame 1 is still held at the dragged point, and from
        // frame 2 the button is up, so the drag spans one step; 53 frames at 0.02 s make 1.06 s.
        for (int i = 0; i < 53; i++)
        {
            Input.buttonHeld = i < 2;
            Input.mousePosition = new Vector3(200f + (i > 0 ? dx : 0f), 200f + (i > 0 ? dy : 0f), 0f);
            Engine.Step();
            frame();
        }
    }

    /// <summary>
    /// Sideways offset in the car's frame counted in road widths and rounded: with roadWidth 3, an
    /// offset of 2.9 gives lane 1 and -1.4 gives lane 0.
    /// </summary>
    public static int lane(Transform trans)
    {
        return Mathf.RoundToInt(PlayerCar.instance.trans.InverseTransformPoint(trans.position).x / Game.instance.roadWidth);
    }

    public static float ahead(Transform trans)
    {
        return PlayerCar.instance.trans.InverseTransformPoint(trans.position).z;
    }

    /// <summary>
    /// The player: into the lane of the next incoming plain bullet, out of a lane that a bomb is
    /// about to reach.
    /// </summary>
    public static void steer(PlayerCar car)
    {
        // Only bullets still flying at the car: enabled and not yet hit it.
        Boss1Bullet[] shots = Object.FindObjectsOfType<Boss1Bullet>().Where(b => b.enabled && !b.hittedCar).ToArray();
        Boss1Bullet next = shots.Where(b => b.bulletType == Boss1Bullet.BulletType.Bullet && ahead(b.transform) > 0f)
            .OrderBy(b => ahead(b.transform)).FirstOrDefault();
        // With no plain bullet ahead, the car stays in its lane.
        int want = null != next ? lane(next.transform) : car.roadIdx;
        // A lane counts as bombed while a non-plain bullet in it is between 2 behind and 15 ahead
        // of the car.
        Func<int, bool> bombIn = l => shots.Any(b => b.bulletType != Boss1Bullet.BulletType.Bullet && lane(b.transform) == l
            && ahead(b.transform) > -2f && ahead(b.transform) < 15f);
        if (bombIn(want))
        {
            // Nearest free lane of -1..1: for want 1 the order is 1, 0, -1; if all three are
            // bombed, want is kept.
            want = new[] { -1, 0, 1 }.OrderBy(l => Math.Abs(l - want)).Where(l => !bombIn(l)).DefaultIfEmpty(want).First();
        }
        car.roadIdx = want;
    }
}

/// <summary>
/// Prints a line whenever something that the game's code changed is seen to change.
/// </summary>
public class Report
{
    Action<string> print;
    /// <summary>
    /// Last state per key: string names for the scene's states, and the bullet itself for each
    /// bullet.
    /// </summary>
    Dictionary<object, string> seen = new Dictionary<object, string>();
    /// <summary>
    /// Every bullet ever seen, kept after it is recycled so its later states still print.
    /// </summary>
    List<Boss1Bullet> shots = new List<Boss1Bullet>();
    Boss1 boss;
    public bool trackBoss;

    public Report(Action<string> print)
    {
        this.print = print;
    }

    /// <summary>
    /// Prints text (or the state itself) when the state of key changes to a new non-null one.
    /// </summary>
    void show(object key, string state, string text = null)
    {
        string last;
        // A null state prints nothing but is stored, so the sequence Appear, null, Appear prints
        // twice.
        if (state != null && (!seen.TryGetValue(key, out last) || last != state))
        {
            print(string.Format("{0,6:F2}s  {1}", Time.time, text ?? state));
        }
        seen[key] = state;
    }

    public void frame()
    {
        PlayerCar car = PlayerCar.instance;
        Boss1 found = Object.FindObjectsOfType<Boss1>().FirstOrDefault();
        if (null != found && found != boss)
        {
            print(string.Format("{0,6:F2}s  the trigger spawned {1}, {2:F1} behind the car", Time.time, found.name, -Program.ahead(found.trans)));
        }
        else if (null == found && null != boss && !boss.gameObject.activeInHierarchy)
        {
            show("destroyed", boss.name + " destroyed");
        }
        boss = found ?? boss;
        if (null != found)
        {
            Animation anim = found.trans.Find("Body").GetComponent<Animation>();
            show("appear", anim.IsPlaying("Appear") ? "Appear" : null, string.Format("boss {0:F1} ahead of the car, Appear clip", Program.ahead(found.trans)));
            show("die", anim.IsPlaying("Die") ? string.Format("Die clip at speed {0}", anim["Die"].speed) : null);
            show("track", trackBoss ? ((int)Time.time).ToString() : null, string.Format("boss at {0}, {1:F1} ahead", found.trans.position, Program.ahead(found.trans)));
            // This state is never null, so it prints whenever the blood or the HP bar's
            // three-decimal value changes.
            show("blood", string.Format("boss blood {0}, HP bar {1:F3}", found.getBlood(), UIGameForm.Instance.bossHpPer));
            Transform dieBomb = found.trans.Find("DieBomb");
            int dieBombs = Enumerable.Range(0, dieBomb.childCount).Count(i => dieBomb.GetChild(i).gameObject.activeSelf);
            show("diebombs", dieBombs > 0 ? "die bombs going off: " + dieBombs : null);
        }
        // Prints the camera's parent whenever it changes, as when bossLastBloodReadyDie puts the
        // camera under the boss.
        show("camera", "camera under " + (null != Game.mainCamTrans.parent ? Game.mainCamTrans.parent.name : "nothing"));
        show("lives", string.Format("car lives {0}{1}", car.lives, PlayerCar.flashState ? ", flashing" : ""));
        show("failed", PlayerCar.failed ? "the run failed" : null);
        show("victory", UIGameForm.Instance.victoryPanel.activeSelf ? "victory panel shown" : null);
        shots.AddRange(Object.FindObjectsOfType<Boss1Bullet>().Where(b => !shots.Contains(b)));
        foreach (Boss1Bullet b in shots)
        {
            // Inactive means recycled. Active but disabled gives null, so the next firing of a
            // pooled bullet prints again. A set crashTime means knocked away. Otherwise a hit
            // plain bullet flies back and a bomb has passed.
            string state = !b.gameObject.activeSelf ? "recycled" : !b.enabled ? null
                : !b.hittedCar ? "fired" : b.crashTime > 0f ? "knocked away" : b.bulletType == Boss1Bullet.BulletType.Bullet ? "hit the car, flies back" : "passed the car";
            show(b, state, string.Format("{0} {1}: lane {2}, {3:F1} ahead", b.name, state, Program.lane(b.transform), Program.ahead(b.transform)));
        }
    }
}
