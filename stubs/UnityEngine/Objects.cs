// Stand-in for the Unity engine, written for this project's scripts: objects, the scene graph and cloning.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// Base of every engine object. A destroyed object compares equal to null and converts to false,
	/// as in the engine. Destroy takes effect at once.
	/// </summary>
	public class Object
	{
		string objName = "";
		internal bool destroyed;

		public virtual string name { get { return objName; } set { objName = value; } }

		public static void Destroy(Object obj)
		{
			if (Alive(obj)) obj.DestroyObject();
		}

		internal virtual void DestroyObject() { destroyed = true; }

		internal static bool Alive(Object o) { return !ReferenceEquals(o, null) && !o.destroyed; }

		public static bool operator ==(Object a, Object b)
		{
			if (ReferenceEquals(b, null)) return !Alive(a);
			if (ReferenceEquals(a, null)) return !Alive(b);
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return Alive(o); }
		public override bool Equals(object o) { return (o == null || o is Object) && this == (Object)o; }
		public override int GetHashCode() { return base.GetHashCode(); }
		public override string ToString() { return name + " (" + GetType().FullName + ")"; }

		/// <summary>
		/// Copies an object. A GameObject (or a component's GameObject) is copied with its whole hierarchy
		/// into the live scene, named "name(Clone)"; the copy's MonoBehaviours get Awake at once.
		/// Any other object is copied member-wise (a Material gets its own colours).
		/// </summary>
		public static Object Instantiate(Object original)
		{
			if (original is GameObject) return CloneScene((GameObject)original, null, Quaternion.identity);
			if (original is Component)
			{
				Component c = (Component)original;
				int idx = c.gameObject.components.IndexOf(c);
				return CloneScene(c.gameObject, null, Quaternion.identity).components[idx];
			}
			Object copy = original is Material ? new Material((Material)original) : (Object)original.MemberwiseClone();
			copy.name = original.name + "(Clone)";
			return copy;
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			GameObject go = original as GameObject ?? ((Component)original).gameObject;
			GameObject copy = CloneScene(go, position, rotation);
			if (original is GameObject) return copy;
			return copy.components[go.components.IndexOf((Component)original)];
		}

		static GameObject CloneScene(GameObject original, Vector3? position, Quaternion rotation)
		{
			GameObject copy = CloneTree(original, null);
			copy.name = original.name + "(Clone)";
			if (position != null)
			{
				copy.transform.position = position.Value;
				copy.transform.rotation = rotation;
			}
			foreach (Transform t in copy.GetComponentsInChildren<Transform>())
				foreach (Component c in t.gameObject.components.ToArray())
					if (c is MonoBehaviour) PlayerLoop.AwakeIfActive((MonoBehaviour)c);
			return copy;
		}

		static GameObject CloneTree(GameObject src, Transform parent)
		{
			GameObject go = new GameObject(src.name);
			go.layer = src.layer;
			go.active = src.active;
			Transform t = go.transform;
			t.localPosition = src.transform.localPosition;
			t.localRotation = src.transform.localRotation;
			t.localScale = src.transform.localScale;
			if (parent != null) t.Attach(parent);
			foreach (Component c in src.components)
			{
				if (c is Transform) continue;
				Component cc = (Component)c.MemberwiseClone();
				cc.gameObject = go;
				cc.Cloned();
				go.components.Add(cc);
			}
			foreach (Transform child in src.transform) CloneTree(child.gameObject, t);
			return go;
		}

		/// <summary>
		/// Engine-style copy of script data: arrays and the scripts' own [Serializable] classes are copied;
		/// engine objects and everything else are shared.
		/// </summary>
		internal static object CopyData(object v)
		{
			if (v == null || v is Object) return v;
			Type t = v.GetType();
			if (t.IsArray)
			{
				Array a = (Array)((Array)v).Clone();
				if (!t.GetElementType().IsValueType)
					for (int i = 0; i < a.Length; i++) a.SetValue(CopyData(a.GetValue(i)), i);
				return a;
			}
			if (t.IsValueType || t.Assembly == typeof(object).Assembly || !t.IsDefined(typeof(SerializableAttribute), false)) return v;
			object copy = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(v, null);
			CopyFields(copy, t, typeof(object));
			return copy;
		}

		/// <summary>Replaces the reference fields declared between type and stop (exclusive) with copies.</summary>
		internal static void CopyFields(object target, Type type, Type stop)
		{
			for (Type t = type; t != stop && t != null; t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (!f.FieldType.IsValueType) f.SetValue(target, CopyData(f.GetValue(target)));
		}
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		readonly Transform trans;
		/// <summary>False for templates loaded by Resources/AssetBundle: they get no Awake/Update and Find skips them.</summary>
		internal bool inScene;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) : this(name, true) { }

		internal GameObject(string name, bool inScene)
		{
			this.name = name;
			this.inScene = inScene;
			trans = new Transform();
			trans.gameObject = this;
			components.Add(trans);
			if (inScene) PlayerLoop.scene.Add(this);
		}

		public Transform transform { get { return trans; } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }
		public int layer { get; set; }
		/// <summary>The object's own active flag (the engine's old API).</summary>
		public bool active { get; set; } = true;

		internal bool activeInHierarchy
		{
			get { return active && (trans.parent == null || trans.parent.gameObject.activeInHierarchy); }
		}

		public void SetActiveRecursively(bool state)
		{
			foreach (Transform t in GetTree()) t.gameObject.active = state;
		}

		/// <summary>The first live, active scene object with exactly this name, or null.</summary>
		public static GameObject Find(string name)
		{
			foreach (GameObject go in PlayerLoop.scene)
				if (!go.destroyed && go.name == name && go.activeInHierarchy) return go;
			return null;
		}

		public T GetComponent<T>() where T : Component
		{
			foreach (Component c in components)
				if (c is T && !c.destroyed) return (T)c;
			return null;
		}

		/// <summary>By class name, e.g. "Move".</summary>
		public Component GetComponent(string type)
		{
			foreach (Component c in components)
				if (c.GetType().Name == type && !c.destroyed) return c;
			return null;
		}

		/// <summary>This object and all its descendants that are active, depth first.</summary>
		public T[] GetComponentsInChildren<T>() where T : Component
		{
			List<T> list = new List<T>();
			foreach (Transform t in GetTree())
				if (t.gameObject.activeInHierarchy)
					foreach (Component c in t.gameObject.components)
						if (c is T && !c.destroyed) list.Add((T)c);
			return list.ToArray();
		}

		List<Transform> GetTree()
		{
			List<Transform> list = new List<Transform>();
			trans.Collect(list);
			return list;
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		/// <summary>Creates the component with its parameterless constructor; a MonoBehaviour gets Awake at once.</summary>
		public Component AddComponent(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type, true);
			c.gameObject = this;
			components.Add(c);
			if (c is MonoBehaviour) PlayerLoop.AwakeIfActive((MonoBehaviour)c);
			return c;
		}

		internal override void DestroyObject()
		{
			foreach (Transform t in GetTree())
			{
				t.gameObject.destroyed = true;
				foreach (Component c in t.gameObject.components) c.destroyed = true;
			}
			trans.Attach(null);
			PlayerLoop.scene.RemoveAll(g => g.destroyed);
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public Camera camera { get { return gameObject.camera; } }
		public Animation animation { get { return gameObject.animation; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

		public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }

		/// <summary>Called on a member-wise copy made by Instantiate, to give it its own state.</summary>
		internal virtual void Cloned() { }

		internal override void DestroyObject()
		{
			if (this is Transform) return;
			destroyed = true;
			gameObject.components.Remove(this);
		}
	}

	public class Behaviour : Component
	{
		public bool enabled { get; set; } = true;
	}

	/// <summary>Position, rotation and scale relative to the parent; world values compose up the chain.</summary>
	public sealed class Transform : Component, IEnumerable
	{
		Transform parentT;
		readonly List<Transform> children = new List<Transform>();

		internal Transform() { }

		public Vector3 localPosition { get; set; }
		public Quaternion localRotation { get; set; } = Quaternion.identity;
		public Vector3 localScale { get; set; } = Vector3.one;

		public Transform parent { get { return parentT; } set { SetParent(value, true); } }

		public void SetParent(Transform p) { SetParent(p, true); }

		public void SetParent(Transform p, bool worldPositionStays)
		{
			Vector3 pos = position;
			Quaternion rot = rotation;
			Attach(p);
			if (worldPositionStays)
			{
				position = pos;
				rotation = rot;
			}
		}

		internal void Attach(Transform p)
		{
			if (parentT != null) parentT.children.Remove(this);
			parentT = p;
			if (p != null) p.children.Add(this);
		}

		internal void Collect(List<Transform> list)
		{
			list.Add(this);
			foreach (Transform c in children) c.Collect(list);
		}

		public int childCount { get { return children.Count; } }
		public Transform GetChild(int index) { return children[index]; }

		/// <summary>The direct child with this name, or null.</summary>
		public Transform Find(string name)
		{
			foreach (Transform c in children)
				if (c.name == name) return c;
			return null;
		}

		public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }

		internal Vector3 TransformPoint(Vector3 p)
		{
			Vector3 q = localPosition + localRotation * Vector3.Scale(localScale, p);
			return parentT == null ? q : parentT.TransformPoint(q);
		}

		Vector3 InverseTransformPoint(Vector3 p)
		{
			Vector3 q = parentT == null ? p : parentT.InverseTransformPoint(p);
			q = Quaternion.Inverse(localRotation) * (q - localPosition);
			return new Vector3(q.x / localScale.x, q.y / localScale.y, q.z / localScale.z);
		}

		public Vector3 position
		{
			get { return parentT == null ? localPosition : parentT.TransformPoint(localPosition); }
			set { localPosition = parentT == null ? value : parentT.InverseTransformPoint(value); }
		}

		public Quaternion rotation
		{
			get { return parentT == null ? localRotation : parentT.rotation * localRotation; }
			set { localRotation = parentT == null ? value : Quaternion.Inverse(parentT.rotation) * value; }
		}

		public Vector3 eulerAngles
		{
			get { return rotation.eulerAngles; }
			set { rotation = Quaternion.Euler(value); }
		}

		public Vector3 up
		{
			get { return rotation * Vector3.up; }
			set { rotation = Quaternion.FromToRotation(Vector3.up, value); }
		}

		public Vector3 forward { get { return rotation * Vector3.forward; } }

		/// <summary>Turns by Euler angles about the object's own axes.</summary>
		public void Rotate(Vector3 eulerAngles) { localRotation = localRotation * Quaternion.Euler(eulerAngles); }

		/// <summary>Turns by angle degrees about an axis given in the object's own space.</summary>
		public void Rotate(Vector3 axis, float angle) { localRotation = localRotation * Quaternion.AngleAxis(angle, axis); }

		/// <summary>Turns position and rotation by angle degrees about a world axis through point.</summary>
		public void RotateAround(Vector3 point, Vector3 axis, float angle)
		{
			Quaternion q = Quaternion.AngleAxis(angle, axis);
			position = point + q * (position - point);
			rotation = q * rotation;
		}

		public void LookAt(Vector3 worldPosition)
		{
			Vector3 dir = worldPosition - position;
			if (dir != Vector3.zero) rotation = Quaternion.LookRotation(dir, Vector3.up);
		}
	}
}
