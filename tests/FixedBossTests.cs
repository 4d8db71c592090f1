/*
 * Steps the fixed-boss scene with BossTests.stepUntil until each condition holds, and checks where
 * the boss stands once its Appear animation plays. With the shared track, it also follows a bullet
 * into the attack trigger and expects the boss to lose exactly that bullet's damage.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

public class FixedBossTests
{
    static Animation anim(Boss1 boss)
    {
        return boss.trans.Find("Body").GetComponent<Animation>();
    }

    [Fact]
    public void FixedBossRidesTheTrackAndAnAttackTriggerMakesItsBulletHurtIt()
    {
        PlayerCar car = Scenes.fixedBoss(false);
        BossTests.stepUntil(() => null != car.boss && anim(car.boss).IsPlaying("Appear"));
        Assert.InRange(Program.ahead(car.boss.trans), car.boss.maxDis - 1f, car.boss.maxDis);

        // Single fails the test unless exactly one Boss1Bullet trigger exists in the scene.
        BossTrigger attack = Object.FindObjectsOfType<BossTrigger>().Single(t => t.triggerType == BossTrigger.TriggerType.Boss1Bullet);
        Boss1Bullet bullet = null;
        BossTests.stepUntil(() => null != (bullet = Object.FindObjectsOfType<Boss1Bullet>().FirstOrDefault(b => b.enabled)));
        BossTests.stepUntil(() => Vector3.Distance(bullet.transform.position, attack.transform.position) < 0.5f);
        Assert.False(bullet.hittedCar);
        BossTests.stepUntil(() => car.boss.getBlood() == Game.boss1InitBlood - bullet.damage);
        Assert.False(bullet.gameObject.activeSelf);

        // Once under 20 units of the current scene remain, the boss should be past the z of the
        // scene spline's last node.
        BossTests.stepUntil(() => car.getCurSceneLeftLen() < 20f);
        Assert.True(car.boss.trans.position.z > car.getCurScene().spline.nodes.Last().z);
    }

    [Fact]
    public void SelfSplineBossAppearsOnceTenAheadOfTheCar()
    {
        PlayerCar car = Scenes.fixedBoss(true);
        BossTests.stepUntil(() => null != car.boss);
        // Before Appear starts the boss is under 10 ahead. Afterwards it is pinned to 10–11 ahead,
        // at x 6 and y 4.
        Assert.True(Program.ahead(car.boss.trans) < 10f);
        BossTests.stepUntil(() => anim(car.boss).IsPlaying("Appear"));
        Assert.InRange(Program.ahead(car.boss.trans), 10f, 11f);
        Assert.Equal(6f, car.boss.trans.position.x, 3);
        Assert.Equal(4f, car.boss.trans.position.y, 3);
    }
}
