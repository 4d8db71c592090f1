/*
 * Applies seven swipes to the demo scene, checking the car body's lane x after each one. It then
 * checks that the road tiles have jumped ahead of the camera, and that a Demo added outside the
 * scene comes up disabled.
 */
using UnityEngine;
using Xunit;

public class DemoTests
{
    [Fact]
    public void SwipesMoveTheBodyOneLaneAtMostToTheEdgeAndTilesJumpAhead()
    {
        Demo demo = Scenes.demo();
        Transform body = demo.playerCar.Find("Body");
        float[] expected = { 5.5f, 5.5f, 0f, -5.5f, -5.5f, -5.5f, -5.5f };
        // The first value in each pair acts as the horizontal drag. Two rightward swipes stop at
        // 5.5, and the leftward swipes step to 0 and then clamp at -5.5. The short drag and the
        // mostly vertical drag leave the lane unchanged.
        float[][] drags = { new[] { 40f, 3f }, new[] { 40f, -3f }, new[] { -40f, 2f }, new[] { -40f, 0f }, new[] { -40f, 0f }, new[] { 5f, 0f }, new[] { 3f, 40f } };
        for (int i = 0; i < drags.Length; i++)
        {
            Program.swipe(drags[i][0], drags[i][1], () => { });
            Assert.Equal(expected[i], body.localPosition.x, 0.1f);
        }
        float camZ = Camera.main.transform.position.z;
        Assert.True(demo.scenes[0].position.z > demo.roadLen * 2f);
        Assert.All(demo.scenes, t => Assert.True(camZ <= t.position.z + demo.roadLen * 0.6f));

        Assert.False(new GameObject("Demo").AddComponent<Demo>().enabled);
    }
}
