// Stand-in for the Unity engine (UnityEngine): the player loop, coroutines, Invoke, messages by name,
// Time and Debug. Engine is the host side: it runs frames of 0.02 s and resets the scene between runs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		internal class Call { public MonoBehaviour owner; public string name; public double due; public int frame; }

		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Object> destroyQueue = new List<Object>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static readonly List<Call> invokes = new List<Call>();
		static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
		static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
		public const float frameTime = 0.02f;
		internal static double time { get; private set; }
		internal static int frameCount { get; private set; }
		static int phase;

		/// <summary>Raised once a frame after Update, for plug-ins that advance with the frames.</summary>
		public static event Action AfterUpdate;

		/// <summary>Calls a method by name on a component, private ones included; a missing one does nothing.</summary>
		internal static object Send(Component target, string method, params object[] args)
		{
			var key = (target.GetType(), method, args.Length);
			if (!methods.TryGetValue(key, out MethodInfo m))
			{
				m = target.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
					.FirstOrDefault(x => x.Name == method && x.GetParameters().Length == args.Length);
				methods[key] = m;
			}
			return m == null ? null : m.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null);
		}

		internal static void Wake(Component c)
		{
			if (!c.awoken)
			{
				c.awoken = true;
				Send(c, "Awake");
			}
			if (c is Behaviour b && b.enabled) Send(b, "OnEnable");
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string name)
		{
			Coroutine c = new Coroutine { owner = owner, routine = routine, name = name };
			coroutines.Add(c);
			Resume(c);
			return c;
		}

		static void Resume(Coroutine c)
		{
			if (!c.owner || !c.routine.MoveNext())
			{
				coroutines.Remove(c);
				return;
			}
			object wait = c.routine.Current;
			c.frame = frameCount;
			c.phase = phase;
			c.waitPhase = wait is WaitForFixedUpdate ? 1 : wait is WaitForEndOfFrame ? 3 : 2;
			c.due = time + (wait is WaitForSeconds w ? w.seconds : 0);
		}

		static void RunCoroutines(int now)
		{
			phase++;
			foreach (Coroutine c in coroutines.ToArray())
			{
				bool later = now == 2 ? c.frame < frameCount : c.phase < phase;
				if (coroutines.Contains(c) && c.waitPhase == now && later && time + 1e-4 >= c.due) Resume(c);
			}
		}

		static IEnumerable<MonoBehaviour> Live()
		{
			return objects.ToArray().Where(g => g.activeInHierarchy).SelectMany(g => g.components.ToArray()).OfType<MonoBehaviour>()
				.Where(m => m.enabled && m.awoken).ToArray();
		}

		static void Broadcast(string message)
		{
			foreach (MonoBehaviour m in Live())
				if (m.started && m.enabled && m.gameObject.activeInHierarchy) Send(m, message);
		}

		/// <summary>One frame: Start, FixedUpdate, physics and triggers (not at time scale 0), Update, coroutines and Invoke calls, end of frame, destroys.</summary>
		public static void Frame()
		{
			frameCount++;
			time += frameTime * Time.timeScale;
			foreach (MonoBehaviour m in Live().Where(m => !m.started))
			{
				m.started = true;
				if (Send(m, "Start") is IEnumerator routine) StartCoroutine(m, routine, "Start");
			}
			// The fixed step goes by scaled time, so none runs while time is stopped.
			if (Time.timeScale > 0)
			{
				Broadcast("FixedUpdate");
				foreach (Component c in objects.ToArray().Where(g => g.activeInHierarchy).SelectMany(g => g.components.ToArray()))
					c.Step(Time.deltaTime);
				RunCoroutines(1);
				CheckTriggers();
			}
			Broadcast("Update");
			RunCoroutines(2);
			foreach (Call call in invokes.ToArray())
			{
				if (call.frame < frameCount && time + 1e-4 >= call.due)
				{
					invokes.Remove(call);
					if (call.owner) Send(call.owner, call.name);
				}
			}
			if (AfterUpdate != null) AfterUpdate();
			RunCoroutines(3);
			foreach (Object o in destroyQueue.ToArray()) Remove(o);
			destroyQueue.Clear();
			Input.touches = new Touch[0];
		}

		/// <summary>Runs frames for the given seconds of unscaled time.</summary>
		public static void Run(float seconds)
		{
			for (int i = 0; i < Math.Round(seconds / frameTime); i++) Frame();
		}

		static void Remove(Object o)
		{
			GameObject g = o as GameObject;
			// Destroying a Component has no effect in this stub, unlike Unity, where
			// Object.Destroy removes the component from its object.
			if (g == null) return;
			foreach (Transform child in g.transform.children.ToArray()) Remove(child.gameObject);
			// No OnDisable or OnDestroy is sent to the scripts of a destroyed object in this stub,
			// unlike Unity, which sends both.
			g.destroyed = true;
			g.components.ForEach(c => c.destroyed = true);
			if (g.transform.parent != null) g.transform.parent.children.Remove(g.transform);
			objects.Remove(g);
		}

		static void CheckTriggers()
		{
			Collider[] live = objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<Collider>()).Where(c => c.enabled).ToArray();
			var now = new HashSet<(Collider, Collider)>();
			for (int i = 0; i < live.Length; i++)
				for (int j = i + 1; j < live.Length; j++)
					if ((live[i].isTrigger || live[j].isTrigger) && live[i].gameObject != live[j].gameObject && live[i].Overlaps(live[j]))
						now.Add((live[i], live[j]));
			foreach (var pair in now.Except(touching)) Notify(pair, "OnTriggerEnter");
			foreach (var pair in touching.Except(now)) Notify(pair, "OnTriggerExit");
			touching = now;
		}

		static void Notify((Collider, Collider) pair, string message)
		{
			foreach (MonoBehaviour m in pair.Item1.gameObject.components.OfType<MonoBehaviour>().ToArray()) Send(m, message, pair.Item2);
			foreach (MonoBehaviour m in pair.Item2.gameObject.components.OfType<MonoBehaviour>().ToArray()) Send(m, message, pair.Item1);
		}

		/// <summary>Unloads the scene (OnDisable, then every object gone) and sets Time, Random, PlayerPrefs, Input and Application back.</summary>
		public static void Reset()
		{
			foreach (MonoBehaviour m in Live()) Send(m, "OnDisable");
			foreach (GameObject g in objects.ToArray()) Remove(g);
			destroyQueue.Clear();
			coroutines.Clear();
			invokes.Clear();
			touching.Clear();
			time = 0;
			frameCount = 0;
			Time.timeScale = 1;
			Random.InitState(0);
			PlayerPrefs.DeleteAll();
			Input.touches = new Touch[0];
			Application.platform = RuntimePlatform.LinuxPlayer;
			Application.loadedLevelName = null;
			Application.openedURL = null;
		}
	}

	public class YieldInstruction { }

	public class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal string name;
		internal int frame, phase, waitPhase;
		internal double due;
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class WaitForFixedUpdate : YieldInstruction { }
	public sealed class WaitForEndOfFrame : YieldInstruction { }

	public static class Time
	{
		public static float timeScale = 1;
		/// <summary>
		/// Always 0.02 s times timeScale in this stub, unlike Unity, where deltaTime is the
		/// measured length of the last frame.
		/// </summary>
		public static float deltaTime { get { return Engine.frameTime * timeScale; } }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
		/// <summary>
		/// Draws nothing in this stub; Unity draws the line in the Scene view.
		/// </summary>
		public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
	}
}
