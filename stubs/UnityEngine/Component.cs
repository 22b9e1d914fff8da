// Stand-in for Unity's engine (UnityEngine.Component, Behaviour, MonoBehaviour, coroutines,
// Collider, BoxCollider, Animation). Behaviours are driven by PlayerLoop's simulated frames
// instead of the native player; messages (Awake, Start, Update ...) are found by reflection.
using System;
using System.Collections;

namespace UnityEngine
{
	public class Component : Object
	{
		[NonSerialized] internal GameObject m_GameObject;

		public GameObject gameObject
		{
			get { return m_GameObject; }
		}

		public Transform transform
		{
			get { return m_GameObject.transform; }
		}

		// a component's name is its object's name
		public override string name
		{
			get { return m_GameObject.name; }
			set { m_GameObject.name = value; }
		}

		public T GetComponent<T>()
		{
			return m_GameObject.GetComponent<T>();
		}

		// the first found on the object or its active children, depth first
		public T GetComponentInChildren<T>()
		{
			if (!m_GameObject.activeInHierarchy) return default(T);
			T found = GetComponent<T>();
			if (found != null) return found;
			foreach (Transform child in transform.m_Children)
			{
				found = child.GetComponentInChildren<T>();
				if (found != null) return found;
			}
			return default(T);
		}

		public T[] GetComponentsInChildren<T>()
		{
			return m_GameObject.GetComponentsInChildren<T>();
		}
	}

	public class Behaviour : Component
	{
		bool m_Enabled = true;

		public bool enabled
		{
			get { return m_Enabled; }
			// Only the flag changes; Unity would also call OnEnable or OnDisable.
			set { m_Enabled = value; }
		}
	}

	public class MonoBehaviour : Behaviour
	{
		[NonSerialized] internal bool m_Awoken;
		[NonSerialized] internal bool m_Started;

		public static void print(object message)
		{
			Debug.Log(message);
		}

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			if (routine == null)
			{
				Debug.LogError("StartCoroutine: routine is null");
				return null;
			}
			if (m_Destroyed || !m_GameObject.IsLive)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
				return null;
			}
			return PlayerLoop.StartCoroutine(this, routine);
		}

		public void StopCoroutine(IEnumerator routine)
		{
			PlayerLoop.StopCoroutines(this, routine, null);
		}

		public void StopCoroutine(Coroutine routine)
		{
			if (routine != null)
				PlayerLoop.StopCoroutines(this, null, routine);
		}

		public void StopAllCoroutines()
		{
			PlayerLoop.StopCoroutines(this, null, null);
		}
	}

	// what StartCoroutine returns, to stop it by
	public sealed class Coroutine
	{
		internal MonoBehaviour m_Owner;
		internal IEnumerator m_Routine;
		internal bool m_Done;
		internal int m_WaitFrame;          // not resumed in the frame it yielded in
		internal double m_ResumeAt;        // WaitForSeconds: simulated time to go on at

		internal Coroutine()
		{
		}
	}

	public sealed class WaitForSeconds
	{
		internal readonly float m_Seconds;

		public WaitForSeconds(float seconds)
		{
			m_Seconds = seconds;
		}
	}

	public class Collider : Component
	{
		bool m_Enabled = true;

		public bool enabled
		{
			get { return m_Enabled; }
			set { m_Enabled = value; }
		}
	}

	public class BoxCollider : Collider
	{
	}

	// no clips here: Play() makes isPlaying true for one simulated second
	public sealed class Animation : Behaviour
	{
		[NonSerialized] double m_PlayedUntil = -1;

		public bool Play()
		{
			m_PlayedUntil = Time.s_Time + 1.0;
			return true;
		}

		public bool isPlaying
		{
			get { return Time.s_Time < m_PlayedUntil; }
		}
	}
}
