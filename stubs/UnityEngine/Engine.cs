// Stand-in for the Unity engine: the scene, the frame loop, messages, cloning and the physics step,
// plus the engine's static services (Time, Application, Resources, Input, Debug, Random). Engine
// and the members marked as the stand-in's own are what the host and the tests call.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {

  public static class Engine {
    internal static readonly List<GameObject> roots = new List<GameObject>();
    internal static readonly List<GameObject> destroys = new List<GameObject>();
    private static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
    private static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
    private static HashSet<(SphereCollider, SphereCollider)> contacts = new HashSet<(SphereCollider, SphereCollider)>();
    private static string sceneToLoad;
    private static bool loading;

    /// <summary>A fresh engine: no scene, no registered scenes or resources, time 0.</summary>
    public static void Reset() {
      roots.Clear();
      destroys.Clear();
      scenes.Clear();
      contacts.Clear();
      Resources.prefabs.Clear();
      Input.axes.Clear();
      Input.pressed.Clear();
      sceneToLoad = Application.loadedLevelName = null;
      Time.frame = 0;
    }

    /// <summary>Registers the builder of a scene that Application.LoadLevel can load.</summary>
    public static void AddScene(string name, Action build) { scenes[name] = build; }

    /// <summary>Takes an object out of the scene: a prefab, which gets no messages, only its clones do.</summary>
    public static GameObject Prefab(GameObject obj) {
      roots.Remove(obj);
      return obj;
    }

    /// <summary>One frame: Start, Update, FixedUpdate, physics, UI, destroys, then a requested load.</summary>
    public static void Frame() {
      Input.NextFrame();
      List<Component> live = Live<MonoBehaviour>().ToList<Component>();
      foreach (Component c in live)
        if (!c.started && IsLive(c)) { c.started = true; Send(c, "Start"); }
      foreach (Component c in live) if (IsLive(c)) Send(c, "Update");
      foreach (Component c in live) if (IsLive(c)) Send(c, "FixedUpdate");
      Physics();
      Draw();
      foreach (GameObject obj in destroys.ToArray()) Remove(obj);
      destroys.Clear();
      if (sceneToLoad != null) LoadScene();
      Time.frame++;
    }

    internal static void Load(string name) { sceneToLoad = name; }

    private static void LoadScene() {
      string name = sceneToLoad;
      sceneToLoad = null;
      foreach (GameObject root in roots.ToArray()) Remove(root);
      loading = true;
      scenes[name]();
      loading = false;
      Application.loadedLevelName = name;
      foreach (GameObject root in roots.ToArray()) Enable(root);
    }

    internal static List<T> Live<T>() where T : Component {
      List<T> found = new List<T>();
      foreach (GameObject root in roots.ToArray()) Collect(root, found);
      return found;
    }

    private static void Collect<T>(GameObject obj, List<T> found) where T : Component {
      if (!obj.active) return;
      found.AddRange(obj.components.OfType<T>());
      foreach (Transform child in obj.transform.children) Collect(child.gameObject, found);
    }

    private static bool InScene(GameObject obj) { return !obj.destroyed && roots.Contains(obj.transform.root.gameObject); }
    private static bool IsLive(Component c) { return !c.destroyed && c.gameObject.activeInHierarchy && InScene(c.gameObject); }

    internal static Component Add(GameObject obj, Type type) {
      Component c = (Component)Activator.CreateInstance(type);
      c.gameObject = obj;
      obj.components.Add(c);
      return c;
    }

    /// <summary>AddComponent: an active scene object's new component gets Awake and OnEnable at once.</summary>
    internal static Component AddLive(GameObject obj, Type type) {
      Component c = Add(obj, type);
      if (!loading && obj.activeInHierarchy && InScene(obj)) Wake(c);
      return c;
    }

    private static void Wake(Component c) {
      if (!c.awake) { c.awake = true; Send(c, "Awake"); }
      if (!c.onEnabled && !c.destroyed) { c.onEnabled = true; Send(c, "OnEnable"); }
    }

    /// <summary>Awake (once) and OnEnable for the active part of a scene object's hierarchy.</summary>
    internal static void Enable(GameObject obj) {
      if (loading || !obj.activeInHierarchy || !InScene(obj)) return;
      foreach (Component c in obj.components.ToArray()) Wake(c);
      foreach (Transform child in obj.transform) Enable(child.gameObject);
    }

    internal static void Disable(GameObject obj) {
      foreach (Component c in obj.components.ToArray())
        if (c.onEnabled) { c.onEnabled = false; Send(c, "OnDisable"); }
      foreach (Transform child in obj.transform) Disable(child.gameObject);
    }

    private static void Remove(GameObject obj) {
      if (obj.destroyed) return;
      Disable(obj);
      MarkDestroyed(obj);
      obj.transform.parent = null;
      roots.Remove(obj);
    }

    private static void MarkDestroyed(GameObject obj) {
      obj.destroyed = true;
      foreach (Component c in obj.components) c.destroyed = true;
      foreach (Transform child in obj.transform) MarkDestroyed(child.gameObject);
    }

    /// <summary>
    /// Instantiate: new components, public fields copied, references into the original's hierarchy
    /// pointing at their copies; then the clone is placed and woken.
    /// </summary>
    internal static GameObject Clone(GameObject original, Vector3 position, Quaternion rotation) {
      Dictionary<Object, Object> copies = new Dictionary<Object, Object>();
      GameObject clone = Copy(original, copies);
      foreach (KeyValuePair<Object, Object> pair in copies.Where(pair => pair.Key is Component))
        foreach (FieldInfo field in pair.Key.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance)) {
          object value = field.GetValue(pair.Key);
          field.SetValue(pair.Value, value is Object obj && copies.ContainsKey(obj) ? copies[obj] : value);
        }
      clone.name = original.name + "(Clone)";
      clone.transform.position = position;
      clone.transform.rotation = rotation;
      Enable(clone);
      return clone;
    }

    private static GameObject Copy(GameObject original, Dictionary<Object, Object> copies) {
      GameObject copy = new GameObject(original.name);
      copy.active = original.active;
      copy.transform.position = original.transform.position;
      copies[original] = copy;
      copies[original.transform] = copy.transform;
      foreach (Component c in original.components.Where(c => !(c is Transform))) copies[c] = Add(copy, c.GetType());
      foreach (Transform child in original.transform) Copy(child.gameObject, copies).transform.parent = copy.transform;
      return copy;
    }

    /// <summary>Calls a script's message method, found by name, with or without its parameter.</summary>
    private static void Send(Component c, string message, object argument = null) {
      if (!(c is MonoBehaviour)) return;
      Type type = c.GetType();
      if (!messages.TryGetValue((type, message), out MethodInfo method))
        messages[(type, message)] = method = type.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
      if (method != null)
        method.Invoke(c, BindingFlags.DoNotWrapExceptions, null, method.GetParameters().Length == 0 ? null : new[] { argument }, null);
    }

    private static void SendAll(GameObject obj, string message, object argument) {
      foreach (Component c in obj.components.ToArray()) Send(c, message, argument);
    }

    private const float Gravity = 9.81f;
    private const float Friction = 10f;

    /// <summary>
    /// Integrates the bodies (gravity only where asked, the ground at y = 0 with friction), then
    /// sends the contact messages of the sphere colliders that began or stopped overlapping.
    /// </summary>
    private static void Physics() {
      float dt = Time.deltaTime;
      foreach (Rigidbody body in Live<Rigidbody>()) {
        Vector3 velocity = body.velocity + (body.force / body.mass + body.acceleration) * dt;
        if (body.useGravity) velocity.y -= Gravity * dt;
        body.force = body.acceleration = Vector3.zero;
        Vector3 position = body.transform.position + velocity * dt;
        if (position.y <= 0) {
          position.y = 0;
          velocity.y = Math.Max(velocity.y, 0);
          Vector3 sliding = new Vector3(velocity.x, 0, velocity.z);
          float speed = sliding.magnitude;
          if (speed > 0) sliding = sliding * (Math.Max(0, speed - Friction * dt) / speed);
          velocity = new Vector3(sliding.x, velocity.y, sliding.z);
        }
        body.velocity = velocity;
        body.transform.position = position;
      }

      List<SphereCollider> colliders = Live<SphereCollider>();
      HashSet<(SphereCollider, SphereCollider)> touching = new HashSet<(SphereCollider, SphereCollider)>();
      for (int i = 0; i < colliders.Count; i++)
        for (int j = i + 1; j < colliders.Count; j++) {
          SphereCollider a = colliders[i], b = colliders[j];
          Vector3 between = b.transform.position - a.transform.position;
          if (between.magnitude >= a.radius + b.radius) continue;
          touching.Add((a, b));
          if (contacts.Contains((a, b)) || contacts.Contains((b, a))) continue;
          if (a.isTrigger || b.isTrigger) {
            SendAll(a.gameObject, "OnTriggerEnter", b);
            SendAll(b.gameObject, "OnTriggerEnter", a);
          } else {
            // Halfway through the overlap, on the line between the centres.
            Vector3 point = a.transform.position + between.normalized * ((between.magnitude + a.radius - b.radius) / 2);
            SendAll(a.gameObject, "OnCollisionEnter", new Collision(b.gameObject, point));
            SendAll(b.gameObject, "OnCollisionEnter", new Collision(a.gameObject, point));
          }
        }
      foreach ((SphereCollider a, SphereCollider b) in contacts)
        if (!touching.Contains((a, b)) && !touching.Contains((b, a)) && (a.isTrigger || b.isTrigger) && IsLive(a) && IsLive(b)) {
          SendAll(a.gameObject, "OnTriggerExit", b);
          SendAll(b.gameObject, "OnTriggerExit", a);
        }
      contacts = touching;
    }

    /// <summary>The renderer's plain stand-in: prints `name: value` for each active Text or Slider that changed.</summary>
    private static void Draw() {
      foreach (UI.Printed shown in Live<UI.Printed>()) {
        string value = shown.Value;
        if (value != shown.drawn) Console.WriteLine(shown.name + ": " + value);
        shown.drawn = value;
      }
    }
  }

  public static class Time {
    internal static int frame;

    public static float deltaTime { get { return 0.02f; } }
    public static float time { get { return frame * deltaTime; } }
  }

  public static class Application {
    public static string loadedLevelName { get; internal set; }

    /// <summary>Loads the scene at the end of the current frame.</summary>
    public static void LoadLevel(string name) { Engine.Load(name); }
  }

  public static class Resources {
    internal static readonly Dictionary<string, Object> prefabs = new Dictionary<string, Object>();

    public static Object Load(string path) { return prefabs.TryGetValue(path, out Object prefab) ? prefab : null; }

    /// <summary>The stand-in's own: registers a prefab under a name for Load.</summary>
    public static void Add(string path, Object prefab) { prefabs[path] = prefab; }
  }

  public enum KeyCode {
    A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z, Comma, Period,
    Joystick1Button0, Joystick1Button2, Joystick2Button0, Joystick2Button2,
    Joystick3Button0, Joystick3Button2, Joystick4Button0, Joystick4Button2
  }

  /// <summary>A pressed key is down for the whole of the next frame.</summary>
  public static class Input {
    internal static readonly HashSet<KeyCode> pressed = new HashSet<KeyCode>();
    private static HashSet<KeyCode> down = new HashSet<KeyCode>();
    internal static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

    public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
    public static bool GetKey(KeyCode key) { return down.Contains(key); }
    public static float GetAxis(string name) { return axes.TryGetValue(name, out float value) ? value : 0; }

    /// <summary>The stand-in's own: presses a key in the next frame.</summary>
    public static void Press(KeyCode key) { pressed.Add(key); }

    /// <summary>The stand-in's own: sets a pad axis until it is set again.</summary>
    public static void SetAxis(string name, float value) { axes[name] = value; }

    internal static void NextFrame() {
      down = new HashSet<KeyCode>(pressed);
      pressed.Clear();
    }
  }

  public static class Debug {
    public static void Log(object message) { Console.WriteLine(message); }
  }

  public static class Random {
    private static System.Random random = new System.Random();

    public static void InitState(int seed) { random = new System.Random(seed); }

    public static int Range(int min, int max) { return random.Next(min, max); }

    /// <summary>Both ends included.</summary>
    public static float Range(float min, float max) { return min + (max - min) * (float)(random.Next() / (double)(int.MaxValue - 1)); }

    public static Vector3 insideUnitSphere {
      get {
        Vector3 v;
        do v = new Vector3(Range(-1f, 1f), Range(-1f, 1f), Range(-1f, 1f)); while (v.magnitude > 1);
        return v;
      }
    }

    public static Vector2 insideUnitCircle {
      get {
        Vector2 v;
        do v = new Vector2(Range(-1f, 1f), Range(-1f, 1f)); while (v.x * v.x + v.y * v.y > 1);
        return v;
      }
    }
  }
}
