// Stand-in for the Unity engine (UnityEngine): objects, components, transforms and the math the
// scripts use. Host.cs runs them. No renderer; only the members that the scripts and the host part call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;

		static bool Alive(Object o) => !ReferenceEquals(o, null) && !o.destroyed;
		public static implicit operator bool(Object o) => Alive(o);
		public static bool operator ==(Object a, Object b) => ReferenceEquals(a, b) || (!Alive(a) && !Alive(b));
		public static bool operator !=(Object a, Object b) => !(a == b);
		public override bool Equals(object o) => base.Equals(o);
		public override int GetHashCode() => base.GetHashCode();

		public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
		{
			GameObject copy = Host.Copy(original, null);
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			return copy;
		}

		public static void Destroy(Object obj) => Host.doomed.Add(obj);
		public static void DestroyImmediate(Object obj) => Host.Remove(obj);
		public static void DontDestroyOnLoad(Object obj) { }
	}

	public sealed class GameObject : Object
	{
		public string name;
		public string tag = "Untagged";
		internal bool active = true;
		internal readonly List<Component> components = new List<Component>();
		public Transform transform { get; }
		public GameObject gameObject => this;

		public GameObject(string name)
		{
			this.name = name;
			transform = AddComponent<Transform>();
			Host.objects.Add(this);
		}

		public bool activeSelf => active;
		public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
		public bool CompareTag(string tag) => this.tag == tag;

		public T AddComponent<T>() where T : Component, new()
		{
			T component = new T { gameObject = this };
			Host.Serialize(component);
			components.Add(component);
			return component;
		}

		public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault();

		public void SetActive(bool value)
		{
			bool was = activeInHierarchy;
			active = value;
			if (was != activeInHierarchy)
				Host.Activate(this, value);
		}

		public static GameObject Find(string name) => Host.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		internal bool awoken, started;

		public Transform transform => gameObject.transform;
		public string tag => gameObject.tag;
		public bool CompareTag(string tag) => gameObject.CompareTag(tag);
		public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();

		internal Component Copy(GameObject to)
		{
			Component copy = (Component)MemberwiseClone();
			copy.gameObject = to;
			copy.awoken = copy.started = false;
			return copy;
		}
	}

	public class Behaviour : Component
	{
		bool on = true;

		public bool enabled
		{
			get => on;
			set
			{
				bool was = on;
				on = value;
				if (value && !was && awoken && gameObject.activeInHierarchy)
					Host.Send(this, "OnEnable");
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		public void StartCoroutine(IEnumerator routine) => Host.Start(this, null, routine);
		public void StartCoroutine(string methodName) => StartCoroutine(methodName, null);
		public void StartCoroutine(string methodName, object value) =>
			Host.Start(this, methodName, (IEnumerator)Host.Call(this, methodName, value == null ? new object[0] : new[] { value }));
		public void StopCoroutine(string methodName) => Host.routines.RemoveAll(r => r.owner == this && r.name == methodName);
		public void Invoke(string methodName, float time) => Host.Start(this, "Invoke " + methodName, Host.Later(this, methodName, time));
		public void CancelInvoke(string methodName) => StopCoroutine("Invoke " + methodName);
	}

	public class Transform : Component
	{
		Transform up;
		internal readonly List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;

		public Transform parent
		{
			get => up;
			set => SetParent(value);
		}

		public void SetParent(Transform parent)
		{
			Vector3 keptPosition = position;
			Quaternion keptRotation = rotation;
			up?.children.Remove(this);
			up = parent;
			up?.children.Add(this);
			position = keptPosition;
			rotation = keptRotation;
		}

		public Vector3 position
		{
			get => up == null ? localPosition : up.position + up.rotation * localPosition;
			set => localPosition = up == null ? value : up.rotation.inverse * (value - up.position);
		}

		public Quaternion rotation
		{
			get => up == null ? localRotation : up.rotation * localRotation;
			set => localRotation = up == null ? value : up.rotation.inverse * value;
		}

		public Vector3 eulerAngles
		{
			get => rotation.eulerAngles;
			set => rotation = Quaternion.Euler(value.x, value.y, value.z);
		}

		public Vector3 localEulerAngles
		{
			get => localRotation.eulerAngles;
			set => localRotation = Quaternion.Euler(value.x, value.y, value.z);
		}

		public Vector3 forward => rotation * Vector3.forward;
		public void Translate(float x, float y, float z) => position += rotation * new Vector3(x, y, z);
		public void Rotate(float x, float y, float z) => localRotation = localRotation * Quaternion.Euler(x, y, z);
		public void LookAt(Transform target) => LookAt(target.position);

		public void LookAt(Vector3 worldPosition)
		{
			Vector3 d = worldPosition - position;
			float flat = (float)Math.Sqrt(d.x * d.x + d.z * d.z);
			if (d.magnitude > 1e-6f)
				rotation = Quaternion.Euler(-(float)Math.Atan2(d.y, flat) * Mathf.Rad2Deg, (float)Math.Atan2(d.x, d.z) * Mathf.Rad2Deg, 0);
		}

		public Transform FindChild(string name) => children.FirstOrDefault(c => c.gameObject.name == name);
	}

	public struct Vector3
	{
		public float x, y, z;

		public Vector3(float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 forward => new Vector3(0, 0, 1);
		public float magnitude => (float)Math.Sqrt(x * x + y * y + z * z);
		public Vector3 normalized => magnitude > 1e-5f ? this / magnitude : default;
		public void Normalize() => this = normalized;
		public static float Distance(Vector3 a, Vector3 b) => (a - b).magnitude;
		internal float this[int i] => i == 0 ? x : i == 1 ? y : z;
		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		public static Vector3 operator *(Vector3 a, float f) => new Vector3(a.x * f, a.y * f, a.z * f);
		public static Vector3 operator *(float f, Vector3 a) => a * f;
		public static Vector3 operator /(Vector3 a, float f) => new Vector3(a.x / f, a.y / f, a.z / f);
		public override string ToString() => $"({x:F2}, {y:F2}, {z:F2})";
	}

	public struct Quaternion
	{
		public float x, y, z, w;

		public Quaternion(float x, float y, float z, float w)
		{
			this.x = x;
			this.y = y;
			this.z = z;
			this.w = w;
		}

		public static Quaternion identity => new Quaternion(0, 0, 0, 1);
		internal Quaternion inverse => new Quaternion(-x, -y, -z, w);

		// Unity's order: z first, then x, then y.
		public static Quaternion Euler(float x, float y, float z) =>
			Turn(0, 1, 0, y) * Turn(1, 0, 0, x) * Turn(0, 0, 1, z);

		static Quaternion Turn(float ax, float ay, float az, float degrees)
		{
			double half = degrees * Mathf.Deg2Rad / 2;
			float s = (float)Math.Sin(half);
			return new Quaternion(ax * s, ay * s, az * s, (float)Math.Cos(half));
		}

		public Vector3 eulerAngles
		{
			get
			{
				double sinX = Math.Clamp(2 * (w * x - y * z), -1, 1), ey, ez;
				if (Math.Abs(sinX) < 0.9999)
				{
					ey = Math.Atan2(2 * (x * z + w * y), 1 - 2 * (x * x + y * y));
					ez = Math.Atan2(2 * (x * y + w * z), 1 - 2 * (x * x + z * z));
				}
				else
				{
					ey = Math.Atan2(2 * (w * y - x * z), 1 - 2 * (y * y + z * z));
					ez = 0;
				}
				return new Vector3(Degrees(Math.Asin(sinX)), Degrees(ey), Degrees(ez));
			}
		}

		static float Degrees(double radians) => (float)((radians * Mathf.Rad2Deg % 360 + 360) % 360);

		public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(
			a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
			a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
			a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
			a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);

		public static Vector3 operator *(Quaternion q, Vector3 v)
		{
			Quaternion p = q * new Quaternion(v.x, v.y, v.z, 0) * q.inverse;
			return new Vector3(p.x, p.y, p.z);
		}
	}

	public static class Mathf
	{
		public const float PI = (float)Math.PI, Deg2Rad = (float)(Math.PI / 180), Rad2Deg = (float)(180 / Math.PI);
		public static float Sin(float f) => (float)Math.Sin(f);
		public static float Abs(float f) => Math.Abs(f);
		public static float Lerp(float a, float b, float t) => a + (b - a) * Math.Clamp(t, 0, 1);
		public static float LerpAngle(float a, float b, float t) => a + DeltaAngle(a, b) * Math.Clamp(t, 0, 1);

		public static float DeltaAngle(float current, float target)
		{
			float d = ((target - current) % 360 + 360) % 360;
			return d > 180 ? d - 360 : d;
		}
	}

	public static class Random
	{
		static readonly System.Random source = new System.Random();
		public static int Range(int min, int max) => source.Next(min, max);
	}

	public static class Time
	{
		public static float deltaTime;
		public static float timeScale = 1;
	}

	public enum KeyCode { Escape }

	public static class Input
	{
		public static bool GetKeyDown(KeyCode key) => Host.keys.Contains(key);
	}

	public static class Application
	{
		public static void Quit() => Debug.Log("Application.Quit");
	}

	public static class Debug
	{
		public static void Log(object message)
		{
			Host.Log.Add(message.ToString());
			Console.WriteLine(message);
		}
	}

	public sealed class WaitForSeconds
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) => this.seconds = seconds;
	}

	public sealed class WaitForSecondsRealtime
	{
		internal readonly float seconds;
		public WaitForSecondsRealtime(float seconds) => this.seconds = seconds;
	}

	public sealed class SerializeField : Attribute { }
	public sealed class HideInInspector : Attribute { }
}
