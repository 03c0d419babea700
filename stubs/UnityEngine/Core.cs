// Stand-in for the Unity engine (UnityEngine): objects, game objects, components and transforms.
// A destroyed object compares equal to null and tests false, as in Unity; destroying is immediate here.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		static int s_NextId;

		internal readonly int id = ++s_NextId;
		internal bool destroyed;

		public virtual string name { get; set; } = "";

		internal static bool IsNull(Object o) => o is null || o.destroyed;

		public static bool operator ==(Object a, Object b)
		{
			bool aNull = IsNull(a), bNull = IsNull(b);
			return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) => !(a == b);

		public static implicit operator bool(Object o) => !IsNull(o);

		public override bool Equals(object other) => other is Object o ? this == o : (other is null && destroyed);
		public override int GetHashCode() => id;
		public override string ToString() => name + " (" + GetType().Name + ")";

		// A copy of a game object's whole hierarchy, as a new root of the scene, with fresh components
		// of the same types.
		public static Object Instantiate(Object original)
		{
			// Unlike Unity, this stub clones only a GameObject and throws for any other Object.
			// Unity also accepts a Component, clones its whole object and returns the matching
			// component. The stub also does not copy field values, so each new component keeps its
			// defaults.
			GameObject source = original as GameObject;
			if (IsNull(source))
			{
				throw new ArgumentException("The object to instantiate is null or not a GameObject.");
			}
			GameObject clone = GameObject.CloneTree(source, null);
			clone.name = source.name + "(Clone)";
			clone.transform.localPosition = source.transform.position;
			clone.transform.localRotation = source.transform.rotation;
			clone.transform.localScale = source.transform.localScale;
			return clone;
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			GameObject clone = (GameObject)Instantiate(original);
			clone.transform.position = position;
			clone.transform.rotation = rotation;
			return clone;
		}

		/// <summary>
		/// Destroy acts at once in this stub, because it forwards to DestroyImmediate. Unity
		/// instead destroys the object after the current Update loop, so the object can still be
		/// used for the rest of that frame.
		/// </summary>
		public static void Destroy(Object obj) => DestroyImmediate(obj);

		public static void DestroyImmediate(Object obj)
		{
			if (!IsNull(obj))
			{
				obj.DestroyNow();
			}
		}

		internal virtual void DestroyNow() => destroyed = true;

		internal static void RemoveRef<T>(List<T> list, T item) where T : class
		{
			int i = list.FindIndex(x => ReferenceEquals(x, item));
			if (i >= 0)
			{
				list.RemoveAt(i);
			}
		}
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal readonly bool inScene;
		bool m_Active = true;
		readonly Transform m_Transform;

		public GameObject() : this("New Game Object")
		{
		}

		public GameObject(string name) : this(name, true, true)
		{
		}

		// Prefab templates are made with inScene false: never updated, never found.
		internal GameObject(string name, bool inScene, bool root)
		{
			this.name = name;
			this.inScene = inScene;
			m_Transform = new Transform();
			Attach(m_Transform);
			if (inScene && root)
			{
				Player.AddRoot(this);
			}
		}

		public Transform transform => m_Transform;
		public bool activeSelf => m_Active;

		public bool activeInHierarchy
		{
			get { return !destroyed && m_Active && (m_Transform.parent is null || m_Transform.parent.gameObject.activeInHierarchy); }
		}

		/// <summary>
		/// This stub only sets the flag. Unity also sends OnEnable or OnDisable to the object's
		/// behaviours, and Awake on the first activation.
		/// </summary>
		public void SetActive(bool value) => m_Active = value;

		void Attach(Component c)
		{
			c.m_GameObject = this;
			components.Add(c);
			if (inScene)
			{
				Player.Register(c);
			}
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		public Component AddComponent(Type type)
		{
			if (type is null || !typeof(Component).IsAssignableFrom(type) || type.IsAbstract || type == typeof(Transform))
			{
				throw new ArgumentException("Cannot add a component of type " + type);
			}
			// Unity calls Awake on a new component at once, and OnEnable if it is enabled. This
			// stub calls neither here, so only Start runs, on the next Player.Step.
			Component c = (Component)Activator.CreateInstance(type, true);
			Attach(c);
			return c;
		}

		public T GetComponent<T>()
		{
			foreach (Component c in components)
			{
				if (c is T found)
				{
					return found;
				}
			}
			return default(T);
		}

		public T[] GetComponents<T>()
		{
			List<T> found = new List<T>();
			foreach (Component c in components)
			{
				if (c is T t)
				{
					found.Add(t);
				}
			}
			return found.ToArray();
		}

		public T GetComponentInChildren<T>()
		{
			T[] found = GetComponentsInChildren<T>();
			return found.Length > 0 ? found[0] : default(T);
		}

		// Depth-first pre-order over this object and its descendants, in child order; inactive
		// descendants (and what lies under them) are skipped.
		public T[] GetComponentsInChildren<T>()
		{
			List<T> found = new List<T>();
			Collect(m_Transform, found);
			return found.ToArray();
		}

		static void Collect<T>(Transform t, List<T> found)
		{
			foreach (Component c in t.gameObject.components)
			{
				if (c is T item)
				{
					found.Add(item);
				}
			}
			foreach (Transform child in t.children)
			{
				if (child.gameObject.activeSelf)
				{
					Collect(child, found);
				}
			}
		}

		public T GetComponentInParent<T>()
		{
			for (Transform t = m_Transform; !(t is null); t = t.parent)
			{
				T found = t.gameObject.GetComponent<T>();
				if (!(found is null))
				{
					return found;
				}
			}
			return default(T);
		}

		// Calls the named method on every MonoBehaviour of this object, with value if it takes one argument.
		public void SendMessage(string methodName, object value = null)
		{
			// When no component has the method, this stub does nothing. Unity's default option,
			// RequireReceiver, logs an error in that case.
			foreach (Component c in components.ToArray())
			{
				if (c is MonoBehaviour && !c.destroyed)
				{
					Player.Send(c, methodName, value);
				}
			}
		}

		// The first active object with that name, depth-first from the scene's roots.
		public static GameObject Find(string name)
		{
			// Unity treats a name containing '/' as a path through the hierarchy. This stub
			// compares it whole against each object's name, so such a name matches only an object
			// named with that exact text.
			foreach (GameObject root in Player.GetRootGameObjects())
			{
				GameObject found = FindActive(root.transform, name);
				if (!(found is null))
				{
					return found;
				}
			}
			return null;
		}

		static GameObject FindActive(Transform t, string name)
		{
			if (!t.gameObject.activeSelf)
			{
				return null;
			}
			if (t.gameObject.name == name)
			{
				return t.gameObject;
			}
			foreach (Transform child in t.children)
			{
				GameObject found = FindActive(child, name);
				if (!(found is null))
				{
					return found;
				}
			}
			return null;
		}

		internal static GameObject CloneTree(GameObject source, Transform parent)
		{
			GameObject copy = new GameObject(source.name, true, parent is null);
			copy.m_Active = source.m_Active;
			Transform from = source.transform, to = copy.transform;
			if (!(parent is null))
			{
				to.m_Parent = parent;
				parent.children.Add(to);
			}
			to.localPosition = from.localPosition;
			to.localRotation = from.localRotation;
			to.localScale = from.localScale;
			foreach (Component c in source.components)
			{
				if (!(c is Transform))
				{
					copy.AddComponent(c.GetType());
				}
			}
			foreach (Transform child in from.children)
			{
				CloneTree(child.gameObject, to);
			}
			return copy;
		}

		internal override void DestroyNow()
		{
			if (destroyed)
			{
				return;
			}
			// Unlike Unity, no OnDestroy message is sent to the components of a destroyed object
			// or its children.
			destroyed = true;
			foreach (Transform child in m_Transform.children.ToArray())
			{
				child.gameObject.DestroyNow();
			}
			foreach (Component c in components)
			{
				c.destroyed = true;
			}
			if (m_Transform.parent is null)
			{
				Player.RemoveRoot(this);
			}
			else
			{
				RemoveRef(m_Transform.parent.children, m_Transform);
				m_Transform.m_Parent = null;
			}
		}
	}

	public class Component : Object
	{
		internal GameObject m_GameObject;

		public GameObject gameObject => m_GameObject;
		public Transform transform => m_GameObject.transform;

		public override string name
		{
			get { return m_GameObject is null ? base.name : m_GameObject.name; }
			set { m_GameObject.name = value; }
		}

		public T GetComponent<T>() => m_GameObject.GetComponent<T>();
		public T[] GetComponents<T>() => m_GameObject.GetComponents<T>();
		public T GetComponentInChildren<T>() => m_GameObject.GetComponentInChildren<T>();
		public T[] GetComponentsInChildren<T>() => m_GameObject.GetComponentsInChildren<T>();
		public T GetComponentInParent<T>() => m_GameObject.GetComponentInParent<T>();
		public void SendMessage(string methodName, object value = null) => m_GameObject.SendMessage(methodName, value);

		internal override void DestroyNow()
		{
			if (this is Transform)
			{
				Debug.LogError("Can't destroy the Transform of " + name + "; destroy its GameObject instead.");
				return;
			}
			destroyed = true;
			RemoveRef(m_GameObject.components, this);
		}
	}

	public class Behaviour : Component
	{
		public virtual bool enabled { get; set; } = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool started;

		public Coroutine StartCoroutine(IEnumerator routine) => Player.StartCoroutine(this, routine);
	}

	public class Transform : Component
	{
		internal Transform m_Parent;
		internal readonly List<Transform> children = new List<Transform>();

		internal Transform()
		{
		}

		public Vector3 localPosition { get; set; }
		public Quaternion localRotation { get; set; } = Quaternion.identity;
		public Vector3 localScale { get; set; } = Vector3.one;

		public Vector3 position
		{
			get { return m_Parent is null ? localPosition : m_Parent.TransformPoint(localPosition); }
			set { localPosition = m_Parent is null ? value : m_Parent.InverseTransformPoint(value); }
		}

		public Quaternion rotation
		{
			get { return m_Parent is null ? localRotation : m_Parent.rotation * localRotation; }
			set { localRotation = m_Parent is null ? value : Quaternion.Inverse(m_Parent.rotation) * value; }
		}

		public Vector3 lossyScale
		{
			get { return m_Parent is null ? localScale : Vector3.Scale(m_Parent.lossyScale, localScale); }
		}

		public Vector3 TransformPoint(Vector3 p) => position + rotation * Vector3.Scale(lossyScale, p);

		public Vector3 InverseTransformPoint(Vector3 p) => Divide(Quaternion.Inverse(rotation) * (p - position), lossyScale);

		static Vector3 Divide(Vector3 a, Vector3 b) => new Vector3(b.x == 0f ? 0f : a.x / b.x, b.y == 0f ? 0f : a.y / b.y, b.z == 0f ? 0f : a.z / b.z);

		// Setting the parent keeps the world position, rotation and scale; null makes it a scene root.
		public Transform parent
		{
			get { return m_Parent; }
			set
			{
				if (ReferenceEquals(value, m_Parent))
				{
					return;
				}
				for (Transform t = value; !(t is null); t = t.m_Parent)
				{
					if (ReferenceEquals(t, this))
					{
						Debug.LogError("Can't make " + name + " a child of itself or of its own child.");
						return;
					}
				}
				Vector3 pos = position, scale = lossyScale;
				Quaternion rot = rotation;
				if (m_Parent is null)
				{
					Player.RemoveRoot(gameObject);
				}
				else
				{
					RemoveRef(m_Parent.children, this);
				}
				m_Parent = value;
				if (!(value is null))
				{
					value.children.Add(this);
				}
				else if (gameObject.inScene)
				{
					Player.AddRoot(gameObject);
				}
				position = pos;
				rotation = rot;
				localScale = value is null ? scale : Divide(scale, value.lossyScale);
			}
		}

		public int childCount => children.Count;

		public Transform GetChild(int index) => children[index];

		// A direct child by name, or a path "a/b"; inactive children are found too.
		public Transform Find(string name)
		{
			Transform current = this;
			foreach (string part in name.Split('/'))
			{
				Transform next = current.children.Find(c => c.gameObject.name == part);
				if (next is null)
				{
					return null;
				}
				current = next;
			}
			return current;
		}

		public void DetachChildren()
		{
			foreach (Transform child in children.ToArray())
			{
				child.parent = null;
			}
		}

		public void Translate(Vector3 translation) => position += rotation * translation;

		public void Rotate(Vector3 eulers)
		{
			Quaternion q = localRotation * Quaternion.Euler(eulers);
			float n = (float)Math.Sqrt(q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w);
			localRotation = n > 0f ? new Quaternion(q.x / n, q.y / n, q.z / n, q.w / n) : Quaternion.identity;
		}

		public void Rotate(float xAngle, float yAngle, float zAngle) => Rotate(new Vector3(xAngle, yAngle, zAngle));

		public void LookAt(Transform target)
		{
			Vector3 direction = target.position - position;
			if (direction != Vector3.zero)
			{
				rotation = Quaternion.LookRotation(direction, Vector3.up);
			}
		}
	}
}
