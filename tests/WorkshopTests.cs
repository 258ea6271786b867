/*
 * Exercises the workshop mini-games (well rebuilding, item placing, item loading, burger crafting
 * and milkshake making) by building each scene, advancing time and sending simulated taps, clicks
 * and drags. The builders set the shared fields gm, well, blink, rig, task and spots, so a builder
 * must run before a test reads them. log collects the field name of every MilkShakeProcess
 * UnityEvent as it fires, which lets a test assert the exact event order. Most timings bracket a
 * transition between two runs, such as 2.9 s still pending and 3.1 s done.
 */
using System.Collections.Generic;
using System.Reflection;
using DG.Tweening;
using RootMotion.FinalIK;
using UnityEngine;
using UnityEngine.Events;
using UnityStandardAssets.Cameras;
using Xunit;

public class WorkshopTests : SceneTest
{
    GameManager gm;
    GameObject well, blink;
    FreeLookCam rig;
    TaskHandler task;
    GameObject[] spots;
    readonly List<string> log = new List<string>();

    /// <summary>
    /// Converts the object's world position to a screen point. A touch only begins there and runs
    /// one frame, while the mouse path presses and releases with a frame after each, so the two
    /// paths cost one and two frames.
    /// </summary>
    static void Tap(GameObject g, bool touch = true)
    {
        Vector3 p = OnScreen(g.transform.position);
        if (touch)
        {
            Input.SetTouch(TouchPhase.Began, p);
            Engine.Frame();
            return;
        }
        Input.MouseDown(p);
        Engine.Frame();
        Input.MouseUp(p);
        Engine.Frame();
    }

    /// <summary>
    /// The Well-tagged body at z 20 has a rigidbody and collider, with its mesh pieces in a row; a
    /// Blinking object and a free-look rig with wall-clip protection are also added. The trigger
    /// source holds WellConstruction. timeSpeed sets the delay per rebuilt piece, and isAllow gates
    /// whether a build may start.
    /// </summary>
    WellConstruction Well(int level, int pieces, float speed = 0.5f, bool allow = true)
    {
        Level(level);
        gm = Manager();
        blink = Obj("Blink", tag: "Blinking");
        rig = Add<FreeLookCam>(Obj("Rig"));
        Add<ProtectCameraFromWallClip>(rig.gameObject);
        well = Obj("Well", tag: "Well", at: new Vector3(0, 0, 20));
        Add<Rigidbody>(well);
        Add<BoxCollider>(well);
        for (int i = 0; i < pieces; i++)
        {
            // Each piece sits at x = i, y 3 with scale (2, 1, 2) and its own mesh, so each copy
            // can be matched on position, scale, material and mesh.
            GameObject p = Obj("Piece", well, at: new Vector3(i, 3, 20));
            p.transform.localScale = new Vector3(2, 1, 2);
            Add<MeshRenderer>(p);
            Add<MeshFilter>(p, f => f.mesh = new Mesh());
        }
        GameObject prefab = Obj("Prefab");
        Add<MeshRenderer>(prefab);
        Add<MeshFilter>(prefab);
        GameObject source = Obj("Source");
        Add<MeshRenderer>(source);
        Add<BoxCollider>(source, c => c.isTrigger = true);
        return Add<WellConstruction>(source, w =>
        {
            w.placingPrefab = prefab;
            w.level5NewCamTarget = Obj("Cam5");
            w.level6NewCamTarget = Obj("Cam6");
            w.timeSpeed = speed;
            w.isAllow = allow;
        });
    }

    /// <summary>
    /// One frame after the move lets the source's trigger register the enter or exit before the
    /// next assertion.
    /// </summary>
    void MoveWell(float z)
    {
        well.transform.position = new Vector3(0, 0, z);
        Engine.Frame();
    }

    [Fact]
    public void AnEnteringWellIsRebuiltPieceByPieceWhileTheSourceShrinks()
    {
        // On entering, the well loses its tag, the blink object hides and the first copy appears
        // as child 2; copy i is child 2 + i. Each 0.5 s step leaves a copy matching its original.
        WellConstruction w = Well(5, 2);
        Run(0.1f);
        MoveWell(0);
        Assert.Equal("Untagged", well.tag);
        Assert.False(blink.activeSelf);
        Assert.Equal(3, well.transform.childCount);
        for (int i = 0; i < 2; i++)
        {
            Run(0.5f);
            Transform orig = well.transform.GetChild(i), piece = well.transform.GetChild(2 + i);
            Assert.Equal(orig.position, piece.position);
            Assert.Equal(orig.localScale, piece.localScale);
            Assert.Same(orig.GetComponent<MeshRenderer>().material, piece.GetComponent<MeshRenderer>().material);
            Assert.Same(orig.GetComponent<MeshFilter>().mesh, piece.GetComponent<MeshFilter>().mesh);
        }
        // The source ends at quarter scale with its renderer off. The camera targets
        // level5NewCamTarget at wall-clip distance 40, and the level completes between 2.9 and 3.1
        // s after the last copy.
        Assert.Equal(Vector3.one * 0.25f, w.transform.localScale);
        Assert.False(w.GetComponent<MeshRenderer>().enabled);
        Assert.False(w.placingPrefab.activeSelf);
        Assert.Same(w.level5NewCamTarget.transform, rig.Target);
        Assert.Equal(40, rig.GetComponent<ProtectCameraFromWallClip>().closestDistance);
        Run(2.9f);
        Assert.False(gm.levelCompletePanel.activeSelf);
        Run(0.2f);
        Assert.True(gm.levelCompletePanel.activeSelf);
    }

    [Theory]
    [InlineData(6, 176, true)]
    [InlineData(7, 159, false)]
    [InlineData(1, 180, false)]
    public void TheLevelPicksTheCameraTargetAndThePieceAfterWhichTheLevelEnds(int level, int last, bool retarget)
    {
        // With 180 pieces at 0.1 s each, the level sets how many copies are built: 176 on level 6,
        // 159 on level 7 and 180 on level 1. Only level 6 retargets the camera. Completion falls
        // within 0.04 s after last × 0.1 + 2.96 s, and the final child count shows no copy beyond
        // the last.
        WellConstruction w = Well(level, 180, 0.1f);
        Run(0.1f);
        MoveWell(0);
        Assert.Same(retarget ? w.level6NewCamTarget.transform : null, rig.Target);
        Run(last * 0.1f + 2.96f);
        Assert.False(gm.levelCompletePanel.activeSelf);
        Run(0.04f);
        Assert.True(gm.levelCompletePanel.activeSelf);
        Assert.Equal(180 + last, well.transform.childCount);
    }

    [Fact]
    public void OnlyAWellTaggedObjectEnteringWhileAllowedStartsABuild()
    {
        // Disallowed, the enter leaves the blink on and adds no copy. Allowed but untagged, it
        // still adds none, and only the tagged retry adds a child. Each retry moves the well out
        // first so a new enter fires.
        WellConstruction w = Well(1, 1, allow: false);
        Run(0.1f);
        MoveWell(0);
        Assert.Equal(1, well.transform.childCount);
        Assert.True(blink.activeSelf);
        w.isAllow = true;
        well.tag = "Untagged";
        MoveWell(20);
        MoveWell(0);
        Assert.Equal(1, well.transform.childCount);
        well.tag = "Well";
        MoveWell(20);
        MoveWell(0);
        Assert.Equal(2, well.transform.childCount);
    }

    /// <summary>
    /// Items go in a column at x -10 with paused tweens and matching slots at x 10 on the same
    /// heights, at double scale. The 20-unit gap sets up the drop-distance cases.
    /// </summary>
    void Row(int n, out GameObject[] items, out Transform[] slots)
    {
        MainCamera();
        items = new GameObject[n];
        slots = new Transform[n];
        for (int i = 0; i < n; i++)
        {
            items[i] = Obj("Item", at: new Vector3(-10, 5 * i, 30));
            Add<BoxCollider>(items[i]);
            Add<DOTweenAnimation>(items[i], a => a.autoPlay = false);
            slots[i] = Obj("Slot", at: new Vector3(10, 5 * i, 30)).transform;
            slots[i].localScale = Vector3.one * 2;
        }
    }

    /// <summary>
    /// Two items and slots, hidden drag hands and drag object, and a game manager so completion can
    /// be checked.
    /// </summary>
    PlacingItems Placing()
    {
        gm = Manager();
        Row(2, out GameObject[] items, out Transform[] slots);
        return Add<PlacingItems>(Obj("Placing"), p =>
        {
            p.itemsToPick2 = items;
            p.itemPos2 = slots;
            p.dragHands = Hidden("Hands");
            p.dragObject = Hidden("DragObject");
        });
    }

    [Fact]
    public void ItemsDraggedNearTheirSlotsInOrderArePlacedAndCompleteTheLevel()
    {
        // Each round first drags from slot 0 to slot 1. It then drops item i at x -7, 17 units
        // from its slot, and the item snaps onto the slot within 1 s at the slot's scale while the
        // slot hides. The first item uses touch and the second the mouse.
        PlacingItems p = Placing();
        Run(0.1f);
        Assert.True(p.dragHands.activeSelf);
        Assert.False(p.itemPos2[1].gameObject.activeSelf);
        for (int i = 0; i < 2; i++)
        {
            Drag(p.itemPos2[0].position, p.itemPos2[1].position, touch: true);
            Drag(p.itemsToPick2[i].transform.position, new Vector3(-7, 5 * i, 30), touch: i == 0);
            Assert.False(p.dragHands.activeSelf);
            Run(1f);
            Assert.Equal(p.itemPos2[i].position, p.itemsToPick2[i].transform.position);
            Assert.Equal(p.itemPos2[i].localScale, p.itemsToPick2[i].transform.localScale);
            Assert.False(p.itemPos2[i].gameObject.activeSelf);
            Run(2.1f);
        }
        // The level completes between 4.9 and 5.1 s after the second item is placed.
        Run(2.8f);
        Assert.False(gm.levelCompletePanel.activeSelf);
        Run(0.2f);
        Assert.True(gm.levelCompletePanel.activeSelf);
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void AnItemDroppedBeyond18UnitsGoesBackAndTheNextStaysLocked(bool touch)
    {
        // Dropping at x -9 leaves the first item 19 units from its slot, so it returns to where it
        // started and its slot stays visible. The second item, dragged before its turn, does not
        // move and stays untagged.
        PlacingItems p = Placing();
        Run(0.1f);
        Vector3 rest = p.itemsToPick2[0].transform.position, next = p.itemsToPick2[1].transform.position;
        Drag(next, p.itemPos2[1].position, touch);
        Drag(rest, new Vector3(-9, 0, 30), touch);
        Run(4f);
        Assert.Equal(rest, p.itemsToPick2[0].transform.position);
        Assert.Equal(next, p.itemsToPick2[1].transform.position);
        Assert.True(p.itemPos2[0].gameObject.activeSelf);
        Assert.Equal("Untagged", p.itemsToPick2[1].tag);
    }

    /// <summary>
    /// Task objects start hidden with objNum 1. The loading game gets n items and slots from Row, a
    /// default hand-over position, and a Final IK interaction system with the button as its
    /// interaction object.
    /// </summary>
    ItemLoading Loading(int n)
    {
        task = Add<TaskHandler>(Obj("Tasks"), t =>
        {
            t.objNum = 1;
            t.SetTask = new[] { Hidden("Task 1"), Hidden("Task 2") };
        });
        Row(n, out GameObject[] items, out Transform[] slots);
        return Add<ItemLoading>(Obj("Loading"), l =>
        {
            l.itemsToPick1 = items;
            l.itemPos1 = slots;
            l.defaultPos = Obj("Default", at: new Vector3(0, 10, 30)).transform;
            l.isystem = Add<InteractionSystem>(Obj("Driver"));
            l.button = Add<InteractionObject>(Obj("Button"));
            l.tappingHands = Hidden("Tap");
            l.dragHands = Hidden("Hands");
            l.dragObject = Hidden("DragObject");
        });
    }

    [Fact]
    public void EachOfferedItemGoesToTheDefaultPosThenItsSlotAndTask2Follows()
    {
        // Only the first item is offered: its tween plays, and the second stays untagged. Tapping
        // it hides the tapping hands; the item reaches defaultPos within about 3 s and its slot
        // 0.5 s later. Between 1.9 and 2.1 s after that, the second item is tagged LoadMe and is
        // taken with a mouse tap.
        ItemLoading l = Loading(2);
        GameObject[] it = l.itemsToPick1;
        Run(0.1f);
        Assert.Same(l.button, l.isystem.GetInteractionObject(FullBodyBipedEffector.LeftHand));
        Assert.True(l.tappingHands.activeSelf);
        Assert.True(it[0].GetComponent<DOTweenAnimation>().tween.IsPlaying());
        Assert.Equal("Untagged", it[1].tag);
        Tap(it[0]);
        Assert.False(l.tappingHands.activeSelf);
        Run(2.98f);
        Assert.Equal(l.defaultPos.position, it[0].transform.position);
        Run(0.5f);
        Assert.Equal(l.itemPos1[0].position, it[0].transform.position);
        Run(1.9f);
        Assert.Equal("Untagged", it[1].tag);
        Run(0.2f);
        Assert.Equal("LoadMe", it[1].tag);
        Tap(it[1], touch: false);
        Run(5.4f);
        Assert.Equal(l.itemPos1[1].position, it[1].transform.position);
        // Task 2 replaces Task 1 between 5.4 and 5.6 s after the second tap.
        Assert.False(task.SetTask[1].activeSelf);
        Run(0.2f);
        Assert.False(task.SetTask[0].activeSelf);
        Assert.True(task.SetTask[1].activeSelf);
    }

    [Fact]
    public void AnItemNotYetOfferedIgnoresTapsAndNoItemsGoStraightToTask2()
    {
        // Tapping the second item before it is offered leaves it at its start, while the first
        // stays tagged LoadMe. After Engine.Reset, a loading game with no items shows Task 2 at
        // once.
        ItemLoading l = Loading(2);
        Run(0.1f);
        Tap(l.itemsToPick1[1]);
        Run(4f);
        Assert.Equal(new Vector3(-10, 5, 30), l.itemsToPick1[1].transform.position);
        Assert.Equal("LoadMe", l.itemsToPick1[0].tag);
        Engine.Reset();
        Loading(0);
        Run(0.1f);
        Assert.True(task.SetTask[1].activeSelf);
    }

    /// <summary>
    /// Every GameObject field gets a hidden object named after it. Every Transform field gets a
    /// marker at y 4, with x counting up from -9 in field order. Customers and chef are activated
    /// with Animators. The ten counter items are shown at x -9, -7, ... 9 with colliders and paused
    /// tweens so they can be tapped, and four get the tags the game checks.
    /// </summary>
    BurgerCrafting Burger(int type)
    {
        MainCamera();
        return Add<BurgerCrafting>(Obj("Burger"), b =>
        {
            float x = -9;
            foreach (FieldInfo f in typeof(BurgerCrafting).GetFields())
            {
                if (f.FieldType == typeof(GameObject)) f.SetValue(b, Hidden(f.Name));
                if (f.FieldType == typeof(Transform)) f.SetValue(b, Obj(f.Name, at: new Vector3(x++, 4, 0)).transform);
            }
            foreach (GameObject g in new[] { b.c1, b.c2, b.chef })
            {
                g.SetActive(true);
                Add<Animator>(g);
            }
            GameObject[] counter = { b.plateToPick, b.burgerBaseInPlate, b.pettis, b.cheeseInPlate, b.saladInPlate, b.onionInPlate, b.tomatoInPlate, b.bunTopInPlate, b.friesInPlate, b.cokeInShelf };
            for (int i = 0; i < counter.Length; i++)
            {
                counter[i].SetActive(true);
                counter[i].transform.position = new Vector3(2 * i - 9, 0, 0);
                Add<BoxCollider>(counter[i]);
                Add<DOTweenAnimation>(counter[i], a => a.autoPlay = false);
            }
            b.plateToPick.tag = "Plate";
            b.burgerBaseInPlate.tag = "BurgerBase";
            b.pettis.tag = "Pettis";
            b.bunTopInPlate.tag = "BunTop";
            b.bpIk = Add<BipedIK>(Obj("IK"));
            b.smokeParticles = Add<ParticleSystem>(Obj("Smoke"));
            b.burgerType = type;
        });
    }

    /// <summary>
    /// For each object: wait 7 s, check that it is offered (its tween plays, or for the patty its
    /// tag is PettisFry), then tap it. The object's name is the failure message.
    /// </summary>
    void Cook(params GameObject[] taps)
    {
        foreach (GameObject g in taps)
        {
            Run(7f);
            Assert.True(g.tag == "PettisFry" || g.GetComponent<DOTweenAnimation>().tween.IsPlaying(), g.name);
            Tap(g);
        }
    }

    /// <summary>
    /// Every item the chef can hold, with the coke last.
    /// </summary>
    static GameObject[] Hands(BurgerCrafting b) => new[] { b.burgerBaseInHand, b.pettisInHand, b.cheesInhand, b.saladInHand, b.onionInHand, b.tomatoInHand, b.bunTopInHand, b.friesInHand, b.cokeInHand };

    [Fact]
    public void TheChefCooksABurgerWithFriesForCustomer1ThenCustomer2Orders()
    {
        // Level 5, type 3: within 3.6 s customer 1 stands at c1Pos with the order image and the
        // tapping hand shows. The patty is tapped twice, after which the smoke emission is off. A
        // tomato tapped before its turn is not picked up.
        Level(5);
        BurgerCrafting b = Burger(3);
        Run(3.6f);
        Assert.Equal(b.c1Pos.position, b.c1.transform.position);
        Assert.True(b.c1OrderImg.activeSelf);
        Assert.True(b.tappingHand.activeSelf);
        b.ChefPosToCutomer1();
        Assert.False(b.tappingHand.activeSelf);
        Cook(b.plateToPick, b.burgerBaseInPlate, b.pettis, b.pettis);
        Assert.False(b.smokeParticles.emission.enabled);
        Run(7f);
        Tap(b.tomatoInPlate);
        Assert.False(b.tomatoInHand.activeSelf);
        Cook(b.cheeseInPlate, b.saladInPlate, b.onionInPlate, b.tomatoInPlate, b.bunTopInPlate, b.friesInPlate);
        // The chef now holds everything but the coke, with full right-hand IK weight. Within 4.1 s
        // burger and fries are on table 1 and customer 1's CitizenAnim is 18.
        Assert.All(Hands(b), g => Assert.Equal(g != b.cokeInHand, g.activeSelf));
        Assert.Equal(1, b.bpIk.solvers.rightHand.IKPositionWeight);
        Run(4.1f);
        Assert.Equal(b.chefPosToCutomer_1.position, b.chef.transform.position);
        Assert.True(b.burger_FriesOnT1.activeSelf);
        Assert.False(b.burgerPlateInHand.activeSelf);
        Assert.Equal(18, b.c1.GetComponent<Animator>().GetInteger("CitizenAnim"));
        Run(1f);
        Assert.All(Hands(b), g => Assert.False(g.activeSelf));
        // Seven seconds after serving, the chef is back at the default spot, the counter items are
        // shown again, customer 1 is at ctBackPos and customer 2's order is up.
        Run(6f);
        Assert.Equal(b.chefDefaultPos.position, b.chef.transform.position);
        Assert.True(b.pettis.activeSelf && b.burgerBaseInPlate.activeSelf && b.bunTopInPlate.activeSelf);
        Assert.False(b.friesInHand.activeSelf);
        Assert.False(b.burger_FriesOnT1.activeSelf);
        Assert.Equal(b.ctBackPos.position, b.c1.transform.position);
        Assert.True(b.c2orderImg.activeSelf);
    }

    [Theory]
    [InlineData(1, 2)]
    [InlineData(2, 1)]
    [InlineData(4, 2)]
    public void TheBurgerTypePicksTheStepsAndTheCustomerPicksTheTable(int type, int customer)
    {
        // Without level 5 no tapping hand shows. Type 1 skips cheese to tomato, and type 4 adds
        // the coke. Only the type-th dish on the chosen customer's table is shown, and 3 s later
        // it is gone with every hand empty.
        BurgerCrafting b = Burger(type);
        Run(3.6f);
        Assert.False(b.tappingHand.activeSelf);
        if (customer == 1)
        {
            b.ChefPosToCutomer1();
        }
        else
        {
            b.ChefPosToCutomer2();
        }
        Cook(b.plateToPick, b.burgerBaseInPlate, b.pettis, b.pettis);
        if (type > 1) Cook(b.cheeseInPlate, b.saladInPlate, b.onionInPlate, b.tomatoInPlate);
        Cook(b.bunTopInPlate);
        if (type == 4) Cook(b.cokeInShelf);
        Assert.Equal(type > 1, b.cheesInhand.activeSelf);
        Assert.Equal(type == 4, b.cokeInHand.activeSelf);
        Run(4.1f);
        GameObject[] table = customer == 1
            ? new[] { b.simpleBurgerOnT1, b.cheesBurgerOnT1, b.burger_FriesOnT1, b.burger_CokeOnT1 }
            : new[] { b.simpleBurgerOnT2, b.cheesBurgerOnT2, b.burger_FriesOnT2, b.burger_CokeOnT2 };
        for (int i = 0; i < 4; i++) Assert.Equal(i == type - 1, table[i].activeSelf);
        Assert.Equal(18, (customer == 1 ? b.c1 : b.c2).GetComponent<Animator>().GetInteger("CitizenAnim"));
        Run(3f);
        Assert.All(Hands(b), g => Assert.False(g.activeSelf));
        Assert.False(table[type - 1].activeSelf);
    }

    /// <summary>
    /// Six tappable spots in a row: three fruits, milk, blender and customer. The chef gets four
    /// waypoints, and every public UnityEvent field gets a listener that appends the field's name
    /// to log.
    /// </summary>
    MilkShakeProcess Shake()
    {
        MainCamera();
        string[] names = { "F1", "F2", "F3", "Milk Packs", "Blender", "Customer" };
        spots = new GameObject[6];
        for (int i = 0; i < 6; i++) Add<BoxCollider>(spots[i] = Obj(names[i], at: new Vector3(3 * i - 7.5f, -2, 0)));
        return Add<MilkShakeProcess>(Obj("Shake"), m =>
        {
            m.chef = Obj("Chef");
            Add<Animator>(m.chef);
            m.activeTouch = true;
            m.chefPosToFruit = Obj("At fruit", at: new Vector3(-6, 3, 0)).transform;
            m.chefPosToMilk = Obj("At milk", at: new Vector3(-2, 3, 0)).transform;
            m.chefPosToBlender = Obj("At blender", at: new Vector3(2, 3, 0)).transform;
            m.chefPosToCutm = Obj("At customer", at: new Vector3(6, 3, 0)).transform;
            foreach (FieldInfo f in typeof(MilkShakeProcess).GetFields())
                if (f.GetValue(m) is UnityEvent e) e.AddListener(() => log.Add(f.Name));
        });
    }

    [Fact]
    public void TapsWalkTheChefThroughTheMilkshakeAndServingSendsTheCustomerAway()
    {
        // After customer info and order type 2, the four taps walk the chef to fruit 2, milk,
        // blender and customer. Each tap sets CitizenAnim to 7, and it returns to 0 on arrival 2.1
        // s later. Blender completion is reported before the serving tap.
        MilkShakeProcess m = Shake();
        GameObject c = Obj("Client", at: new Vector3(0, 0, 10));
        Add<Animator>(c);
        Add<CutomerHandler>(c, h => h.endPos = Obj("End", at: new Vector3(20, 0, 10)).transform);
        Run(0.1f);
        m.OnCustomerInfo(c);
        m.OrderType(2);
        Transform[] at = { m.chefPosToFruit, m.chefPosToMilk, m.chefPosToBlender, m.chefPosToCutm };
        int[] taps = { 1, 3, 4, 5 };
        for (int i = 0; i < 4; i++)
        {
            if (i == 3) m.OnBlenderEventCmplt();
            Tap(spots[taps[i]], touch: false);
            Assert.Equal(7, m.chef.GetComponent<Animator>().GetInteger("CitizenAnim"));
            Run(2.1f);
            Assert.Equal(at[i].position, m.chef.transform.position);
            Assert.Equal(0, m.chef.GetComponent<Animator>().GetInteger("CitizenAnim"));
        }
        Assert.Equal(new[] { "OnDefaultPos", "orderType_2", "Onfruit_2", "onMilk", "onBlender", "onBlenderComplete", "f2_Image", "onServe" }, log);
        // Serving counts one order and sets the customer walking, and it reaches its end position
        // with CitizenAnim 0 within 3 s.
        Assert.Equal(1, m.count);
        Assert.Equal(7, c.GetComponent<Animator>().GetInteger("CitizenAnim"));
        Run(3f);
        Assert.Equal(new Vector3(20, 0, 10), c.transform.position);
        Assert.Equal(0, c.GetComponent<Animator>().GetInteger("CitizenAnim"));
    }

    [Fact]
    public void TheOrderTypePicksTheFruitImageAndEachFruitFiresItsEvent()
    {
        // Types 1 and 3 fire their order event and, on blender completion, their fruit image; type
        // 0 fires only the completion. Tapping fruit spot 0 or 2 fires only that fruit's event,
        // numbered from 1.
        MilkShakeProcess m = Shake();
        Run(0.1f);
        foreach (int t in new[] { 0, 1, 3 })
        {
            log.Clear();
            m.OrderType(t);
            m.OnBlenderEventCmplt();
            Assert.Equal(t == 0 ? new[] { "onBlenderComplete" } : new[] { "orderType_" + t, "onBlenderComplete", "f" + t + "_Image" }, log);
        }
        foreach (int f in new[] { 0, 2 })
        {
            log.Clear();
            Tap(spots[f]);
            Run(2.1f);
            Assert.Equal(new[] { "Onfruit_" + (f + 1) }, log);
        }
    }
}
