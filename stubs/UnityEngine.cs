// A stand-in for the Unity engine, not the engine: only what src/ calls, and the frame loop. In 2D
// z is always 0, so both vectors are .NET's Vector2.
global using Vector2 = System.Numerics.Vector2;
global using Vector3 = System.Numerics.Vector2;
global using Mathf = System.MathF;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Numerics;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
public class SerializeField : Attribute
{
}

public enum KeyCode { R }

public enum ForceMode2D { Force, Impulse }

public static class Extensions
{
    extension(MathF)
    {
        public static float Rad2Deg => 57.29578f;
    }

    extension(Vector3 v)
    {
        public float x => v.X;
        public float y => v.Y;
        public Vector3 normalized => v == default ? v : Vector3.Normalize(v);
    }
}

public struct Quaternion
{
    public static Quaternion identity;
}

public static class Random
{
    public static float Range(float min, float max) => min + System.Random.Shared.NextSingle() * (max - min);
}

public static class Time
{
    public static float deltaTime, time;
}

public static class Input
{
    public static Vector3 mousePosition;
    public static readonly bool[] mouseButtons = new bool[3], keys = new bool[1];

    public static bool GetMouseButton(int button) => mouseButtons[button];
    public static bool GetKey(KeyCode key) => keys[(int)key];
}

public struct LayerMask
{
    public static int NameToLayer(string layerName) => Array.IndexOf(new[] { "Default", "extinguisher" }, layerName);
}

public class Object
{
    /// <summary>
    /// Unity copies the whole hierarchy and applies the rotation. This stub copies only the
    /// object's own components, each as a shallow copy, and ignores the rotation argument.
    /// </summary>
    public static Object Instantiate(GameObject original, Vector3 position, Quaternion rotation)
    {
        var copy = new GameObject { layer = original.layer, activeSelf = original.activeSelf };
        foreach (var component in original.components.Where(c => c is not Transform))
            copy.Add((Component)component.MemberwiseClone());
        copy.transform.position = position;
        return copy;
    }
}

public class GameObject : Object
{
    public int layer;
    public bool activeSelf = true;
    public readonly List<Component> components = new();
    public readonly Transform transform;

    public GameObject()
    {
        transform = AddComponent<Transform>();
        Engine.objects.Add(this);
    }

    public void SetActive(bool value) => activeSelf = value;
    public T AddComponent<T>() where T : Component, new() => Add(new T());
    public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

    internal T Add<T>(T component) where T : Component
    {
        component.gameObject = this;
        components.Add(component);
        return component;
    }
}

public class Component : Object
{
    public GameObject gameObject;
    public Transform transform => gameObject.transform;

    public T GetComponent<T>() => gameObject.GetComponent<T>();

    public T GetComponentInChildren<T>() where T : class =>
        GetComponent<T>() ?? Engine.objects.Where(o => o.transform.parent == transform)
            .Select(o => o.transform.GetComponentInChildren<T>()).FirstOrDefault(c => c != null);
}

public class Transform : Component
{
    public Transform parent;
    public Vector3 localPosition;
    public float localAngle;

    public float angle => localAngle + (parent?.angle ?? 0f);

    public Vector3 position
    {
        get => parent == null ? localPosition : parent.position + Turn(localPosition, parent.angle);
        set => localPosition = parent == null ? value : Turn(value - parent.position, -parent.angle);
    }

    /// <summary>
    /// Only z turns the object in this stub, while Unity also applies x and y.
    /// </summary>
    public void Rotate(float x, float y, float z) => localAngle += z;

    private static Vector3 Turn(Vector3 v, float degrees) =>
        Vector3.Transform(v, Matrix3x2.CreateRotation(degrees * MathF.PI / 180f));
}

public class Behaviour : Component
{
    public bool enabled = true;
}

public class MonoBehaviour : Behaviour
{
    public void Invoke(string methodName, float time) => Engine.invokes.Add((this, methodName, Time.time + time));
}

public class Rigidbody2D : Component
{
    public Vector2 velocity;
    public float drag;

    public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force) =>
        velocity += mode == ForceMode2D.Impulse ? force : force * Time.deltaTime;
}

public class Collider2D : Behaviour
{
    public float radius = 0.5f;
}

public class Camera : Behaviour
{
    // An 800 by 600 pixel screen, 50 to a unit.
    private static readonly Vector3 center = new(400f, 300f);

    public Vector3 ScreenToWorldPoint(Vector3 p) => transform.position + (p - center) * 0.02f;
    public Vector3 WorldToScreenPoint(Vector3 p) => (p - transform.position) * 50f + center;
}

public class ParticleSystem : Component
{
    public MinMaxCurve rate;
    public bool isPlaying;
    // Its emission module is the particle system itself.
    public ParticleSystem emission => this;

    public void Play() => isPlaying = true;
    public void Stop() => isPlaying = false;

    public struct MinMaxCurve
    {
        public float constantMax;
    }
}

public class Light : Behaviour
{
    public float range;
}

public class AudioSource : Behaviour
{
    public bool loop, isPlaying;
    public float volume, pitch;

    public void Play() => isPlaying = true;
    public void Stop() => isPlaying = false;
}

public static class Engine
{
    public static readonly List<GameObject> objects = new();
    internal static readonly List<(MonoBehaviour target, string method, float due)> invokes = new();
    private static readonly HashSet<MonoBehaviour> started = new();
    internal static Action next;

    public static void Frame(float deltaTime)
    {
        if (next != null)
        {
            objects.Clear();
            invokes.Clear();
            next();
            next = null;
        }
        Time.deltaTime = deltaTime;
        Time.time += deltaTime;
        // What this frame creates takes part from the next.
        var present = objects.Where(o => o.activeSelf).SelectMany(o => o.components).ToList();
        var behaviours = present.OfType<MonoBehaviour>().Where(m => m.enabled);
        foreach (var b in behaviours.Where(started.Add))
            Send(b, "Start");
        foreach (var b in behaviours)
            Send(b, "Update");
        foreach (var call in invokes.Where(c => c.due <= Time.time).ToList())
        {
            invokes.Remove(call);
            Send(call.target, call.method);
        }
        foreach (var body in present.OfType<Rigidbody2D>())
        {
            body.velocity *= 1f / (1f + body.drag * deltaTime);
            body.transform.position += body.velocity * deltaTime;
        }
        var colliders = present.OfType<Collider2D>().Where(c => c.enabled);
        // In this stub, any two enabled colliders whose circles overlap trigger each other on
        // every frame, after Update. Unity needs a trigger collider and a Rigidbody2D, and it
        // sends OnTriggerStay2D from the physics step, before Update.
        foreach (var a in colliders)
            foreach (var b in colliders)
                if (a.gameObject != b.gameObject
                    && Vector3.Distance(a.transform.position, b.transform.position) < a.radius + b.radius)
                    foreach (var behaviour in a.gameObject.components.OfType<MonoBehaviour>())
                        Send(behaviour, "OnTriggerStay2D", b);
    }

    /// <summary>
    /// Only non-public methods are found here, so a public Start or Update is never called. Unity
    /// sends these messages whatever their access.
    /// </summary>
    private static void Send(MonoBehaviour target, string method, params object[] args) =>
        target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic)?.Invoke(target, args);
}
}

namespace UnityEngine.UI
{
public class Slider : Behaviour
{
    public float value;
}

public class Text : Behaviour
{
    public string text;
}
}

namespace UnityEngine.SceneManagement
{
public record struct Scene(string name);

public static class SceneManager
{
    private static readonly Dictionary<string, Action> scenes = new();
    private static string active;

    public static void AddScene(string sceneName, Action build) => scenes[sceneName] = build;
    public static Scene GetActiveScene() => new(active);
    // Built afresh in the next frame.
    public static void LoadScene(string sceneName) => Engine.next = scenes[active = sceneName];
}
}
