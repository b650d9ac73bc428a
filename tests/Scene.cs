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

	public static Level Load(Action before = null)
	{
		Engine.Reset();
		foreach (Type type in new[] { typeof(Constants), typeof(MoPubManager) })
		{
			foreach (FieldInfo f in type.GetFields(BindingFlags.Static | BindingFlags.Public).Where(f => !f.IsLiteral))
				f.SetValue(null, f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null);
			if (type.TypeInitializer != null) type.TypeInitializer.Invoke(null, null);
		}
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

	public static void Press(MonoBehaviour target, string handler)
	{
		target.SendMessage(handler, SendMessageOptions.DontRequireReceiver);
	}
}
