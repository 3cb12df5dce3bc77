// Stand-in for the Unity engine (UnityEngine): objects, game objects, components and transforms. Not Unity's code; only what Super Grav calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		static int lastId;
		internal int id = ++lastId;       // creation order
		internal bool destroyed;
		string objectName = "";

		public string name { get { return GetName(); } set { SetName(value); } }
		internal virtual string GetName() { return objectName; }
		internal virtual void SetName(string value) { objectName = value; }

		// A destroyed object compares equal to null, like Unity's.
		internal static bool IsNull(Object o) { return (object)o == null || o.destroyed; }
		public static bool operator ==(Object x, Object y)
		{
			bool xNull = IsNull(x), yNull = IsNull(y);
			if (xNull || yNull) return xNull && yNull;
			return ReferenceEquals(x, y);
		}
		public static bool operator !=(Object x, Object y) { return !(x == y); }
		public static implicit operator bool(Object exists) { return !IsNull(exists); }
		public override bool Equals(object other) { return ReferenceEquals(this, other); }
		public override int GetHashCode() { return id; }

		public static T Instantiate<T>(T original) where T : Object { return (T)Instantiate((Object)original); }

		public static Object Instantiate(Object original)
		{
			if (IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject go = original as GameObject;
			Component component = original as Component;
			if (go == null && component == null) return original.CloneAsset();
			GameObject source = go ?? component.gameObject;
			var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			GameObject clone = Cloner.CloneHierarchy(source, map);
			clone.name = source.name + "(Clone)";
			EngineLoop.OnActivated(clone);
			return go != null ? clone : map[component];
		}

		// Instantiate of a non-GameObject object (GUISkin, Material, ...): a copy of it.
		internal virtual Object CloneAsset()
		{
			Object copy = (Object)MemberwiseClone();
			copy.id = ++lastId;
			copy.objectName = objectName + "(Clone)";
			return copy;
		}

		public static void Destroy(Object obj) { EngineLoop.DestroyLater(obj); }
		public static void DestroyImmediate(Object obj) { if (!IsNull(obj)) obj.DestroyNow(); }

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject;
			if (go == null && target is Component) go = ((Component)target).gameObject;
			if (go != null) go.dontDestroyOnLoad = true;
		}

		public static Object FindObjectOfType(Type type)
		{
			foreach (Object o in EngineLoop.LiveObjects())
			{
				if (!type.IsInstanceOfType(o)) continue;
				GameObject go = o as GameObject ?? ((Component)o).gameObject;
				if (go.activeInHierarchy) return o;
			}
			return null;
		}
		public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }

		internal virtual void DestroyNow() { destroyed = true; }
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool activeSelfValue = true;
		internal bool isAsset;
		internal bool dontDestroyOnLoad;
		readonly Transform transformValue;

		public string tag { get; set; } = "Untagged";
		public int layer { get; set; }
		public bool isStatic { get; set; }

		public GameObject() : this("New Game Object") { }
		public GameObject(string name)
		{
			this.name = name;
			isAsset = EngineLoop.creatingAssets;
			if (!isAsset) EngineLoop.Register(this);
			transformValue = new Transform();
			Attach(transformValue);
		}

		public GameObject gameObject { get { return this; } }
		public Transform transform { get { return transformValue; } }
		public bool activeSelf { get { return activeSelfValue; } }
		public bool activeInHierarchy
		{
			get
			{
				for (Transform t = transformValue; t != null; t = t.parentValue)
					if (!t.gameObject.activeSelfValue) return false;
				return true;
			}
		}

		public void SetActive(bool value)
		{
			if (value == activeSelfValue) return;
			bool wasActive = activeInHierarchy;
			activeSelfValue = value;
			if (!wasActive && activeInHierarchy) EngineLoop.OnActivated(this);
			else if (wasActive && !activeInHierarchy) EngineLoop.OnDeactivated(this);
		}

		internal void Attach(Component c)
		{
			c.owner = this;
			components.Add(c);
			if (!isAsset) EngineLoop.Register(c);
		}

		public Component AddComponent(Type componentType)
		{
			if (componentType == null || !typeof(Component).IsAssignableFrom(componentType) || componentType == typeof(Transform))
				throw new ArgumentException("AddComponent: " + componentType + " cannot be added as a component.");
			var c = (Component)Activator.CreateInstance(componentType, true);
			Attach(c);
			EngineLoop.OnAdded(c);
			return c;
		}

		public T GetComponent<T>()
		{
			foreach (Component c in components)
				if (c is T) return (T)(object)c;
			return default(T);
		}
		public T[] GetComponents<T>()
		{
			var list = new List<T>();
			foreach (Component c in components)
				if (c is T) list.Add((T)(object)c);
			return list.ToArray();
		}
		public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			var list = new List<T>();
			if (includeInactive || activeInHierarchy) Collect(list, includeInactive);
			return list.ToArray();
		}
		void Collect<T>(List<T> list, bool includeInactive)
		{
			foreach (Component c in components)
				if (c is T) list.Add((T)(object)c);
			foreach (Transform child in transformValue.children)
				if (includeInactive || child.gameObject.activeSelfValue) child.gameObject.Collect(list, includeInactive);
		}

		public static GameObject FindWithTag(string tag)
		{
			foreach (Object o in EngineLoop.LiveObjects())
			{
				GameObject go = o as GameObject;
				if (go != null && go.tag == tag && go.activeInHierarchy) return go;
			}
			return null;
		}

		internal override void DestroyNow()
		{
			if (destroyed) return;
			destroyed = true;
			foreach (Transform child in transformValue.children.ToArray()) child.gameObject.DestroyNow();
			foreach (Component c in components) { c.destroyed = true; c.invokes = null; }
			Transform parent = transformValue.parentValue;
			if (parent != null) parent.children.Remove(transformValue);
			EngineLoop.MarkDestroyed();
		}
	}

	public class Component : Object
	{
		// Engine bookkeeping (not copied by Instantiate: only fields of the types below Component are).
		internal GameObject owner;
		internal bool awoken, started, enabledState;
		internal List<KeyValuePair<string, double>> invokes;

		public GameObject gameObject { get { return owner; } }
		public Transform transform { get { return owner.transform; } }
		internal override string GetName() { return owner != null ? owner.name : base.GetName(); }
		internal override void SetName(string value) { if (owner != null) owner.name = value; else base.SetName(value); }

		public T GetComponent<T>() { return owner.GetComponent<T>(); }
		public T[] GetComponents<T>() { return owner.GetComponents<T>(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) { return owner.GetComponentsInChildren<T>(includeInactive); }

		internal override void DestroyNow()
		{
			if (destroyed) return;
			if (this is Transform) { Console.Error.WriteLine("Can't destroy Transform component of '" + name + "'."); return; }
			destroyed = true;
			invokes = null;
			owner.components.Remove(this);
			EngineLoop.MarkDestroyed();
		}
	}

	public class Behaviour : Component
	{
		bool enabledValue = true;
		public bool enabled
		{
			get { return enabledValue; }
			set
			{
				if (value == enabledValue) return;
				enabledValue = value;
				EngineLoop.OnEnabledChanged(this);
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		public void Invoke(string methodName, float time)
		{
			if (invokes == null) invokes = new List<KeyValuePair<string, double>>();
			invokes.Add(new KeyValuePair<string, double>(methodName, Time.now + time));
			EngineLoop.AddInvoker(this);
		}
		public void CancelInvoke(string methodName)
		{
			if (invokes != null) invokes.RemoveAll(p => p.Key == methodName);
		}
		public bool IsInvoking(string methodName)
		{
			return invokes != null && invokes.Exists(p => p.Key == methodName);
		}
	}

	public sealed class Transform : Component
	{
		internal Transform parentValue;
		internal readonly List<Transform> children = new List<Transform>();
		Vector3 localPositionValue;
		Vector3 localScaleValue = new Vector3(1f, 1f, 1f);
		Quaternion localRotationValue;

		internal Transform() { }

		public Vector3 localPosition { get { return localPositionValue; } set { localPositionValue = value; } }
		public Vector3 localScale { get { return localScaleValue; } set { localScaleValue = value; } }
		public Quaternion localRotation { get { return localRotationValue; } set { localRotationValue = value; } }
		public Vector3 localEulerAngles
		{
			get { return localRotationValue.eulerAngles; }
			set { Quaternion q = localRotationValue; q.eulerAngles = value; localRotationValue = q; }
		}

		// World position = parent position + local position scaled by the parent's world scale (rotation ignored).
		public Vector3 position
		{
			get
			{
				if (parentValue == null) return localPositionValue;
				Vector3 p = parentValue.position, s = parentValue.lossyScale, l = localPositionValue;
				return new Vector3(p.x + l.x * s.x, p.y + l.y * s.y, p.z + l.z * s.z);
			}
			set
			{
				if (parentValue == null) { localPositionValue = value; return; }
				Vector3 p = parentValue.position, s = parentValue.lossyScale;
				localPositionValue = new Vector3(Div(value.x - p.x, s.x), Div(value.y - p.y, s.y), Div(value.z - p.z, s.z));
			}
		}
		static float Div(float a, float b) { return b == 0f ? a : a / b; }

		internal Vector3 lossyScale
		{
			get
			{
				Vector3 s = localScaleValue;
				for (Transform t = parentValue; t != null; t = t.parentValue)
					s = new Vector3(s.x * t.localScaleValue.x, s.y * t.localScaleValue.y, s.z * t.localScaleValue.z);
				return s;
			}
		}

		// Rotation about z of this transform in the world (sum of the z angles up the chain).
		internal float worldAngleZ
		{
			get
			{
				float a = 0f;
				for (Transform t = this; t != null; t = t.parentValue) a += t.localRotationValue.eulerAngles.z;
				return a;
			}
		}

		// Setting the parent keeps the world position and scale, like Unity's `parent =`.
		public Transform parent
		{
			get { return parentValue; }
			set
			{
				if (value == parentValue) return;
				for (Transform t = value; t != null; t = t.parentValue)
					if (t == this) throw new InvalidOperationException("Cannot make a transform a child of itself.");
				Vector3 worldPosition = position, worldScale = lossyScale;
				bool wasActive = gameObject.activeInHierarchy;
				SetParentRaw(value);
				Vector3 ps = parentValue != null ? parentValue.lossyScale : new Vector3(1f, 1f, 1f);
				localScaleValue = new Vector3(Div(worldScale.x, ps.x), Div(worldScale.y, ps.y), Div(worldScale.z, ps.z));
				position = worldPosition;
				bool isActive = gameObject.activeInHierarchy;
				if (!wasActive && isActive) EngineLoop.OnActivated(gameObject);
				else if (wasActive && !isActive) EngineLoop.OnDeactivated(gameObject);
			}
		}

		internal void SetParentRaw(Transform newParent)
		{
			if (parentValue != null) parentValue.children.Remove(this);
			parentValue = Object.IsNull(newParent) ? null : newParent;
			if (parentValue != null) parentValue.children.Add(this);
		}
	}

	// Instantiate: clone a GameObject with its children and components, then copy the components' fields,
	// remapping every reference into the source hierarchy to its clone.
	static class Cloner
	{
		static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();

		internal static GameObject CloneHierarchy(GameObject source, Dictionary<Object, Object> map)
		{
			GameObject clone = CloneObject(source, null, map);
			Transform st = source.transform, ct = clone.transform;
			ct.localPosition = st.position;
			ct.localScale = st.localScale;
			ct.localRotation = st.localRotation;
			foreach (KeyValuePair<Object, Object> pair in map)
				if (pair.Key is Component && !(pair.Key is Transform)) CopyFields((Component)pair.Key, (Component)pair.Value, map);
			return clone;
		}

		static GameObject CloneObject(GameObject source, Transform parent, Dictionary<Object, Object> map)
		{
			var clone = new GameObject(source.name);
			clone.tag = source.tag;
			clone.layer = source.layer;
			clone.isStatic = source.isStatic;
			clone.activeSelfValue = source.activeSelfValue;
			map[source] = clone;
			map[source.transform] = clone.transform;
			if (parent != null)
			{
				clone.transform.SetParentRaw(parent);
				clone.transform.localPosition = source.transform.localPosition;
				clone.transform.localScale = source.transform.localScale;
				clone.transform.localRotation = source.transform.localRotation;
			}
			foreach (Component c in source.components)
			{
				if (c is Transform) continue;
				var copy = (Component)Activator.CreateInstance(c.GetType(), true);
				clone.Attach(copy);
				map[c] = copy;
			}
			foreach (Transform child in source.transform.children.ToArray())
				CloneObject(child.gameObject, clone.transform, map);
			return clone;
		}

		static FieldInfo[] Fields(Type type)
		{
			FieldInfo[] fields;
			if (fieldCache.TryGetValue(type, out fields)) return fields;
			var list = new List<FieldInfo>();
			for (Type t = type; t != null && t != typeof(Component); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					list.Add(f);
			fields = list.ToArray();
			fieldCache[type] = fields;
			return fields;
		}

		static void CopyFields(Component source, Component target, Dictionary<Object, Object> map)
		{
			foreach (FieldInfo f in Fields(source.GetType()))
				f.SetValue(target, Remap(f.GetValue(source), map));
		}

		static object Remap(object value, Dictionary<Object, Object> map)
		{
			if (value == null) return null;
			Object o = value as Object;
			if (o != null)
			{
				Object clone;
				return map.TryGetValue(o, out clone) ? clone : o;
			}
			Type type = value.GetType();
			if (type.IsArray)
			{
				var array = (Array)value;
				if (array.Rank != 1) return array.Clone();
				Type element = type.GetElementType();
				Array copy = Array.CreateInstance(element, array.Length);
				if (element.IsValueType) Array.Copy(array, copy, array.Length);
				else for (int i = 0; i < array.Length; i++) copy.SetValue(Remap(array.GetValue(i), map), i);
				return copy;
			}
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				var list = (IList)Activator.CreateInstance(type);
				foreach (object item in (IList)value) list.Add(Remap(item, map));
				return list;
			}
			return value;
		}
	}
}
