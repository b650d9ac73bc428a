/*
 * Moves the hero through the joystick's stick value and the controller's action methods, then
 * checks the Animator parameters, the Constants flags, the button colliders and the physics that
 * follow. Each test loads a new level and lets simulated time run with Engine.Run. Some actions
 * need flags set beforehand, such as is_sink_in_hand, InDoorCollider or FileCutRemains.
 */
using UnityEngine;
using Xunit;

public class PlayerTests
{
	[Fact]
	public void Job01_WalkWithTheJoystick()
	{
		Level level = Scene.Load();
		// The hero starts below the ground, and the last assert shows that walking brings it back
		// to y = 0.
		level.Hero.transform.position = new Vector3(0, -1, 0);
		level.Joystick.stick = new Vector2(0, 1);
		Engine.Run(0.1f);
		// The camera is tilted down, so stick-up is the ground's forward as the camera sees it.
		Assert.True(Vector3.Distance(Vector3.forward, level.Hero.transform.forward) < 0.01f);
		Assert.Equal(1, level.HeroAnim.GetInteger("State"));
		// A full stick gives a Translate of 6 and the State of 1.
		Assert.Equal(6, level.HeroAnim.GetFloat("Translate"));
		Assert.Equal(0, level.Hero.transform.position.y, 3);
	}

	[Fact]
	public void StickDeadZoneAndRunThreshold()
	{
		Level level = Scene.Load();
		// A stick of 0.3 sits in the dead zone, so nothing moves.
		level.Joystick.stick = new Vector2(0.3f, 0);
		Engine.Run(0.1f);
		Assert.Equal(0, level.HeroAnim.GetFloat("Translate"));
		Assert.Equal(0, level.HeroAnim.GetInteger("State"));
		level.Joystick.stick = new Vector2(0.45f, 0);
		Engine.Run(0.1f);
		// 0.45 times the full-stick 6 gives 2.7, but that is below the run threshold, so State
		// stays 0.
		Assert.Equal(2.7f, level.HeroAnim.GetFloat("Translate"), 3);
		Assert.Equal(0, level.HeroAnim.GetInteger("State"));
	}

	[Fact]
	public void Job02_FlyWithTheJetpack()
	{
		Level level = Scene.Load();
		FlyingBehavior jetpack = level.Hero.GetComponent<FlyingBehavior>();
		jetpack.isFlying = jetpack.isJetPackOn = true;
		level.Joystick.stick = new Vector2(1, 0);
		// With both jetpack flags on, a second of stick-right carries the hero more than 4 units
		// along x and up past 0.4, and the walk animation is not driven.
		Engine.Run(1);
		Vector3 velocity = level.Hero.GetComponent<Rigidbody>().velocity;
		Assert.True(velocity.x > 9 && velocity.y > 0.9f);
		Assert.True(level.Hero.transform.position.x > 4 && level.Hero.transform.position.y > 0.4f);
		Assert.Equal(0, level.HeroAnim.GetFloat("Translate"));
	}

	[Fact]
	public void Job03_PunchKickDefenseAndSuperMove()
	{
		Level level = Scene.Load();
		Engine.Run(0.1f);
		Controller3DExample hero = level.Controller;
		hero.OnAtackStart();
		Assert.True(level.HeroAnim.GetBool("Attacking") && Constants.isAttackStart);
		level.Joystick.stick = new Vector2(1, 0);
		// While an attack runs, the stick does not move the hero.
		Engine.Run(0.1f);
		Assert.Equal(0, level.HeroAnim.GetFloat("Translate"));
		hero.OnAtackEnd();
		Assert.False(level.HeroAnim.GetBool("Attacking") || Constants.isAttackStart);
		hero.OnKickAtackStart();
		Assert.Equal(1, level.HeroAnim.GetInteger("AttackType"));
		hero.OnKickAtackEnd();
		hero.OnDownDefenseStart();
		Assert.Equal(2, level.HeroAnim.GetInteger("AttackType"));
		hero.OnDownDefenseEnd();
		Assert.False(hero.isAttacking);
		// RandomKick picks only 1 or 4.
		Assert.Contains(hero.RandomKick(), new[] { 1, 4 });

		// The super move locks out the punch and kick colliders and the joystick for about 2 s.
		// Then the bar is below 0.85 and the super button stays off until some time between 10.2
		// and 10.3 s after the start.
		hero.OnSuperMoveStart();
		Assert.Equal(3, level.HeroAnim.GetInteger("AttackType"));
		Assert.False(level.KickButton.GetComponent<BoxCollider>().enabled || level.PunchButton.GetComponent<BoxCollider>().enabled);
		Assert.False(level.Joystick.enabled);
		Engine.Run(2.1f);
		Assert.True(level.KickButton.GetComponent<BoxCollider>().enabled && level.PunchButton.GetComponent<BoxCollider>().enabled);
		Assert.True(level.Joystick.enabled && !hero.isAttacking);
		Assert.False(level.SuperMoveButton.GetComponent<BoxCollider>().enabled);
		Assert.True(hero.SuperMoveBar.Value < 0.85f);
		Engine.Run(8.2f);
		Assert.True(level.SuperMoveButton.GetComponent<BoxCollider>().enabled);
	}

	[Fact]
	public void Job04_PullPushAndTheSink()
	{
		Level level = Scene.Load();
		Engine.Run(0.1f);
		// Pull and push act only with the sink in hand.
		level.Controller.is_sink_in_hand = true;
		level.Controller.OnPull();
		level.Controller.OnPush();
		Assert.True(level.HeroAnim.GetBool("Pull") && level.HeroAnim.GetBool("Push"));
		Assert.True(Constants.PullButtonPressed && Constants.PushButtonPressed);
		Assert.True(GameObject.FindGameObjectWithTag("PullPushSound").GetComponent<AudioSource>().isPlaying);
		// Pull ends after about a second, and by then the sink sits on the broken-sink object,
		// parented to it.
		Engine.Run(1.02f);
		Assert.False(Constants.PullButtonPressed);
		Assert.True(Constants.PushButtonPressed);
		Assert.Equal(GameObject.FindGameObjectWithTag("BrokenSink").transform, level.Sink.transform.parent);
		Assert.Equal(GameObject.FindGameObjectWithTag("BrokenSink").transform.position, level.Sink.transform.position);
		Engine.Run(1.02f);
		Assert.False(Constants.PushButtonPressed);
		// About a second after push ends, the sink is let go, becomes solid, falls and is thrown
		// along z.
		Engine.Run(1);
		Assert.Null(level.Sink.transform.parent);
		Assert.False(level.Sink.GetComponent<Collider>().isTrigger);
		Rigidbody sink = level.Sink.GetComponent<Rigidbody>();
		Assert.True(sink.useGravity && sink.velocity.z > 10 && sink.velocity.y < 0);
	}

	[Fact]
	public void Job05_FileUnlockAndOtherActions()
	{
		Level level = Scene.Load();
		Controller3DExample hero = level.Controller;
		// The file works only inside the door trigger with cuts left, so both are set first.
		Constants.InDoorCollider = true;
		Constants.FileCutRemains = 2;
		hero.OnFile();
		Assert.True(level.HeroAnim.GetBool("File"));
		Engine.Run(0.1f);
		hero.OnDoorUnlocked();
		// The door stays frozen until some time between 2.9 and 3.1 s after the unlock, then it is
		// freed, its sound plays and the first-unlock flag is set.
		Engine.Run(2.9f);
		Assert.Equal(RigidbodyConstraints.FreezeRotation, level.Door.GetComponent<Rigidbody>().constraints);
		Engine.Run(0.2f);
		Assert.Equal(RigidbodyConstraints.None, level.Door.GetComponent<Rigidbody>().constraints);
		Assert.True(level.Door.GetComponent<AudioSource>().isPlaying && Constants.firsttimedoorunlocked);
		hero.OnClimb();
		hero.OnWrench();
		hero.HitWithRod();
		hero.Crawl();
		hero.HitWithHammer();
		foreach (string trigger in new[] { "Climb", "Wrench", "Rod", "Crawl", "Hammer" })
			Assert.True(level.HeroAnim.GetBool(trigger), trigger);
	}

	[Fact]
	public void FileOnlyInsideTheDoorTriggerWithCutsLeft()
	{
		Level level = Scene.Load();
		Constants.FileCutRemains = 2;
		// The first call is outside the door trigger and the second has no cuts left, so neither
		// sets the File parameter.
		level.Controller.OnFile();
		Constants.InDoorCollider = true;
		Constants.FileCutRemains = 0;
		level.Controller.OnFile();
		Assert.False(level.HeroAnim.GetBool("File"));
	}
}
