using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

// The scene and the game's statics are shared, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Loads the example's level afresh, as a new run of the game has it.</summary>
static class Scene
{
	public static StringWriter Log;
	// The game's own statics as a new run starts with them, taken before any test changes them.
	static readonly FieldInfo[] statics = new[] { typeof(Constants), typeof(MoPubManager) }
		.SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public)).Where(f => !f.IsLiteral).ToArray();
	static readonly object[] initial = statics.Select(f => f.GetValue(null)).ToArray();

	public static Level Load(Action before = null)
	{
		Engine.Reset();
		for (int i = 0; i < statics.Length; i++) statics[i].SetValue(null, initial[i]);
		Console.SetOut(Log = new StringWriter());
		if (before != null) before();
		return new Level();
	}

	/// <summary>The level past its mission screen, with the enemies enabled.</summary>
	public static Level Started(Action before = null)
	{
		Level level = Load(before);
		Engine.Run(0.1f);
		level.HudScript.onMissionContinuePressed();
		return level;
	}

	/// <summary>A touch, for one frame, on the screen point over the world position.</summary>
	public static void Tap(Vector3 position, TouchPhase phase)
	{
		Vector3 at = Camera.main.WorldToScreenPoint(position);
		Input.touches = new[] { new Touch { phase = phase, position = new Vector2(at.x, at.y) } };
		Engine.Frame();
	}

	public static void Press(MonoBehaviour target, string handler)
	{
		target.SendMessage(handler, SendMessageOptions.DontRequireReceiver);
	}
}
