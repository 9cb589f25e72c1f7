/*
 * Runs the game without a window, driven by standard input. Main loads the scene once. Each input
 * line then goes to Step, which sets the mouse and held inputs, runs the engine a given number of
 * 0.02-second frames and returns a one-line status. Build connects the extinguisher, its spray,
 * the heat slider, the timer text and the fireplace through private serialized fields. It also
 * stores the objects the status line reads in the static fields. The scene is built only inside
 * the first Engine.Frame, so those fields stay null until a frame has run.
 */
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

// Plays the engine's host: builds the scene, feeds the input, shows the screen as text.
public static class Program
{
    public static GameObject extinguisher, spray, model, explosion, restart;
    public static Slider heat;
    public static Text time;

    public static void Main()
    {
        // Load only queues the scene, so it must come before any Step. Build then runs at the
        // start of the first frame that Step advances.
        Load();
        for (string line; (line = Console.ReadLine()) != null;)
            Console.WriteLine(Step(line));
    }

    public static void Load()
    {
        SceneManager.AddScene("Room", Build);
        SceneManager.LoadScene("Room");
    }

    public static string Step(string line)
    {
        string[] p = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // The input needs exactly four tokens. The keys token may hold only L, R and -, so "LR"
        // and "-" pass while "X" fails. For example, "10 600 150 L" holds the left button with the
        // cursor at pixel (600, 150) for 10 frames, which is 0.2 seconds.
        if (p.Length != 4 || !int.TryParse(p[0], out int frames) || !int.TryParse(p[1], out int x)
            || !int.TryParse(p[2], out int y) || p[3].Trim('L', 'R', '-') != "")
            return "expected: FRAMES MOUSE_X MOUSE_Y KEYS, KEYS of L and R, or -";
        // These inputs hold for every frame of this line and stay until the next line sets them
        // again.
        Input.mousePosition = new Vector3(x, y);
        Input.mouseButtons[0] = p[3].Contains('L');
        Input.keys[(int)KeyCode.R] = p[3].Contains('R');
        for (int i = 0; i < frames; i++)
            Engine.Frame(0.02f);
        Transform t = extinguisher.transform;
        // The exploded note needs three states at once: the explosion shown, the model hidden and
        // the restart text shown.
        return $"{time.text} | heat {heat.value:0.00} | extinguisher {t.position:0.0} at {t.angle:0}°"
            + (spray.GetComponent<ParticleSystem>().isPlaying ? " spraying" : "")
            + (explosion.activeSelf && !model.activeSelf && restart.activeSelf ? " | exploded, hold R" : "")
            + " | fires:" + string.Concat(Fires().Select(f => $" {f.transform.position:0.0} {f.GetStrengthNormalized() * 100f:0}"));
    }

    /// <summary>
    /// The order follows creation in Engine.objects. The fireplace's inactive fire is left out, so
    /// the two unlit fires come first and shots are appended after them.
    /// </summary>
    public static Fire[] Fires() =>
        Engine.objects.Where(o => o.activeSelf).SelectMany(o => o.components.OfType<Fire>()).ToArray();

    private static void Build()
    {
        var cam = new GameObject().AddComponent<Camera>();
        var screen = new GameObject();
        heat = screen.AddComponent<Slider>();
        time = screen.AddComponent<Text>();
        restart = Add(0f, 0f, null, false);
        explosion = Add(0f, 0f, null, false);
        extinguisher = Add(0f, -3f);
        extinguisher.AddComponent<Rigidbody2D>().drag = 2f;
        Serialize(extinguisher.AddComponent<MouseFollow>(), "cam", cam);
        var tool = extinguisher.AddComponent<Extinguisher>();
        model = Add(0f, 0f, extinguisher);
        // In front, so it swings as the extinguisher turns.
        spray = Add(1.5f, 0f, extinguisher);
        spray.layer = LayerMask.NameToLayer("extinguisher");
        spray.AddComponent<Collider2D>().radius = 1f;
        spray.AddComponent<ParticleSystem>();
        spray.AddComponent<AudioSource>();
        spray.AddComponent<Sprayer>();
        Serialize(tool, "topCam", cam, "extinguisherModel", model, "explosionParticles", explosion, "slider", heat,
            "timer", screen.AddComponent<TimeTracker>(), "restartText", restart);
        // The fire given to the fireplace is built inactive, so it neither updates nor collides,
        // and Fires() skips it.
        Serialize(Add(0f, 4f).AddComponent<Fireplace>(), "fire", AddFire(0f, 0f, 20f, tool, false));
        // Unlit, where the fireplace's fires come to rest.
        AddFire(-1f, 3f, 0f, tool);
        AddFire(1f, 3f, 0f, tool);
    }

    private static GameObject Add(float x, float y, GameObject parent = null, bool active = true)
    {
        var o = new GameObject();
        // A null parent leaves the object at the root, where its local position is its world
        // position.
        o.transform.parent = parent?.transform;
        o.transform.localPosition = new Vector3(x, y);
        o.SetActive(active);
        return o;
    }

    private static GameObject AddFire(float x, float y, float strength, Extinguisher tool, bool active = true)
    {
        var fire = Add(x, y, null, active);
        Serialize(fire.AddComponent<Fire>(), "strength", strength, "extinguisher", tool);
        fire.AddComponent<AudioSource>();
        fire.AddComponent<ParticleSystem>();
        fire.AddComponent<Light>().range = 3f;
        fire.AddComponent<Collider2D>();
        fire.AddComponent<Rigidbody2D>().drag = 5f;
        return fire;
    }

    // Sets serialized fields by name, as the engine does on loading a scene.
    private static void Serialize(object target, params object[] fields)
    {
        // Fields come in name and value pairs. Each name must be a non-public instance field that
        // GetField finds on the target's runtime type; otherwise GetField gives null and SetValue
        // throws.
        for (int i = 0; i < fields.Length; i += 2)
            target.GetType().GetField((string)fields[i], BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, fields[i + 1]);
    }
}
