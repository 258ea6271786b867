// The start: does the engine's part for one scene, the brick-laying level. It builds the scene as
// the editor saved it, lets the stand-in engine run it, and lays one brick and one cement piece
// with the stand-in mouse.
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

static class Program
{
    /// <summary>
    /// Creates a named object under parent, or at the scene root when parent is null, and places it
    /// at the world position at; a null tag leaves whatever tag the new object already has.
    /// </summary>
    static GameObject Make(string name, Vector3 at, string tag = null, GameObject parent = null)
    {
        GameObject go = new GameObject(name);
        go.transform.SetParent(parent ? parent.transform : null, false);
        // Set after SetParent, so at is a world position whatever pose the parent has.
        go.transform.position = at;
        go.tag = tag ?? go.tag;
        return go;
    }

    /// <summary>
    /// A tagged object named after its tag (the tag "Brick" gives "Brick Stack") under the level,
    /// with a BoxCollider so physics has a shape there.
    /// </summary>
    static GameObject Stack(string tag, Vector3 at, GameObject level)
    {
        GameObject stack = Make(tag + " Stack", at, tag, level);
        stack.AddComponent<BoxCollider>();
        return stack;
    }

    static void Drag(Vector3 from, Vector3 to)
    {
        // Needs the camera tagged MainCamera that Main makes first; without it cam is null and the
        // next line throws.
        Camera cam = Camera.main;
        Input.MouseDown(cam.WorldToScreenPoint(from));
        Engine.Frame();
        Input.MouseMove(cam.WorldToScreenPoint(to));
        Engine.Run(0.1f);
        Input.MouseUp(cam.WorldToScreenPoint(to));
        Engine.Frame();
    }

    /// <summary>
    /// Returns 0 once the level-complete panel shows, or 1 if it has not shown by the end of the
    /// wait.
    /// </summary>
    static int Main()
    {
        // At z = -10 the camera looks at the level laid out at z = 0, and its tag lets Camera.main
        // find it.
        Make("Main Camera", new Vector3(0, 0, -10), "MainCamera").AddComponent<Camera>();

        GameManager manager = Make("GameManager", Vector3.zero, "GameManager").AddComponent<GameManager>();
        manager.levelCompletePanel = Make("LevelCompletePanel", Vector3.zero);
        manager.gameOverPanel = Make("GameOverPanel", Vector3.zero);
        manager.missionText = Make("MissionText", Vector3.zero).AddComponent<Text>();
        // Both panels start hidden, so levelCompletePanel.activeSelf turning true is the sign that
        // GameManager.LevelComplete ran.
        manager.levelCompletePanel.SetActive(false);
        manager.gameOverPanel.SetActive(false);

        GameObject level = Make("Level 1", Vector3.zero);
        // The level starts inactive and is the only entry in the LevelManager's Levels.
        level.SetActive(false);
        Make("LevelManager", Vector3.zero).AddComponent<LevelManager>().Levels = new[] { level };

        Vector3 brickAt = new Vector3(-3, -1, 0), cementAt = new Vector3(3, -1, 0);
        // Two slots 0.5 apart in y: the brick goes to the lower one and the cement to the one
        // above it.
        Transform[] slots = { Make("Slot 1", new Vector3(0, 1, 0), null, level).transform, Make("Slot 2", new Vector3(0, 1.5f, 0), null, level).transform };
        Transform[] hints = { Make("Brick", slots[0].position, null, level).transform, Make("Cement", slots[1].position, null, level).transform };
        GameObject brick = Make("BrickPrefab", Vector3.zero), cement = Make("CementPrefab", Vector3.zero);
        brick.SetActive(false);
        cement.SetActive(false);

        PlacingBricks bricks = Make("PlacingBricks", Vector3.zero, null, level).AddComponent<PlacingBricks>();
        bricks.brick = brick;
        bricks.cement = cement;
        bricks.placingPositions = slots;
        bricks.placingPositionsAnim = hints;
        bricks.brickStack = Stack("Brick", brickAt, level);
        bricks.cementStack = Stack("Cement", cementAt, level);
        bricks.brickInstPos = Make("BrickSpawn", brickAt, null, level).transform;
        bricks.cementInstPos = Make("CementSpawn", cementAt, null, level).transform;
        // autoPlay is on by default, so each of these starts its looping tween from Awake.
        bricks.brickInstPos.gameObject.AddComponent<DOTweenAnimation>();
        bricks.cementInstPos.gameObject.AddComponent<DOTweenAnimation>();
        bricks.draganimation = Make("DragAnimation", Vector3.zero, null, level);
        bricks.brickHand = Make("BrickHand", Vector3.zero, null, level);
        bricks.cementHand = Make("CementHand", Vector3.zero, null, level);

        // 25 frames run before any input arrives.
        Engine.Run(0.5f);
        Console.WriteLine("Laying a brick.");
        Drag(brickAt, slots[0].position);
        // 100 frames pass between the two drags.
        Engine.Run(2f);
        Console.WriteLine("Laying the cement.");
        Drag(cementAt, slots[1].position);
        // Waits at most 500 frames, 10 s at 0.02 s each, and stops on the first frame the panel is
        // active.
        for (int i = 0; i < 500 && !manager.levelCompletePanel.activeSelf; i++)
        {
            Engine.Frame();
        }
        if (!manager.levelCompletePanel.activeSelf)
        {
            Console.WriteLine("The level did not complete.");
            return 1;
        }
        Console.WriteLine("Level complete: GameManager shows the level-complete panel after " + Time.time.ToString("F2") + " s.");
        return 0;
    }
}
