// Stand-in for Unity's engine: the player loop. Not a Unity API: the example and the tests
// call Step()/Run() to play simulated frames (1/30 s each, no real waiting) where the Unity
// player would run real ones. It keeps every GameObject of the scene, wakes behaviours
// (Awake), calls Start/Update/LateUpdate, resumes coroutines and performs a pending scene load
// at the end of the frame.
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

		// the object became active in the scene: Awake (first time), parents first
		internal static void Activate(GameObject go)
		{
			if (!go.IsLive) return;
			foreach (Component c in go.m_Components.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb != null && !mb.m_Awoken && !mb.m_Destroyed && go.IsLive) Wake(mb);
			}
			foreach (Transform child in go.transform.m_Children.ToArray())
				Activate(child.m_GameObject);
		}

		internal static void Wake(MonoBehaviour mb)
		{
			mb.m_Awoken = true;
			Message(mb, "Awake");
		}

		// the object left the active scene: its coroutines stop
		internal static void Deactivate(GameObject go)
		{
			foreach (Component c in go.m_Components)
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb != null) StopCoroutines(mb, null, null);
			}
			foreach (Transform child in go.transform.m_Children)
				if (child.m_GameObject.m_ActiveSelf) Deactivate(child.m_GameObject);
		}

		// a scene load or Reset: the object and its children are gone
		internal static void DestroyNow(GameObject go)
		{
			if (go.m_Destroyed) return;
			if (go.IsLive) Deactivate(go);
			Transform parent = go.transform.m_Parent;
			if (parent != null) parent.m_Children.Remove(go.transform);
			go.transform.m_Parent = null;
			MarkDestroyed(go);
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
				if (Time.s_Time + 1e-6 < co.m_ResumeAt) continue;
				Advance(co);
			}
			s_Coroutines.RemoveAll(c => c.m_Done);
		}

		// runs the coroutine to its next yield: null waits a frame, WaitForSeconds that much simulated time
		static void Advance(Coroutine co)
		{
			bool moved;
			try
			{
				moved = co.m_Routine.MoveNext();
			}
			catch (Exception e)
			{
				Debug.LogException(e);
				co.m_Done = true;
				return;
			}
			if (co.m_Done) return;
			if (!moved)
			{
				co.m_Done = true;
				return;
			}
			co.m_WaitFrame = s_Frame;
			co.m_ResumeAt = 0;
			WaitForSeconds wait = co.m_Routine.Current as WaitForSeconds;
			if (wait != null)
				co.m_ResumeAt = Time.s_Time + wait.m_Seconds;
		}
	}
}
