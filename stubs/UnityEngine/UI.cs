// Stand-in for the Unity engine's UnityEngine.UI, UnityEngine.Events and
// UnityEngine.SceneManagement parts that src/ calls: Image, Text, Button, UnityEvent and
// SceneManager.LoadSceneAsync with an AsyncOperation that loads over frames.
using System.Collections.Generic;

namespace UnityEngine.UI
{
    public class Image : MonoBehaviour
    {
        float fill = 1f;

        public float fillAmount
        {
            get => fill;
            set => fill = Mathf.Clamp01(value);
        }
    }

    public class Text : MonoBehaviour
    {
        public string text { get; set; }
    }

    public class Button : MonoBehaviour
    {
        public bool interactable { get; set; } = true;
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call) => listeners.Add(call);

        public void Invoke()
        {
            foreach (UnityAction call in listeners.ToArray())
            {
                call();
            }
        }
    }
}

namespace UnityEngine
{
    public class AsyncOperation : YieldInstruction
    {
        internal string sceneName;

        public float progress { get; internal set; }
        public bool allowSceneActivation { get; set; } = true;
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        static readonly List<AsyncOperation> loads = new List<AsyncOperation>();
        static string active = "";

        public static Scene GetActiveScene() => new Scene { name = active };

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            AsyncOperation op = new AsyncOperation { sceneName = sceneName };
            loads.Add(op);
            return op;
        }

        /// <summary>
        /// Each frame the first load gets 0.05 nearer to 0.9, and its scene comes in once let in.
        /// Later loads wait behind it, as Unity's queue stalls while a load's activation is held.
        /// </summary>
        internal static void Update()
        {
            if (loads.Count == 0)
            {
                return;
            }
            AsyncOperation op = loads[0];
            if (op.progress < 0.9f)
            {
                op.progress = Mathf.MoveTowards(op.progress, 0.9f, 0.05f);
            }
            else if (op.allowSceneActivation)
            {
                op.progress = 1f;
                active = op.sceneName;
                loads.Remove(op);
            }
        }

        internal static void Reset()
        {
            loads.Clear();
            active = "";
        }
    }
}
