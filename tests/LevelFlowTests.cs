/*
 * Drives level-start, mission, loading, task-progress and area-progress components and checks
 * their visible results after set frames and timed runs. Builders such as Levels, Mission, Loader
 * and Handler assign every field inside the Add callback, before the first Engine.Frame or Run
 * wakes the component. Several tests also share state through Preferences.Instance.Level,
 * PlayerPrefs and the active scene name, and they set any of these they rely on at the top of the
 * test. Timing checks bracket each threshold by running just under it, asserting, then running
 * just past it.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class LevelFlowTests : SceneTest
{
    /// <summary>
    /// Read before and after timed runs to see when a load has switched scenes.
    /// </summary>
    static string ActiveScene => SceneManager.GetActiveScene().name;

    /// <summary>
    /// Index i holds the object named Level i + 1, so levels[1] is level 2. The optional callback
    /// sets further manager fields before the first frame.
    /// </summary>
    static GameObject[] Levels(Action<LevelManager> set = null)
    {
        GameObject[] levels = Enumerable.Range(1, 6).Select(i => Hidden("Level " + i)).ToArray();
        Add<LevelManager>(Obj("LevelManager"), m => { m.Levels = levels; set?.Invoke(m); });
        return levels;
    }

    /// <summary>
    /// Places the MissionAI under the given level object, with three hidden vehicles that the level
    /// start is expected to activate.
    /// </summary>
    static MissionAI Mission(GameObject level) => Add<MissionAI>(Obj("MissionAI", level), m =>
    {
        m.audioSource = Add<AudioSource>(Obj("Audio"));
        m.player = Hidden("Car");
        // The first vehicle carries the car controller whose canControl the tests read.
        Add<RCC_CarControllerV3>(m.player);
        m.secondPlayer = Hidden("Second");
        m.thirdPlayer = Hidden("Third");
        // The starts sit at (1, 2, 3), (2, 2, 3) and (3, 2, 3). Only the first is turned 90
        // degrees about y, so at least one rotation check compares against something other than
        // the identity.
        Transform[] at = Enumerable.Range(1, 3).Select(i => Obj("Start " + i, at: new Vector3(i, 2, 3)).transform).ToArray();
        at[0].rotation = Quaternion.Euler(0, 90, 0);
        (m.playerPosition, m.secondPlayerPosition, m.thirdPlayerPosition) = (at[0], at[1], at[2]);
        m.driveControls = Hidden("DriveControls");
        m.missionPanel = Hidden("MissionPanel");
        // The local y of this child of the mission panel shows where the panel has slid to.
        m.panelChild = Obj("Panel", m.missionPanel);
        m.txtStory = Add<Text>(Obj("Story"));
        m.levelStory = "Clear the road";
    });

    /// <summary>
    /// Level 2 is stored, so after 0.6 s only the second level object should be active, and its
    /// mission should have placed and shown all three vehicles.
    /// </summary>
    [Fact]
    public void TheStoredLevelStartsWithItsVehiclesPlacedAndTheBriefingShown()
    {
        GameManager g = Manager();
        Level(2);
        GameObject[] levels = Levels();
        MissionAI m = Mission(levels[1]);
        // The briefing sits under the same level as the mission, and its text is expected in the
        // GameManager's mission text.
        Add<MissionBriefing>(Obj("Briefing", levels[1]), b => b.briefing = "Load the sand");
        OnHelpBtn help = Add<OnHelpBtn>(Obj("Help"), h => h.pnMissionBrief = m.missionPanel);
        Run(0.6f);
        Assert.Equal(new[] { false, true, false, false, false, false }, levels.Select(l => l.activeSelf));
        foreach (var (car, at) in new[] { (m.player, m.playerPosition), (m.secondPlayer, m.secondPlayerPosition), (m.thirdPlayer, m.thirdPlayerPosition) })
        {
            Assert.True(car.activeSelf);
            Assert.Equal(at.position, car.transform.position);
            Assert.Equal(at.rotation, car.transform.rotation);
        }
        Assert.True(m.player.GetComponent<RCC_CarControllerV3>().canControl);
        Assert.True(m.driveControls.activeSelf);
        Assert.Equal("Clear the road", m.txtStory.text);
        // 324 is the child's local y while the briefing is up; 1601 below is where it ends up once
        // hidden.
        Assert.Equal(324, m.panelChild.transform.localPosition.y, 3);
        Assert.Equal("Load the sand", g.missionText.text);

        // With the time scale at zero, the hide still finishes within 0.6 s of Run: the panel is
        // up at 0.3 s and gone at 0.6 s.
        Time.timeScale = 0;
        m.HideBriefening();
        Run(0.3f);
        Assert.True(m.missionPanel.activeSelf);
        Run(0.3f);
        Assert.False(m.missionPanel.activeSelf);
        Assert.Equal(1601, m.panelChild.transform.localPosition.y, 3);
        // The help button reopens the same panel, which is wired as its pnMissionBrief.
        help.OnHelp();
        Assert.True(m.missionPanel.activeSelf);
    }

    /// <summary>
    /// With testLevel on, the manager ignores the stored level 4, activates testLevelNum and writes
    /// it back to Preferences. Level 1 shows no panel and leaves the story text null, and level 6
    /// leaves the car without control.
    /// </summary>
    [Theory]
    [InlineData(1)]
    [InlineData(6)]
    public void ATestLevelIsStoredAndLevelOneHasNoBriefingWhileLevelSixGivesNoControl(int level)
    {
        Level(4);
        GameObject[] levels = Levels(l => (l.testLevel, l.testLevelNum) = (true, level));
        MissionAI m = Mission(levels[level - 1]);
        Engine.Frame();
        Assert.True(levels[level - 1].activeSelf);
        Assert.Equal(level, Preferences.Instance.Level);
        Assert.Equal(level != 6, m.player.GetComponent<RCC_CarControllerV3>().canControl);
        Assert.Equal(level != 1, m.missionPanel.activeSelf);
        Assert.Equal(level == 1 ? null : m.levelStory, m.txtStory.text);
    }

    /// <summary>
    /// Piles at x = 3 and x = 6 each relay their trigger to the bulldozer's OnTrigger. With
    /// numToPick at 2, the first contact must not complete the level and the second must.
    /// </summary>
    [Fact]
    public void TheBulldozerCompletesTheLevelOnThePickupThatReachesItsTarget()
    {
        GameManager g = Manager();
        BildozerControls d = Add<BildozerControls>(Obj("Bulldozer"), b =>
        {
            (b.startPos, b.objOnBlade, b.rcc_UI, b.progressBar) = (Obj("Start").transform, Hidden("Blade"), Hidden("RCC UI"), Hidden("Progress"));
            b.progress = Bar();
            b.numToPick = 2;
        });
        // This collider on the bulldozer is what lets the piles' triggers fire when it is moved
        // onto them.
        Add<BoxCollider>(d.gameObject);
        foreach (int x in new[] { 3, 6 })
        {
            GameObject pile = Obj("Pile", at: new Vector3(x, 0, 0));
            Add<OnTriggerAction>(pile).On_Trigger.AddListener(() => d.OnTrigger(pile));
        }
        // A first frame wakes everything at the origin before the bulldozer is moved onto each
        // pile in turn.
        Engine.Frame();
        d.transform.position = new Vector3(3, 0, 0);
        Engine.Frame();
        Assert.False(g.levelCompletePanel.activeSelf);
        d.transform.position = new Vector3(6, 0, 0);
        Engine.Frame();
        Assert.True(g.levelCompletePanel.activeSelf);
    }

    /// <summary>
    /// The crane survives a 0.1 s run at y = -114.5 and the game ends at -114.6, so the fall limit
    /// lies between the two.
    /// </summary>
    [Fact]
    public void ACraneFallingBelowTheLimitOrTouchingTheDestroyerEndsTheGame()
    {
        GameManager g = Manager();
        MobileCran c = Add<MobileCran>(Obj("Crane", at: new Vector3(0, -114.5f, 0)), m =>
        {
            m.rainParitcles = m.SilencerParticles = m.rope = m.hookParent = m.hook = m.magnet = Obj("Part");
            m.position = m.hookPosition = Obj("Anchor").transform;
        });
        Add<RCC_CarControllerV3>(c.gameObject);
        Add<Rigidbody>(c.gameObject);
        Add<BoxCollider>(c.gameObject);
        // The road trigger sits where the crane starts; the destroyer trigger at z = 5 is reached
        // in the second half.
        Add<BoxCollider>(Obj("Road", at: c.transform.position), r => r.isTrigger = true);
        Add<BoxCollider>(Obj("Destroyer", at: new Vector3(0, 0, 5)), r => r.isTrigger = true);
        Run(0.1f);
        Assert.False(g.gameOverPanel.activeSelf);
        c.transform.position = new Vector3(0, -114.6f, 0);
        Engine.Frame();
        Assert.True(g.gameOverPanel.activeSelf);

        // Hiding the panel again shows that touching the destroyer alone reopens it.
        g.gameOverPanel.SetActive(false);
        c.transform.position = new Vector3(0, 0, 5);
        Engine.Frame();
        Assert.True(g.gameOverPanel.activeSelf);
    }

    /// <summary>
    /// Targets the Game scene with the black screen disabled. A null bar is allowed and takes the
    /// path checked in the second loading test.
    /// </summary>
    static Loading Loader(Image bar) => Add<Loading>(Obj("Loading"), l =>
    {
        l.load = bar;
        l.blackscreen = Add<Image>(Obj("Black"), i => i.enabled = false);
        l.level = "Game";
    });

    /// <summary>
    /// By 1.2 s the bar is still empty and no banner is shown. By 5.2 s it is between 0.5 and 0.99
    /// with the black screen off. By 6.5 s it is full and the black screen is on, but the scene has
    /// not switched yet. By 7.5 s the Game scene is active.
    /// </summary>
    [Fact]
    public void LoadingFillsTheBarThenShowsTheBlackScreenAndLetsTheSceneIn()
    {
        Loading l = Loader(Add<Image>(Obj("Bar")));
        Run(1.2f);
        Assert.Equal(0, l.load.fillAmount);
        Assert.False(ZalrefenSdk.Instance.BannerShown);
        Run(4f);
        Assert.InRange(l.load.fillAmount, 0.5f, 0.99f);
        Assert.False(l.blackscreen.enabled);
        Run(1.3f);
        Assert.Equal(1, l.load.fillAmount);
        Assert.True(l.blackscreen.enabled);
        Assert.Equal("", ActiveScene);
        Run(1f);
        Assert.Equal("Game", ActiveScene);
    }

    /// <summary>
    /// Without a bar the Game scene comes in within 0.4 s. A second loader with a bar then switches
    /// to the scene given to OnClick within 0.8 s, and startDialog shows the handheld activity
    /// indicator.
    /// </summary>
    [Fact]
    public void WithoutABarTheSceneComesInOnceLoadedAndOnClickLoadsAnother()
    {
        Loader(null);
        Run(0.4f);
        Assert.Equal("Game", ActiveScene);
        Loading l = Loader(Bar());
        Engine.Frame();
        l.OnClick("Menu");
        Run(0.8f);
        Assert.Equal("Menu", ActiveScene);
        Loading.startDialog();
        Assert.True(Handheld.activityIndicatorShown);
    }

    static TaskHandler Handler(int task, int toDo) => Add<TaskHandler>(Obj("TaskHandler"), h =>
    {
        h.SetTask = new[] { Hidden("Task 1"), Hidden("Task 2"), Hidden("Task 3") };
        (h.objNum, h.numToDo, h.progressBar) = (task, toDo, Bar());
    });

    /// <summary>
    /// With numToDo at 2, one relayed step fills half the bar. The second step completes the task,
    /// but OnComplete fires only between 1.9 s and 2.1 s later.
    /// </summary>
    [Fact]
    public void TheFirstTaskShowsAndRelayedProgressCompletesItAfterTheDelay()
    {
        GameManager g = Manager();
        TaskHandler h = Handler(1, 2);
        // Wiring OnComplete to LevelComplete turns task completion into the visible level-complete
        // panel.
        h.OnComplete.AddListener(g.LevelComplete);
        ProgressCounter c = Add<ProgressCounter>(Obj("Counter"));
        // Each OnProgress of the counter is forwarded as one step of the handler's progress.
        c.OnProgressEvent.AddListener(() => h.OnProgressBar(1));
        Engine.Frame();
        Assert.Equal(new[] { true, false, false }, h.SetTask.Select(t => t.activeSelf));
        c.OnProgress();
        Assert.Equal(0.5f, h.progressBar.fillAmount);
        c.OnProgress();
        Run(1.9f);
        Assert.False(g.levelCompletePanel.activeSelf);
        Run(0.2f);
        Assert.True(g.levelCompletePanel.activeSelf);
    }

    /// <summary>
    /// OnSetTask(2) shows panel index 1, 3 shows index 2, and 4 leaves index 2 shown, with every
    /// other panel hidden each time.
    /// </summary>
    [Fact]
    public void EachTaskCaseHidesThePreviousPanelAndShowsTheNext()
    {
        TaskHandler h = Handler(1, 1);
        Engine.Frame();
        foreach (var (task, shown) in new[] { (2, 1), (3, 2), (4, 2) })
        {
            h.OnSetTask(task);
            Assert.Equal(Enumerable.Range(0, 3).Select(i => i == shown), h.SetTask.Select(t => t.activeSelf));
        }
    }

    /// <summary>
    /// Holding for 0.2 s gives 0.08 and the 0.2 s after release adds nothing, which is 0.4 per
    /// second while held. After 3 s more of holding the task completes once, and a later progress
    /// step plus 2.1 s does not complete it again.
    /// </summary>
    [Fact]
    public void HoldingFillsTheBarEachFrameAndTheTaskCompletesOnlyOnce()
    {
        TaskHandler h = Handler(0, 1);
        int done = 0;
        h.OnComplete.AddListener(() => done++);
        h.OnPressed();
        Run(0.2f);
        h.OnRelease();
        Run(0.2f);
        Assert.Equal(0.08f, h.progressBar.fillAmount, 4);
        h.OnPressed();
        Run(3f);
        Assert.Equal(1, done);
        h.OnProgressBar(2);
        Run(2.1f);
        Assert.Equal(1, done);
    }

    /// <summary>
    /// Awake, Start and disable must fire in that order to build the log asd. OnProgressBar(3)
    /// against numToDo 4 gives a fill of 3 / 4 = 0.75.
    /// </summary>
    [Fact]
    public void UnityGenericEventRaisesAwakeStartAndDisableAndCountsProgress()
    {
        string log = "";
        UnityGenericEvent e = Add<UnityGenericEvent>(Obj("Events"), u =>
        {
            u.onAwake.AddListener(() => log += "a");
            u.onStart.AddListener(() => log += "s");
            u.onDisAbled.AddListener(() => log += "d");
            (u.progressBar, u.numToDo) = (Bar(), 4);
        });
        Engine.Frame();
        e.gameObject.SetActive(false);
        Assert.Equal("asd", log);
        e.OnProgressBar(3);
        Assert.Equal(0.75f, e.progressBar.fillAmount);
    }

    /// <summary>
    /// A load dropped from y = 5 to the origin overlaps the Final trigger. On level 1 this fills
    /// the bar to 1; on level 2 the bar stays at 0.
    /// </summary>
    [Theory]
    [InlineData(1, 1)]
    [InlineData(2, 0)]
    public void ALoadReachingFinalFillsTheProgressBarOnLevelOneOnly(int level, float fill)
    {
        Level(level);
        ProgressBar p = Add<ProgressBar>(Obj("Progress"), b => b.bar = Bar());
        GameObject load = Obj("Load", at: new Vector3(0, 5, 0));
        Add<PickObjects>(load);
        Add<Rigidbody>(load);
        Add<BoxCollider>(load);
        Add<BoxCollider>(Obj("Final"), c => c.isTrigger = true);
        // The first frame registers the load away from Final, so the move that follows counts as
        // entering it.
        Engine.Frame();
        load.transform.position = Vector3.zero;
        Engine.Frame();
        Assert.Equal(fill, p.bar.fillAmount);
    }

    /// <summary>
    /// numToDo is 2 and there are three chunks at y = 5. One frame after the ball enters them the
    /// fill is 0.5. By 2.9 s it reaches 1 with no completion yet, and completion fires exactly once
    /// within the next 3 s.
    /// </summary>
    [Fact]
    public void DestructionProgressCatchesUpOneChunkAFrameAndCompletesOnceThreeSecondsAfterTheTarget()
    {
        int done = 0;
        GetProgress p = Add<GetProgress>(Obj("Progress"), x => (x.progressBar, x.numToDo) = (Bar(), 2));
        p.OnComplete.AddListener(() => done++);
        for (int i = 0; i < 3; i++)
        {
            Add<BoxCollider>(Add<FracturedChunk>(Obj("Chunk", at: new Vector3(0, 5, 0))).gameObject);
        }
        GameObject ball = Obj("Ball");
        Add<Rigidbody>(ball);
        Add<BoxCollider>(ball);
        Engine.Frame();
        ball.transform.position = new Vector3(0, 5, 0);
        Engine.Frame();
        Assert.Equal(0.5f, p.progressBar.fillAmount);
        Run(2.9f);
        Assert.Equal(1, p.progressBar.fillAmount);
        Assert.Equal(0, done);
        Run(3f);
        Assert.Equal(1, done);
    }

    /// <summary>
    /// PlayerPrefs keys for the three areas, indexed in the same order as Check and Complete.
    /// </summary>
    static readonly string[] Areas = { "CityLevel", "DesertLevel", "VillageLevel" };

    /// <summary>
    /// Picks the area's check handler by index 0, 1 or 2, in the same order as Areas.
    /// </summary>
    static UnityAction Check(TaskTracker t, int area) => new UnityAction[] { t.OnCityCheck, t.OnDesertCheck, t.OnVillageCheck }[area];

    /// <summary>
    /// Picks the area's completion handler by the same index.
    /// </summary>
    static UnityAction Complete(TaskTracker t, int area) => new UnityAction[] { t.OnCityEnvComp, t.OnDesertEnvComp, t.OnVillageEnvComp }[area];

    /// <summary>
    /// With the area stored at 4, only the fourth of four trackers numbered 1 to 4 shows.
    /// Completing it stores 5, and the next load shows the first tracker.
    /// </summary>
    [Theory]
    [InlineData(0)]
    [InlineData(1)]
    [InlineData(2)]
    public void TheAreaTaskOfTheStoredLevelShowsAndTheLoadAfterTheFourthShowsTheFirst(int area)
    {
        // Each call builds a new set of four trackers whose onStart runs the area check, then runs
        // one frame so Start fires.
        Func<TaskTracker[]> load = () =>
        {
            TaskTracker[] tasks = Enumerable.Range(1, 4).Select(i => Add<TaskTracker>(Obj("Task " + i), t =>
            {
                t.currentTask = i;
                t.onStart.AddListener(Check(t, area));
            })).ToArray();
            Engine.Frame();
            return tasks;
        };
        PlayerPrefs.SetInt(Areas[area], 4);
        TaskTracker[] first = load();
        Assert.Equal(new[] { false, false, false, true }, first.Select(t => t.gameObject.activeSelf));
        Complete(first[3], area)();
        // The key is already set, so the default of 1 never applies here.
        Assert.Equal(5, PlayerPrefs.GetInt(Areas[area], 1));
        Assert.Equal(new[] { true, false, false, false }, load().Select(t => t.gameObject.activeSelf));
    }

    /// <summary>
    /// For each area, completing at 4 stores 5 and completing again stores 1. Each key is then set
    /// to 5, and one frame with the tracker present turns every one back to 1.
    /// </summary>
    [Fact]
    public void AreaLevelsWrapToOnePastFour()
    {
        TaskTracker t = Add<TaskTracker>(Obj("Task"));
        for (int area = 0; area < 3; area++)
        {
            PlayerPrefs.SetInt(Areas[area], 4);
            Complete(t, area)();
            Assert.Equal(5, PlayerPrefs.GetInt(Areas[area], 1));
            Complete(t, area)();
            Assert.Equal(1, PlayerPrefs.GetInt(Areas[area], 1));
            PlayerPrefs.SetInt(Areas[area], 5);
        }
        Engine.Frame();
        Assert.All(Areas, a => Assert.Equal(1, PlayerPrefs.GetInt(a, 1)));
    }
}
