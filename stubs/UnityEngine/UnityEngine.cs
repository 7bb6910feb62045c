// Stand-in for the Unity engine: only the members this project uses; no renderer, sound or physics.
using System.Reflection;

namespace UnityEngine;

public record struct Vector2(float x, float y)
{
    public static Vector2 operator +(Vector2 a, Vector2 b) => new(a.x + b.x, a.y + b.y);
    public static Vector2 operator *(Vector2 a, float d) => new(a.x * d, a.y * d);
}

public record struct Vector3(float x, float y, float z)
{
    public static Vector3 zero => default;
    public static Vector3 right => new(1, 0, 0);
    public float magnitude => MathF.Sqrt(Dot(this, this));
    /// <summary>
    /// A zero vector gives NaN components here, while Unity's normalized gives Vector3.zero for a
    /// vector too small to normalize.
    /// </summary>
    public Vector3 normalized => this / magnitude;
    public static float Dot(Vector3 a, Vector3 b) => a.x * b.x + a.y * b.y + a.z * b.z;
    public static Vector3 Cross(Vector3 a, Vector3 b) => new(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
    public static Vector3 operator +(Vector3 a, Vector3 b) => new(a.x + b.x, a.y + b.y, a.z + b.z);
    public static Vector3 operator -(Vector3 a, Vector3 b) => a + b * -1;
    public static Vector3 operator *(Vector3 a, float d) => new(a.x * d, a.y * d, a.z * d);
    public static Vector3 operator /(Vector3 a, float d) => a * (1 / d);
    public override string ToString() => $"({x:F2}, {y:F2}, {z:F2})";
}

public record struct Quaternion(Vector3 u, float w)
{
    public static Quaternion AngleAxis(float angle, Vector3 axis) =>
        new(axis.normalized * MathF.Sin(angle * MathF.PI / 360), MathF.Cos(angle * MathF.PI / 360));

    public static Vector3 operator *(Quaternion q, Vector3 v)
    {
        Vector3 t = Vector3.Cross(q.u, v) * 2;
        return v + t * q.w + Vector3.Cross(q.u, t);
    }
}

public class Object
{
    internal bool destroyed;
    // As in Unity, a destroyed object equals null.
    public static bool operator ==(Object a, Object b) => ReferenceEquals(a, b) || (a is null || a.destroyed) && (b is null || b.destroyed);
    public static bool operator !=(Object a, Object b) => !(a == b);
}

public class GameObject : Object
{
    internal static List<GameObject> scene = new();
    internal List<Component> components = new();
    public string tag;
    public bool activeSelf { get; private set; } = true;
    public Transform transform;

    public GameObject()
    {
        transform = AddComponent<Transform>();
        scene.Add(this);
    }

    public bool CompareTag(string tag) => this.tag == tag;
    public void SetActive(bool value) => activeSelf = value;
    public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

    public T AddComponent<T>() where T : Component, new()
    {
        T c = new T { gameObject = this };
        components.Add(c);
        // Awake runs at once even on an inactive object, whereas Unity waits until the object is
        // first active.
        c.Call("Awake");
        return c;
    }

    internal static IEnumerable<T> Active<T>() => scene.Where(o => o.activeSelf).SelectMany(o => o.components).OfType<T>();
}

public class Component : Object
{
    public GameObject gameObject { get; internal set; }
    public Transform transform => gameObject.transform;
    public T GetComponent<T>() => gameObject.GetComponent<T>();
    public bool CompareTag(string tag) => gameObject.CompareTag(tag);
    /// <summary>
    /// A message that no component handles is ignored here, whereas Unity's SendMessage by default
    /// logs an error when there is no receiver.
    /// </summary>
    public void SendMessage(string name, object value) => gameObject.components.ForEach(c => c.Call(name, value));

    // Unity finds its messages by name, public or private.
    internal void Call(string name, params object[] args) =>
        GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(this, args);
}

public class MonoBehaviour : Component { }

public class Transform : Component
{
    public Vector3 position, eulerAngles;
}

public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

public record struct Touch(int fingerId, TouchPhase phase, Vector2 position, Vector2 deltaPosition = default)
{
    /// <summary>
    /// This is the frame's deltaTime; Unity gives the time since this touch last changed.
    /// </summary>
    public float deltaTime => Time.deltaTime;
}

public static class Input
{
    internal static Touch[] touches;
    public static int touchCount => touches.Length;
    public static Touch GetTouch(int index) => touches[index];
}

public static class Time
{
    public static float deltaTime { get; private set; }
    static HashSet<MonoBehaviour> started = new();

    // The player's frame: Start once for each new script, then Update.
    public static void Frame(float deltaTime, params Touch[] touches)
    {
        Time.deltaTime = deltaTime;
        Input.touches = touches;
        List<MonoBehaviour> scripts = GameObject.Active<MonoBehaviour>().ToList();
        scripts.Where(started.Add).ToList().ForEach(s => s.Call("Start"));
        scripts.ForEach(s => s.Call("Update"));
    }
}

public class Camera : Component
{
    public static Camera main => GameObject.scene.FirstOrDefault(o => o.CompareTag("MainCamera"))?.GetComponent<Camera>();

    // A 1080 x 1920 screen, 60 degrees high, looking along +Z.
    public Ray ScreenPointToRay(Vector2 p) =>
        new(transform.position, new Vector3(p.x - 540, p.y - 960, 1663).normalized);
}

public record struct Ray(Vector3 origin, Vector3 direction);

public record struct RaycastHit(Collider collider, Rigidbody rigidbody, float distance, Vector3 point);

public class Collider : Component { }

public enum ForceMode { VelocityChange }

public class Rigidbody : Component
{
    public Vector3 velocity, angularVelocity;
    public bool useGravity = true;
    public Vector3 position => transform.position;
    public void AddForce(Vector3 force, ForceMode mode) => velocity += force;
}

public static class Physics
{
    // The nearest collider, a sphere of radius 0.5, ahead of the ray (a miss makes t NaN).
    public static bool Raycast(Ray ray, out RaycastHit hit)
    {
        hit = new(null, null, float.MaxValue, default);
        foreach (Collider c in GameObject.Active<Collider>()) {
            Vector3 o = ray.origin - c.transform.position;
            float b = Vector3.Dot(o, ray.direction), t = -b - MathF.Sqrt(b * b - Vector3.Dot(o, o) + 0.25f);
            if (t >= 0 && t < hit.distance) {
                hit = new(c, c.GetComponent<Rigidbody>(), t, ray.origin + ray.direction * t);
            }
        }
        return hit.collider != null;
    }
}

public class AudioClip : Object { }

public class AudioSource : Component
{
    public List<AudioClip> played = new();
    public void PlayOneShot(AudioClip clip) => played.Add(clip);
}

public static class Application
{
    public static event Action quitting;
    /// <summary>
    /// Only raises quitting; Unity also closes the player.
    /// </summary>
    public static void Quit() => quitting?.Invoke();
}
