// Stand-in for Unity's engine: the player loop. Not a Unity API: the example and the tests
// call Step()/Run() to play simulated frames (1/30 s each, no real waiting) where the Unity
// player would run real ones. It keeps every GameObject of the scene, wakes behaviours
// (Awake/OnEnable), calls Start/Update/LateUpdate, resumes coroutines, destroys objects at the
// end of the frame and performs a pending scene load.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public static class PlayerLoop
	{
		const float FrameTime = 1f / 30f;

		internal static readonly List<GameObject> s_Objects = new List<GameObject>();
		static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
		static readonly List<Object> s_DestroyQueue = new List<Object>();
		static readonly Dictionary<(Type, string), MethodInfo> s_Messages = new Dictionary<(Type, string), MethodInfo>();
		internal static string s_PendingScene;
		internal static int s_Frame;
		static bool s_BackQueued;

		public static bool QuitRequested { get; internal set; }

		// one frame
		public static void Step()
		{
			s_Frame++;
			Time.s_DeltaTime = FrameTime;
			Time.s_Time = s_Frame / 30.0;
			Input.s_EscapeDown = s_BackQueued;
			s_BackQueued = false;

			List<MonoBehaviour> behaviours = LiveBehaviours();
			foreach (MonoBehaviour mb in behaviours)
			{
				if (mb.m_Started || !mb.m_Awoken || !Runs(mb)) continue;
				mb.m_Started = true;
				IEnumerator routine = Message(mb, "Start") as IEnumerator;
				if (routine != null) mb.StartCoroutine(routine);
			}
			foreach (MonoBehaviour mb in behaviours)
				if (mb.m_Started && Runs(mb)) Message(mb, "Update");
			RunCoroutines();
			foreach (MonoBehaviour mb in behaviours)
				if (mb.m_Started && Runs(mb)) Message(mb, "LateUpdate");

			Input.s_EscapeDown = false;
			FlushDestroy();
			if (s_PendingScene != null)
			{
				string scene = s_PendingScene;
				s_PendingScene = null;
				SceneManager.Load(scene);
			}
		}

		// Step() until that much simulated time has passed, or Application.Quit was called
		public static void Run(float seconds)
		{
			double end = Time.s_Time + seconds;
			while (Time.s_Time + 1e-6 < end && !QuitRequested)
				Step();
		}

		// the device back key: Input.GetKeyDown(KeyCode.Escape) is true during the next frame
		public static void PressBack()
		{
			s_BackQueued = true;
		}

		public static void Focus(bool focus)
		{
			foreach (MonoBehaviour mb in LiveBehaviours())
				if (mb.m_Awoken && !mb.m_Destroyed && mb.m_GameObject.IsLive)
					Message(mb, "OnApplicationFocus", focus);
		}

		// a prefab asset: out of the scene, never woken or updated, kept over scene loads
		public static void MakeAsset(GameObject go)
		{
			if (go.transform.m_Parent != null) go.transform.SetParent(null, false);
			if (go.IsLive) Deactivate(go);
			go.m_IsAsset = true;
		}

		// for tests: a fresh engine (PlayerPrefs read again from its file)
		public static void Reset()
		{
			for (int pass = 0; pass < 3 && s_Objects.Count > 0; pass++)
				foreach (GameObject go in s_Objects.ToArray())
					if (go.transform.m_Parent == null) DestroyNow(go);
			s_Objects.Clear();
			s_Coroutines.Clear();
			s_DestroyQueue.Clear();
			s_PendingScene = null;
			s_Frame = 0;
			Time.s_Time = 0;
			Time.s_DeltaTime = 0;
			s_BackQueued = false;
			Input.s_EscapeDown = false;
			QuitRequested = false;
			SceneManager.s_ActiveScene = null;
			Random.Reseed();
			PlayerPrefs.Reload();
		}

		// ---- objects ----

		internal static void Register(GameObject go)
		{
			s_Objects.Add(go);
		}

		internal static void RegisterHierarchy(GameObject go)
		{
			go.m_Building = false;
			s_Objects.Add(go);
			foreach (Transform child in go.transform.m_Children)
				RegisterHierarchy(child.m_GameObject);
		}

		static List<MonoBehaviour> LiveBehaviours()
		{
			var list = new List<MonoBehaviour>();
			foreach (GameObject go in s_Objects.ToArray())
			{
				if (!go.IsLive) continue;
				foreach (Component c in go.m_Components)
					if (c is MonoBehaviour) list.Add((MonoBehaviour)c);
			}
			return list;
		}

		static bool Runs(MonoBehaviour mb)
		{
			return !mb.m_Destroyed && mb.enabled && mb.m_GameObject.IsLive;
		}

		// the object became active in the scene: Awake (first time) and OnEnable, parents first
		internal static void Activate(GameObject go)
		{
			if (!go.IsLive) return;
			foreach (Component c in go.m_Components.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb == null || mb.m_Destroyed || !go.IsLive) continue;
				if (!mb.m_Awoken) Wake(mb);
				else if (mb.enabled && !mb.m_EnableSent) SendEnabled(mb, true);
			}
			foreach (Transform child in go.transform.m_Children.ToArray())
				Activate(child.m_GameObject);
		}

		internal static void Wake(MonoBehaviour mb)
		{
			mb.m_Awoken = true;
			Message(mb, "Awake");
			if (mb.enabled && !mb.m_Destroyed && mb.m_GameObject.IsLive && !mb.m_EnableSent)
				SendEnabled(mb, true);
		}

		// the object left the active scene: OnDisable, and its coroutines stop
		internal static void Deactivate(GameObject go)
		{
			foreach (Component c in go.m_Components.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb == null) continue;
				if (mb.m_EnableSent) SendEnabled(mb, false);
				StopCoroutines(mb, null, null);
			}
			foreach (Transform child in go.transform.m_Children.ToArray())
				if (child.m_GameObject.m_ActiveSelf) Deactivate(child.m_GameObject);
		}

		internal static void SendEnabled(MonoBehaviour mb, bool enabled)
		{
			if (mb.m_EnableSent == enabled) return;
			mb.m_EnableSent = enabled;
			Message(mb, enabled ? "OnEnable" : "OnDisable");
		}

		internal static void QueueDestroy(Object obj)
		{
			if (!s_DestroyQueue.Contains(obj)) s_DestroyQueue.Add(obj);
		}

		static void FlushDestroy()
		{
			while (s_DestroyQueue.Count > 0)
			{
				Object[] queue = s_DestroyQueue.ToArray();
				s_DestroyQueue.Clear();
				foreach (Object obj in queue) DestroyNow(obj);
			}
		}

		internal static void DestroyNow(Object obj)
		{
			if (obj.m_Destroyed) return;
			GameObject go = obj as GameObject;
			if (go != null)
			{
				if (go.IsLive) Deactivate(go);
				SendDestroy(go);
				Transform parent = go.transform.m_Parent;
				if (parent != null) parent.m_Children.Remove(go.transform);
				go.transform.m_Parent = null;
				MarkDestroyed(go);
				return;
			}
			Component c = obj as Component;
			if (c is Transform)
			{
				Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
				return;
			}
			if (c != null)
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb != null)
				{
					if (mb.m_EnableSent) SendEnabled(mb, false);
					StopCoroutines(mb, null, null);
					if (mb.m_Awoken) Message(mb, "OnDestroy");
				}
				c.m_GameObject.m_Components.Remove(c);
			}
			obj.m_Destroyed = true;
		}

		static void SendDestroy(GameObject go)
		{
			foreach (Component c in go.m_Components.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb == null) continue;
				StopCoroutines(mb, null, null);
				if (mb.m_Awoken) Message(mb, "OnDestroy");
			}
			foreach (Transform child in go.transform.m_Children.ToArray())
				SendDestroy(child.m_GameObject);
		}

		static void MarkDestroyed(GameObject go)
		{
			go.m_Destroyed = true;
			s_Objects.Remove(go);
			foreach (Component c in go.m_Components)
				c.m_Destroyed = true;
			foreach (Transform child in go.transform.m_Children)
				MarkDestroyed(child.m_GameObject);
		}

		// ---- messages: found by name, public or private, as Unity does ----

		internal static object Message(MonoBehaviour mb, string name, params object[] args)
		{
			Type type = mb.GetType();
			var key = (type, name);
			MethodInfo method;
			if (!s_Messages.TryGetValue(key, out method))
			{
				for (Type t = type; t != null && t != typeof(MonoBehaviour) && method == null; t = t.BaseType)
					foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if (m.Name == name && m.GetParameters().Length == args.Length)
						{
							method = m;
							break;
						}
				s_Messages[key] = method;
			}
			if (method == null) return null;
			return Call(method, mb, args.Length == 0 ? null : args);
		}

		// an exception in game code is logged and the frame goes on, as in Unity
		internal static object Call(MethodInfo method, object target, object[] args)
		{
			try
			{
				return method.Invoke(target, args);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException ?? e);
				return null;
			}
		}

		// ---- coroutines ----

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			var co = new Coroutine();
			co.m_Owner = owner;
			co.m_Routine = routine;
			co.m_Stack.Push(routine);
			s_Coroutines.Add(co);
			Advance(co);
			return co;
		}

		// both null: every coroutine of the owner
		internal static void StopCoroutines(MonoBehaviour owner, IEnumerator routine, Coroutine coroutine)
		{
			foreach (Coroutine co in s_Coroutines)
			{
				if (co.m_Owner != (object)owner) continue;
				if (routine != null && co.m_Routine != routine) continue;
				if (coroutine != null && co != coroutine) continue;
				co.m_Done = true;
			}
		}

		static void RunCoroutines()
		{
			foreach (Coroutine co in s_Coroutines.ToArray())
			{
				if (co.m_Done) continue;
				if (co.m_Owner.m_Destroyed || !co.m_Owner.m_GameObject.IsLive)
				{
					co.m_Done = true;
					continue;
				}
				if (co.m_WaitFrame >= s_Frame) continue;
				if (co.m_WaitFor != null && !co.m_WaitFor.m_Done) continue;
				if (Time.s_Time + 1e-6 < co.m_ResumeAt) continue;
				Advance(co);
			}
			s_Coroutines.RemoveAll(c => c.m_Done);
		}

		// a coroutine that waits for this one goes on at once
		static void Finish(Coroutine co)
		{
			co.m_Done = true;
			foreach (Coroutine waiting in s_Coroutines.ToArray())
				if (waiting.m_WaitFor == co && !waiting.m_Done)
				{
					waiting.m_WaitFor = null;
					if (waiting.m_Owner.m_GameObject.IsLive) Advance(waiting);
				}
		}

		// runs the coroutine to its next yield; a yielded IEnumerator runs nested in it
		static void Advance(Coroutine co)
		{
			while (!co.m_Done)
			{
				IEnumerator top = co.m_Stack.Peek();
				bool moved;
				try
				{
					moved = top.MoveNext();
				}
				catch (Exception e)
				{
					Debug.LogException(e);
					co.m_Done = true;
					break;
				}
				if (co.m_Done) break;
				if (!moved)
				{
					co.m_Stack.Pop();
					if (co.m_Stack.Count == 0) Finish(co);
					continue;
				}
				object yielded = top.Current;
				if (yielded is IEnumerator)
				{
					co.m_Stack.Push((IEnumerator)yielded);
					continue;
				}
				co.m_WaitFrame = s_Frame;
				co.m_ResumeAt = 0;
				co.m_WaitFor = null;
				if (yielded is WaitForSeconds)
					co.m_ResumeAt = Time.s_Time + ((WaitForSeconds)yielded).m_Seconds;
				else if (yielded is Coroutine)
					co.m_WaitFor = (Coroutine)yielded;
				break;
			}
		}
	}
}
