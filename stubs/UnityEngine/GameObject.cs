// Stand-in for Unity's engine (UnityEngine.GameObject): a named node holding its components,
// kept in PlayerLoop's list instead of a native scene. Becoming active wakes its behaviours
// (Awake) at once; SendMessage calls the named method by reflection.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// Holds a named node's components and child transforms in plain lists; IsLive decides when
	/// PlayerLoop wakes behaviours, runs them or stops their coroutines.
	/// </summary>
	public sealed class GameObject : Object
	{
		[NonSerialized] internal readonly List<Component> m_Components = new List<Component>();
		[NonSerialized] internal bool m_ActiveSelf = true;
		[NonSerialized] internal bool m_DontDestroy;
		[NonSerialized] internal bool m_IsAsset;
		[NonSerialized] internal bool m_Building;
		[NonSerialized] Transform m_Transform;

		public GameObject(string name) : this(name, true)
		{
		}

		// building: a copy under construction (Instantiate) is registered when complete
		internal GameObject(string name, bool register)
		{
			this.name = name;
			m_Building = !register;
			m_Transform = new Transform();
			m_Transform.m_GameObject = this;
			m_Components.Add(m_Transform);
			if (register) PlayerLoop.Register(this);
		}

		public Transform transform
		{
			get { return m_Transform; }
		}

		public GameObject gameObject
		{
			get { return this; }
		}

		public bool activeSelf
		{
			get { return m_ActiveSelf; }
		}

		public bool activeInHierarchy
		{
			get
			{
				for (Transform t = m_Transform; t != null; t = t.m_Parent)
					if (!t.m_GameObject.m_ActiveSelf) return false;
				return true;
			}
		}

		// in the scene, active and not a prefab asset: the engine runs its behaviours
		internal bool IsLive
		{
			get { return !m_Destroyed && !m_Building && !IsAsset && activeInHierarchy; }
		}

		internal bool IsAsset
		{
			get
			{
				for (Transform t = m_Transform; t != null; t = t.m_Parent)
					if (t.m_GameObject.m_IsAsset) return true;
				return false;
			}
		}

		public void SetActive(bool value)
		{
			if (m_ActiveSelf == value) return;
			bool was = IsLive;
			m_ActiveSelf = value;
			bool now = IsLive;
			// Unity also sends OnDisable or OnEnable when an object turns off or on; here
			// PlayerLoop only stops coroutines or sends Awake for the first time.
			if (was && !now) PlayerLoop.Deactivate(this);
			else if (!was && now) PlayerLoop.Activate(this);
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		public Component AddComponent(Type componentType)
		{
			foreach (RequireComponentAttribute req in componentType.GetCustomAttributes(typeof(RequireComponentAttribute), true))
				foreach (Type t in req.m_Types)
					if (t != null && GetComponent(t) == null)
						AddComponent(t);
			if (componentType == typeof(Transform))
				return m_Transform;
			var c = (Component)Activator.CreateInstance(componentType, true);
			c.m_GameObject = this;
			m_Components.Add(c);
			MonoBehaviour mb = c as MonoBehaviour;
			// Unity calls Awake and then OnEnable on a behaviour added to an active object; this
			// stub calls only Awake.
			if (mb != null && IsLive)
				PlayerLoop.Wake(mb);
			return c;
		}

		public T GetComponent<T>()
		{
			foreach (Component c in m_Components)
				if (c is T && !c.m_Destroyed) return (T)(object)c;
			return default(T);
		}

		public Component GetComponent(Type type)
		{
			foreach (Component c in m_Components)
				if (type.IsInstanceOfType(c) && !c.m_Destroyed) return c;
			return null;
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			var list = new List<T>();
			Collect(list, includeInactive);
			return list.ToArray();
		}

		void Collect<T>(List<T> list, bool includeInactive)
		{
			if (!includeInactive && !activeInHierarchy) return;
			foreach (Component c in m_Components)
				if (c is T && !c.m_Destroyed) list.Add((T)(object)c);
			foreach (Transform child in m_Transform.m_Children)
				child.m_GameObject.Collect(list, includeInactive);
		}

		public void SendMessage(string methodName)
		{
			SendMessage(methodName, null, SendMessageOptions.RequireReceiver);
		}

		public void SendMessage(string methodName, object value)
		{
			SendMessage(methodName, value, SendMessageOptions.RequireReceiver);
		}

		public void SendMessage(string methodName, SendMessageOptions options)
		{
			SendMessage(methodName, null, options);
		}

		// calls the method, public or private, on every MonoBehaviour of an active object
		void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			bool received = false;
			if (activeInHierarchy && !m_Destroyed)
			{
				foreach (Component c in m_Components.ToArray())
				{
					MonoBehaviour mb = c as MonoBehaviour;
					if (mb == null || mb.m_Destroyed) continue;
					MethodInfo m = FindMessage(mb.GetType(), methodName, value);
					if (m == null) continue;
					received = true;
					object[] args = m.GetParameters().Length == 0 ? null : new object[] { value };
					IEnumerator routine = PlayerLoop.Call(m, mb, args) as IEnumerator;
					if (routine != null) mb.StartCoroutine(routine);
				}
			}
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		static MethodInfo FindMessage(Type type, string name, object value)
		{
			MethodInfo none = null, one = null;
			for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (m.Name != name) continue;
					ParameterInfo[] ps = m.GetParameters();
					if (ps.Length == 0 && none == null) none = m;
					else if (ps.Length == 1 && one == null
						&& (value == null ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsInstanceOfType(value)))
						one = m;
				}
			}
			if (value != null) return one ?? none;
			return none ?? one;
		}
	}
}
