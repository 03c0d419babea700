// Stand-in for the Unity engine (UnityEngine): the engine's main loop, scenes, coroutines, triggers and messages.
// Player is NOT Unity API: it is the host-side part that a Unity player does by itself. The host registers
// a builder per scene, loads one and calls Step once per frame; tests call Reset between tests.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class Player
	{
		static readonly Dictionary<string, Action> s_Scenes = new Dictionary<string, Action>();
		static readonly List<GameObject> s_Roots = new List<GameObject>();
		static readonly List<Component> s_Components = new List<Component>();
		static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
		static readonly Dictionary<(Type, string), (MethodInfo method, bool hasArg)> s_Methods =
			new Dictionary<(Type, string), (MethodInfo, bool)>();
		static HashSet<long> s_Touching = new HashSet<long>();
		static string s_PendingLoad;
		static int s_Frame;

		// The host's builder for a scene: the objects it creates form that scene.
		public static void RegisterScene(string name, Action build) => s_Scenes[name] = build;

		// Destroys every object of the current scene, then builds the named one.
		public static void LoadScene(string name)
		{
			Action build;
			if (name is null || !s_Scenes.TryGetValue(name, out build))
			{
				Debug.LogError("Scene '" + name + "' couldn't be loaded: no such scene is registered.");
				return;
			}
			Clear();
			build();
		}

		// Destroys everything and forgets a pending scene change.
		public static void Reset()
		{
			Clear();
			s_PendingLoad = null;
			Time.deltaTime = 0f;
			Time.time = 0f;
		}

		// The current scene's root objects, in creation order.
		public static GameObject[] GetRootGameObjects() => s_Roots.ToArray();

		// One frame: Start, Update, LateUpdate, coroutines, trigger checks, then a pending scene change.
		public static void Step(float deltaTime)
		{
			s_Frame++;
			Time.deltaTime = deltaTime;
			Time.time += deltaTime;
			s_Components.RemoveAll(c => c.destroyed);

			foreach (Component c in s_Components.ToArray())
			{
				MonoBehaviour b = c as MonoBehaviour;
				if (!(b is null) && !b.started && Runs(b))
				{
					b.started = true;
					if (Send(b, "Start", null) is IEnumerator routine)
					{
						StartCoroutine(b, routine);
					}
				}
			}
			Broadcast("Update");
			Broadcast("LateUpdate");
			RunCoroutines();
			CheckTriggers();

			if (s_PendingLoad != null)
			{
				string name = s_PendingLoad;
				s_PendingLoad = null;
				LoadScene(name);
			}
		}

		static bool Runs(MonoBehaviour b) => !b.destroyed && b.enabled && b.gameObject.activeInHierarchy;

		static void Broadcast(string message)
		{
			foreach (Component c in s_Components.ToArray())
			{
				MonoBehaviour b = c as MonoBehaviour;
				if (!(b is null) && b.started && Runs(b))
				{
					Send(b, message, null);
				}
			}
		}

		static void Clear()
		{
			foreach (GameObject root in s_Roots.ToArray())
			{
				Object.DestroyImmediate(root);
			}
			s_Roots.Clear();
			s_Components.Clear();
			s_Coroutines.Clear();
			s_Touching.Clear();
		}

		internal static void AddRoot(GameObject go) => s_Roots.Add(go);
		internal static void RemoveRoot(GameObject go) => Object.RemoveRef(s_Roots, go);
		internal static void Register(Component c) => s_Components.Add(c);
		internal static List<Component> Components => s_Components;
		internal static void RequestLoad(string name) => s_PendingLoad = name;

		// Calls a message method (private or public, inherited too) by name, with arg if it takes one.
		// Returns what the method returned; an exception is logged, as Unity does.
		internal static object Send(Component target, string message, object arg)
		{
			(MethodInfo method, bool hasArg) m = FindMethod(target.GetType(), message);
			if (m.method is null)
			{
				return null;
			}
			try
			{
				return m.method.Invoke(target, m.hasArg ? new object[] { arg } : null);
			}
			catch (Exception e)
			{
				Debug.LogError(e is TargetInvocationException && e.InnerException != null ? e.InnerException : e);
				return null;
			}
		}

		static (MethodInfo, bool) FindMethod(Type type, string message)
		{
			(MethodInfo, bool) found;
			if (s_Methods.TryGetValue((type, message), out found))
			{
				return found;
			}
			const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
			for (Type t = type; !(t is null) && found.Item1 is null; t = t.BaseType)
			{
				foreach (MethodInfo m in t.GetMethods(flags))
				{
					int count = m.GetParameters().Length;
					if (m.Name == message && !m.IsGenericMethodDefinition && count <= 1 && (found.Item1 is null || count == 1))
					{
						found = (m, count == 1);
					}
				}
			}
			s_Methods[(type, message)] = found;
			return found;
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			if (routine is null)
			{
				throw new ArgumentNullException(nameof(routine));
			}
			Coroutine co = new Coroutine(owner);
			co.stack.Push(routine);
			if (!owner.gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
				co.done = true;
				return co;
			}
			if (owner.gameObject.inScene)
			{
				s_Coroutines.Add(co);
			}
			Advance(co);
			return co;
		}

		// Runs the coroutine up to its next yield; a nested IEnumerator runs as a sub-step.
		static void Advance(Coroutine co)
		{
			while (co.stack.Count > 0)
			{
				IEnumerator top = co.stack.Peek();
				bool moved;
				try
				{
					moved = top.MoveNext();
				}
				catch (Exception e)
				{
					Debug.LogError(e);
					break;
				}
				if (!moved)
				{
					co.stack.Pop();
					continue;
				}
				object wait = top.Current;
				if (wait is IEnumerator nested)
				{
					co.stack.Push(nested);
					continue;
				}
				co.wait = wait;
				co.waitLeft = wait is WaitForSeconds ? ((WaitForSeconds)wait).seconds : 0f;
				co.yieldFrame = s_Frame;
				return;
			}
			co.done = true;
		}

		static bool Ready(Coroutine co)
		{
			if (co.yieldFrame >= s_Frame)
			{
				return false;
			}
			switch (co.wait)
			{
			case WaitForSeconds _:
				co.waitLeft -= Time.deltaTime;
				return co.waitLeft <= 1e-5f;
			case WWW www:
				return www.isDone;
			case Coroutine other:
				return other.done;
			default:
				return true;
			}
		}

		static void RunCoroutines()
		{
			foreach (Coroutine co in s_Coroutines.ToArray())
			{
				if (co.done)
				{
					continue;
				}
				if (co.owner.destroyed || !co.owner.gameObject.activeInHierarchy)
				{
					co.done = true;
				}
				else if (Ready(co))
				{
					Advance(co);
				}
			}
			s_Coroutines.RemoveAll(c => c.done);
		}

		// Box triggers: OnTriggerEnter goes to both objects when two enabled colliders start to overlap.
		static void CheckTriggers()
		{
			List<Collider> colliders = new List<Collider>();
			List<Vector3> min = new List<Vector3>(), max = new List<Vector3>();
			foreach (Component c in s_Components)
			{
				Collider col = c as Collider;
				if (!(col is null) && !col.destroyed && col.enabled && col.gameObject.activeInHierarchy)
				{
					Transform t = col.transform;
					Vector3 half = Vector3.Scale(col.size, t.lossyScale) * 0.5f;
					Quaternion r = t.rotation;
					Vector3 extent = Abs(r * new Vector3(half.x, 0f, 0f)) + Abs(r * new Vector3(0f, half.y, 0f)) + Abs(r * new Vector3(0f, 0f, half.z));
					colliders.Add(col);
					min.Add(t.position - extent);
					max.Add(t.position + extent);
				}
			}
			HashSet<long> touching = new HashSet<long>();
			List<(Collider, Collider)> entered = new List<(Collider, Collider)>();
			for (int i = 0; i < colliders.Count; i++)
			{
				for (int j = i + 1; j < colliders.Count; j++)
				{
					Collider a = colliders[i], b = colliders[j];
					if (ReferenceEquals(a.gameObject, b.gameObject) || !Overlap(min[i], max[i], min[j], max[j]))
					{
						continue;
					}
					long key = ((long)Math.Min(a.id, b.id) << 32) | (uint)Math.Max(a.id, b.id);
					touching.Add(key);
					if (!s_Touching.Contains(key))
					{
						entered.Add((a, b));
					}
				}
			}
			s_Touching = touching;
			foreach ((Collider a, Collider b) in entered)
			{
				if (a && b)
				{
					a.gameObject.SendMessage("OnTriggerEnter", b);
				}
				if (a && b)
				{
					b.gameObject.SendMessage("OnTriggerEnter", a);
				}
			}
		}

		static Vector3 Abs(Vector3 v) => new Vector3(Math.Abs(v.x), Math.Abs(v.y), Math.Abs(v.z));

		static bool Overlap(Vector3 minA, Vector3 maxA, Vector3 minB, Vector3 maxB) => minA.x <= maxB.x && minB.x <= maxA.x && minA.y <= maxB.y && minB.y <= maxA.y && minA.z <= maxB.z && minB.z <= maxA.z;
	}

	// What StartCoroutine returns; `yield return` of one waits until it has finished.
	public sealed class Coroutine
	{
		internal readonly MonoBehaviour owner;
		internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal object wait;
		internal float waitLeft;
		internal int yieldFrame;
		internal bool done;

		internal Coroutine(MonoBehaviour owner) => this.owner = owner;
	}

	// Yielded from a coroutine: resumes once that much frame time has passed.
	public sealed class WaitForSeconds
	{
		internal readonly float seconds;

		public WaitForSeconds(float seconds) => this.seconds = seconds;
	}
}
