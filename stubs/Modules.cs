// Part of the stand-in for the Unity engine (see UnityEngine.cs).
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        // Set by the player: the scenes in build order, and what lays one out.
        public static string[] scenes = new string[0];
        public static Action<string> layout;
        public static string activeScene;

        public static void LoadScene(int index) => LoadScene(scenes[index]);

        /// <summary>
        /// Loads at once and silently skips unlisted names; Unity loads in the next frame and logs
        /// an error for those.
        /// </summary>
        public static void LoadScene(string name)
        {
            if (!scenes.Contains(name)) return;
            foreach (GameObject g in GameObject.all.Where(g => g.transform.parent == null && !g.kept).ToArray())
                Object.Destroy(g);
            activeScene = name;
            layout(name);
        }
    }
}

namespace UnityEngine.Events
{
    public class UnityEvent
    {
        readonly List<Action> listeners = new();
        public void AddListener(Action call) => listeners.Add(call);
        public void Invoke() => listeners.ToList().ForEach(a => a());
    }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text;
    }

    public class Button : Component
    {
        public bool interactable = true;
        public UnityEvent onClick = new();
    }
}
