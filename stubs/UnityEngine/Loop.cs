// Stand-in for the Unity engine, written for this project's scripts: MonoBehaviour, coroutines, time and the frame loop.
//
// Host-facing API (the host program plays the engine's part):
//   PlayerLoop.Step(float deltaTime)  runs one frame:
//       1. Time advances (deltaTime, time += deltaTime, frameCount++).
//       2. Awake (if not yet called) on every MonoBehaviour of an active scene object, then Start (once)
//          on each of those that is enabled.
//       3. Update on every enabled, started MonoBehaviour of an active scene object.
//       4. Coroutines advance once (those started during this frame wait for the next one).
//       5. Animation states and AudioSources advance by deltaTime.
//       6. LateUpdate, then OnPreRender on behaviours whose GameObject has an enabled Camera.
//       7. Input latches this frame's keys/buttons, so GetKeyDown/GetKeyUp compare with it next frame.
//     Message methods are found by name (public or private, no parameters), cached per type.
//     Exceptions thrown by game code propagate to the host.
//   PlayerLoop.Pause(bool paused)     sends OnApplicationPause(paused) to every live behaviour.
//   Application.Quit()                 sets Application.isQuitRequested and sends OnApplicationQuit (once).
//   PlayerLoop.Reset()                 destroys every scene object and resets time, input, the asset cache,
//                                      the quit flag, Application.OpenedUrls and the Handheld counters.
// Awake runs as soon as AddComponent adds a MonoBehaviour to an active scene object; Start waits for
// the next Step.
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Reflection;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		internal bool awoken;
		internal bool started;
		internal List<Coroutine> coroutines = new List<Coroutine>();

		/// <summary>Runs the routine to its first yield now; the loop resumes it once a frame.</summary>
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			Coroutine c = new Coroutine(this, routine);
			coroutines.Add(c);
			c.Advance();
			return c;
		}

		public void StopAllCoroutines()
		{
			foreach (Coroutine c in coroutines) c.done = true;
			coroutines.Clear();
		}

		internal override void Cloned()
		{
			awoken = false;
			started = false;
			coroutines = new List<Coroutine>();
			CopyFields(this, GetType(), typeof(MonoBehaviour));
		}
	}

	/// <summary>
	/// A running routine. A yielded WWW waits until it is done, a yielded IEnumerator is run as a nested
	/// coroutine and waited for, as is a yielded Coroutine; WaitForSeconds waits in game time; anything
	/// else (null, 0) waits one frame.
	/// </summary>
	public sealed class Coroutine
	{
		readonly MonoBehaviour owner;
		readonly IEnumerator routine;
		readonly int startFrame;
		object waitFor;
		float resumeAt;
		internal bool done;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine)
		{
			this.owner = owner;
			this.routine = routine;
			startFrame = Time.frameCount;
		}

		internal bool startedThisFrame { get { return startFrame == Time.frameCount; } }

		internal void Advance()
		{
			if (done) return;
			if (waitFor is WWW && !((WWW)waitFor).isDone) return;
			if (waitFor is Coroutine && !((Coroutine)waitFor).done) return;
			if (Time.time < resumeAt) return;
			waitFor = null;
			if (!routine.MoveNext())
			{
				done = true;
				return;
			}
			object y = routine.Current;
			if (y is IEnumerator) waitFor = owner.StartCoroutine((IEnumerator)y);
			else if (y is WaitForSeconds) resumeAt = Time.time + ((WaitForSeconds)y).seconds;
			else waitFor = y;
		}
	}

	public sealed class WaitForSeconds
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public static class Time
	{
		static readonly Stopwatch clock = Stopwatch.StartNew();

		/// <summary>The deltaTime of the current PlayerLoop.Step.</summary>
		public static float deltaTime { get; private set; }
		/// <summary>Sum of all steps' deltaTime.</summary>
		public static float time { get; private set; }
		public static int frameCount { get; private set; }
		/// <summary>Real seconds since the stand-in was first used.</summary>
		public static float realtimeSinceStartup { get { return (float)clock.Elapsed.TotalSeconds; } }

		internal static void Advance(float dt)
		{
			deltaTime = dt;
			time += dt;
			frameCount++;
		}

		internal static void Reset()
		{
			deltaTime = 0f;
			time = 0f;
			frameCount = 0;
		}
	}

	/// <summary>The host's handle on the engine's frame loop; see the top of this file.</summary>
	public static class PlayerLoop
	{
		internal static readonly List<GameObject> scene = new List<GameObject>();
		static readonly Dictionary<(System.Type, string), MethodInfo> messages = new Dictionary<(System.Type, string), MethodInfo>();
		static bool quitSent;

		public static void Step(float deltaTime)
		{
			Time.Advance(deltaTime);
			List<MonoBehaviour> list = Components<MonoBehaviour>();
			foreach (MonoBehaviour b in list)
			{
				if (!Live(b)) continue;
				AwakeIfActive(b);
				if (b.enabled && !b.started && Live(b))
				{
					b.started = true;
					Send(b, "Start");
				}
			}
			foreach (MonoBehaviour b in list)
				if (Live(b) && b.enabled && b.started) Send(b, "Update");
			foreach (MonoBehaviour b in list)
			{
				if (!Live(b)) continue;
				foreach (Coroutine c in b.coroutines.ToArray())
					if (!c.startedThisFrame) c.Advance();
				b.coroutines.RemoveAll(c => c.done);
			}
			foreach (Animation a in Components<Animation>()) a.Advance(deltaTime);
			foreach (AudioSource s in Components<AudioSource>()) s.Advance(deltaTime);
			foreach (MonoBehaviour b in list)
				if (Live(b) && b.enabled && b.started) Send(b, "LateUpdate");
			foreach (MonoBehaviour b in list)
			{
				Camera cam = Live(b) && b.enabled ? b.gameObject.camera : null;
				if (cam != null && cam.enabled) Send(b, "OnPreRender");
			}
			Input.Latch();
		}

		public static void Pause(bool paused)
		{
			foreach (MonoBehaviour b in Components<MonoBehaviour>())
				if (Live(b)) Send(b, "OnApplicationPause", paused);
		}

		public static void Reset()
		{
			foreach (GameObject go in scene.ToArray())
			{
				go.destroyed = true;
				foreach (Component c in go.components) c.destroyed = true;
			}
			scene.Clear();
			quitSent = false;
			Time.Reset();
			Input.Reset();
			Resources.cache.Clear();
			Application.Reset();
			Handheld.Reset();
		}

		internal static void SendQuit()
		{
			if (quitSent) return;
			quitSent = true;
			foreach (MonoBehaviour b in Components<MonoBehaviour>())
				if (Live(b)) Send(b, "OnApplicationQuit");
		}

		internal static void AwakeIfActive(MonoBehaviour b)
		{
			if (b.awoken || !b.gameObject.inScene || !b.gameObject.activeInHierarchy) return;
			b.awoken = true;
			Send(b, "Awake");
		}

		/// <summary>Live components of active scene objects, in creation order.</summary>
		static List<T> Components<T>() where T : Behaviour
		{
			List<T> list = new List<T>();
			foreach (GameObject go in scene)
				if (!go.destroyed && go.activeInHierarchy)
					foreach (Component c in go.components)
						if (c is T) list.Add((T)c);
			return list;
		}

		static bool Live(Behaviour b) { return Object.Alive(b) && b.gameObject.activeInHierarchy; }

		static void Send(MonoBehaviour b, string message, params object[] args)
		{
			System.Type type = b.GetType();
			MethodInfo m;
			if (!messages.TryGetValue((type, message), out m))
			{
				System.Type[] sig = args.Length == 0 ? System.Type.EmptyTypes : new[] { typeof(bool) };
				for (System.Type t = type; m == null && t != typeof(MonoBehaviour); t = t.BaseType)
					m = t.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, sig, null);
				messages[(type, message)] = m;
			}
			if (m != null) m.Invoke(b, BindingFlags.DoNotWrapExceptions, null, args, null);
		}
	}
}
