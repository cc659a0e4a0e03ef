// Stand-in for the Unity engine: the build's scenes, laid out by the player and loaded at the end of
// a frame.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex;
    }

    public static class SceneManager
    {
        private static List<Action> _scenes = new List<Action>();
        private static int _active = -1;
        private static int _pending = -1;

        public static int sceneCountInBuildSettings { get { return _scenes.Count; } }

        public static Scene GetActiveScene() { return new Scene { buildIndex = _active }; }

        public static void LoadScene(int sceneBuildIndex)
        {
            if (sceneBuildIndex < 0 || sceneBuildIndex >= _scenes.Count)
                Debug.Log("Scene with build index " + sceneBuildIndex + " is not in the build");
            else
                _pending = sceneBuildIndex;
        }

        // For the player: the next scene of the build, laid out by the given code.
        public static void AddScene(Action layout) { _scenes.Add(layout); }

        internal static void LoadPending()
        {
            if (_pending < 0)
                return;
            Engine.Clear();
            _active = _pending;
            _pending = -1;
            _scenes[_active]();
        }

        internal static void Reset()
        {
            _scenes = new List<Action>();
            _active = -1;
            _pending = -1;
        }
    }
}
