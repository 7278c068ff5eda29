// Stand-in for the Unity engine's player loop (not Unity API): it runs the scripts' messages,
// coroutines, invokes, fixed physics steps and animator states, frame by frame. The start and the
// tests drive it with Step, Run, Press and Reset.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Host
	{
		internal class Routine
		{
			public MonoBehaviour owner;
			public string name;
			public IEnumerator body;
			public float until;
			public bool realtime;
			public int frame;
		}

		internal const float fixedStep = 0.02f;
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Routine> routines = new List<Routine>();
		internal static readonly List<Object> doomed = new List<Object>();
		internal static HashSet<KeyCode> keys = new HashSet<KeyCode>(), pressed = new HashSet<KeyCode>();
		internal static float time, realtime, fixedTime;
		static int frame;
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

		/// <summary>What Debug.Log printed since the last Reset.</summary>
		public static readonly List<string> Log = new List<string>();

		public static void Press(KeyCode key) => pressed.Add(key);

		public static void Run(float seconds)
		{
			for (int i = 0; i < Math.Round(seconds / fixedStep); i++)
				Step(fixedStep);
		}

		public static void Step(float seconds)
		{
			frame++;
			Time.deltaTime = seconds * Time.timeScale;
			time += Time.deltaTime;
			realtime += seconds;
			(keys, pressed) = (pressed, keys);
			pressed.Clear();
			foreach (Behaviour b in Behaviours(false))
				if (!b.awoken)
					Wake(b);
			foreach (Behaviour b in Behaviours(true))
				if (!b.started)
				{
					b.started = true;
					Send(b, "Start");
				}
			for (fixedTime += Time.deltaTime; fixedTime >= fixedStep - 1e-5f; fixedTime -= fixedStep)
			{
				Broadcast("FixedUpdate");
				Physics.Step(fixedStep);
			}
			Broadcast("Update");
			foreach (Routine r in routines.ToArray())
				if (routines.Contains(r) && r.frame < frame && (r.realtime ? realtime : time) >= r.until - 1e-5f && !Advance(r))
					routines.Remove(r);
			foreach (Animator animator in All<Animator>())
				animator.Apply();
			Broadcast("LateUpdate");
			foreach (Object o in doomed.ToArray())
				Remove(o);
			doomed.Clear();
		}

		public static void Reset()
		{
			foreach (GameObject o in objects.ToArray())
				Remove(o);
			routines.Clear();
			doomed.Clear();
			keys.Clear();
			pressed.Clear();
			Log.Clear();
			Physics.touching.Clear();
			Time.timeScale = 1;
			time = realtime = fixedTime = 0;
		}

		static IEnumerable<Behaviour> Behaviours(bool enabledOnly) =>
			from o in objects.ToArray()
			where o.activeInHierarchy
			from b in o.components.OfType<Behaviour>().ToArray()
			where !b.destroyed && (b.enabled || !enabledOnly)
			select b;

		internal static IEnumerable<T> All<T>() where T : Component =>
			objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<T>()).ToArray();

		static void Broadcast(string message)
		{
			foreach (Behaviour b in Behaviours(true))
				if (b.started)
					Send(b, message);
		}

		internal static void Send(GameObject target, string message, object argument)
		{
			foreach (Behaviour b in target.components.OfType<Behaviour>().ToArray())
				if (b.enabled && target.activeInHierarchy && !target.destroyed)
					Send(b, message, argument);
		}

		internal static void Send(Behaviour b, string message, params object[] arguments) =>
			Find(b.GetType(), message)?.Invoke(b, BindingFlags.DoNotWrapExceptions, null, arguments, null);

		internal static object Call(Behaviour b, string method, object[] arguments) =>
			(Find(b.GetType(), method) ?? throw new MissingMethodException(b.GetType().Name, method))
				.Invoke(b, BindingFlags.DoNotWrapExceptions, null, arguments, null);

		static MethodInfo Find(Type type, string name)
		{
			if (!methods.TryGetValue((type, name), out MethodInfo found))
			{
				for (Type t = type; t != null && found == null; t = t.BaseType)
					found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.FirstOrDefault(m => m.Name == name);
				methods[(type, name)] = found;
			}
			return found;
		}

		static void Wake(Behaviour b)
		{
			if (!b.awoken)
			{
				b.awoken = true;
				Send(b, "Awake");
			}
			if (b.enabled)
				Send(b, "OnEnable");
		}

		// Called when an object turns active or inactive in the hierarchy, with its children.
		internal static void Activate(GameObject o, bool value)
		{
			if (value)
			{
				foreach (Behaviour b in o.components.OfType<Behaviour>().ToArray())
					Wake(b);
			}
			else
				routines.RemoveAll(r => r.owner.gameObject == o);
			foreach (Transform child in o.transform.children.ToArray())
				if (child.gameObject.activeSelf)
					Activate(child.gameObject, value);
		}

		internal static void Start(MonoBehaviour owner, string name, IEnumerator body)
		{
			Routine r = new Routine { owner = owner, name = name, body = body };
			if (Advance(r))
				routines.Add(r);
		}

		static bool Advance(Routine r)
		{
			if (!r.body.MoveNext())
				return false;
			r.frame = frame;
			r.realtime = r.body.Current is WaitForSecondsRealtime;
			r.until = r.body.Current is WaitForSeconds w ? time + w.seconds
				: r.body.Current is WaitForSecondsRealtime rw ? realtime + rw.seconds : 0;
			return true;
		}

		internal static IEnumerator Later(MonoBehaviour owner, string method, float seconds)
		{
			yield return new WaitForSeconds(seconds);
			Call(owner, method, new object[0]);
		}

		internal static void Remove(Object o)
		{
			if (!o)
				return;
			if (o is GameObject go)
			{
				foreach (Transform child in go.transform.children.ToArray())
					Remove(child.gameObject);
				go.transform.parent = null;
				foreach (Component c in go.components)
					c.destroyed = true;
				objects.Remove(go);
			}
			else if (o is Component c)
				c.gameObject.components.Remove(c);
			o.destroyed = true;
			routines.RemoveAll(r => r.owner.destroyed);
		}

		internal static GameObject Copy(GameObject original, Transform parent)
		{
			GameObject copy = new GameObject(parent == null ? original.name + "(Clone)" : original.name) { tag = original.tag, active = original.active };
			copy.transform.parent = parent;
			copy.transform.localPosition = original.transform.localPosition;
			copy.transform.localRotation = original.transform.localRotation;
			foreach (Component c in original.components)
				if (!(c is Transform))
					copy.components.Add(c.Copy(copy));
			foreach (Transform child in original.transform.children)
				Copy(child.gameObject, copy.transform);
			return copy;
		}

		// As a scene's serializer does: serialized fields of arrays, strings and serializable classes are never null.
		internal static void Serialize(Component c)
		{
			foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
				if ((f.IsPublic || f.IsDefined(typeof(SerializeField))) && f.GetValue(c) == null)
				{
					if (f.FieldType.IsArray)
						f.SetValue(c, Array.CreateInstance(f.FieldType.GetElementType(), 0));
					else if (f.FieldType == typeof(string))
						f.SetValue(c, "");
					else if (f.FieldType.IsDefined(typeof(SerializableAttribute), false) && !f.FieldType.IsAbstract)
						f.SetValue(c, Activator.CreateInstance(f.FieldType));
				}
		}
	}
}
