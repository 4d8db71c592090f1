/*
 * Plays the boss fight frame by frame through Engine.Step and checks what comes of it: the whole
 * scripted run ending in victory, a life lost to a bomb in the car's lane, a bomb knocked away
 * without loss while sprinting, no second boss from a reset trigger, bombs passing during the
 * flash, and failure once the last life goes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

public class BossTests
{
    /// <summary>
    /// Steps at most maxFrames frames and stops early once done holds, then fails the test unless
    /// done is true; with the default, a condition never met fails after 3000 frames.
    /// </summary>
    internal static void stepUntil(Func<bool> done, int maxFrames = 3000)
    {
        for (int i = 0; i < maxFrames && !done(); i++)
        {
            Engine.Step();
        }
        Assert.True(done());
    }

    /// <summary>
    /// The enabled Boss1Bullet objects whose bulletType is anything but Bullet, that is, the bombs.
    /// </summary>
    static Boss1Bullet[] bombs()
    {
        return Object.FindObjectsOfType<Boss1Bullet>().Where(b => b.enabled && b.bulletType != Boss1Bullet.BulletType.Bullet).ToArray();
    }

    [Fact]
    public void DynamicFightEndsWithTheVictoryPanel()
    {
        List<string> lines = new List<string>();
        Assert.True(Program.playBoss(lines.Add));
        Assert.Contains(lines, l => l.Contains("the trigger spawned Boss1"));
        Assert.Contains(lines, l => l.Contains("Boss1Bullet hit the car, flies back"));
        Assert.Contains(lines, l => l.Contains("boss blood 7, HP bar 0.875"));
        Assert.Contains(lines, l => l.Contains("Die clip at speed 0.7"));
        Assert.True(PlayerCar.bossFighted);
        Assert.False(PlayerCar.fightingBoss);
        Assert.Null(Game.mainCamTrans.parent);
        Assert.Empty(Object.FindObjectsOfType<Boss1>());
    }

    [Fact]
    public void BombCostsLivesUnlessSprintingAndNoSecondBoss()
    {
        PlayerCar car = Scenes.boss();
        Boss1Bullet incoming = null;
        stepUntil(() =>
        {
            // Keeps the nearest unhit bomb in the car's lane between 0 and 5 ahead, and falls back
            // to the last one found when none match, so after the hit it still names the bomb that
            // cost the life.
            incoming = bombs().Where(b => !b.hittedCar && Program.lane(b.transform) == car.roadIdx && Program.ahead(b.transform) > 0f && Program.ahead(b.transform) < 5f).OrderBy(b => Program.ahead(b.transform)).FirstOrDefault() ?? incoming;
            return car.lives < 3;
        });
        Assert.Equal(3 + incoming.lossLife, car.lives);
        Assert.True(PlayerCar.flashState);
        Assert.False(incoming.gameObject.activeSelf);

        stepUntil(() => !PlayerCar.flashState);
        int lives = car.lives;
        PlayerCar.sprintState = true;
        Boss1Bullet knocked = null;
        stepUntil(() => null != (knocked = bombs().FirstOrDefault(b => b.crashTime > 0f)));
        Assert.Null(knocked.transform.parent);
        Assert.Equal(lives, car.lives);
        // The budget is ITEM_CRASH_TIME in fixed steps plus one frame, since the cast rounds down.
        stepUntil(() => !knocked.gameObject.activeSelf, (int)(Global.ITEM_CRASH_TIME / Time.fixedDeltaTime) + 1);

        // Resetting the trigger and moving it onto the car makes it fire again, and the scene must
        // still hold a single Boss1.
        BossTrigger trigger = Object.FindObjectsOfType<BossTrigger>().Single();
        trigger.reset();
        trigger.transform.position = car.trans.position;
        Engine.Step();
        Assert.Single(Object.FindObjectsOfType<Boss1>());
    }

    [Fact]
    public void BombsPassDuringTheFlashAndTheLastLifeFailsTheRun()
    {
        PlayerCar car = Scenes.boss();
        stepUntil(() => bombs().Length > 0);
        car.boss.checkRangeCrashItem();
        Assert.All(bombs(), b => Assert.True(b.crashTime > 0f));

        stepUntil(() => car.lives < 3);
        int lives = car.lives;
        stepUntil(() => bombs().Any(b => b.hittedCar && b.crashTime <= 0f && PlayerCar.flashState));
        Assert.Equal(lives, car.lives);

        // Dropping to one life means the next bomb that gets through must fail the run.
        car.lives = 1;
        stepUntil(() => PlayerCar.failed);
        Assert.True(car.lives < 1);
    }
}
