// Stand-in for the Unity engine, which can't be had here: saved preferences, scene loading and
// input. Preferences live in memory for the run; the platform, keys and axes are set by the host.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>Saved values by key; a key never set reads 0.</summary>
    public static class PlayerPrefs
    {
        private static readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public static int GetInt(string key) => values.GetValueOrDefault(key) is int number ? number : 0;

        public static float GetFloat(string key) => values.GetValueOrDefault(key) is float number ? number : 0f;

        public static void SetInt(string key, int value) => values[key] = value;

        public static void SetFloat(string key, float value) => values[key] = value;

        public static void DeleteAll() => values.Clear();
    }

    /// <summary>The platforms that the scripts tell apart.</summary>
    public enum RuntimePlatform
    {
        LinuxPlayer,
        Android,
    }

    /// <summary>Scene loading and the platform the game runs on.</summary>
    public static class Application
    {
        public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;

        /// <summary>Set by the host: builds a loaded scene's objects, as its scene file would.</summary>
        public static Action<int> onLoadLevel;

        public static int loadedLevel { get; private set; }

        /// <summary>Destroys every object, as a scene load does, then has the host build the scene.</summary>
        public static void LoadLevel(int index)
        {
            foreach (var target in Engine.objects.ToList())
            {
                Engine.Remove(target);
            }
            Engine.doomed.Clear();
            loadedLevel = index;
            onLoadLevel?.Invoke(index);
        }
    }

    /// <summary>The keys that the scripts read.</summary>
    public enum KeyCode
    {
        None,
        Escape,
    }

    /// <summary>Keys held and axis values, set by the host; a button is held while its axis is not 0.</summary>
    public static class Input
    {
        public static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
        public static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

        public static bool GetKey(KeyCode key) => keys.Contains(key);

        public static float GetAxis(string axisName) => axes.GetValueOrDefault(axisName);

        public static bool GetButton(string buttonName) => GetAxis(buttonName) != 0;
    }
}
