// Stand-in for Unity's engine (UnityEngine.Object): the base of every engine object.
// Instead of native objects it keeps plain C# objects; an object a scene load destroyed
// (PlayerLoop) compares equal to null, as in Unity.
// Instantiate clones a GameObject hierarchy in memory (see Clone below) instead of
// deserialising a prefab.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public class Object
	{
		string m_Name;
		[NonSerialized] internal bool m_Destroyed;

		public virtual string name
		{
			get { return m_Name; }
			set { m_Name = value; }
		}

		public static implicit operator bool(Object obj)
		{
			return !IsNull(obj);
		}

		static bool IsNull(Object obj)
		{
			return ReferenceEquals(obj, null) || obj.m_Destroyed;
		}

		public static bool operator ==(Object a, Object b)
		{
			bool an = IsNull(a), bn = IsNull(b);
			if (an || bn) return an && bn;
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b)
		{
			return !(a == b);
		}

		public override bool Equals(object other)
		{
			if (other == null) return IsNull(this);
			return ReferenceEquals(this, other);
		}

		public override int GetHashCode()
		{
			return RuntimeHelpers.GetHashCode(this);
		}

		public override string ToString()
		{
			return name + " (" + GetType().FullName + ")";
		}

		public static T Instantiate<T>(T original) where T : Object
		{
			return Instantiate(original, null);
		}

		public static T Instantiate<T>(T original, Transform parent) where T : Object
		{
			if (IsNull(original))
				throw new ArgumentException("The Object you want to instantiate is null.");
			return (T)Clone(original, parent);
		}

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject;
			if (go != null) go.m_DontDestroy = true;
		}

		// ---- Instantiate: copy the hierarchy, then point references into it at the copies ----

		// a GameObject: the code instantiates nothing else
		static Object Clone(Object original, Transform parent)
		{
			GameObject srcRoot = original as GameObject;
			if (srcRoot == null)
				throw new ArgumentException("Instantiate of " + original.GetType().Name + " is not supported by the stand-in.");

			var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			var pairs = new List<KeyValuePair<Component, Component>>();
			GameObject root = CloneObjects(srcRoot, map, pairs);
			root.name = srcRoot.name + "(Clone)";
			foreach (var p in pairs)
				CopyFields(p.Key, p.Value, map);
			if (parent != null)
				root.transform.SetParent(parent, false);
			PlayerLoop.RegisterHierarchy(root);
			if (root.IsLive)
				PlayerLoop.Activate(root);
			return root;
		}

		static GameObject CloneObjects(GameObject src, Dictionary<object, object> map, List<KeyValuePair<Component, Component>> pairs)
		{
			var go = new GameObject(src.name, false);
			go.m_ActiveSelf = src.m_ActiveSelf;
			map[src] = go;
			foreach (Component c in src.m_Components)
			{
				Component copy;
				if (c is Transform)
				{
					copy = go.transform;
					Transform st = (Transform)c, ct = (Transform)copy;
					ct.localPosition = st.localPosition;
					ct.localRotation = st.localRotation;
					ct.localScale = st.localScale;
				}
				else
				{
					copy = (Component)Activator.CreateInstance(c.GetType(), true);
					copy.m_GameObject = go;
					go.m_Components.Add(copy);
					pairs.Add(new KeyValuePair<Component, Component>(c, copy));
				}
				map[c] = copy;
			}
			foreach (Transform child in src.transform.m_Children)
			{
				GameObject cg = CloneObjects(child.gameObject, map, pairs);
				cg.transform.m_Parent = go.transform;
				go.transform.m_Children.Add(cg.transform);
			}
			return go;
		}

		// Every instance field is copied except [NonSerialized] ones (the engine's own bookkeeping).
		// Lists and [Serializable] classes get copies of their own, delegates aimed into the
		// hierarchy are aimed at the copies; other objects (dictionaries, game data) are shared.
		// (No prefab holds an array when it is copied, so arrays are shared too.)
		// (the flags read here are the attributes' marks, not the obsolete formatter)
#pragma warning disable SYSLIB0050
		static void CopyFields(object src, object dst, Dictionary<object, object> map)
		{
			for (Type t = src.GetType(); t != null && t != typeof(object); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if ((f.Attributes & FieldAttributes.NotSerialized) != 0) continue;
					f.SetValue(dst, CloneValue(f.GetValue(src), map));
				}
			}
		}

		static object CloneValue(object v, Dictionary<object, object> map)
		{
			if (v == null || v is string || v.GetType().IsValueType) return v;
			object mapped;
			if (v is Object)
				return map.TryGetValue(v, out mapped) ? mapped : v;
			if (map.TryGetValue(v, out mapped)) return mapped;
			if (v is Delegate)
			{
				Delegate result = null;
				foreach (Delegate d in ((Delegate)v).GetInvocationList())
				{
					object target;
					if (d.Target != null && map.TryGetValue(d.Target, out target))
						result = Delegate.Combine(result, Delegate.CreateDelegate(d.GetType(), target, d.Method));
					else
						result = Delegate.Combine(result, d);
				}
				return result;
			}
			Type type = v.GetType();
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList src = (IList)v;
				IList copy = (IList)Activator.CreateInstance(type, src.Count);
				map[v] = copy;
				foreach (object item in src)
					copy.Add(CloneValue(item, map));
				return copy;
			}
			// a [Serializable] class of the game or its stand-ins is copied as Unity serialises it
			if ((type.Attributes & TypeAttributes.Serializable) != 0 && type.Assembly != typeof(object).Assembly)
			{
				object copy = RuntimeHelpers.GetUninitializedObject(type);
				map[v] = copy;
				CopyFields(v, copy, map);
				return copy;
			}
			return v;
		}
#pragma warning restore SYSLIB0050
	}

	// AddComponent adds the required components first.
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
	public sealed class RequireComponentAttribute : Attribute
	{
		internal readonly Type[] m_Types;

		public RequireComponentAttribute(params Type[] requiredComponents)
		{
			m_Types = requiredComponents;
		}
	}

	public enum SendMessageOptions
	{
		RequireReceiver = 0,
		DontRequireReceiver = 1
	}
}
