// Stand-in for the Unity engine (UnityEngine): Animator, NavMeshAgent, audio, text, camera and renderers.
// The Animator only stores parameters; the NavMeshAgent walks straight at its destination.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	/// <summary>Float, bool, int and trigger parameters; a trigger reads back through GetBool as set.</summary>
	public class Animator : Behaviour
	{
		readonly Dictionary<string, float> parameters = new Dictionary<string, float>();
		public bool applyRootMotion;

		public float GetFloat(string name) { return parameters.TryGetValue(name, out float v) ? v : 0; }
		public bool GetBool(string name) { return GetFloat(name) != 0; }
		public int GetInteger(string name) { return (int)GetFloat(name); }
		public void SetFloat(string name, float value) { parameters[name] = value; }
		public void SetBool(string name, bool value) { parameters[name] = value ? 1 : 0; }
		public void SetInteger(string name, int value) { parameters[name] = value; }
		public void SetTrigger(string name) { parameters[name] = 1; }
	}

	public class NavMeshPath
	{
		public Vector3[] corners = new Vector3[0];
	}

	/// <summary>While enabled it moves its transform straight toward the destination at speed, facing the way it goes.</summary>
	public class NavMeshAgent : Behaviour
	{
		public float speed = 3.5f;
		public float acceleration = 8;
		Vector3? target;

		public Vector3 destination
		{
			get { return target ?? transform.position; }
			set { target = value; }
		}

		public float remainingDistance { get { return Vector3.Distance(transform.position, destination); } }

		public bool SetDestination(Vector3 target)
		{
			destination = target;
			return true;
		}

		public bool CalculatePath(Vector3 targetPosition, NavMeshPath path)
		{
			path.corners = new[] { transform.position, targetPosition };
			return true;
		}

		internal override void Step(float deltaTime)
		{
			Vector3 way = destination - transform.position;
			if (!enabled || way.magnitude < 1e-4f) return;
			float step = speed * deltaTime;
			transform.position = step >= way.magnitude ? destination : transform.position + way / way.magnitude * step;
			way.y = 0;
			if (way.sqrMagnitude > 1e-6f) transform.rotation = Quaternion.LookRotation(way);
		}
	}

	public class AudioClip : Object { }

	/// <summary>Play and Stop set isPlaying; PlayOneShot records its clip in oneShots.</summary>
	public class AudioSource : Behaviour
	{
		public float volume = 1;
		public bool isPlaying;
		public readonly List<AudioClip> oneShots = new List<AudioClip>();

		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
		public void PlayOneShot(AudioClip clip) { oneShots.Add(clip); }
	}

	public class TextMesh : Component
	{
		public string text;
	}

	public class Material : Object
	{
		public Color color;
	}

	public class SkinnedMeshRenderer : Component
	{
		public bool enabled = true;
	}

	public class Camera : Behaviour
	{
		/// <summary>The camera on the active object tagged MainCamera.</summary>
		public static Camera main
		{
			get { return GameObject.FindGameObjectsWithTag("MainCamera").Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null); }
		}

		/// <summary>A ray along the camera's forward, from its position moved one world unit right and up per pixel.</summary>
		public Ray ScreenPointToRay(Vector3 position)
		{
			Quaternion r = transform.rotation;
			return new Ray(transform.position + r * Vector3.right * position.x + r * Vector3.up * position.y, transform.forward);
		}

		/// <summary>The screen point whose ray passes through the world position: the inverse of ScreenPointToRay.</summary>
		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			return Quaternion.Inverse(transform.rotation) * (position - transform.position);
		}
	}
}
