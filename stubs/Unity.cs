// A plain stand-in for the Unity engine and Standard Assets' CrossPlatformInputManager: only the members
// that the game's scripts call, and Engine, the frame loop and input that the host drives.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
#pragma warning disable CS0660, CS0661

namespace UnityEngine {
	public struct Vector2 {
		public float x, y;
		public Vector2(float x, float y) { this.x = x; this.y = y; }
	}

	public struct Vector3 {
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 up => new Vector3(0, 1, 0);
		public static Vector3 right => new Vector3(1, 0, 0);
		public static Vector3 left => new Vector3(-1, 0, 0);
		public static Vector3 forward => new Vector3(0, 0, 1);
		public static Vector3 back => new Vector3(0, 0, -1);
		public float magnitude => MathF.Sqrt(Dot(this, this));
		public Vector3 normalized => magnitude > 1e-5f ? this / magnitude : new Vector3();
		public static float Dot(Vector3 a, Vector3 b) => a.x * b.x + a.y * b.y + a.z * b.z;
		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		public static Vector3 operator *(Vector3 a, float f) => new Vector3(a.x * f, a.y * f, a.z * f);
		public static Vector3 operator /(Vector3 a, float f) => new Vector3(a.x / f, a.y / f, a.z / f);
		// Near-equality, as Unity's.
		public static bool operator ==(Vector3 a, Vector3 b) => Dot(a - b, a - b) < 1e-10f;
		public static bool operator !=(Vector3 a, Vector3 b) => !(a == b);
		public override string ToString() => $"({x:F2}, {y:F2}, {z:F2})";
	}

	public struct Quaternion {
		public float x, y, z, w;
		public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
		public static Quaternion AngleAxis(float angle, Vector3 axis) {
			Vector3 a = axis.normalized * MathF.Sin(angle * MathF.PI / 360);
			return new Quaternion(a.x, a.y, a.z, MathF.Cos(angle * MathF.PI / 360));
		}
		public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(
			a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
			a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
			a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
			a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
		public static Vector3 operator *(Quaternion q, Vector3 v) {
			Quaternion r = q * new Quaternion(v.x, v.y, v.z, 0) * new Quaternion(-q.x, -q.y, -q.z, q.w);
			return new Vector3(r.x, r.y, r.z);
		}
	}

	public struct Color {
		public float r, g, b, a;
		public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
	}

	public static class Mathf {
		/// <summary>
		/// Math.Clamp throws when min exceeds max; Unity's Mathf.Clamp does not.
		/// </summary>
		public static float Clamp(float v, float min, float max) => Math.Clamp(v, min, max);
		public static float Pow(float f, float p) => MathF.Pow(f, p);
	}

	public static class Random {
		public static float Range(float min, float max) => min + System.Random.Shared.NextSingle() * (max - min);
	}

	public static class Time {
		public static float time, deltaTime;
	}

	public enum KeyCode { H }
	public enum ForceMode { Force }
	public class SerializeField : Attribute { }
	public class ExecuteInEditMode : Attribute { }
	public class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }

	public static class Debug {
		public static void LogError(object message) => Console.Error.WriteLine(message);
	}

	public static class Input {
		public static bool GetKey(KeyCode key) => Engine.Held.Contains(key.ToString());
		public static float GetAxis(string name) => Engine.Axes.GetValueOrDefault(name);
	}

	public static class Application {
		// Drops every object and builds the named scene again.
		public static void LoadLevel(string name) {
			Engine.Objects.Clear();
			SceneManagement.SceneManager.Builders[name]();
		}
	}

	// What the host drives: the objects, the input held and one frame of the loop.
	public static class Engine {
		public static readonly List<GameObject> Objects = new List<GameObject>();
		public static readonly HashSet<string> Held = new HashSet<string>();
		public static readonly Dictionary<string, float> Axes = new Dictionary<string, float>();
		internal static HashSet<string> s_WasHeld = new HashSet<string>();

		public static void Frame(float deltaTime) {
			Time.deltaTime = deltaTime;
			Time.time += deltaTime;
			// Only Start, FixedUpdate, Update and LateUpdate are sent; Awake, OnEnable and Unity's
			// other messages never run here.
			Send("Start");
			Send("FixedUpdate");
			// There is one physics step per frame, with no gravity and no collisions: unlike in
			// Unity, bodies never fall or stop at colliders, and only velocity and drag move them.
			foreach (Rigidbody body in Active<Rigidbody>()) {
				body.transform.position += body.velocity * deltaTime;
				body.velocity *= 1 - deltaTime * body.drag;
			}
			Send("Update");
			Send("LateUpdate");
			s_WasHeld = new HashSet<string>(Held);
		}

		internal static IEnumerable<T> Active<T>() => Objects.Where(o => o.activeSelf).SelectMany(o => o.m_Components.OfType<T>()).ToList();

		// Calls the named message on each active script, by name as Unity does; Start only once.
		static void Send(string message) {
			foreach (MonoBehaviour script in Active<MonoBehaviour>()) {
				if (message == "Start" ? script.m_Started : !script.m_Started) continue;
				script.m_Started = true;
				script.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(script, null);
			}
		}
	}

	public class Object {
		public string name;
		public static T FindObjectOfType<T>() => Engine.Active<T>().FirstOrDefault();
	}

	public class GameObject : Object {
		internal readonly List<Component> m_Components = new List<Component>();
		public Transform transform { get; }
		public bool activeSelf { get; private set; } = true;

		public GameObject(string name) {
			this.name = name;
			transform = AddComponent<Transform>();
			Engine.Objects.Add(this);
		}
		public T AddComponent<T>() where T : Component, new() {
			T component = new T { gameObject = this };
			m_Components.Add(component);
			return component;
		}
		public T GetComponent<T>() => m_Components.OfType<T>().FirstOrDefault();
		/// <summary>
		/// This only flips the flag; Unity also sends OnDisable or OnEnable to the object's
		/// scripts.
		/// </summary>
		public void SetActive(bool value) => activeSelf = value;
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public T GetComponent<T>() => gameObject.GetComponent<T>();
	}

	public class MonoBehaviour : Component {
		internal bool m_Started;
	}

	// No hierarchy: an object's local position is its position.
	public class Transform : Component {
		public Vector3 position, localScale = new Vector3(1, 1, 1);
		public Quaternion rotation = new Quaternion(0, 0, 0, 1);
		public Vector3 localPosition { get => position; set => position = value; }
		public Vector3 TransformDirection(Vector3 direction) => rotation * direction;
		public void LookAt(Vector3 target) {
			Vector3 d = (target - position).normalized;
			rotation = Quaternion.AngleAxis(MathF.Atan2(d.x, d.z) * 180 / MathF.PI, Vector3.up)
				* Quaternion.AngleAxis(-MathF.Asin(d.y) * 180 / MathF.PI, Vector3.right);
		}
	}

	public class Rigidbody : Component {
		public float mass = 1, drag;
		public Vector3 velocity;
		public void AddForce(Vector3 force, ForceMode mode) => velocity += force / mass * Time.deltaTime;
	}

	public class Collider : Component { }

	public class SphereCollider : Collider {
		public float radius = 0.5f;
	}

	public struct RaycastHit {
		public Vector3 point;
		public Collider collider;
	}

	public static class Physics {
		// The nearest active sphere that the ray enters within maxDistance; a ray that starts inside a
		// sphere does not hit it.
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float maxDistance) {
			hit = new RaycastHit();
			direction = direction.normalized;
			foreach (SphereCollider sphere in Engine.Active<SphereCollider>()) {
				Vector3 toCentre = sphere.transform.position - origin;
				float along = Vector3.Dot(toCentre, direction);
				float radius = sphere.radius * sphere.transform.localScale.x;
				float t = along - MathF.Sqrt(radius * radius - Vector3.Dot(toCentre, toCentre) + along * along);
				if (t >= 0 && t <= maxDistance) {
					maxDistance = t;
					hit = new RaycastHit { point = origin + direction * t, collider = sphere };
				}
			}
			return hit.collider != null;
		}
	}

	public class MeshRenderer : Component { }
	public class ParticleSystem : Component { }

	public class AudioSource : Component {
		public bool isPlaying;
		/// <summary>
		/// The delay is ignored, no sound plays and isPlaying stays true; in Unity it turns false
		/// when the clip ends.
		/// </summary>
		public void Play(ulong delay) => isPlaying = true;
	}

	public class Material {
		public readonly Dictionary<string, Vector3> Vectors = new Dictionary<string, Vector3>();
		public void SetVector(string name, Vector3 value) => Vectors[name] = value;
	}
}

namespace UnityEngine.UI {
	public class Image : Component {
		public Color color;
	}

	public class Text : Component {
		public string text;
	}
}

namespace UnityEngine.SceneManagement {
	// The scenes that Application.LoadLevel can build, registered by the host.
	public static class SceneManager {
		public static readonly Dictionary<string, Action> Builders = new Dictionary<string, Action>();
	}
}

namespace UnityStandardAssets.CrossPlatformInput {
	using UnityEngine;

	public static class CrossPlatformInputManager {
		public static float GetAxis(string name) => Input.GetAxis(name);
		public static bool GetButton(string name) => Engine.Held.Contains(name);
		// True on the frame a held button is let go.
		public static bool GetButtonUp(string name) => Engine.s_WasHeld.Contains(name) && !Engine.Held.Contains(name);
	}
}
