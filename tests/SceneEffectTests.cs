/*
 * Exercises scene-effect and interaction components: each is built with its fields set up front,
 * then driven by frames, timed runs, moves into colliders and messages sent by name, and the
 * results are checked. Move places an object and runs one frame, and most trigger and collision
 * checks get their enter or exit that way. Find returns the first active object of a type, so
 * tests use it only where a single copy is expected, such as the spawned orange, bottle, wall
 * break or blast. Pre puts an object under a fresh hidden parent so it is inactive in the
 * hierarchy while serving as a prefab.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.Cameras;
using Xunit;

public class SceneEffectTests : SceneTest
{
    /// <summary>
    /// Counts OnPark messages so the parking test can see how often the trigger sent one.
    /// </summary>
    class Park : MonoBehaviour
    {
        public int n;
        /// <summary>
        /// Private and called nowhere in the test, so any count comes from a message sent by name.
        /// </summary>
        void OnPark() => n++;
    }

    static GameObject Pre(string name) => Obj(name, Hidden());

    static T Find<T>() where T : Object => Object.FindObjectOfType<T>();

    /// <summary>
    /// Returns the main texture offset as a Vector3 so it compares directly with the expected
    /// vectors.
    /// </summary>
    static Vector3 Offset(Material m) => m.GetTextureOffset("_MainTex");

    /// <summary>
    /// Returns the object rather than the collider so calls can nest.
    /// </summary>
    static GameObject Box(GameObject go, bool trigger = false) => Add<BoxCollider>(go, b => b.isTrigger = trigger).gameObject;

    static void Move(GameObject go, Vector3 to)
    {
        go.transform.position = to;
        Engine.Frame();
    }

    /// <summary>
    /// Seven camera points lie at x = 0 to 6. After 13.1 s the release button is up and the camera
    /// sits at point 2.
    /// </summary>
    [Fact]
    public void TheFactoryWashesCutsAndFillsTheGivenNumbers()
    {
        Image fill = Add<Image>(Obj("Fill", Hidden()));
        var u = Add<OrangeProcessingUnit>(Obj(), u =>
        {
            u.camPos = new Transform[7];
            for (int i = 0; i < 7; i++) u.camPos[i] = Obj(at: Vector3.right * i).transform;
            u.mainCam = Obj();
            u.containerDoor = Obj();
            u.orangeCuttingAnim = Add<Animator>(Obj());
            u.slicesParent = Obj();
            u.releaseButton = Hidden();
            u.btn_OrangeCutting = Hidden();
            u.btn_JuiceFill = Hidden();
            u.wash_Particles = Hidden();
            u.juicePipes = Hidden();
            // progressBar is the image on the fill's hidden parent, while the assertions read the
            // child image fill.
            u.progressBar = Add<Image>(fill.transform.parent.gameObject);
            u.orangeForCutting = Pre("Orange");
            u.orangeSlice = Pre("Slice");
            u.juiceBotle = Box(Pre("Bottle"));
            Add<CapsuleCollider>(u.orangeForCutting);
            // Every cutting position is one shared transform at the origin, and the bottle
            // positions below share another.
            u.cuttingStartPos = u.orangeAtCuttingPos = u.slicesEndPos = u.sliceinJuicerPos = Obj().transform;
            u.juiceBotle_Start_Pos = u.juiceBotle_Fill_Pos = u.juiceBotle_FinalPos = Obj().transform;
            u.numToCut = u.numToFill = 2;
        });
        Run(13.1f);
        Assert.True(u.releaseButton.activeSelf && u.mainCam.transform.position == u.camPos[2].position);
        u.OnOrangeReleaseBtn();
        Assert.True(u.wash_Particles.activeSelf && !u.containerDoor.activeSelf);
        for (int i = 1; i <= 2; i++)
        {
            // The first cut waits 14.1 s after release and the second 3.1 s. CuttingFunction is
            // started by hand on the orange copy, found by its capsule collider. After 6 s the
            // fill is 0.5 after the first cut and back to 0 after the second.
            Run(i == 1 ? 14.1f : 3.1f);
            u.OnOrangeCutting();
            Assert.Equal(1, u.orangeCuttingAnim.GetInteger("CutOrange"));
            u.StartCoroutine(u.CuttingFunction(Find<CapsuleCollider>().gameObject));
            Run(6f);
            Assert.Equal(i == 1 ? .5f : 0, fill.fillAmount);
        }
        for (int i = 1; i <= 2; i++)
        {
            // The first fill waits 11.2 s and the second 8.2 s. The bottle copy is passed to
            // SizeOnTriggerStay, and after 11.2 s the fill reads 1 / 2 and then 2 / 2.
            Run(i == 1 ? 11.2f : 8.2f);
            u.OnFillJuiceBtn();
            u.SizeOnTriggerStay(Find<BoxCollider>().gameObject);
            Run(11.2f);
            Assert.Equal(i / 2f, fill.fillAmount);
        }
        // Nine seconds after the last fill no active box collider is left, so the bottle copy is
        // gone.
        Run(9f);
        Assert.Null(Find<BoxCollider>());
    }

    /// <summary>
    /// Four rocks enter in turn. Each one starts its tween, shows the particle and shows the
    /// matching rock set; the fourth has no set. Between 5.9 s and 6.1 s each rock that stayed is
    /// deactivated, the particle hides and OnDestroyEvent fires. Rock index 2 is pulled back out
    /// first, so it stays active and adds no count, and n runs 1, 2, 2, 3.
    /// </summary>
    [Fact]
    public void ARockThatStaysIsCrushedAfterSixSecondsEvenAfterOneLeftAndRevealsTheNextSet()
    {
        rockCrushing c = Add<rockCrushing>(Obj(), r =>
        {
            r.Tag = "Rock";
            r.particle = Hidden();
            r.rockSet_1 = Hidden();
            r.rockSet_2 = Hidden();
            r.rockSet_3 = Hidden();
        });
        // The rigidbody and the trigger box on the crusher let the entering rocks register.
        Add<Rigidbody>(c.gameObject);
        Box(c.gameObject, true);
        int n = 0;
        c.OnDestroyEvent.AddListener(() => n++);
        GameObject[] sets = { c.rockSet_1, c.rockSet_2, c.rockSet_3 };
        for (int i = 0; i < 4; i++)
        {
            GameObject r = Box(Obj(tag: "Rock", at: Vector3.one * 5));
            // With autoPlay off, a playing tween shows that the crusher started it.
            DOTweenAnimation a = Add<DOTweenAnimation>(r, x => x.autoPlay = false);
            Move(r, Vector3.zero);
            Assert.True(a.tween.IsPlaying() && c.particle.activeSelf && (i == 3 || sets[i].activeSelf));
            if (i == 2)
            {
                Move(r, Vector3.one * 5);
                Assert.False(a.tween.IsPlaying());
            }
            Run(5.9f);
            Assert.True(r.activeSelf);
            Run(0.2f);
            Assert.True(r.activeSelf == (i == 2) && !c.particle.activeSelf && n == (i < 2 ? i + 1 : i));
        }
    }

    /// <summary>
    /// At 6.9 s the audio is playing and the light is at 0.1. By 7.1 s the audio has stopped, the
    /// mobile is still hidden and CitizenAnim is 27. By 8.1 s the mobile shows and the dialog is
    /// hidden. By 12.1 s the dialog shows text containing casino.
    /// </summary>
    [Fact]
    public void TheTvScenePlaysItsTimeline()
    {
        Text t = null;
        var tv = Add<WatchingTVAnim>(Obj(), w =>
        {
            w.actor_1 = Obj();
            w.directionalLight = Obj();
            w.dialogBox = Hidden();
            w.mobile = Hidden();
            Add<Animator>(w.actor_1);
            Add<Light>(w.directionalLight);
            t = Add<Text>(Obj("Text", w.dialogBox));
        });
        // The audio source is added to the same object after the callback, but before any frame
        // runs.
        AudioSource a = Add<AudioSource>(tv.gameObject);
        Run(6.9f);
        Assert.True(a.isPlaying && tv.directionalLight.GetComponent<Light>().intensity == .1f);
        Run(0.2f);
        Assert.False(a.isPlaying || tv.mobile.activeSelf);
        Assert.Equal(27, tv.actor_1.GetComponent<Animator>().GetInteger("CitizenAnim"));
        Run(1f);
        Assert.True(tv.mobile.activeSelf && !tv.dialogBox.activeSelf);
        Run(4f);
        Assert.True(tv.dialogBox.activeSelf && t.text.Contains("casino"));
    }

    /// <summary>
    /// Start shows the button. Pressing it hides the button and sets the SlotMachine bool. The
    /// animation-end call spawns the sparks at (0, 1, 0), and the win text shows within 3.1 s.
    /// </summary>
    [Fact]
    public void TheSlotMachineSpinsThenShowsTheWin()
    {
        Text t = null;
        var s = Add<UsingSlotMachine>(Obj(), m =>
        {
            m.slotMachBtn = Hidden();
            m.slotMachine = Obj();
            m.dialogBox = Hidden();
            m.particles = Pre("Sparks");
            m.particlesInstPos = Obj(at: Vector3.up).transform;
            Add<Animator>(m.slotMachine);
            Add<ParticleSystem>(m.particles);
            t = Add<Text>(Obj("Text", m.dialogBox));
        });
        Engine.Frame();
        Assert.True(s.slotMachBtn.activeSelf);
        s.OnSlotBtnPress();
        Assert.True(!s.slotMachBtn.activeSelf && s.slotMachine.GetComponent<Animator>().GetBool("SlotMachine"));
        s.OnSlotAnimEnd();
        Assert.Equal(Vector3.up, Find<ParticleSystem>().transform.position);
        Run(3.1f);
        Assert.True(s.dialogBox.activeSelf && t.text == "You Win $10000");
    }

    /// <summary>
    /// With the text "ab\rcd", only "a" shows after 1.04 s and the parent button is still off. By
    /// 1.24 s the text reads "\rcd" and the button is interactable.
    /// </summary>
    [Fact]
    public void TextIsTypedThenTheButtonBecomesClickable()
    {
        Button b = Add<Button>(Obj(), b => b.interactable = false);
        GameObject go = Obj("Text", b.gameObject);
        Text t = Add<Text>(go);
        Add<TyppingText>(go, x => x.text = "ab\rcd");
        Run(1.04f);
        Assert.True(t.text == "a" && !b.interactable);
        Run(0.2f);
        Assert.True(t.text == "\rcd" && b.interactable);
    }

    /// <summary>
    /// On the first frame the water button and progress UI show, and the player moves to myPos at
    /// (0, 1, 0). A particle hit grows the crop from scale 0.1 to 1 within 1.1 s, fills half the
    /// bar because numberToPlant is 2, and disables the crop's collider. Walking into
    /// CashCollectPoint hides it and enables the group's spot without changing the bar.
    /// </summary>
    [Fact]
    public void WaterGrowsCropsAndCashPointsRevealTheirGroup()
    {
        Image bar = Bar();
        MeshRenderer spot = Add<MeshRenderer>(Obj(), m => m.enabled = false);
        var p = Add<myControls3rdPerson>(Obj(), c =>
        {
            c.freelookCam = Hidden();
            c.trackPad = Hidden();
            c.waterBtn = Hidden();
            c.progressBar_UI = Hidden();
            c.progressBar = bar;
            c.isProgress = true;
            c.numberToPlant = 2;
            c.myPos = Obj(at: Vector3.up).transform;
            // One group whose single placing position is the disabled renderer's object, so its
            // renderer being enabled shows the reveal.
            c.group = new[] { new myControls3rdPerson.parent { PlacingPos = new[] { spot.gameObject } } };
            Add<ProtectCameraFromWallClip>(c.freelookCam);
        });
        Add<Rigidbody>(Box(p.gameObject));
        GameObject cash = Box(Obj("CashCollectPoint", at: Vector3.one * 9), true), crop = Box(Obj(at: Vector3.right * 3));
        crop.transform.localScale = Vector3.one * .1f;
        Engine.Frame();
        Assert.True(p.waterBtn.activeSelf && p.progressBar_UI.activeSelf && p.transform.position == Vector3.up);
        // The message is sent by name, with the crop as its argument.
        Engine.SendMessage(p.gameObject, "ParentMsgOnParticleHit", crop);
        Run(1.1f);
        Assert.Equal(Vector3.one, crop.transform.localScale);
        Assert.True(bar.fillAmount == .5f && !crop.GetComponent<BoxCollider>().enabled);
        Move(p.gameObject, cash.transform.position);
        Assert.True(bar.fillAmount == .5f && !cash.activeSelf && spot.enabled);
    }

    /// <summary>
    /// Only the object tagged Watering shrinks to v = 0.5 within 1.1 s. That object is also
    /// retagged Un and its collider is disabled, while the untagged box keeps scale 1.
    /// </summary>
    [Fact]
    public void WaterShrinksOnlyWateringObjectsOnce()
    {
        var w = Add<characterparticlecollision>(Obj(), c => c.v = Vector3.one * .5f);
        GameObject a = Box(Obj(tag: "Watering")), b = Box(Obj());
        Engine.SendMessage(w.gameObject, "OnParticleCollision", a);
        Engine.SendMessage(w.gameObject, "OnParticleCollision", b);
        Run(1.1f);
        Assert.True(a.transform.localScale == Vector3.one * .5f && b.transform.localScale == Vector3.one);
        Assert.True(a.tag == "Un" && !a.GetComponent<BoxCollider>().enabled);
    }

    /// <summary>
    /// On the first frame the component's own collider becomes a trigger and its rigidbody
    /// kinematic. Car is in otherTags, so the car entering fires enter and stay once each within
    /// 0.1 s, clears the car's kinematic flag, enables its mesh and swaps which child is active.
    /// Leaving fires exit. Truck is not listed, so the box at the origin adds no counts.
    /// </summary>
    [Fact]
    public void TriggerActionAppliesItsFlagsAndEventsForListedTags()
    {
        OnTriggerAction z = Add<OnTriggerAction>(Obj(), a =>
        {
            a.useTag = a.isKinematic = a.otherRdBody = a.activeMesh = a.switchChild = true;
            a.otherTags = new[] { "Box", "Car" };
        });
        int[] n = new int[3];
        z.On_Trigger.AddListener(() => n[0]++);
        z.On_Trigger_Stay.AddListener(() => n[1]++);
        z.On_Trigger_Exit.AddListener(() => n[2]++);
        GameObject car = Box(Obj(tag: "Car", at: Vector3.one * 5)), c0 = Obj("A", car), c1 = Obj("B", car, active: false);
        Box(Obj(tag: "Truck"));
        MeshRenderer mesh = Add<MeshRenderer>(car, m => m.enabled = false);
        Rigidbody rb = Add<Rigidbody>(car, r => r.isKinematic = true);
        Engine.Frame();
        Assert.True(z.GetComponent<BoxCollider>().isTrigger && z.GetComponent<Rigidbody>().isKinematic);
        Move(car, Vector3.zero);
        Run(0.1f);
        Assert.Equal(new[] { 1, 1, 0 }, n);
        Assert.True(!rb.isKinematic && mesh.enabled && !c0.activeSelf && c1.activeSelf);
        Move(car, Vector3.one * 5);
        Assert.Equal(new[] { 1, 1, 1 }, n);
    }

    /// <summary>
    /// On level 1 the load entering Final fills the bar to 1; otherwise the bar stays at 0. On
    /// level 3, touching the Destroyer at (0, 9, 0) destroys the load, which Unity's null
    /// comparison then reports.
    /// </summary>
    [Theory, InlineData(1), InlineData(3)]
    public void ALoadFillsTheBarOnLevelOneAndIsDestroyedOnLevelThree(int level)
    {
        Level(level);
        Image bar = Bar();
        Add<ProgressBar>(Obj(), p => p.bar = bar);
        GameObject load = Box(Obj(at: Vector3.one * 5));
        Add<Rigidbody>(load);
        Add<PickObjects>(load);
        Box(Obj("Final"), true);
        Box(Obj("Destroyer", at: Vector3.up * 9));
        Move(load, Vector3.zero);
        Assert.Equal(level == 1 ? 1 : 0, bar.fillAmount);
        Move(load, Vector3.up * 9);
        Assert.Equal(level == 3, load == null);
    }

    /// <summary>
    /// The tag is on the car's child Body, beside the rigidbody on the root. PlayerBody and Player
    /// each send OnPark once and Untagged sends none. The second spot shows only for a tagged body
    /// with parking_2_Check on.
    /// </summary>
    [Theory, InlineData("PlayerBody", true), InlineData("Player", false), InlineData("Untagged", true)]
    public void ParkingSendsOnParkAndShowsTheSecondSpotWhenChecked(string tag, bool check)
    {
        var z = Add<PlayerOnTriggerStay>(Box(Obj(), true), p => { p.parking_2_Check = check; p.parking_2 = Hidden(); });
        Park car = Add<Park>(Obj());
        Add<Rigidbody>(car.gameObject);
        Box(Obj("Body", car.gameObject, tag));
        Engine.Frame();
        Assert.Equal(tag == "Untagged" ? 0 : 1, car.n);
        Assert.Equal(tag != "Untagged" && check, z.parking_2.activeSelf);
    }

    /// <summary>
    /// The bullet passes the untagged stone at the origin and then hits the PickAble wall at (0, 9,
    /// 0), and only the wall is destroyed. A break copy, found by its Light, appears at the wall's
    /// position and is gone within 5.1 s. The blast copy, found by its AudioSource, is gone 1 s
    /// later.
    /// </summary>
    [Fact]
    public void ABulletBreaksOnlyPickAbleWalls()
    {
        Bullet b = Add<Bullet>(Box(Obj(at: Vector3.one * 5), true), x => { x.breakWallPrefab = Pre("Break"); x.blastPrefab = Pre("Blast"); });
        Add<Light>(b.breakWallPrefab);
        Add<AudioSource>(b.blastPrefab);
        Add<Rigidbody>(b.gameObject);
        GameObject wall = Box(Obj(tag: "PickAble", at: Vector3.up * 9)), stone = Box(Obj());
        Move(b.gameObject, Vector3.zero);
        Move(b.gameObject, Vector3.up * 9);
        GameObject broken = Find<Light>().gameObject, blast = Find<AudioSource>().gameObject;
        Assert.True(wall == null && stone != null && broken.transform.position == Vector3.up * 9);
        Run(5.1f);
        Assert.True(broken == null && blast != null);
        Run(1f);
        Assert.True(blast == null);
    }

    /// <summary>
    /// The trigger at y = 10 is 20 tall, spanning y 0 to 20. UpComing at y 7 stays put, while at y
    /// 8 it ends between 20.5 and 21 after 2 s.
    /// </summary>
    [Theory, InlineData(7f), InlineData(8f)]
    public void TheDetectorLiftsUpComingFromLocalHeightEight(float y)
    {
        GameObject d = Obj(at: Vector3.up * 10), up = Box(Obj("UpComing", at: Vector3.up * y));
        Add<CollisionDetector>(d);
        Add<Rigidbody>(d);
        Add<BoxCollider>(d, c => { c.isTrigger = true; c.size = new Vector3(1, 20, 1); });
        Run(2f);
        Assert.InRange(up.transform.position.y, y < 8 ? y : 20.5f, y < 8 ? y : 21f);
    }

    /// <summary>
    /// The scale is still 2 at 0.1 s. The material is mat2 at 0.2 s and back to mat1 at 0.4 s, with
    /// the area at scale 0.8. The bobbing object is at local y 0.44 at 1.5 s and between 0 and 0.05
    /// at 1.54 s.
    /// </summary>
    [Fact]
    public void MarkersBlinkAtTheirOwnScalePulseAndBob()
    {
        Material m1 = new Material(), m2 = new Material();
        GameObject o = Obj();
        o.transform.localScale = Vector3.one * 2;
        MeshRenderer r = Add<MeshRenderer>(o);
        Transform area = Obj().transform, bob = Obj().transform;
        Add<AnimatObjects>(o, x =>
        {
            x.mat1 = m1;
            x.mat2 = m2;
            x.animateArea = area.gameObject;
            x.animateObject = bob.gameObject;
            x.animatPointingArea = x.animatUpDown = true;
        });
        Run(0.1f);
        Assert.Equal(Vector3.one * 2, o.transform.localScale);
        Run(0.1f);
        Assert.Same(m2, r.material);
        Run(0.2f);
        Assert.True(r.material == m1 && area.localScale == Vector3.one * .8f);
        Run(1.1f);
        Assert.Equal(.44f, bob.localPosition.y, 3);
        Run(0.04f);
        Assert.InRange(bob.localPosition.y, 0f, .05f);
    }

    /// <summary>
    /// The icon image is on by 0.3 s and has reached the goal and hidden by 0.6 s. By 1.1 s the
    /// owner is deactivated, the icon is back at local (1, 1, 1) and the goal's scale is reset from
    /// 2 to 1. Reactivating the owner enables the image again straight away.
    /// </summary>
    [Fact]
    public void IconsFlyToTheirDestinationThenResetForTheNextTime()
    {
        GameObject icon = new GameObject("Icon", typeof(RectTransform), typeof(Image)), s = Obj();
        icon.transform.localPosition = Vector3.one;
        Image img = icon.GetComponent<Image>();
        Transform goal = Obj(at: Vector3.up * 9).transform;
        goal.localScale = Vector3.one * 2;
        Add<StarsAndCoins>(s, x => { x.object_1 = icon; x.destination1 = goal.gameObject; });
        Run(0.3f);
        Assert.True(img.enabled);
        Run(0.3f);
        Assert.True(!img.enabled && icon.transform.position == goal.position);
        Run(0.5f);
        Assert.True(!s.activeSelf && icon.transform.localPosition == Vector3.one && goal.localScale == Vector3.one);
        s.SetActive(true);
        Assert.True(img.enabled);
    }

    /// <summary>
    /// While pressed, the tiles scroll both offsets by time / 2, and after release the offset keeps
    /// its 0.5 s value. The road scrolls only its y offset by the same amount, with the car's speed
    /// set to 30.
    /// </summary>
    [Fact]
    public void TexturesScrollWithTimeWhilePressedAndWithCarSpeed()
    {
        GameObject road = Obj();
        MoveTiles tiles = Add<MoveTiles>(Obj());
        Material tm = Add<MeshRenderer>(tiles.gameObject).material, rm = Add<MeshRenderer>(road).material;
        Add<MovingEnvTexture>(road, m => m.spd = Add<RCC_CarControllerV3>(Obj(), c => c.speed = 30));
        tiles.IsPressed();
        Run(0.5f);
        float t = Time.time / 2;
        Assert.True(Offset(tm) == new Vector3(t, t, 0) && Offset(rm) == new Vector3(0, t, 0));
        tiles.IsReleased();
        Run(0.5f);
        Assert.Equal(new Vector3(t, t, 0), Offset(tm));
    }

    /// <summary>
    /// Turned 90 degrees about y, the ball faces +x, so speed 100 pushes it past x = 0.9 within a
    /// second with y and z at 0. The follower sits exactly on it.
    /// </summary>
    [Fact]
    public void TheBallIsPushedForwardAndFollowed()
    {
        GameObject ball = Obj();
        ball.transform.localEulerAngles = new Vector3(0, 90, 0);
        Add<Rigidbody>(ball);
        Add<MoveMyBall>(ball, m => m.speed = 100);
        GetTransfer f = Add<GetTransfer>(Obj(), g => g.player = ball.transform);
        Run(1f);
        Vector3 p = ball.transform.position;
        Assert.True(p == new Vector3(p.x, 0, 0) && p.x > .9f && f.transform.position == p);
    }

    /// <summary>
    /// Start fires once, enable twice (first enable and re-enable), disable once and the animation
    /// end once, giving 1, 2, 1, 1.
    /// </summary>
    [Fact]
    public void EventRelaysFireOnStartEnableDisableAndAnimationEnd()
    {
        GameObject go = Obj();
        int[] n = new int[4];
        Add<StartEvent>(go).onStart.AddListener(() => n[0]++);
        Add<OnEnableEvent>(go).Call.AddListener(() => n[1]++);
        Add<OnDisableEvent>(go).Call.AddListener(() => n[2]++);
        AnimationEvent a = Add<AnimationEvent>(go);
        a.EndAnimEvent.AddListener(() => n[3]++);
        Run(0.1f);
        go.SetActive(false);
        go.SetActive(true);
        Run(0.1f);
        a.OnAnimEnd();
        Assert.Equal(new[] { 1, 2, 1, 1 }, n);
    }

    /// <summary>
    /// Children at (1, 1, 1), (0, 1, 0) and (1, 0, 0) give two gizmo lines, each joining
    /// consecutive children in order.
    /// </summary>
    [Fact]
    public void WayPointsDrawThePathThroughTheirChildren()
    {
        WayPoints w = Add<WayPoints>(Obj());
        Vector3[] p = { Vector3.one, Vector3.up, Vector3.right };
        foreach (Vector3 v in p) Obj("Point", w.gameObject, at: v);
        // OnDrawGizmos is sent by name with no argument.
        Engine.SendMessage(w.gameObject, "OnDrawGizmos", null);
        Assert.Equal(new[] { (p[0], p[1]), (p[1], p[2]) }, Gizmos.lines);
    }
}
