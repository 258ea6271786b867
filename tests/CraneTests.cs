/*
 * Builds bare crane rigs from named objects, then drives them through their state fields, pointer
 * handlers or ControlFreak2 axes. It runs frames and checks angles, positions, scales and panels
 * against numbers traced from each part's speed and stops. Setup helpers call Level, and for
 * MobileCran also Random.InitState, before they add the component. Angles are read through A so
 * that a reading of 350 compares as -10 against negative limits. Rigs built on Body carry a
 * Rigidbody, and the physics needs that Rigidbody before it reports their overlap with the
 * Destroyer trigger, which has none.
 */
using System.Reflection;
using ControlFreak2;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class CraneTests : SceneTest
{
    static Transform T(string name, float x = 0, float y = 0, float z = 0, GameObject parent = null) =>
        Obj(name, parent, at: new Vector3(x, y, z)).transform;

    /// <summary>
    /// Maps Euler readings in 0..360 to -180..180. For example, 350 becomes -10, while 4 stays 4.
    /// </summary>
    static float A(float a) => a > 180 ? a - 360 : a;

    static float Yaw(Transform t) => A(t.localEulerAngles.y);

    /// <summary>
    /// Passes when actual lies within expected ± step, which leaves room for the last frame's
    /// overshoot at a limit.
    /// </summary>
    static void Near(float expected, float actual, float step) => Assert.InRange(actual, expected - step, expected + step);

    static GameObject Rope(float y)
    {
        GameObject r = Obj("Rope");
        r.transform.localScale = new Vector3(1, y, 1);
        return r;
    }

    static GameObject Body(string name, float y = 0)
    {
        GameObject go = Obj(name, at: new Vector3(0, y, 0));
        Add<BoxCollider>(go);
        Add<Rigidbody>(go);
        return go;
    }

    /// <summary>
    /// Places a trigger box at (0,0,50) and moves the crane onto it. A single Engine.Frame is all
    /// the game-over checks that follow need.
    /// </summary>
    static void Destroyer(GameObject crane)
    {
        Add<BoxCollider>(Obj("Destroyer", at: new Vector3(0, 0, 50)), b => b.isTrigger = true);
        crane.transform.position = new Vector3(0, 0, 50);
        Engine.Frame();
    }

    CranControllerTelmevel Telescopic(int level)
    {
        Level(level);
        return Add<CranControllerTelmevel>(Obj("Crane"), c =>
        {
            c.rotatPart = T("Turntable");
            c.scrollPart = T("Boom", z: 10);
            c.minRotatePart = -10;
            c.maxRotatePart = 10;
            c.controls = Hidden("Controls");
            c.rope = Rope(9);
            c.hook = Obj("Hook");
            c.base1 = Obj("Base");
            // The hook point is a child of the boom at local (0,-1,12), and the base point is a
            // child of the turntable at (2,0,0). Both therefore move with their parts.
            c.hookPosition = T("HookPoint", 0, -1, 12, c.scrollPart.gameObject);
            c.basePoint = T("BasePoint", 2, 0, 0, c.rotatPart.gameObject);
        });
    }

    [Fact]
    public void TelescopicCraneMovesAndPinsHookAndBase()
    {
        CranControllerTelmevel c = Telescopic(1);
        c.StateRotatPart = 1;
        c.StateScroll = 1;
        c.DownPointerDown();
        Run(0.2f);
        Assert.True(c.controls.activeSelf);
        // After 0.2 s the turntable has yawed 4° (20°/s) and the boom has slid from z 10 to 11 (5
        // per second). Holding down has taken the rope from 9 to 8.5 (2.5 per second).
        Assert.Equal(4f, Yaw(c.rotatPart), 3);
        Assert.Equal(11f, c.scrollPart.localPosition.z, 3);
        Assert.Equal(8.5f, c.rope.transform.localScale.y, 3);
        c.DownPointerUp();
        c.UpPointerDown();
        Run(0.1f);
        // Holding up lengthens the rope at the same rate: 8.5 + 2.5 × 0.1 = 8.75.
        Assert.Equal(8.75f, c.rope.transform.localScale.y, 3);
        c.UpPointerUp();
        c.StateRotatPart = c.StateScroll = 0;
        Engine.Frame();
        // With both buttons released, the rope holds its length, and the hook and base sit exactly
        // on their pinned points.
        Assert.Equal(8.75f, c.rope.transform.localScale.y, 3);
        Assert.Equal(c.hookPosition.position, c.hook.transform.position);
        Assert.Equal(c.basePoint.position, c.base1.transform.position);
    }

    [Fact]
    public void TelescopicCraneKeepsLimitsAndHidesControlsOnLevel10()
    {
        CranControllerTelmevel c = Telescopic(10);
        // Starting at z 55.5 and sliding at 5 per second for 1 s would pass 60. The boom instead
        // stops near 55.86, and at the low end near 4.
        c.scrollPart.localPosition = new Vector3(0, 0, 55.5f);
        c.StateRotatPart = c.StateScroll = 1;
        Run(1);
        Assert.False(c.controls.activeSelf);
        Near(10, Yaw(c.rotatPart), 0.4f);
        Near(55.86f, c.scrollPart.localPosition.z, 0.1f);
        c.scrollPart.localPosition = new Vector3(0, 0, 4.3f);
        c.StateRotatPart = c.StateScroll = -1;
        Run(2);
        Near(-10, Yaw(c.rotatPart), 0.4f);
        Near(4, c.scrollPart.localPosition.z, 0.1f);
        c.StateScroll = 0;
        c.DownPointerDown();
        Run(4);
        // Four seconds at 2.5 per second would take the rope from 9 to -1, so it stops near 0.1
        // instead.
        Near(0.1f, c.rope.transform.localScale.y, 0.05f);
        c.UpPointerDown();
        Run(6);
        // Six seconds from 0.1 would reach 15.1 at 2.5 per second, but the rope stops near
        // 10.6156.
        Near(10.6156f, c.rope.transform.localScale.y, 0.05f);
    }

    /// <summary>
    /// The car body carries a BoxCollider, a Rigidbody and an RCC_CarControllerV3, and the
    /// component's gas input is set through that car controller. The boom starts at scale 0.3210275
    /// with maxLBow 2, and the rope starts at 0.3766888.
    /// </summary>
    MobileCran Cran(int level, int seed)
    {
        Level(level);
        Random.InitState(seed);
        GameObject go = Body("MobileCran");
        Add<RCC_CarControllerV3>(go);
        return Add<MobileCran>(go, c =>
        {
            c.body = T("Body");
            c.minBody = -10;
            c.maxBody = 10;
            c.cranRod = Rope(0.3210275f);
            c.maxLBow = 2;
            c.rope = Rope(0.3766888f);
            c.hookParent = Obj("HookParent");
            c.hook = Obj("Hook");
            c.magnet = Hidden("Magnet");
            c.rainParitcles = Hidden("Rain");
            c.position = T("RopePoint", 0, 3, 5);
            c.hookPosition = T("HookPoint", 0, 1, 5);
            c.SilencerParticles = Hidden("Exhaust");
        });
    }

    [Theory]
    [InlineData(3, SeedRain, true)]
    [InlineData(1, SeedDry, false)]
    public void MobileCranShowsRainOnA3AndTheMagnetOnLevel3(int level, int seed, bool shown)
    {
        // With SeedRain at level 3, both the rain particles and the magnet must be active after
        // one frame. With SeedDry at level 1, both must stay hidden.
        MobileCran c = Cran(level, seed);
        Engine.Frame();
        Assert.Equal(shown, c.rainParitcles.activeSelf);
        Assert.Equal(shown, c.magnet.activeSelf);
    }

    const int SeedRain = 2, SeedDry = 1;

    [Fact]
    public void MobileCranMovesShowsExhaustAndDiesOnTheDestroyer()
    {
        GameManager m = Manager();
        MobileCran c = Cran(1, SeedDry);
        RCC_CarControllerV3 car = c.GetComponent<RCC_CarControllerV3>();
        car.gasInput = 1;
        c.StateBody = c.StateLBow = 1;
        c.DownPointerDown();
        Run(0.2f);
        // After 0.2 s the body has yawed 4° (20°/s). The boom has grown by 0.5 (2.5 per second)
        // and the rope by 0.1 (0.5 per second).
        Assert.Equal(4f, Yaw(c.body), 3);
        Assert.Equal(0.8210275f, c.cranRod.transform.localScale.y, 3);
        Assert.Equal(0.4766888f, c.rope.transform.localScale.y, 3);
        Assert.Equal(c.position.position, c.rope.transform.position);
        Assert.Equal(c.hookPosition.position, c.hookParent.transform.position);
        // The exhaust shows while gasInput is 1 and hides one frame after it drops to 0.
        Assert.True(c.SilencerParticles.activeSelf);
        car.gasInput = 0;
        Engine.Frame();
        Assert.False(c.SilencerParticles.activeSelf);
        Destroyer(c.gameObject);
        Assert.True(m.gameOverPanel.activeSelf);
    }

    [Fact]
    public void MobileCranKeepsLimitsWaitsWhileStoppedAndDiesOnAFall()
    {
        GameManager m = Manager();
        MobileCran c = Cran(1, SeedDry);
        c.stopMove = true;
        c.StateBody = c.StateLBow = 1;
        c.DownPointerDown();
        Run(1.9f);
        // With stopMove set, the rope is still at its start length after 1.9 s, while the body has
        // already reached its 10° limit.
        Assert.Equal(0.3766888f, c.rope.transform.localScale.y, 4);
        Near(10, Yaw(c.body), 0.4f);
        Run(1.8f);
        // By 3.7 s the rope has grown to about 1.0337, and the boom has stopped near maxLBow 2.
        Near(1.0337f, c.rope.transform.localScale.y, 0.01f);
        Near(2, c.cranRod.transform.localScale.y, 0.05f);
        c.StateBody = c.StateLBow = -1;
        c.UpPointerDown();
        Run(8);
        Near(-10, Yaw(c.body), 0.4f);
        // Reversing both parts and holding up for 8 s brings the body to -10°, the boom back near
        // its start scale and the rope down to about 0.1.
        Near(0.3210275f, c.cranRod.transform.localScale.y, 0.05f);
        Near(0.1f, c.rope.transform.localScale.y, 0.01f);
        // Dropping the crane to y -115 and running one frame is enough to bring up the game-over
        // panel.
        c.transform.position = new Vector3(0, -115, 0);
        Engine.Frame();
        Assert.True(m.gameOverPanel.activeSelf);
    }

    MobileCrane Sticks()
    {
        return Add<MobileCrane>(Obj("MobileCrane"), c =>
        {
            c.rcc_Ui = Hidden("RccUi");
            c.controlsFreak = Hidden("Sticks");
            c.body = T("Body");
            c.lBow = T("Boom");
            c.arm2 = T("Arm2");
            c.arm3 = T("Arm3");
            c.minBody = -10;
            c.maxBody = c.maxLBow = 10;
            c.minArmEx = 1;
            c.bodycontroll = "Swing";
            c.LBowRotation = "Luff";
            c.ropecontroll = "Rope";
            c.ArmEx = "Arm";
            c.RopeExtensionSpeed = 2;
            c.RopeShortenSpeed = 0.5f;
        });
    }

    /// <summary>
    /// Reads the private m_fRopeExtension field by reflection, because the rope length shows only
    /// there.
    /// </summary>
    static float Extension(MobileCrane c) =>
        (float)typeof(MobileCrane).GetField("m_fRopeExtension", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(c);

    static void Sticks(float swing, float luff, float arm, float rope)
    {
        CF2Input.SetAxis("Swing", swing);
        CF2Input.SetAxis("Luff", luff);
        CF2Input.SetAxis("Arm", arm);
        CF2Input.SetAxis("Rope", rope);
    }

    [Fact]
    public void MobileCraneMovesFromTheSticksItsFieldsName()
    {
        MobileCrane c = Sticks();
        Sticks(1, 1, -1, -1);
        Run(0.2f);
        Assert.Equal(4f, Yaw(c.body), 3);
        Assert.Equal(4f, A(c.lBow.localEulerAngles.x), 3);
        Assert.Equal(0.5f, c.arm3.localPosition.z, 3);
        Assert.Equal(0f, c.arm2.localPosition.z, 3);
        // Swing and luff turn 20°/s, giving 4° after 0.2 s. An arm axis of -1 slides arm3 out to
        // 0.5 (2.5 per second) while arm2 stays put. A rope axis of -1 adds RopeExtensionSpeed ×
        // 0.2 = 0.4.
        Assert.Equal(0.4f, Extension(c), 3);
    }

    [Fact]
    public void MobileCraneKeepsLimitsSlidesInOrderAndIgnoresHalfSticks()
    {
        MobileCrane c = Sticks();
        Sticks(-1, -1, -1, 1);
        Run(1.6f);
        Near(-10, Yaw(c.body), 0.4f);
        Near(0, A(c.lBow.localEulerAngles.x), 0.4f);
        // Luff stops at 0 because minLBow is left at its default. Arm3 slides out first and arm2
        // follows, and both end near minArmEx 1.
        Near(1, c.arm2.localPosition.z, 0.05f);
        Near(1, c.arm3.localPosition.z, 0.05f);
        // A rope axis of +1 lowers the extension to -2.4 after 1.6 s, a rate of 1.5 per second.
        Assert.Equal(-2.4f, Extension(c), 3);
        Sticks(1, 1, 1, 0);
        Run(0.2f);
        // Retraction runs the other way round: arm2 comes back first (1 to 0.5 in 0.2 s) while
        // arm3 stays at 1.
        Assert.Equal(0.5f, c.arm2.localPosition.z, 3);
        Assert.Equal(1f, c.arm3.localPosition.z, 3);
        Run(2);
        Near(10, Yaw(c.body), 0.4f);
        Near(10, A(c.lBow.localEulerAngles.x), 0.4f);
        Near(0, c.arm3.localPosition.z, 0.05f);
        // Axis values of ±0.9 move nothing, so the body stays at its 10° limit instead of turning
        // back.
        Sticks(-0.9f, -0.9f, -0.9f, -0.9f);
        Run(0.2f);
        Near(10, Yaw(c.body), 0.4f);
    }

    MobileTowerCrane Tower(int level)
    {
        Level(level);
        return Add<MobileTowerCrane>(Body("Tower"), c =>
        {
            c.body = T("Body");
            c.lBow = T("Boom");
            c.minBody = c.minLBow = -10;
            c.maxBody = c.maxLBow = 10;
            c.operatingControls = Hidden("Controls");
            // Both extending parts start at local x -0.08 and are turned to y 270. The follow
            // point is a child of the boom at local (3,0,0).
            c.extendPart1 = T("Part1", -0.08f).gameObject;
            c.extendPart2 = T("Part2", -0.08f, 1).gameObject;
            c.extendPart1.transform.localEulerAngles = c.extendPart2.transform.localEulerAngles = new Vector3(0, 270, 0);
            c.rope = Rope(0.005611429f);
            c.hook = Obj("Hook");
            c.followPoint = T("Follow", 3, 0, 0, c.lBow.gameObject);
        });
    }

    [Fact]
    public void TowerCraneMovesCarriesTheHookAndDiesOnTheDestroyer()
    {
        GameManager m = Manager();
        MobileTowerCrane c = Tower(1);
        c.rope.transform.eulerAngles = new Vector3(10, 30, 0);
        c.StateBody = c.StateLBow = c.StateExtexShrink = 1;
        c.DownUpStat = -1;
        Run(0.06f);
        // The rope's x tilt of 10° is cleared to 0 while its heading of 30° is kept.
        Assert.Equal(0, A(c.rope.transform.eulerAngles.x), 3);
        Assert.Equal(30, c.rope.transform.eulerAngles.y, 3);
        Assert.True(c.operatingControls.activeSelf);
        Assert.Equal(1.2f, Yaw(c.body), 3);
        // After 0.06 s the body has yawed 1.2° (20°/s) and the boom has tilted 0.9° (15°/s). Part1
        // has moved from -0.08 to -0.02 (1 per second). With DownUpStat at -1, the rope has grown
        // by 0.0003 (0.005 per second).
        Assert.Equal(0.9f, A(c.lBow.localEulerAngles.z), 3);
        Assert.Equal(-0.02f, c.extendPart1.transform.localPosition.x, 3);
        Assert.Equal(0.005911429f, c.rope.transform.localScale.y, 6);
        c.StateBody = c.StateLBow = c.StateExtexShrink = c.DownUpStat = 0;
        Engine.Frame();
        // The hook takes both the follow point's world position and its world rotation.
        Assert.Equal(c.followPoint.position, c.hook.transform.position);
        Assert.Equal(c.followPoint.eulerAngles, c.hook.transform.eulerAngles);
        Destroyer(c.gameObject);
        Assert.True(m.gameOverPanel.activeSelf);
    }

    [Fact]
    public void TowerCraneKeepsLimitsAndHidesControlsOnLevel8()
    {
        MobileTowerCrane c = Tower(8);
        c.StateBody = c.StateLBow = c.StateExtexShrink = c.DownUpStat = 1;
        Run(1);
        Assert.False(c.operatingControls.activeSelf);
        Near(10, Yaw(c.body), 0.4f);
        Near(10, A(c.lBow.localEulerAngles.z), 0.3f);
        // Part1 stops near x 0. With DownUpStat at 1, the rope stays at its start scale of
        // 0.005611429 rather than shrinking.
        Near(0, c.extendPart1.transform.localPosition.x, 0.02f);
        Assert.Equal(0.005611429f, c.rope.transform.localScale.y, 6);
        c.StateBody = c.StateLBow = c.StateExtexShrink = c.DownUpStat = -1;
        Run(3);
        Near(-10, Yaw(c.body), 0.4f);
        Near(-10, A(c.lBow.localEulerAngles.z), 0.3f);
        Near(-0.0809f, c.extendPart1.transform.localPosition.x, 0.02f);
        // After 3 s reversed, part1 is back near -0.0809 and the rope has grown to about
        // 0.01652665.
        Near(0.01652665f, c.rope.transform.localScale.y, 0.0001f);
    }

    Hook HookAndLoad(Vector3 loadAt, out GameObject load)
    {
        load = Load(loadAt);
        // The hook is a Body at (0,5,0), so its Rigidbody lets the physics pair it with the load,
        // which has none. The placing point sits at (20,0,0) and is turned to y 90.
        return Add<Hook>(Body("Hook", 5), k =>
        {
            k.placingObjPos = T("Place", 20);
            k.placingObjPos.eulerAngles = new Vector3(0, 90, 0);
            k.animationSpeed = 1;
        });
    }

    static GameObject Load(Vector3 at)
    {
        GameObject load = Obj("Load", tag: "PickMe", at: at);
        Add<BoxCollider>(load);
        Obj("Marker", load);
        return load;
    }

    static GameObject Drop(float x) => Add<BoxCollider>(Obj("Drop", tag: "DropHere", at: new Vector3(x, 5, 0))).gameObject;

    [Fact]
    public void HookPicksALoadAndSetsItAtThePlacingPoint()
    {
        Hook h = HookAndLoad(new Vector3(0, 5, 0), out GameObject load);
        Run(0.6f);
        Assert.Same(h.transform, load.transform.parent);
        Assert.False(load.transform.GetChild(0).gameObject.activeSelf);
        // A load that starts inside the hook is parented to the hook and has its child marker
        // hidden. It hangs 2 below the hook, at (0,3,0).
        Assert.Equal(new Vector3(0, 3, 0), load.transform.position);
        GameObject drop = Drop(4);
        Run(1.1f);
        Assert.False(drop.activeSelf);
        // Once a DropHere object is in the scene, the hook deactivates it and sets the load on the
        // placing point's world position and rotation.
        Assert.Equal(h.placingObjPos.position, load.transform.position);
        Assert.Equal(h.placingObjPos.eulerAngles, load.transform.eulerAngles);
        h.transform.position = new Vector3(0, 20, 0);
        Engine.Frame();
        // After placing, the load no longer follows the hook: moving the hook to y 20 leaves the
        // load where it was.
        Assert.Equal(h.placingObjPos.position, load.transform.position);
    }

    [Fact]
    public void HookHoldsOneLoadAndDropsOnlyWhenHolding()
    {
        Hook h = HookAndLoad(new Vector3(30, 0, 0), out GameObject load);
        GameObject drop = Drop(0);
        Run(0.1f);
        // A drop spot that overlaps the hook stays active while the hook holds nothing.
        Assert.True(drop.activeSelf);
        drop.SetActive(false);
        load.transform.position = h.transform.position;
        Run(0.1f);
        GameObject second = Load(h.transform.position);
        Run(0.1f);
        // After the hook takes the first load, a second load placed at the hook is not parented,
        // so the hook holds only one.
        Assert.Null(second.transform.parent);
    }

    static GameObject Pile(int pieces)
    {
        GameObject pile = Obj("Pile");
        for (int i = 0; i < pieces; i++)
        {
            Obj("Piece", pile);
        }
        return pile;
    }

    progressOnBtnDown Hold(GameObject pile, float rate, System.Action done)
    {
        GameObject button = Obj("Button");
        Add<Image>(button, i => i.fillAmount = 0);
        progressOnBtnDown p = Add<progressOnBtnDown>(button, b =>
        {
            b.obj = pile;
            b.AttackRate = rate;
            // Wraps the System.Action in a lambda, because AddListener takes a UnityAction.
            b.OnComplete.AddListener(() => done());
        });
        // One frame runs before OnPressed, so the button component has started before the hold
        // begins.
        Engine.Frame();
        p.OnPressed();
        return p;
    }

    [Fact]
    public void HoldingClearsPiecesAndCompletesPast90Percent()
    {
        GameObject pile = Pile(30);
        int done = 0;
        Hold(pile, 0.1f, () => done++);
        Run(6);
        // Six seconds of holding at a rate of 0.1 leave 5 of the 30 pieces, and OnComplete fires
        // exactly once.
        Assert.Equal(5, pile.transform.childCount);
        Assert.Equal(1, done);
    }

    [Fact]
    public void HoldingStepsByAttackRateFrom2SecondsUntilReleased()
    {
        GameObject pile = Pile(30);
        progressOnBtnDown p = Hold(pile, 1, () => { });
        Run(1.9f);
        // Nothing is removed in the first 1.9 s of a hold, and one piece is gone by 2.1 s.
        Assert.Equal(30, pile.transform.childCount);
        Run(0.2f);
        Assert.Equal(29, pile.transform.childCount);
        p.OnRelease();
        Run(2);
        Assert.Equal(29, pile.transform.childCount);
        p.OnPressed();
        Engine.Frame();
        // After a release the count holds. A new press removes a piece within one frame, and the
        // next removal waits about AttackRate, since 0.5 s later the count is unchanged.
        Assert.Equal(28, pile.transform.childCount);
        Run(0.5f);
        Assert.Equal(28, pile.transform.childCount);
    }

    [Fact]
    public void RemovingObjectsRemovesAPieceEveryAttackRate()
    {
        GameObject pile = Pile(5);
        Add<RemovingObjects>(Obj("Remover"), r =>
        {
            r.obj = pile;
            r.AttackRate = 0.5f;
        });
        Run(2);
        // No piece goes in the first 2 s. By 3.1 s three have gone, about one every 0.5 s.
        Assert.Equal(5, pile.transform.childCount);
        Run(1.1f);
        Assert.Equal(2, pile.transform.childCount);
    }
}
