// Stand-in for the LeanTween plug-in: real tweens of local position and angle, advanced by the engine stand-in's frames.
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Only linear and easeInOutSine exist in this stub; LeanTween offers many more ease types.
/// </summary>
public enum LeanTweenType { linear, easeInOutSine }

public class LTDescr
{
	internal GameObject target;
	internal Action<float> apply;
	internal float time, elapsed, delay;
	internal bool pingPong, estimatedTime;
	internal LeanTweenType ease;
	public Action onComplete;

	public LTDescr setLoopPingPong() { pingPong = true; return this; }
	public LTDescr setEase(LeanTweenType easeType) { ease = easeType; return this; }
	public LTDescr setUseEstimatedTime(bool useEstimatedTime) { estimatedTime = useEstimatedTime; return this; }
	public LTDescr setDelay(float seconds) { delay = seconds; return this; }
	public LTDescr setOnComplete(Action onComplete) { this.onComplete = onComplete; return this; }
}

/// <summary>A tween takes a local coordinate or angle from where it stands to the given value over the given seconds.</summary>
public static class LeanTween
{
	static readonly List<LTDescr> tweens = new List<LTDescr>();

	static LeanTween() { Engine.AfterUpdate += Advance; }

	public static LTDescr moveLocalX(GameObject gameObject, float to, float time) { return Axis(gameObject, to, time, 0, false); }
	public static LTDescr moveLocalY(GameObject gameObject, float to, float time) { return Axis(gameObject, to, time, 1, false); }
	public static LTDescr moveLocalZ(GameObject gameObject, float to, float time) { return Axis(gameObject, to, time, 2, false); }
	public static LTDescr rotateX(GameObject gameObject, float to, float time) { return Axis(gameObject, to, time, 0, true); }
	public static LTDescr rotateY(GameObject gameObject, float to, float time) { return Axis(gameObject, to, time, 1, true); }

	public static LTDescr moveLocal(GameObject gameObject, Vector3 to, float time)
	{
		Transform t = gameObject.transform;
		// The start is read here, when the tween is made, whereas LeanTween reads it when the
		// tween starts after its delay. In this stub, any move made during the delay is
		// overwritten from the old start.
		Vector3 from = t.localPosition;
		return Add(gameObject, time, k => t.localPosition = Vector3.Lerp(from, to, k));
	}

	static LTDescr Axis(GameObject gameObject, float to, float time, int axis, bool angle)
	{
		Transform t = gameObject.transform;
		Vector3 start = angle ? t.localEulerAngles : t.localPosition;
		float from = axis == 0 ? start.x : axis == 1 ? start.y : start.z;
		return Add(gameObject, time, k =>
		{
			Vector3 v = angle ? t.localEulerAngles : t.localPosition;
			float value = from + (to - from) * k;
			if (axis == 0) v.x = value; else if (axis == 1) v.y = value; else v.z = value;
			if (angle) t.localEulerAngles = v; else t.localPosition = v;
		});
	}

	static LTDescr Add(GameObject gameObject, float time, Action<float> apply)
	{
		LTDescr tween = new LTDescr { target = gameObject, time = time, apply = apply };
		tweens.Add(tween);
		return tween;
	}

	/// <summary>Stops every tween on the object and leaves it where it stands.</summary>
	public static void cancel(GameObject gameObject) { tweens.RemoveAll(t => t.target == gameObject); }

	static void Advance()
	{
		foreach (LTDescr t in tweens.ToArray())
		{
			if (!tweens.Contains(t)) continue;
			if (!t.target)
			{
				tweens.Remove(t);
				continue;
			}
			float dt = t.estimatedTime ? Engine.frameTime : Time.deltaTime;
			if (t.delay > 0)
			{
				t.delay -= dt;
				continue;
			}
			t.elapsed += dt;
			float k = t.time <= 0 ? 1 : t.elapsed / t.time;
			k = t.pingPong ? 1 - Math.Abs(k % 2 - 1) : Math.Min(k, 1);
			t.apply(t.ease == LeanTweenType.easeInOutSine ? (1 - MathF.Cos(MathF.PI * k)) / 2 : k);
			if (!t.pingPong && k >= 1)
			{
				tweens.Remove(t);
				if (t.onComplete != null) t.onComplete();
			}
		}
	}
}
