// Stands in for Unity's engine: time, input, the application and its log, and the loop that runs
// the scene one frame at a time for the start in example/ (the class Engine is the stand-in's own).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {

public static class Time {

    public static float deltaTime { get; internal set; }
    public static float timeScale { get; set; } = 1f;
}

public enum KeyCode {
    JoystickButton4 = 334,
    JoystickButton5,
    JoystickButton6,
    JoystickButton7
}

public static class Input {

    public static float GetAxisRaw(string axisName) {
        return Engine.axes.TryGetValue(axisName, out float value) ? value : 0f;
    }

    public static bool GetKeyDown(KeyCode key) {
        return Engine.pressed == key;
    }
}

public static class Application {

    public static void Quit() {
        Console.WriteLine("quit");
        Engine.quit = true;
    }
}

public static class Debug {

    public static void Log(object message) {
        Console.Error.WriteLine(message);
    }

    /// <summary>
    /// Draws nothing, as in a built game.
    /// </summary>
    public static void DrawRay(Vector3 start, Vector3 dir, Color color) {
    }
}

/// <summary>
/// The scene and its frame loop: a frame is 1/60 s of game time times Time.timeScale.
/// </summary>
public static class Engine {

    private const float PhysicsStep = 0.02f;

    public static readonly List<GameObject> scene = new List<GameObject>();
    public static bool quit { get; internal set; }

    internal static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
    internal static KeyCode? pressed;
    internal static readonly HashSet<GameObject> destroyed = new HashSet<GameObject>();

    private static readonly HashSet<MonoBehaviour> started = new HashSet<MonoBehaviour>();
    private static readonly List<(MonoBehaviour owner, IEnumerator routine, double wake)> routines = new List<(MonoBehaviour, IEnumerator, double)>();
    private static HashSet<(BoxCollider2D, BoxCollider2D)> touching = new HashSet<(BoxCollider2D, BoxCollider2D)>();
    private static double time;
    private static double physicsTime;

    /// <summary>
    /// Empties the scene and sets time and input back to their start.
    /// </summary>
    public static void Reset() {
        scene.Clear();
        axes.Clear();
        destroyed.Clear();
        started.Clear();
        routines.Clear();
        touching.Clear();
        time = physicsTime = 0;
        Time.timeScale = 1f;
        quit = false;
    }

    /// <summary>
    /// Takes a GameObject built for a template out of the scene, with its children.
    /// </summary>
    public static GameObject Prefab(GameObject root) {
        Remove(root);
        return root;
    }

    public static void Axis(string name, float value) {
        axes[name] = value;
    }

    /// <summary>
    /// Runs one frame with joystick button N pressed in it.
    /// </summary>
    public static void Press(int button) {
        pressed = KeyCode.JoystickButton4 + (button - 4);
        Frame();
        pressed = null;
    }

    public static void Frame() {
        // Start may instantiate more behaviours, which start in the same frame.
        List<MonoBehaviour> fresh;
        while ((fresh = All<MonoBehaviour>().Where(started.Add).ToList()).Count > 0) {
            fresh.ForEach(behaviour => Call(behaviour, "Start"));
        }
        Time.deltaTime = Time.timeScale / 60f;
        for (physicsTime += Time.deltaTime; physicsTime >= PhysicsStep - 1e-6; physicsTime -= PhysicsStep) {
            Send("FixedUpdate");
            foreach (Rigidbody2D body in All<Rigidbody2D>()) {
                body.Step(PhysicsStep);
            }
            Trigger();
        }
        Send("Update");
        time += Time.deltaTime;
        foreach (var waiting in routines.Where(waiting => waiting.wake <= time + 1e-6).ToList()) {
            routines.Remove(waiting);
            if (scene.Contains(waiting.owner.gameObject)) {
                Resume(waiting.owner, waiting.routine);
            }
        }
        foreach (GameObject gameObject in destroyed) {
            Remove(gameObject);
        }
        destroyed.Clear();
    }

    internal static IEnumerable<T> All<T>() {
        return scene.SelectMany(gameObject => gameObject.components.OfType<T>());
    }

    internal static object Call(MonoBehaviour behaviour, string method, params object[] args) {
        MethodInfo info = behaviour.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        return info?.Invoke(behaviour, args);
    }

    internal static void Resume(MonoBehaviour owner, IEnumerator routine) {
        if (routine.MoveNext()) {
            routines.Add((owner, routine, time + ((routine.Current as WaitForSeconds)?.seconds ?? 0f)));
        }
    }

    private static void Send(string method) {
        foreach (MonoBehaviour behaviour in All<MonoBehaviour>().ToList()) {
            if (started.Contains(behaviour)) {
                Call(behaviour, method);
            }
        }
    }

    // Sends OnTriggerEnter2D to both objects when a trigger box starts to overlap another box.
    private static void Trigger() {
        List<BoxCollider2D> boxes = All<BoxCollider2D>().ToList();
        HashSet<(BoxCollider2D, BoxCollider2D)> now = new HashSet<(BoxCollider2D, BoxCollider2D)>();
        for (int i = 0; i < boxes.Count; i++) {
            for (int j = i + 1; j < boxes.Count; j++) {
                BoxCollider2D a = boxes[i], b = boxes[j];
                if ((a.isTrigger || b.isTrigger) && a.Overlaps(b) && now.Add((a, b)) && !touching.Contains((a, b))) {
                    SendTrigger(a.gameObject, b);
                    SendTrigger(b.gameObject, a);
                }
            }
        }
        touching = now;
    }

    private static void SendTrigger(GameObject gameObject, Collider2D other) {
        foreach (MonoBehaviour behaviour in gameObject.components.OfType<MonoBehaviour>().ToList()) {
            Call(behaviour, "OnTriggerEnter2D", other);
        }
    }

    private static void Remove(GameObject gameObject) {
        scene.Remove(gameObject);
        foreach (Transform child in gameObject.transform.children) {
            Remove(child.gameObject);
        }
    }
}
}
