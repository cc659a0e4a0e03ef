// Stand-in for the Unity engine: input, time, the log, the application and resources.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        None,
        Escape
    }

    // Fed by the player: the pointer, the left button and keys.
    public static class Input
    {
        private static bool _held, _down, _up;
        private static KeyCode _key;

        public static Vector3 mousePosition { get; set; }

        /// <summary>
        /// Only button 0 is modelled, so any other button always reads false here, whereas Unity
        /// also reports buttons 1 and 2.
        /// </summary>
        public static bool GetMouseButtonDown(int button) { return button == 0 && _down; }
        public static bool GetMouseButton(int button) { return button == 0 && _held; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && _up; }
        public static bool GetKeyDown(KeyCode key) { return key != KeyCode.None && key == _key; }

        // Each takes effect for the next frame.
        public static void PressMouse() { _held = _down = true; }
        public static void ReleaseMouse() { _held = false; _up = true; }
        public static void PressKey(KeyCode key) { _key = key; }

        internal static void EndFrame()
        {
            _down = _up = false;
            _key = KeyCode.None;
        }

        internal static void Reset()
        {
            EndFrame();
            _held = false;
            mousePosition = Vector3.zero;
        }
    }

    public static class Time
    {
        /// <summary>
        /// Fixed at a sixtieth of a second, whereas Unity's value is the measured length of the
        /// last frame.
        /// </summary>
        public static float deltaTime { get { return 1f / 60f; } }
        public static float time { get; internal set; }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
    }

    public static class Application
    {
        public static bool isWebPlayer { get { return false; } }

        // Set by the player.
        public static string persistentDataPath { get; set; }

        public static bool quitRequested { get; private set; }

        public static void Quit() { quitRequested = true; }

        internal static void Reset() { quitRequested = false; }
    }

    // The objects the player registered under a path; they are in no scene.
    public static class Resources
    {
        private static List<KeyValuePair<string, Object>> _objects = new List<KeyValuePair<string, Object>>();

        public static Object[] LoadAll(string path)
        {
            return _objects.FindAll(p => p.Key == path).ConvertAll(p => p.Value).ToArray();
        }

        public static void Register(string path, GameObject obj)
        {
            Engine.TakeOutOfScene(obj);
            _objects.Add(new KeyValuePair<string, Object>(path, obj));
        }

        internal static void Reset() { _objects = new List<KeyValuePair<string, Object>>(); }
    }
}
