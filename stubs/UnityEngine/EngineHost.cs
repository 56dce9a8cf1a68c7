// Not engine API: the host's part of the stand-in, what the engine player does around the scripts.
// It registers scene builders, builds and loads scenes, runs frames, sets the touches of the next
// frame, clicks objects, quits, and for tests clears all state.
using System;

namespace UnityEngine
{
    public static class EngineHost
    {
        private static GameObject prefabHolder;

        /// <summary>Where Debug lines (and so sounds and logged events) go.</summary>
        public static Action<string> Output = Console.WriteLine;

        /// <summary>When set, an exception in a script ends the frame with it (tests); otherwise it
        /// is logged and the frame goes on, as in the engine.</summary>
        public static bool ThrowExceptions
        {
            get { return Engine.throwExceptions; }
            set { Engine.throwExceptions = value; }
        }

        /// <summary>The inactive holder of prefabs, kept across scenes: prefabs never wake, and a copy
        /// of one has no parent.</summary>
        public static Transform Prefabs
        {
            get
            {
                if (prefabHolder == null)
                {
                    prefabHolder = new GameObject("Prefabs");
                    prefabHolder.SetActive(false);
                    prefabHolder.kept = true;
                }
                return prefabHolder.transform;
            }
        }

        public static void RegisterScene(string name, Action build)
        {
            Engine.scenes[name] = build;
            if (!Engine.sceneOrder.Contains(name)) Engine.sceneOrder.Add(name);
        }

        /// <summary>Builds objects outside any scene (those kept across scenes), waking them after.</summary>
        public static void Build(Action build)
        {
            Engine.Build(build);
        }

        /// <summary>Loads a scene now, as the player loads its first one.</summary>
        public static void LoadScene(string name)
        {
            Engine.Load(name);
        }

        public static void Frame(float seconds)
        {
            Engine.Frame(seconds);
        }

        /// <summary>The touches of the next frame only.</summary>
        public static void SetTouches(params Touch[] touches)
        {
            Input.touches = touches;
        }

        /// <summary>OnMouseDown, then OnMouseUp; false when no script of the object takes either.</summary>
        public static bool Click(GameObject target)
        {
            bool down = Engine.SendToObject(target, "OnMouseDown", null);
            return Engine.SendToObject(target, "OnMouseUp", null) || down;
        }

        public static void Quit()
        {
            Engine.SendToAll("OnApplicationQuit", null);
        }

        /// <summary>Clears all state: objects, scenes, time, touches, saved prefs in memory; seeds
        /// Random.</summary>
        public static void Reset(int seed)
        {
            Engine.Reset();
            prefabHolder = null;
            Time.timeScale = 1;
            Time.deltaTime = 0;
            Input.touches = new Touch[0];
            Application.loadedLevelName = string.Empty;
            PlayerPrefs.Forget();
            GUI.skin = null;
            Random.generator = new System.Random(seed);
        }
    }
}
