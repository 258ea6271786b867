/*
 * Drives a PlacingBricks scene through scripted drags and checks which stack's box collider is
 * enabled, the laid-piece counter, the brick stack's tween and the level-complete panel. Bricks
 * builds the scene with two slots at (0,1,0) and (0,2,0), a brick stack at (-3,-1,0) and a cement
 * stack at (3,-1,0). Each test runs 0.1 s before its first drag, and about 2 s after every drag
 * before it checks anything.
 */
using DG.Tweening;
using UnityEngine;
using Xunit;

public class BuildingTests : SceneTest
{
    PlacingBricks Bricks(GameManager manager)
    {
        MainCamera();
        return Add<PlacingBricks>(Obj("PlacingBricks"), b =>
        {
            b.brick = Hidden("BrickPrefab");
            b.cement = Hidden("CementPrefab");
            b.placingPositions = new[] { Obj("Slot 1", at: new Vector3(0, 1, 0)).transform, Obj("Slot 2", at: new Vector3(0, 2, 0)).transform };
            b.placingPositionsAnim = new[] { Obj("Brick").transform, Obj("Cement").transform };
            b.brickStack = Obj("BrickStack", tag: "Brick", at: new Vector3(-3, -1, 0));
            b.cementStack = Obj("CementStack", tag: "Cement", at: new Vector3(3, -1, 0));
            Add<BoxCollider>(b.brickStack);
            Add<BoxCollider>(b.cementStack);
            b.brickInstPos = b.brickStack.transform;
            b.cementInstPos = b.cementStack.transform;
            // With autoPlay off, a stack's tween plays only when something starts it. That lets
            // the miss test see the brick stack's tween running again after a missed drop.
            Add<DOTweenAnimation>(b.brickStack, a => a.autoPlay = false);
            Add<DOTweenAnimation>(b.cementStack, a => a.autoPlay = false);
            b.draganimation = Obj("Drag");
            b.brickHand = Obj("BrickHand");
            b.cementHand = Obj("CementHand");
        });
    }

    [Fact]
    public void BricksAreLaidFromTheHighlightedStackAndCompleteTheLevel()
    {
        GameManager manager = Manager();
        PlacingBricks bricks = Bricks(manager);
        Run(0.1f);
        // At the start only the brick stack can be picked. The cement stack's collider turns on
        // once one brick has been laid.
        Assert.True(bricks.brickStack.GetComponent<BoxCollider>().enabled);
        Assert.False(bricks.cementStack.GetComponent<BoxCollider>().enabled);

        Drag(new Vector3(-3, -1, 0), new Vector3(0, 1, 0), touch: true);
        Run(2f);
        Assert.Equal(1, bricks.counter);
        Assert.True(bricks.cementStack.GetComponent<BoxCollider>().enabled);

        // The second piece goes in with touch off, so the test uses both input paths once each.
        Drag(new Vector3(3, -1, 0), new Vector3(0, 2, 0), touch: false);
        Run(2f);
        Assert.True(manager.levelCompletePanel.activeSelf);
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void AMissedPieceGoesBackToItsStackAndCanBeTakenAgainToFinishTheLevel(bool touch)
    {
        GameManager manager = Manager();
        PlacingBricks bricks = Bricks(manager);
        Run(0.1f);
        // Neither a drag with moved set false nor a drag ending at (-3,6,0), away from both slots,
        // lays a piece.
        Drag(new Vector3(-3, -1, 0), new Vector3(0, 1, 0), touch, moved: false);
        Run(2f);
        Drag(new Vector3(-3, -1, 0), new Vector3(-3, 6, 0), touch);
        Run(2f);
        Assert.Equal(0, bricks.counter);
        Assert.False(manager.levelCompletePanel.activeSelf);
        Assert.True(bricks.brickStack.GetComponent<DOTweenAnimation>().tween.IsPlaying());

        Drag(new Vector3(-3, -1, 0), new Vector3(0, 1, 0), touch);
        Run(2f);
        // A cement drag that ends at (3,7,0) also misses, so the counter stays at 1 until the next
        // drag reaches Slot 2.
        Drag(new Vector3(3, -1, 0), new Vector3(3, 7, 0), touch);
        Run(2f);
        Assert.Equal(1, bricks.counter);
        Drag(new Vector3(3, -1, 0), new Vector3(0, 2, 0), touch);
        Run(2f);
        Assert.True(manager.levelCompletePanel.activeSelf);
    }
}
