/*
 * Checks firing by touch, the drone that follows the hero and holds its height, the hover motion,
 * and the connect results that TapjoyPlugin writes to Scene.Log. Worker places an office worker
 * with a HealthController, so the tests can check who takes damage from a shot.
 */
using UnityEngine;
using Xunit;

public class WorldTests
{
	/// <summary>
	/// The 3 by 2 by 3 box gives a tap at the worker's position a collider to hit.
	/// </summary>
	static HealthController Worker(Vector3 position)
	{
		GameObject worker = new GameObject("Office worker");
		worker.tag = "OfficeWorker";
		worker.transform.position = position;
		worker.AddComponent<BoxCollider>().size = new Vector3(3, 2, 3);
		return worker.AddComponent<HealthController>();
	}

	[Fact]
	public void Job21_FireByTouch()
	{
		Level level = Scene.Started();
		Engine.Run(0.1f);
		HealthController guard = level.Guard.GetComponent<HealthController>(), stickGuard = level.StickGuard.GetComponent<HealthController>();
		level.StickGuard.transform.position = level.Guard.transform.position;
		HealthController near = Worker(level.Guard.transform.position), far = Worker(new Vector3(-5, 0, -5));
		// A Moved touch does not fire; only a Began touch does.
		Scene.Tap(level.Guard.transform.position, TouchPhase.Moved);
		Assert.Equal(200, guard.health + stickGuard.health);
		Scene.Tap(level.Guard.transform.position, TouchPhase.Began);
		// One shot takes 25 from the two guards together and 25 from the nearby worker, with death
		// type 1, but leaves the distant worker at 100.
		Assert.Equal(175, guard.health + stickGuard.health);
		Assert.Equal(75, near.health);
		Assert.Equal(1, near.DeathType);
		Assert.Equal(100, far.health);
		Assert.True(level.Hero.GetComponent<AudioSource>().isPlaying);
	}

	[Fact]
	public void Job22_HoverFollowAndHoldHeight()
	{
		Level level = Scene.Load();
		level.Hero.transform.position = new Vector3(5, 0, 5);
		Engine.Run(1);
		Assert.Equal(new Vector3(5, 0, 5), level.Avatar.transform.position);
		Assert.True(Vector3.Distance(level.Avatar.transform.position, level.Drone.transform.position) < 0.1f);
		Engine.Run(2.1f);
		float height = level.Drone.transform.position.y;
		// Raising the avatar by 5 leaves the drone's height unchanged.
		level.Avatar.transform.position += Vector3.up * 5;
		Engine.Run(0.5f);
		Assert.Equal(height, level.Drone.transform.position.y);

		SudoHover hover = level.Drone.GetComponentInChildren<SudoHover>();
		Assert.NotEqual(Vector3.zero, hover.transform.localPosition);
		// StopHover freezes the hover offset, and StartHover sets it moving again.
		hover.StopHover();
		Vector3 stopped = hover.transform.localPosition;
		Engine.Run(0.5f);
		Assert.Equal(stopped, hover.transform.localPosition);
		hover.StartHover();
		Engine.Run(0.5f);
		Assert.NotEqual(stopped, hover.transform.localPosition);
	}

	[Fact]
	public void Job23_ConnectToTapjoy()
	{
		Level level = Scene.Load();
		Engine.Run(0.1f);
		Assert.Contains("Tapjoy: action complete YOUR_TAPJOY_ACTION_ID", Scene.Log.ToString());
		// With an empty second argument, the connect call logs a failure.
		TapjoyPlugin.RequestTapjoyConnect("YOUR_TAPJOY_APP_ID", "", null);
		Assert.Contains("HandleTapjoyConnectFailed", Scene.Log.ToString());
		level.Tapjoy.SetActive(false);
		int before = Scene.Log.ToString().Length;
		TapjoyPlugin.RequestTapjoyConnect("YOUR_TAPJOY_APP_ID", "YOUR_TAPJOY_SECRET_KEY", null);
		// Only the log written after `before` is searched, so this shows that no success is
		// reported while the Tapjoy object is inactive.
		Assert.DoesNotContain("HandleTapjoyConnectSuccess", Scene.Log.ToString().Substring(before));
	}
}
