/*
 * xUnit tests that run guard scripts on the stub engine. Each test builds a level with
 * Scene.Started or Scene.Load, moves the hero or adds targets, advances time with Engine.Run and
 * then checks navigation destinations, speeds, animator flags, health and sounds. Engine.Run steps
 * in frames of 0.02 s, so Run(0.1f) is five frames and Run(4) is two hundred. Time passes only
 * inside Run, so calls made between runs, such as AttractEnemy or getHitWithDamage, can be checked
 * at once before any frame. Target builds extra tagged objects that a guard can be pointed at
 * through PrimaryTarget_Tag.
 */
using UnityEngine;
using Xunit;

public class GuardTests
{
	/// <summary>
	/// Builds an extra target named and tagged with the given tag, with an Animator, at the given
	/// position; the object is active, so AddComponent wakes the Animator at once.
	/// </summary>
	static GameObject Target(string tag, Vector3 position)
	{
		GameObject target = new GameObject(tag);
		target.tag = tag;
		target.AddComponent<Animator>();
		target.transform.position = position;
		return target;
	}

	[Fact]
	public void Job06_GuardPicksATargetSeesAndChases()
	{
		Level level = Scene.Started();
		NavMeshAgent agent = level.Guard.GetComponent<NavMeshAgent>();
		level.Hero.transform.position = new Vector3(4.4f, 0, 0);
		level.Joystick.stick = new Vector2(1, 0);
		Engine.Run(0.1f);
		Assert.True(level.GuardAI.isAlert);
		Assert.Equal(4, agent.speed);
		// Assert.Equal on Vector3 goes through the stub's Equals and its == operator, so the
		// destination must match the hero within a squared distance of 1e-10, not bit for bit.
		Assert.Equal(level.Hero.transform.position, agent.destination);
		Assert.False(level.GuardAI.lineofsight.activeSelf);
		Assert.Equal(0.4f, level.GuardAI.lineofsight.GetComponent<tk2dSprite>().color.a);
		Engine.Run(1);
		Assert.Equal(1, agent.speed);
		Assert.True(level.GuardAI.Anim.GetBool("SneakMode"));
	}

	[Fact]
	public void SightRayAlertsOnlyOnAClearLineAndSizesTheCone()
	{
		Level level = Scene.Started();
		level.Hero.transform.position = new Vector3(7, 0, 0);
		// The wall is a thin box spanning x 7.6 to 7.8 and y and z -1.5 to 1.5; the hero stands at
		// x 7.
		BoxCollider wall = new GameObject("Wall").AddComponent<BoxCollider>();
		wall.transform.position = new Vector3(7.7f, 0, 0);
		wall.size = new Vector3(0.2f, 3, 3);
		Engine.Run(0.1f);
		Assert.True(level.Guard.GetComponent<EnemyPetrol>().CollideToPlayer);
		Assert.False(level.GuardAI.isAlert);
		// With a precision of 3, both values are rounded to three decimals, so the cone's y scale
		// must lie roughly between 0.0195 and 0.0205.
		Assert.Equal(0.0203f, level.GuardAI.lineofsight.transform.localScale.y, 3);
		// Physics.Raycast and the engine's trigger check collect only enabled colliders, so from
		// here on the wall no longer blocks the ray.
		wall.enabled = false;
		Engine.Run(0.1f);
		Assert.True(level.GuardAI.isAlert && level.GuardAI.isNeedToChase);
		Assert.Equal(Color.red.r, level.GuardAI.lineofsight.GetComponent<tk2dSprite>().color.r);
		// The cone grows with the distance to what the ray hits: the hero, further than the wall, whom the guard now nears.
		Assert.InRange(level.GuardAI.lineofsight.transform.localScale.y, 0.02f, 0.0434f);
	}

	[Fact]
	public void GuardTargetsTheNearerAndAnUnalertedOneGoesBack()
	{
		Level level = Scene.Load();
		GameObject decoy = Target("Decoy", new Vector3(30, 0, 0));
		level.GuardAI.PrimaryTarget_Tag = "Decoy";
		level.HudScript.onMissionContinuePressed();
		level.Hero.transform.position = new Vector3(5, 0, 0);
		NavMeshAgent agent = level.Guard.GetComponent<NavMeshAgent>();
		Engine.Run(2.2f);
		Assert.True(level.GuardAI.isNeedToChase && !level.GuardAI.isAlert);
		level.Hero.transform.position = new Vector3(-10, 0, 0);
		Engine.Run(0.1f);
		// Once the hero is sent to x -10, the guard, which is not alert, is expected to head for
		// (8, 0, 0).
		Assert.Equal(new Vector3(8, 0, 0), agent.destination);
		level.GuardAI.AttractEnemy();
		// The decoy, 2 units from the guard, becomes the destination; moving the hero to 1 unit
		// away then makes the hero the nearer target.
		decoy.transform.position = level.Guard.transform.position + Vector3.right * 2;
		Engine.Run(0.1f);
		Assert.Equal(decoy.transform.position, agent.destination);
		level.Hero.transform.position = level.Guard.transform.position + Vector3.right;
		Engine.Run(0.1f);
		Assert.Equal(level.Hero.transform.position, agent.destination);
	}

	[Fact]
	public void Job07_GuardAttacksAndDodges()
	{
		Level level = Scene.Started();
		level.GuardAI.SmartEnemy = true;
		level.Hero.transform.position = new Vector3(6, 0, 0);
		Engine.Run(0.1f);
		// Turns the stick guard's forward toward the hero before its fire event is called by hand;
		// that single shot takes the hero from 100 to 90.
		level.StickGuard.transform.LookAt(level.Hero.transform.position);
		level.StickGuardAI.animFireEvent();
		Assert.Equal(90, level.HeroHealth.health);
		level.StickGuardAI.OnAttackStart();
		Assert.True(level.StickGuardAI.Anim.GetBool("Attacking"));
		level.Controller.OnAtackStart();
		Engine.Run(4);
		Assert.True(level.HeroHealth.health <= 80);
		Assert.True(level.StickGuard.GetComponent<AudioSource>().isPlaying);
		Animator guard = level.GuardAI.Anim;
		Assert.True(guard.GetBool("TriggerAttack1") && guard.GetBool("Attacking") && guard.GetBool("Dodge"));
		Assert.True(level.Guard.GetComponent<EnemyController>().isInsideDodgeArea);
		level.StickGuardAI.OnAttackEnd();
		Assert.False(level.StickGuardAI.Anim.GetBool("Attacking"));
	}

	[Fact]
	public void StickGuardShootsItsTargetNotTheHero()
	{
		Level level = Scene.Started();
		HealthController inmateHealth = Target("Inmate", level.StickGuard.transform.position + Vector3.right * 3).AddComponent<HealthController>();
		level.StickGuardAI.PrimaryTarget_Tag = "Inmate";
		level.Hero.transform.position = new Vector3(-40, 0, 0);
		level.StickGuardAI.AttractEnemy();
		Engine.Run(4);
		Assert.True(inmateHealth.health < 100);
		Assert.Equal(100, level.HeroHealth.health);
	}

	[Fact]
	public void Job08_GuardWatchesTvIsAttractedAndStopped()
	{
		Level level = Scene.Started();
		// This call comes before the test gives TVposition a transform, and the five frames after
		// it must run without an exception.
		level.GuardAI.MovetoTVposition();
		Engine.Run(0.1f);
		level.GuardAI.TVposition = new GameObject("TV").transform;
		level.GuardAI.TVposition.position = new Vector3(8, 0, 10);
		level.GuardAI.MovetoTVposition();
		level.Hero.transform.position = new Vector3(6, 0, 0);
		NavMeshAgent agent = level.Guard.GetComponent<NavMeshAgent>();
		Engine.Run(0.5f);
		Assert.Equal(level.GuardAI.TVposition.position, agent.destination);
		Assert.True(agent.speed == 1 && level.GuardAI.Anim.GetBool("SneakMode"));
		Assert.False(level.GuardAI.isNeedToChase);
		level.GuardAI.casual_mode_off();
		Engine.Run(0.1f);
		Assert.True(level.GuardAI.isNeedToChase);
		level.GuardAI.AttractEnemy();
		Assert.True(level.GuardAI.isAlert);
		level.GuardAI.stopRandomAttack();
		Engine.Run(4);
		Assert.True(level.GuardAI.isAttacking);
		Assert.False(level.GuardAI.Anim.GetBool("TriggerAttack1"));
	}

	[Fact]
	public void Job09_GuardPatrols()
	{
		Level level = Scene.Started();
		EnemyPetrol patrol = level.Guard.GetComponent<EnemyPetrol>();
		NavMeshAgent agent = level.Guard.GetComponent<NavMeshAgent>();
		// The runs add up: the destination is points[0] after 2.1 s, points[1] after 3.6 s and
		// points[0] again after 7.1 s.
		Engine.Run(2.1f);
		Assert.Equal(patrol.points[0].position, agent.destination);
		Engine.Run(1.5f);
		Assert.Equal(patrol.points[1].position, agent.destination);
		Engine.Run(3.5f);
		Assert.Equal(patrol.points[0].position, agent.destination);
		level.Hero.transform.position = level.Guard.transform.position;
		Engine.Run(0.05f);
		Assert.True(patrol.CollideToPlayer);
		level.Hero.transform.position = new Vector3(-20, 0, 0);
		Engine.Run(0.05f);
		Assert.False(patrol.CollideToPlayer);
	}

	[Fact]
	public void EscortStopsAtItsSinglePoint()
	{
		Level level = Scene.Load();
		EnemyPetrol escort = level.Guard.GetComponent<EnemyPetrol>();
		escort.points = new[] { escort.points[0] };
		level.HudScript.onMissionContinuePressed();
		Engine.Run(4);
		Assert.Equal(escort.points[0].position, level.Guard.transform.position);
		// A Translate value set by hand on the stopped escort must still read 5 after another 100
		// frames.
		level.GuardAI.Anim.SetFloat("Translate", 5);
		Engine.Run(2);
		Assert.Equal(5, level.GuardAI.Anim.GetFloat("Translate"));
	}

	[Fact]
	public void Job10_AHitPrisonerAlertsItsGuards()
	{
		Level level = Scene.Started();
		Engine.Run(0.1f);
		level.Prisoner.GetComponent<HealthController>().getHitWithDamage(10, 0);
		Assert.True(level.GuardAI.isNeedToChase && level.GuardAI.isAlert);
		Assert.False(level.StickGuardAI.isAlert);
	}

	[Fact]
	public void Job11_TakeDamageAndDie()
	{
		Level level = Scene.Started();
		Engine.Run(0.1f);
		HealthController guard = level.Guard.GetComponent<HealthController>();
		guard.getHitWithDamage(40, 0);
		Assert.True(level.GuardAI.hudOverride && level.GuardAI.Anim.GetBool("GotHit"));
		Engine.Run(1.2f);
		Assert.False(level.GuardAI.hudOverride);
		level.Hero.transform.position = new Vector3(9, 0, -2);
		level.GuardAI.AttractEnemy();
		guard.getHitWithDamage(80, 0);
		Engine.Run(0.1f);
		Assert.True(guard.BloodSplatter.gameObject.activeSelf);
		Assert.False(level.Guard.GetComponent<AttackAnimationEventReciever>().weapon.activeSelf);
		Assert.Contains(guard.DeathSound, level.Guard.GetComponent<AudioSource>().oneShots);
		Assert.True(level.GuardAI.isDead);
		Assert.Equal(1, Constants.lastSurvKilled);
		level.Hero.transform.position = new Vector3(-5, 0, 5);
		Engine.Run(0.5f);
		Assert.NotEqual(level.Hero.transform.position, level.Guard.GetComponent<NavMeshAgent>().destination);

		level.StickGuard.AddComponent<Yfixing>();
		level.StickGuardAI.is_flying_enemy = true;
		// The test expects mass 100 and y below -0.5 after 25 frames. Under the stub's gravity, a
		// body falling from rest through all 25 steps drops 9.81 × 0.0004 × 325, about 1.28.
		level.StickGuard.GetComponent<HealthController>().getHitWithDamage(100, 0);
		Engine.Run(0.5f);
		Assert.Equal(100, level.StickGuard.GetComponent<Rigidbody>().mass);
		Assert.True(level.StickGuard.transform.position.y < -0.5f);

		level.HeroHealth.getHitWithDamage(30, 0);
		Assert.Equal(70, level.HeroHealth.health);
		Assert.True(level.HeroAnim.GetBool("GotHits"));
		Assert.Equal(0.3f, level.HudScript.healthBar.Value, 3);
		level.HeroHealth.getHitWithDamage(100, 0);
		Assert.Equal(2, level.HeroAnim.GetInteger("State"));
		Assert.True(level.Controller.isDead && level.HudScript.playerLoose.isPlaying);
	}

	[Fact]
	public void DamageIsClampedAtZeroAndIgnoredAfterDeath()
	{
		Level level = Scene.Started();
		Engine.Run(0.1f);
		HealthController guard = level.Guard.GetComponent<HealthController>();
		guard.healthBar = new GameObject("Bar");
		guard.getHitWithDamage(70, 0);
		// 70 then 50 is 120 damage; health stops at 0 rather than going negative, and the bar's x
		// scale reads 0.
		guard.getHitWithDamage(50, 0);
		Assert.Equal(0, guard.health);
		Assert.Equal(0, guard.healthBar.transform.localScale.x);
		// A hit on the dead guard leaves health at 0 and the kill count at 1, so the death is
		// counted once.
		guard.getHitWithDamage(50, 1);
		Assert.Equal(0, guard.health);
		Assert.Equal(1, Constants.lastSurvKilled);
	}
}
