// Stands in for the Unity engine: the frame loop (life cycle calls, coroutines, deferred Destroy) and Time.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Reflection;
using System.Threading;

namespace UnityEngine
{
	/// <summary>
	/// The engine's player loop, driven by the host: RunFrame() runs one frame over every live MonoBehaviour
	/// (pending Starts, FixedUpdate, Update, coroutines, LateUpdate, end-of-frame coroutines, then deferred destroys).
	/// </summary>
	public static class PlayerLoop
	{
		/// <summary>Frames per second that Run paces at.</summary>
		public const int FrameRate = 30;

		static readonly List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
		static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
		static readonly List<(MonoBehaviour owner, string name, float time)> s_Invokes = new List<(MonoBehaviour, string, float)>();
		internal static readonly List<Object> s_PendingDestroy = new List<Object>();
		static bool s_InEndOfFrame;

		static readonly List<GameObject> s_Objects = new List<GameObject>();

		internal static void Register(MonoBehaviour mb) { s_Behaviours.Add(mb); }
		internal static void Register(GameObject go) { s_Objects.Add(go); }

		/// <summary>The scene's live root objects (no parent, not prefab assets), in creation order.</summary>
		public static GameObject[] RootObjects()
		{
			s_Objects.RemoveAll(g => g.m_Destroyed);
			return s_Objects.FindAll(g => g.transform.parent == null && !g.m_IsAsset).ToArray();
		}

		/// <summary>Runs one frame.</summary>
		public static void RunFrame()
		{
			Time.BeginFrame();
			Input.BeginFrame();
			RunStarts();
			// FixedUpdate runs exactly once per frame here, unlike Unity, which calls it at a
			// fixed timestep, so a frame may run it several times or not at all.
			ForEach("FixedUpdate");
			RunStarts();
			ForEach("Update");
			RunInvokes();
			RunCoroutines(false);
			RunStarts();
			ForEach("LateUpdate");
			s_InEndOfFrame = true;
			RunCoroutines(true);
			s_InEndOfFrame = false;
			FlushDestroys();
			s_Behaviours.RemoveAll(b => b.m_Destroyed);
		}

		/// <summary>Runs frames for that many seconds of real time, paced at FrameRate frames a second.</summary>
		public static void Run(float seconds)
		{
			int frames = Math.Max(1, (int)Math.Round(seconds * FrameRate));
			Stopwatch sw = Stopwatch.StartNew();
			for (int i = 0; i < frames; i++)
			{
				RunFrame();
				long due = (long)((i + 1) * 1000.0 / FrameRate);
				long wait = due - sw.ElapsedMilliseconds;
				if (wait > 0) Thread.Sleep((int)wait);
			}
		}

		static bool Live(MonoBehaviour mb) { return !mb.m_Destroyed && mb.m_OnEnableCalled; }

		static void RunStarts()
		{
			foreach (MonoBehaviour mb in s_Behaviours.ToArray())
			{
				if (mb.m_Started || !Live(mb)) continue;
				mb.m_Started = true;
				Messages.CallLifecycle(mb, "Start");
			}
		}

		static void ForEach(string method)
		{
			foreach (MonoBehaviour mb in s_Behaviours.ToArray())
				if (mb.m_Started && Live(mb)) Messages.CallLifecycle(mb, method);
		}

		static void FlushDestroys()
		{
			while (s_PendingDestroy.Count > 0)
			{
				Object[] list = s_PendingDestroy.ToArray();
				s_PendingDestroy.Clear();
				foreach (Object o in list)
				{
					try { o.DestroyNow(); }
					catch (Exception e) { Debug.LogException(e); }
				}
			}
		}

		// ---- coroutines ----

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string name)
		{
			if (routine == null) return null;
			if (owner.m_Destroyed || !owner.gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
				return null;
			}
			Coroutine co = new Coroutine(owner, routine, name);
			s_Coroutines.Add(co);
			owner.m_Coroutines.Add(co);
			Step(co);
			return co;
		}

		internal static void StopCoroutines(MonoBehaviour owner, string name)
		{
			foreach (Coroutine co in owner.m_Coroutines.ToArray())
				if (name == null || co.m_Name == name) Finish(co);
		}

		static void Finish(Coroutine co)
		{
			co.m_Done = true;
			co.m_Owner.m_Coroutines.Remove(co);
		}

		/// <summary>Advances a coroutine until it yields something to wait for, or ends.</summary>
		static void Step(Coroutine co)
		{
			while (!co.m_Done)
			{
				if (co.m_Stack.Count == 0) { Finish(co); return; }
				IEnumerator it = co.m_Stack.Peek();
				bool more;
				try { more = it.MoveNext(); }
				catch (Exception e) { Debug.LogException(e); Finish(co); return; }
				if (co.m_Done) return;
				if (!more) { co.m_Stack.Pop(); continue; }
				object y = it.Current;
				if (y is IEnumerator nested) { co.m_Stack.Push(nested); continue; }
				co.m_Wait = y;
				co.m_ResumeFrame = Time.frameCount + 1;
				if (y is WaitForSeconds ws) co.m_WaitUntil = Time.time + ws.m_Seconds;
				else if (y is WaitForEndOfFrame) co.m_ResumeFrame = s_InEndOfFrame ? Time.frameCount + 1 : Time.frameCount;
				return;
			}
		}

		static bool Ready(Coroutine co, bool endOfFrame)
		{
			object w = co.m_Wait;
			if (w is WaitForEndOfFrame) return endOfFrame && Time.frameCount >= co.m_ResumeFrame;
			if (endOfFrame || Time.frameCount < co.m_ResumeFrame) return false;
			if (w is WaitForSeconds) return Time.time >= co.m_WaitUntil;
			if (w is Coroutine c) return c.m_Done;
			if (w is AsyncOperation op) return op.isDone;
			if (w is WWW www) return www.isDone;
			return true;
		}

		static void RunCoroutines(bool endOfFrame)
		{
			foreach (Coroutine co in s_Coroutines.ToArray())
			{
				if (co.m_Done) continue;
				if (co.m_Owner.m_Destroyed) { Finish(co); continue; }
				if (!Ready(co, endOfFrame)) continue;
				Step(co);
			}
			s_Coroutines.RemoveAll(c => c.m_Done);
		}

		// ---- Invoke ----

		internal static void AddInvoke(MonoBehaviour owner, string name, float delay) { s_Invokes.Add((owner, name, Time.time + delay)); }
		internal static void CancelInvoke(MonoBehaviour owner, string name) { s_Invokes.RemoveAll(i => ReferenceEquals(i.owner, owner) && (name == null || i.name == name)); }

		static void RunInvokes()
		{
			foreach (var inv in s_Invokes.ToArray())
			{
				if (Time.time < inv.time) continue;
				s_Invokes.Remove(inv);
				if (inv.owner.m_Destroyed) continue;
				if (!Messages.Call(inv.owner, inv.name, null, false))
					Debug.LogError("Trying to Invoke method: " + inv.owner.GetType().Name + "." + inv.name + " couldn't be called.");
			}
		}
	}

	/// <summary>Frame time from a stopwatch: time and deltaTime are scaled by timeScale, realtimeSinceStartup is not.</summary>
	public static class Time
	{
		static readonly Stopwatch s_Clock = Stopwatch.StartNew();
		static double s_LastReal;
		static float s_Time, s_DeltaTime, s_TimeScale = 1f;
		static int s_FrameCount;

		public static float time { get { return s_Time; } }
		public static float deltaTime { get { return s_DeltaTime; } }
		/// <summary>
		/// The delta-time cap is fixed here, unlike Unity's Time.maximumDeltaTime, which defaults
		/// to about a third of a second but can be set.
		/// </summary>
		const double MaximumDeltaTime = 1.0 / 3.0;
		public static float timeScale { get { return s_TimeScale; } set { s_TimeScale = value < 0 ? 0 : value; } }
		public static float realtimeSinceStartup { get { return (float)s_Clock.Elapsed.TotalSeconds; } }
		public static int frameCount { get { return s_FrameCount; } }
		/// <summary>When above 0, each frame advances time by 1/captureFramerate regardless of real time.</summary>
		public static int captureFramerate { get; set; }

		internal static void BeginFrame()
		{
			double now = s_Clock.Elapsed.TotalSeconds;
			double real = captureFramerate > 0 ? 1.0 / captureFramerate : Math.Min(now - s_LastReal, MaximumDeltaTime);
			if (s_FrameCount == 0 && captureFramerate <= 0) real = Math.Min(real, 1.0 / PlayerLoop.FrameRate);
			s_LastReal = now;
			s_DeltaTime = (float)(real * s_TimeScale);
			s_Time += s_DeltaTime;
			s_FrameCount++;
		}
	}
}
