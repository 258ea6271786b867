using System;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Builds scenes as the editor does: objects and components first, fields set before the first
/// frame wakes them. Each test starts from an empty stand-in scene.
/// </summary>
public abstract class SceneTest
{
    protected SceneTest()
    {
        Engine.Reset();
    }

    protected static GameObject Obj(string name = "Object", GameObject parent = null, string tag = null, bool active = true, Vector3? at = null)
    {
        GameObject go = new GameObject(name);
        if (parent != null)
        {
            go.transform.SetParent(parent.transform, false);
        }
        if (tag != null)
        {
            go.tag = tag;
        }
        go.transform.position = at ?? Vector3.zero;
        go.SetActive(active);
        return go;
    }

    protected static T Add<T>(GameObject go, Action<T> set = null) where T : Component
    {
        T c = go.AddComponent<T>();
        set?.Invoke(c);
        return c;
    }

    protected static GameObject Hidden(string name = "Object") => Obj(name, active: false);

    protected static Image Bar() => Add<Image>(Obj("Bar"), i => i.fillAmount = 0);

    /// <summary>A camera tagged "MainCamera" at (0, 0, -10), looking along +z.</summary>
    protected static Camera MainCamera() => Add<Camera>(Obj("Main Camera", tag: "MainCamera", at: new Vector3(0, 0, -10)));

    protected static Vector3 OnScreen(Vector3 world) => Camera.main.WorldToScreenPoint(world);

    /// <summary>The GameManager object tagged "GameManager" with hidden end panels.</summary>
    protected static GameManager Manager() => Add<GameManager>(Obj("GameManager", tag: "GameManager"), g =>
    {
        g.levelCompletePanel = Hidden("LevelComplete");
        g.gameOverPanel = Hidden("GameOver");
        g.missionText = Add<Text>(Obj("Mission"));
    });

    protected static void Level(int level) => Preferences.Instance.Level = level;

    /// <summary>
    /// Drags from one world point to another by touch or with the mouse, then lets go; with moved
    /// false it lets go at once, with no drag frame.
    /// </summary>
    protected static void Drag(Vector3 from, Vector3 to, bool touch, bool moved = true)
    {
        if (touch)
        {
            Input.SetTouch(TouchPhase.Began, OnScreen(from));
            Engine.Frame();
            if (moved)
            {
                Input.SetTouch(TouchPhase.Moved, OnScreen(to));
                Engine.Frame();
                Input.SetTouch(TouchPhase.Moved, OnScreen(to));
                Engine.Frame();
            }
            Input.SetTouch(TouchPhase.Ended, OnScreen(to));
        }
        else
        {
            Input.MouseDown(OnScreen(from));
            Engine.Frame();
            if (moved)
            {
                Input.MouseMove(OnScreen(to));
                Run(0.1f);
            }
            Input.MouseUp(OnScreen(to));
        }
        Engine.Frame();
    }

    protected static void Run(float seconds) => Engine.Run(seconds);
}
