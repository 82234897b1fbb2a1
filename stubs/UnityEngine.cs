// A stand-in for the Unity engine, with no renderer, physics or audio: the members that the scripts
// and the example call, keeping the engine's bookkeeping. A prefab is an inactive object, so frames,
// tag searches and clicks pass it by; Instantiate's copy comes out active.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

namespace UnityEngine;

public class Object
{
    internal const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

    /// <summary>
    /// The rotation is ignored here; Unity gives the copy that rotation.
    /// </summary>
    public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
    {
        GameObject copy = Instantiate(original);
        copy.transform.position = position;
        return copy;
    }

    public static GameObject Instantiate(GameObject original, Transform parent = null)
    {
        var map = new Dictionary<Object, Object>();
        GameObject copy = Copy(original, map);
        copy.activeSelf = false;
        // Fields that pointed inside the original point at the copies; events start empty.
        foreach (Component c in map.Values.OfType<Component>().Where(c => !(c is Transform)))
            for (Type t = c.GetType(); t != typeof(Object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(Members | BindingFlags.DeclaredOnly))
                {
                    object v = f.GetValue(c);
                    if (v is UnityEvent) f.SetValue(c, new UnityEvent());
                    else if (v is Object o && map.ContainsKey(o)) f.SetValue(c, map[o]);
                }
        copy.transform.SetParent(parent);
        copy.SetActive(true);
        return copy;
    }

    static GameObject Copy(GameObject original, Dictionary<Object, Object> map)
    {
        var copy = new GameObject(original.name) { tag = original.tag, activeSelf = original.activeSelf };
        map[original] = copy;
        map[original.transform] = copy.transform;
        copy.transform.position = original.transform.position;
        foreach (Component c in original.components.Skip(1))
        {
            var clone = (Component)c.MemberwiseClone();
            copy.components.Add(clone);
            map[c] = clone;
        }
        foreach (Transform child in original.transform.children)
            Copy(child.gameObject, map).transform.SetParent(copy.transform);
        return copy;
    }

    /// <summary>
    /// Removes the object at once; Unity destroys it after the current frame's updates.
    /// </summary>
    public static void Destroy(GameObject obj)
    {
        if (obj == null || obj.destroyed) return;
        if (obj.activeInHierarchy) obj.Notify("OnDisable");
        obj.transform.SetParent(null);
        Forget(obj);
    }

    static void Forget(GameObject obj)
    {
        obj.destroyed = true;
        GameObject.all.Remove(obj);
        foreach (Transform child in obj.transform.children) Forget(child.gameObject);
    }

    public static void DontDestroyOnLoad(GameObject obj) => obj.kept = true;
}

public class GameObject : Object
{
    public static readonly List<GameObject> all = new();
    internal readonly List<Component> components = new();
    internal bool destroyed, kept;
    public string name;
    public string tag = "Untagged";
    public bool activeSelf { get; internal set; } = true;
    public Transform transform => (Transform)components[0];

    public GameObject() : this("New Game Object") { }

    public GameObject(string name)
    {
        this.name = name;
        components.Add(new Transform { gameObject = this });
        all.Add(this);
    }

    public bool activeInHierarchy =>
        activeSelf && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

    public void SetActive(bool value)
    {
        bool was = activeInHierarchy;
        activeSelf = value;
        if (was != activeInHierarchy) Notify(value ? "OnEnable" : "OnDisable");
    }

    internal void Notify(string method)
    {
        SendMessage(method);
        foreach (Transform child in transform.children)
            if (child.gameObject.activeSelf) child.gameObject.Notify(method);
    }

    /// <summary>
    /// Sends OnEnable but never Awake; Unity calls Awake first.
    /// </summary>
    public T AddComponent<T>() where T : Component, new()
    {
        var c = new T { gameObject = this };
        components.Add(c);
        if (activeInHierarchy) (c as MonoBehaviour)?.Call("OnEnable");
        return c;
    }

    public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

    public void SendMessage(string method, object value = null)
    {
        foreach (MonoBehaviour b in components.OfType<MonoBehaviour>().ToArray())
            b.Call(method, value == null ? new object[0] : new[] { value });
    }

    /// <summary>
    /// An undefined tag gives an empty array here, unlike Unity, which throws.
    /// </summary>
    public static GameObject[] FindGameObjectsWithTag(string tag) =>
        all.Where(g => g.tag == tag && g.activeInHierarchy).ToArray();

    public static GameObject FindGameObjectWithTag(string tag) => FindGameObjectsWithTag(tag).FirstOrDefault();
}

public class Component : Object
{
    public GameObject gameObject;
    public string name => gameObject.name;
    public string tag => gameObject.tag;
    public Transform transform => gameObject.transform;
    public T GetComponent<T>() => gameObject.GetComponent<T>();
}

public class Transform : Component
{
    internal readonly List<Transform> children = new();
    public Vector3 position;
    public Transform parent;
    public int childCount => children.Count;
    public Transform GetChild(int index) => children[index];

    public void SetParent(Transform p)
    {
        parent?.children.Remove(this);
        parent = p;
        p?.children.Add(this);
    }
}

public class MonoBehaviour : Component
{
    class Routine { public MonoBehaviour owner; public IEnumerator steps; public float due; }
    static readonly List<Routine> routines = new();
    bool started;

    internal void Call(string method, params object[] args) =>
        GetType().GetMethod(method, Members)?.Invoke(this, args);

    public static void print(object message) => Console.WriteLine(message);

    public void StartCoroutine(IEnumerator steps) => Step(new Routine { owner = this, steps = steps });

    static void Step(Routine r)
    {
        routines.Remove(r);
        if (!r.steps.MoveNext()) return;
        r.due = Time.time + ((r.steps.Current as WaitForSeconds)?.seconds ?? 0);
        routines.Add(r);
    }

    internal static void RunFrame()
    {
        foreach (GameObject g in GameObject.all.ToArray())
            foreach (MonoBehaviour b in g.components.OfType<MonoBehaviour>().ToArray())
            {
                if (!g.activeInHierarchy) break;
                if (!b.started) { b.started = true; b.Call("Start"); }
                b.Call("Update");
            }
        routines.RemoveAll(r => !r.owner.gameObject.activeInHierarchy);
        foreach (Routine r in routines.ToArray())
            if (Time.time >= r.due - 0.0001f && r.owner.gameObject.activeInHierarchy) Step(r);
    }
}

public class WaitForSeconds
{
    internal readonly float seconds;
    public WaitForSeconds(float seconds) => this.seconds = seconds;
}

public static class Time
{
    public static float time;

    // The player's frame: behaviours start and update, coroutines resume, mouse flags clear.
    public static void Frame(float seconds)
    {
        time += seconds;
        MonoBehaviour.RunFrame();
        Input.mouseDown = Input.mouseUp = false;
    }
}

public struct Vector2
{
    public float x, y;
    public Vector2(float x, float y) { this.x = x; this.y = y; }
    public static float Distance(Vector2 a, Vector2 b) => MathF.Sqrt((a.x - b.x) * (a.x - b.x) + (a.y - b.y) * (a.y - b.y));
    public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
    public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
}

public struct Vector3
{
    public float x, y, z;
    public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
    /// <summary>
    /// Omits z; Unity's string includes it.
    /// </summary>
    public override string ToString() => $"({x}, {y})";
}

public struct Quaternion
{
    /// <summary>
    /// Always gives the default quaternion whatever the angles; Unity builds the rotation from
    /// them.
    /// </summary>
    public static Quaternion Euler(float x, float y, float z) => new Quaternion();
}

public static class Mathf
{
    public static float Clamp(float value, float min, float max) => Math.Max(min, Math.Min(max, value));
}

public static class Input
{
    public static Vector3 mousePosition;
    public static bool mouseDown, mouseUp;
    public static bool GetMouseButtonDown(int button) => button == 0 && mouseDown;
    public static bool GetMouseButtonUp(int button) => button == 0 && mouseUp;
}

public class Camera
{
    public static readonly Camera main = new();
    /// <summary>
    /// Returns its input, so screen and world coordinates coincide; Unity maps pixels to world
    /// space through the camera.
    /// </summary>
    public Vector3 ScreenToWorldPoint(Vector3 position) => position;
}

public class LineRenderer : Component
{
    public Vector3[] positions = new Vector3[0];

    public int positionCount
    {
        get => positions.Length;
        set => Array.Resize(ref positions, value);
    }

    public void SetPosition(int index, Vector3 position) => positions[index] = position;
}

public class Collider2D : Component { }

public class EdgeCollider2D : Collider2D
{
    public Vector2[] points;
}

public class SurfaceEffector2D : Component
{
    public float speed;
}

public class AudioClip : Object { }

public class AudioSource : Component
{
    public AudioClip clip;
    /// <summary>
    /// Stays true once Play sets it; Unity's is read-only and turns false when the clip ends.
    /// </summary>
    public bool isPlaying;
    public void Play() => isPlaying = true;
}

public static class PlayerPrefs
{
    /// <summary>
    /// Values live only in memory for this process; Unity's PlayerPrefs are saved to disk.
    /// </summary>
    static readonly Dictionary<string, int> ints = new();
    public static int GetInt(string key) => ints.TryGetValue(key, out int v) ? v : 0;
    public static void SetInt(string key, int value) => ints[key] = value;
    public static void DeleteAll() => ints.Clear();
}

public static class Application
{
    public static bool hasQuit;
    /// <summary>
    /// Prints the address instead of opening it as Unity does.
    /// </summary>
    public static void OpenURL(string url) => Console.WriteLine("Opening URL \"" + url + "\"");
    /// <summary>
    /// Only sets a flag; Unity closes the player.
    /// </summary>
    public static void Quit() => hasQuit = true;
    public static void LoadLevel(string name) => SceneManager.LoadScene(name);
}
