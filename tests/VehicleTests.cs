/*
 * Drives the construction-vehicle behaviours through simulated scene time and checks what can be
 * observed: positions, angles, active flags and which vehicle holds player control. Each test
 * builds a small scene with the static builders (Car, Zone, Load, Mission, Rig) or a vehicle
 * factory (Dozer, Digger, Mixer, Jack). It then advances time with Run or Engine.Frame and asserts
 * the resulting state. Rig gives every null public field of the component a fresh inactive object
 * before the test's own setter runs, so setters can use or replace those objects. Triggers are
 * fired by moving a zone or load from its parking height of y 50 onto the vehicle.
 */
using System.Linq;
using com.ootii.Cameras;
using ControlFreak2;
using UnityEngine;
using UnityStandardAssets.Cameras;
using Xunit;

public class VehicleTests : SceneTest
{
    /// <summary>
    /// Shared across all tests and only ever pre-incremented, so each placeholder Rig creates gets
    /// its own x position: 1, 2, 3 and so on.
    /// </summary>
    static int n;

    /// <summary>
    /// Adds T and walks its public fields by reflection; each field still null gets a new inactive
    /// object named after the field. Transform fields receive its transform and GameObject fields
    /// the object itself; a null field of any other type is set to null again, though a placeholder
    /// is still created. The optional set callback runs last, so it can read the placeholders or
    /// overwrite them.
    /// </summary>
    static T Rig<T>(GameObject go, System.Action<T> set = null) where T : Component => Add<T>(go, c =>
    {
        foreach (var f in typeof(T).GetFields().Where(f => f.GetValue(c) == null))
        {
            Transform t = Obj(f.Name, active: false, at: new Vector3(++n, 0, 0)).transform;
            f.SetValue(c, f.FieldType == typeof(Transform) ? t : f.FieldType == typeof(GameObject) ? t.gameObject : null);
        }
        set?.Invoke(c);
    });

    /// <summary>
    /// The RCC controller is what the tests read canControl, gasInput and speed from. With body
    /// set, a Rigidbody and BoxCollider are added so the car takes part in physics contacts and
    /// trigger events.
    /// </summary>
    static GameObject Car(string name, bool body = false, string tag = null)
    {
        GameObject c = Obj(name, tag: tag);
        Add<RCC_CarControllerV3>(c);
        Obj("Cab", c, active: false);
        if (body)
        {
            Add<Rigidbody>(c);
            Add<BoxCollider>(c);
        }
        return c;
    }

    static RCC_CarControllerV3 Rcc(GameObject g) => g.GetComponent<RCC_CarControllerV3>();

    /// <summary>
    /// Parked at y 50, away from the vehicles, so a test chooses when the trigger fires by moving
    /// the zone to the origin.
    /// </summary>
    static GameObject Zone(string name, string tag = null)
    {
        GameObject z = Obj(name, tag: tag, at: new Vector3(0, 50, 0));
        Add<BoxCollider>(z).isTrigger = true;
        return z;
    }

    /// <summary>
    /// A PickAble box parked at y 50 like a zone; with body set it also gets a Rigidbody, and the
    /// same object is returned either way.
    /// </summary>
    static GameObject Load(bool body = false)
    {
        GameObject l = Obj("Load", tag: "PickAble", at: new Vector3(0, 50, 0));
        Add<BoxCollider>(l);
        return body ? Add<Rigidbody>(l).gameObject : l;
    }

    /// <summary>
    /// Gives MissionAI its story text, audio source, a hidden panel and a panel child; the mixer
    /// test later reads txtStory and missionPanel.
    /// </summary>
    static MissionAI Mission() => Add<MissionAI>(Obj("Mission"), m =>
    {
        m.txtStory = Add<UnityEngine.UI.Text>(Obj("Story"));
        m.audioSource = Add<AudioSource>(m.gameObject);
        m.missionPanel = Hidden("Panel");
        m.panelChild = Obj("PanelChild");
    });

    /// <summary>
    /// Unity reports Euler angles in 0..360, so anything above 180 is shifted down by 360 to let
    /// negative angles be asserted: 330 becomes -30, while 180 stays 180.
    /// </summary>
    static float A(float a) => a > 180 ? a - 360 : a;

    /// <summary>
    /// The level is set before any object is created. The mission, sand particles and the given
    /// number of PickAble loads are added next. The loader and mixer are full cars, and the camera
    /// components go onto Rig's placeholder objects for the player and free-look cameras.
    /// handAngleMax 30 is the hand angle the level 9 test expects after unloading.
    /// </summary>
    Buildozer Dozer(int level, int loads)
    {
        Level(level);
        Mission();
        Add<SandParticles>(Obj("Sand"));
        for (int i = 0; i < loads; i++)
        {
            Obj("Load", tag: "PickAble");
        }
        return Rig<Buildozer>(Car("Dozer"), b =>
        {
            b.container1 = Obj("Container1");
            b.loader = Car("Loader");
            b.mixture = Car("Mixer");
            Add<RCC_Camera>(b.playerCam);
            Add<FreeLookCam>(b.freeRegCame);
            b.handAngleMax = 30;
        });
    }

    [Fact]
    public void BulldozerOnLevel9LoadsUnloadsAndHandsOverToTheMixer()
    {
        // Seventeen loads are created; after one load-and-unload cycle the test expects
        // totalObjects to read 16.
        var d = Dozer(9, 17);
        var loads = GameObject.FindGameObjectsWithTag("PickAble");
        var car = Rcc(d.gameObject);
        // Full gas for 0.1 s is expected to snap the level 9 dozer to level9Position and take
        // control away. The silencer particles go off one frame after the gas returns to zero.
        car.gasInput = 1;
        Run(0.1f);
        Assert.Equal(d.level9Position.transform.position, d.transform.position);
        Assert.False(car.canControl);
        Assert.True(d.animatObject.activeSelf);
        Assert.True(d.silencerParticles.activeSelf);
        car.gasInput = 0;
        Engine.Frame();
        Assert.False(d.silencerParticles.activeSelf);

        // Two LoadFront calls in a row destroy only the first load; the second survives, and a
        // later LoadFront still leaves canControl true.
        d.LoadFront(loads[0]);
        d.LoadFront(loads[1]);
        Assert.True(d.handMesh.activeSelf);
        // After 1 s the front is at 20 degrees; 3.6 s later the hand is at -55 and control has
        // come back.
        Run(1f);
        Assert.Equal(20, A(d.front.transform.localEulerAngles.x), 1);
        Run(3.6f);
        Assert.Equal(-55, A(d.hand.transform.localEulerAngles.x), 1);
        Assert.True(car.canControl);
        Assert.True(loads[0] == null && loads[1] != null);
        d.LoadFront(loads[1]);
        Assert.True(car.canControl);

        // Within 2.1 s of unloading, the hand reaches handAngleMax (30), the hand mesh hides and
        // the hand's first child is set to local z 0.85.
        d.UnloadFront();
        d.UnloadFront();
        Assert.Equal(16, d.totalObjects);
        Run(2.1f);
        Assert.Equal(30, A(d.hand.transform.localEulerAngles.x), 1);
        Assert.False(d.handMesh.activeSelf);
        Assert.Equal(new Vector3(0, 0, .85f), d.hand.transform.GetChild(0).localPosition);
        // After another 2.5 s the upcoming sand is at y 0.5 and hidden, and control and the
        // free-look target have passed to the mixer.
        Run(2.5f);
        Assert.Equal(.5f, d.upcomingSand.transform.position.y, 2);
        Assert.True(Rcc(d.mixture).canControl);
        Assert.Equal(d.mixture.transform, d.freeRegCame.GetComponent<FreeLookCam>().Target);
        Assert.False(d.upcomingSand.activeSelf);
        // By 5.5 s later both hand and front are back at 0 degrees.
        Run(5.5f);
        Assert.Equal(0, A(d.hand.transform.localEulerAngles.x), 1);
        Assert.Equal(0, A(d.front.transform.localEulerAngles.x), 1);
    }

    [Theory]
    [InlineData(1, 4)]
    [InlineData(3, 2)]
    [InlineData(4, 2)]
    [InlineData(6, 8)]
    public void BulldozerUnloadDependsOnTheLevel(int level, int loads)
    {
        // One load and unload per level. Only level 1 shows container2, sets upComingValue to 0.9
        // and leaves the upcoming sand at y 0. The other levels show container1 and raise the sand
        // to 0.5. The loader gains control only on levels 3 and 6.
        var d = Dozer(level, loads);
        Run(0.1f);
        d.LoadFront(GameObject.FindGameObjectWithTag("PickAble"));
        Run(4.6f);
        d.UnloadFront();
        Run(4.1f);
        Assert.Equal(level == 1, d.container2.activeSelf);
        Assert.Equal(level != 1, d.container1.activeSelf);
        Assert.Equal(level == 1 ? .9f : 0, Object.FindObjectOfType<SandParticles>().upComingValue);
        Assert.Equal(level == 1 ? 0 : .5f, d.upcomingSand.transform.position.y, 2);
        Assert.Equal(level is 3 or 6, Rcc(d.loader).canControl);
    }

    [Fact]
    public void BladePickupsFillTheBarAndCompleteTheLevel()
    {
        // With numToPick 3, each OnTrigger adds a third to the bar and hides the sand it was
        // given, and the third pickup opens the level-complete panel. After the first pickup, the
        // blade's child at index 1 is active in the hierarchy.
        var m = Manager();
        var b = Rig<BildozerControls>(Obj("Dozer"), c =>
        {
            c.numToPick = 3;
            c.progress = Bar();
            Obj("Item0", c.objOnBlade, active: false);
            Obj("Item1", c.objOnBlade, active: false);
        });
        Run(0.1f);
        GameObject[] sand = { Obj(), Obj(), Obj() };
        b.OnTrigger(sand[0]);
        Assert.Equal(1 / 3f, b.progress.fillAmount, 3);
        Assert.False(sand[0].activeSelf);
        Assert.True(b.objOnBlade.transform.GetChild(1).gameObject.activeInHierarchy);
        b.OnTrigger(sand[1]);
        Assert.False(m.levelCompletePanel.activeSelf);
        b.OnTrigger(sand[2]);
        Assert.True(m.levelCompletePanel.activeSelf);
    }

    /// <summary>
    /// Physical excavator with renderers on both chains for the scrolling check. Its limits are
    /// body ±10, boom ±5 and arm ±3 degrees.
    /// </summary>
    ExcavatorControl Digger() => Rig<ExcavatorControl>(Car("Excavator", true), e =>
    {
        e.chainRigh = Add<Renderer>(Obj("ChainR"));
        e.chainLeft = Add<Renderer>(Obj("ChainL"));
        e.moveSpeed = 1;
        (e.minBody, e.maxBody, e.minLBow, e.maxLBow, e.minArm, e.maxArm) = (-10, 10, -5, 5, -3, 3);
    });

    [Fact]
    public void ExcavatorFillsAndEmptiesTheBucket()
    {
        // Moving the PickAble pile onto the excavator fills the bucket within 2.1 s: the hand is
        // at 49 degrees, sand shows in it, the ground sand shrinks to 0.7 and onpick has fired
        // once. Moving the thrower zone over then empties the bucket into the loader, whose sand
        // grows to 1.3 with one onSandDrop.
        var e = Digger();
        int picks = 0, drops = 0;
        e.onpick.AddListener(() => picks++);
        e.onSandDrop.AddListener(() => drops++);
        GameObject pile = Zone("Pile", "PickAble"), thrower = Zone("Thrower"), bin = Zone("Destroy");
        Run(0.1f);
        pile.transform.position = Vector3.zero;
        Run(2.1f);
        Assert.Equal(49, e.hand.localEulerAngles.z, 1);
        Assert.True(e.sandInhand.activeSelf);
        Assert.Equal(.7f, e.sandOnGround.transform.localScale.y, 3);
        Assert.Equal(1, picks);
        thrower.transform.position = Vector3.zero;
        Run(3.1f);
        Assert.False(e.sandInhand.activeSelf);
        Assert.Equal(1.3f, e.loaderSand.transform.localScale.y, 3);
        Assert.Equal(1, drops);
        // The thrower is moved away for one frame and back, so a fresh enter can occur. A physical
        // load that arrives next is parented to pickObjectsParent and does not raise a second
        // drop.
        thrower.transform.position = Vector3.up * 50;
        Engine.Frame();
        thrower.transform.position = Vector3.zero;
        GameObject load = Load(true);
        load.transform.position = Vector3.zero;
        Run(0.1f);
        Assert.Equal(1, drops);
        Assert.Equal(e.pickObjectsParent.transform, load.transform.parent);
        // The zone named Destroy is itself gone one frame after it reaches the excavator.
        bin.transform.position = Vector3.zero;
        Engine.Frame();
        Assert.True(bin == null);
    }

    /// <summary>
    /// Holding all three axes at ±1 for 1 s leaves body, boom and arm at ±10.4, ±5.4 and ±3.2
    /// degrees, slightly past the limits of 10, 5 and 3. At 0.9 nothing moves.
    /// </summary>
    [Theory]
    [InlineData(1f, 10.4f, 5.4f, 3.2f)]
    [InlineData(-1f, -10.4f, -5.4f, -3.2f)]
    [InlineData(.9f, 0f, 0f, 0f)]
    public void ExcavatorPartsTurnAtAFullAxisWithinLimits(float axis, float body, float boom, float arm)
    {
        var e = Digger();
        CF2Input.SetAxis("ExcvatorHor", axis);
        CF2Input.SetAxis("ExcvatorVer", axis);
        CF2Input.SetAxis("ExcvatorArmVer", axis);
        Run(1f);
        Assert.Equal(body, A(e.body.localEulerAngles.y), 1);
        Assert.Equal(boom, A(e.lBow.localEulerAngles.z), 1);
        Assert.Equal(arm, A(e.arm.localEulerAngles.z), 1);
    }

    [Fact]
    public void ABucketHitCarriesOnePickAble()
    {
        var e = Digger();
        GameObject a = Load(true), b = Load(true);
        Run(0.1f);
        a.transform.position = Vector3.zero;
        Run(0.1f);
        b.transform.position = Vector3.zero;
        Run(0.1f);
        Assert.Equal(e.pickObjectsParent.transform, a.transform.parent);
        Assert.Null(b.transform.parent);
    }

    /// <summary>
    /// Each case sets both thresholds together: speed 1 at y -114.59 scrolls both chain textures
    /// and shows game over, while speed 0.99 at y -114.58 does neither.
    /// </summary>
    [Theory]
    [InlineData(1f, -114.59f, true)]
    [InlineData(.99f, -114.58f, false)]
    public void TracksScrollFromSpeed1AndFallingEndsTheGame(float speed, float y, bool on)
    {
        var m = Manager();
        var e = Digger();
        Rcc(e.gameObject).speed = speed;
        e.transform.position = new Vector3(0, y, 0);
        Run(0.1f);
        Assert.Equal(on, new[] { e.chainLeft, e.chainRigh }.All(r => r.material.GetTextureOffset("_MainTex").x > 0));
        Assert.Equal(on, m.gameOverPanel.activeSelf);
    }

    /// <summary>
    /// A stick at 0.9 leaves the body at 0. At 1 it turns to the maximum of 10 within a second, and
    /// at -1 to -10, which Unity reports as 350 and A turns back into -10.
    /// </summary>
    [Fact]
    public void BodyTurnsByAFullStickWithinItsLimits()
    {
        var c = Add<BasicMoveControls>(Obj("Crane"), b =>
        {
            b.horString = "Hor";
            b.body = Obj("Body").transform;
            (b.minBody, b.maxBody) = (-10, 10);
        });
        CF2Input.SetAxis("Hor", .9f);
        Run(1f);
        Assert.Equal(0, c.body.localEulerAngles.y);
        CF2Input.SetAxis("Hor", 1);
        Run(1f);
        Assert.Equal(10, c.body.localEulerAngles.y, 1);
        CF2Input.SetAxis("Hor", -1);
        Run(1f);
        Assert.Equal(-10, A(c.body.localEulerAngles.y), 1);
    }

    /// <summary>
    /// Besides the truck this adds a game manager, a mission, a CameraController rig and a
    /// free-look camera with wall-clip protection, all of which the hand-over tests read. The mixer
    /// starts under player control.
    /// </summary>
    Mixture Mixer(int level)
    {
        Level(level);
        Manager();
        Mission();
        Add<CameraController>(Obj("Rig"));
        Add<ProtectCameraFromWallClip>(Add<FreeLookCam>(Obj("FreeLook")).gameObject);
        return Rig<Mixture>(Car("Mixer", true), m =>
        {
            m.forkLifter = Car("ForkLifter");
            m.mixtureControls = Obj("MixerControls");
            Rcc(m.gameObject).canControl = true;
        });
    }

    [Fact]
    public void MixerParksAndPoursToCompleteLevel5()
    {
        // On level 5 the rotating part starts at 5 degrees. Entering the Destination zone destroys
        // the zone. Within 1.5 s the mixer sits at newPosition with its controls shown, the
        // mission panel reopens with the fill prompt, and the unload button is scaled below 1.
        var m = Mixer(5);
        var ai = Object.FindObjectOfType<MissionAI>();
        GameObject goal = Zone("Goal", "Destination");
        Run(0.1f);
        Assert.Equal(5, m.rotatePart.transform.localEulerAngles.x, 1);
        // The panel is hidden first so that its reappearance can be asserted.
        ai.missionPanel.SetActive(false);
        goal.transform.position = Vector3.zero;
        Run(0.1f);
        Assert.True(goal == null);
        Run(1.5f);
        Assert.True(m.controls.activeSelf);
        Assert.Equal(m.newPosition.position, m.transform.position);
        Assert.True(ai.missionPanel.activeSelf);
        Assert.Equal("Press button to fill area", ai.txtStory.text);
        Assert.True(m.btnUnlod.transform.localScale.x < 1);
        // Unloading hides the button; the filling particles are on 2.1 s later, and the level
        // completes within 20 s after that.
        m.UnloadMixture();
        Assert.False(m.btnUnlod.activeSelf);
        Run(2.1f);
        Assert.True(m.fillingParticles.activeSelf);
        Run(20f);
        Assert.True(GameManager.instance.levelCompletePanel.activeSelf);
    }

    [Theory]
    [InlineData(4)]
    [InlineData(9)]
    public void MixerStartDependsOnTheLevel(int level)
    {
        // Level 4 starts with the thrower on and level 9 with the filling particles on. On neither
        // level does unloading complete the level within 22 s.
        var m = Mixer(level);
        Run(0.1f);
        Assert.Equal(level == 4, m.thrower.activeSelf);
        Assert.Equal(level == 9, m.fillingParticles.activeSelf);
        m.UnloadMixture();
        Run(22.1f);
        Assert.False(GameManager.instance.levelCompletePanel.activeSelf);
    }

    [Fact]
    public void MixerHandsOverToThePumpOnLevel7()
    {
        // On level 7, reaching the goal moves the mixer to level7NewPosition and anchors the
        // camera on the pump's filling object with the particles on. 6.5 s later the pump controls
        // show and the camera anchor becomes camFollwPart.
        var m = Mixer(7);
        var cam = Object.FindObjectOfType<CameraController>();
        GameObject goal = Zone("Goal", "Destination");
        Run(0.1f);
        goal.transform.position = Vector3.zero;
        Run(1.6f);
        Assert.Equal(m.level7NewPosition.transform.position, m.transform.position);
        Assert.Equal(m.pumpFillingObject.transform, cam.Anchor);
        Assert.True(m.fillingParticles.activeSelf);
        Run(6.5f);
        Assert.True(m.pumpControls.activeSelf);
        Assert.Equal(m.camFollwPart.transform, cam.Anchor);
    }

    [Fact]
    public void MixerHandsOverToTheForkLifterAndCrane()
    {
        // Both switches are coroutines started directly and finish within 2.6 s. The fork lifter
        // switch moves control, controls and the free-look target to the fork lifter. The crane
        // switch places the crane, shows its objects, deactivates the mixer and sets the wall-clip
        // distance to 30.
        var m = Mixer(1);
        var cam = Object.FindObjectOfType<FreeLookCam>();
        Run(0.1f);
        m.StartCoroutine(m.SwitchToForkLifter());
        Run(2.6f);
        Assert.True(Rcc(m.forkLifter).canControl);
        Assert.False(Rcc(m.gameObject).canControl);
        Assert.True(m.forkLifterContrls.activeSelf && m.activForForklifter.activeSelf);
        Assert.False(m.mixtureControls.activeSelf);
        Assert.Equal(m.forLifterPosition.transform.position, m.forkLifter.transform.position);
        Assert.Equal(m.forkLifter.transform, cam.Target);
        m.StartCoroutine(m.SwitchToCrane());
        Run(2.6f);
        Assert.Equal(m.cranPosition.transform.position, m.crane.transform.position);
        Assert.True(m.craneFreak.activeSelf && m.cranControls.activeSelf && m.placer.activeSelf && m.activeObjects.activeSelf);
        Assert.False(m.gameObject.activeSelf);
        Assert.Equal(30, cam.GetComponent<ProtectCameraFromWallClip>().closestDistance);
    }

    /// <summary>
    /// myObject is set back to null after Rig's pass; the level test later compares a picked load
    /// against it. The Loader-tagged car gets a collider and is parked at y 50 until a test brings
    /// it in.
    /// </summary>
    PalletJack Jack(int level)
    {
        Level(level);
        Mission();
        return Rig<PalletJack>(Car("Jack", true), p =>
        {
            p.myObject = null;
            p.lifter = Obj("Lifter");
            p.loader = Car("Loader", tag: "Loader");
            p.loader.transform.position = new Vector3(0, 50, 0);
            Add<BoxCollider>(p.loader);
            Add<RCC_Camera>(p.playerCam);
            Rcc(p.gameObject).canControl = true;
        });
    }

    [Fact]
    public void PalletJackLiftsAndUnloadsALoad()
    {
        // A load reaching the jack takes control away. Within 1.6 s control returns, the load
        // hangs from the lifter at y 0.5 and its Arrow child is hidden. The Final zone shows the
        // unload button. Unload lowers the load to -0.73, detaches and untags it, and hides the
        // button.
        var p = Jack(1);
        GameObject load = Load(), final = Zone("Final");
        Obj("Arrow", load);
        Run(0.1f);
        load.transform.position = Vector3.zero;
        Run(0.1f);
        Assert.False(Rcc(p.gameObject).canControl);
        Run(1.6f);
        Assert.True(Rcc(p.gameObject).canControl);
        Assert.Equal(p.lifter.transform, load.transform.parent);
        Assert.False(load.transform.Find("Arrow").gameObject.activeSelf);
        Assert.Equal(.5f, load.transform.position.y, 1);
        final.transform.position = Vector3.zero;
        Run(0.1f);
        Assert.True(p.btnUnload.activeSelf);
        p.Unload();
        Run(1.5f);
        Assert.Equal(-.73f, load.transform.position.y, 1);
        Assert.Null(load.transform.parent);
        Assert.Equal("Untagged", load.tag);
        Assert.False(p.btnUnload.activeSelf);
    }

    [Theory]
    [InlineData(1, true)]
    [InlineData(3, false)]
    [InlineData(7, true)]
    [InlineData(9, false)]
    public void PalletJackHandsOverToTheLoaderByLevel(int level, bool hands)
    {
        // Level 7 starts the jack at level7Position without control. When the loader reaches the
        // jack after a pickup, the load moves onto loaderPlacePos under the loader. Only levels 1
        // and 7 then give the loader control; on the others the jack takes the next load as
        // myObject.
        var p = Jack(level);
        GameObject load = Load();
        Run(0.1f);
        Assert.Equal(level == 7, p.transform.position == p.level7Position.transform.position && !Rcc(p.gameObject).canControl);
        load.transform.position = p.transform.position;
        Run(1.1f);
        p.loader.transform.position = p.transform.position;
        Run(1.1f);
        Assert.Equal(p.loader.transform, load.transform.parent);
        Assert.Equal(p.loaderPlacePos.transform.position, load.transform.position);
        Run(2.1f);
        Assert.Equal(hands, Rcc(p.loader).canControl);
        GameObject next = Load();
        next.transform.position = p.transform.position;
        Run(0.1f);
        Assert.Equal(!hands, next == p.myObject);
    }
}
