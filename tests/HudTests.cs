/*
 * Drives a freshly built level through Scene.Load or Scene.Started, moves simulated time forward
 * with Engine.Run, and checks what the HUD shows, which preferences are saved, the time scale and
 * the lines written to Scene.Log. Door and Pickup build objects for the level to find by tag or to
 * be sent giveBonus. Each test depends on Scene.Load restoring the Constants and MoPubManager
 * statics. Because of that, any setting a level must see at start goes in the callback passed to
 * Load or Started.
 */
using UnityEngine;
using Xunit;

public class HudTests
{
	/// <summary>
	/// Builds a door the level finds by its tag, with an AudioSource for its sound and its rotation
	/// frozen, so a later change to None shows that the level released it.
	/// </summary>
	static Rigidbody Door(string tag)
	{
		GameObject door = new GameObject(tag);
		door.tag = tag;
		door.AddComponent<AudioSource>();
		Rigidbody body = door.AddComponent<Rigidbody>();
		body.constraints = RigidbodyConstraints.FreezeRotation;
		return body;
	}

	/// <summary>
	/// Makes a bonus that is not placed in the level, so a test can award any type and value by
	/// sending giveBonus to it.
	/// </summary>
	static Bonus Pickup(Bonus.BonusType type, int value)
	{
		Bonus bonus = new GameObject("Bonus").AddComponent<Bonus>();
		bonus.bonusType = type;
		bonus.value = value;
		return bonus;
	}

	[Fact]
	public void Job12_PickUpABonus()
	{
		Level level = Scene.Started();
		BonusPickup pickup = level.Hero.GetComponent<BonusPickup>();
		pickup.CollectSound = new AudioClip();
		// Putting the hero on the bonus's position is what triggers the pickup within the 0.1 s
		// run.
		level.Hero.transform.position = level.Bonus.transform.position;
		Engine.Run(0.1f);
		Assert.Equal("50", level.HudScript.txtCash.text);
		Assert.Equal("50 Coins", pickup.CashText.text);
		Assert.True(pickup.CashText.gameObject.activeSelf);
		Assert.Contains(pickup.CollectSound, level.Hero.GetComponent<AudioSource>().oneShots);
		// A destroyed Unity object compares as false, so this checks that the pickup removed the
		// bonus.
		Assert.False(level.Bonus);
		// The coins message is gone by 1.1 s after the pickup.
		Engine.Run(1);
		Assert.False(pickup.CashText.gameObject.activeSelf);
	}

	[Fact]
	public void BonusIsAwardedOnceAndHealsOrAddsTime()
	{
		Level level = Scene.Started();
		Scene.Press(level.Bonus.GetComponent<Bonus>(), "giveBonus");
		// A second giveBonus on the same bonus must not pay again, so the total stays at 50.
		Scene.Press(level.Bonus.GetComponent<Bonus>(), "giveBonus");
		Assert.Equal("50", level.HudScript.txtCash.text);
		level.HeroHealth.getHitWithDamage(50, 0);
		// Health goes from 100, less 50, plus 20, to 70; the bar then reads the share lost, (100 -
		// 70) / 100 = 0.3.
		Scene.Press(Pickup(Bonus.BonusType.HEALTH, 20), "giveBonus");
		Assert.Equal(70, level.HeroHealth.health);
		Assert.Equal(0.3f, level.HudScript.healthBar.Value, 3);
		// The timer starts at 60 s, so 30 more makes 90, and one second later it reads 89 s, shown
		// as 01:29.
		Scene.Press(Pickup(Bonus.BonusType.TIME, 30), "giveBonus");
		Engine.Run(1.02f);
		Assert.Equal("01:29", level.HudScript.timerText.text);
	}

	[Fact]
	public void Job13_StartTheMissionAndRunTheTimer()
	{
		// Load stops at the mission screen, and nothing is started until onMissionContinuePressed.
		Level level = Scene.Load();
		Engine.Run(0.6f);
		Assert.False(level.HudItems.activeSelf);
		Assert.Equal(Vector3.zero, level.MissionScreen.transform.localPosition);
		Assert.Equal(MoPubManager.INTERSTITIAL_STATES.LOADED, MoPubManager.INTERSTITIAL_AD_STATE);
		level.HudScript.onMissionContinuePressed();
		Assert.True(level.HudItems.activeSelf && level.Guard.activeSelf && level.StickGuard.activeSelf);
		Assert.Equal("01:00", level.HudScript.timerText.text);
		Engine.Run(1.02f);
		Assert.Equal("00:59", level.HudScript.timerText.text);
		// The timer sprite is clipped to the share of time left: 59 of 60 seconds.
		Assert.Equal(59f / 60, level.HudScript.TimerSprite.ClipRect.width, 2);
		Assert.Equal(level.MissionScreen.positions[1], level.MissionScreen.transform.localPosition);
	}

	[Fact]
	public void TimerRunsOutIntoGameOver()
	{
		Level level = Scene.Load();
		level.HudScript.timeToComplete = 2;
		level.HudScript.onMissionContinuePressed();
		// The text reaches 00:00 at the 2 s limit, but the lose sound starts only during the
		// following second.
		Engine.Run(2.05f);
		Assert.Equal("00:00", level.HudScript.timerText.text);
		Assert.False(level.HudScript.playerLoose.isPlaying);
		Engine.Run(1);
		Assert.True(level.HudScript.playerLoose.isPlaying);
		// A death before the time is up is the only game over.
		level = Scene.Load();
		level.HudScript.timeToComplete = 2;
		Engine.Run(0.1f);
		level.HudScript.onMissionContinuePressed();
		// The hero dies well inside the 2 s limit and 15 s pass, long past it, yet the log
		// captured by Scene.Load must hold exactly one LevelFail line.
		level.HeroHealth.getHitWithDamage(100, 0);
		Engine.Run(15);
		Assert.Single(Scene.Log.ToString().Split('\n'), line => line.Contains("LevelFail"));
	}

	[Fact]
	public void MissionStartBySurvivalModeAndLevel()
	{
		Rigidbody level4Door = null, jailDoor = null;
		// The callback runs after the statics are restored and before the Level is built, so the
		// mode, the level number and the doors are in place when the level starts.
		Level level = Scene.Started(() =>
		{
			Constants.SelectedGameMode = Constants.GAME_MODE.SURVIVAL;
			Constants.Selected_Level = 4;
			level4Door = Door("Level4Door");
		});
		// Survival mode hides the time panel, and level 4 frees its door at once.
		Assert.False(level.HudScript.timepanel.activeSelf);
		Assert.Equal(RigidbodyConstraints.None, level4Door.constraints);
		// Level 13 frees the MainControlDoors door about 10 s after the mission starts: it is
		// still frozen at 9.9 s and free by 10.1 s, with the JailDoorSound source playing.
		Scene.Started(() =>
		{
			Constants.Selected_Level = 13;
			jailDoor = Door("MainControlDoors");
			Door("JailDoorSound");
		});
		Engine.Run(9.9f);
		Assert.Equal(RigidbodyConstraints.FreezeRotation, jailDoor.constraints);
		Engine.Run(0.2f);
		Assert.Equal(RigidbodyConstraints.None, jailDoor.constraints);
		Assert.True(GameObject.FindGameObjectWithTag("JailDoorSound").GetComponent<AudioSource>().isPlaying);
	}

	[Fact]
	public void Job14_PauseResumeBack()
	{
		Level level = Scene.Started();
		// Pausing stops time, swaps the HUD for the pause panel and sets IsGamePause; resuming
		// reverses all three.
		level.HudScript.OnPausePressed();
		Assert.Equal(0, Time.timeScale);
		Assert.True(level.PausePanel.activeSelf && !level.HudItems.activeSelf && Constants.IsGamePause);
		level.HudScript.OnResumePressed();
		Assert.Equal(1, Time.timeScale);
		Assert.True(!level.PausePanel.activeSelf && level.HudItems.activeSelf && !Constants.IsGamePause);
		// onBackPause pauses in the same way and also hides the gun button.
		level.HudScript.onBackPause();
		Assert.Equal(0, Time.timeScale);
		Assert.True(level.PausePanel.activeSelf && !level.HudItems.activeSelf && !level.GunButton.activeSelf);
		// A Began tap on the guard fires, as Job21_FireByTouch shows, so full health here shows
		// that firing is blocked while paused.
		Scene.Tap(level.Guard.transform.position, TouchPhase.Began);
		Assert.Equal(100, level.Guard.GetComponent<HealthController>().health);
	}

	[Fact]
	public void Job15_LoseTheLevel()
	{
		Level level = Scene.Started();
		Engine.Run(0.1f);
		// Putting the guard into attack and alert first lets the asserts below show gameOver
		// undoing both.
		level.GuardAI.OnAttackStart();
		level.GuardAI.AttractEnemy();
		level.HudScript.gameOver();
		Assert.True(level.HudScript.playerLoose.isPlaying);
		// gameOver slows time to 0.2, hands the guard to the HUD through hudOverride and sends it
		// to (8, 0, 0).
		Assert.Equal(0.2f, Time.timeScale);
		Assert.True(level.GuardAI.hudOverride);
		Assert.False(level.GuardAI.isAlert || level.GuardAI.Anim.GetBool("Attacking"));
		Assert.Equal(new Vector3(8, 0, 0), level.Guard.GetComponent<NavMeshAgent>().destination);
		// By 6.1 s time runs at normal speed again, the fail panel is up, the controller is off
		// and both fail events are logged; the guard is hidden about a second later.
		Engine.Run(6.1f);
		Assert.Equal(1, Time.timeScale);
		Assert.True(level.FailComplete.activeSelf && !level.Controller.enabled);
		Assert.Contains("Mission1:Fail", Scene.Log.ToString());
		Assert.Contains("Fail Bank:LevelFail:Level1", Scene.Log.ToString());
		Engine.Run(1.1f);
		Assert.False(level.Guard.activeSelf);
	}

	[Fact]
	public void SurvivalKillsAreSavedAndTheBestOnlyWhenHigher()
	{
		Level level = Scene.Started(() => Constants.SelectedGameMode = Constants.GAME_MODE.SURVIVAL);
		Engine.Run(0.1f);
		// With a stored best of 1, killing both guards and then the hero saves 2 as the last score
		// and, since 2 is higher, as the best.
		PreferenceManager.setSurvivalMax(1);
		level.Guard.GetComponent<HealthController>().getHitWithDamage(100, 0);
		level.StickGuard.GetComponent<HealthController>().getHitWithDamage(100, 0);
		level.HeroHealth.getHitWithDamage(100, 0);
		Assert.Equal(2, PreferenceManager.getSurvLast());
		Assert.Equal(2, PreferenceManager.getSurvivalMax());
		// A best of 5 survives a further onPlayerHit, because 2 is not higher.
		PreferenceManager.setSurvivalMax(5);
		level.HudScript.onPlayerHit(0, 100);
		Assert.Equal(5, PreferenceManager.getSurvivalMax());
	}

	[Fact]
	public void Job16_WinTheLevel()
	{
		// The level number and stars go in the callback because Scene.Load restores the Constants
		// statics before it runs.
		Level level = Scene.Started(() =>
		{
			Constants.Selected_Level = 6;
			Constants.StarsEarned = 3;
			PreferenceManager.setXP(95);
		});
		PreferenceManager.setEscapeLevel(6);
		// The energy spent here reads 5 again once the win screens have run.
		EnergyManager.UseEnergy();
		level.HudScript.onCashPicked(20);
		level.HudScript.lvlComplete(true);
		Assert.Equal(3, PlayerPrefs.GetInt("LevelStars6", 0));
		// Cash ends at 70 and XP grows by a tenth of it, 95 plus 7 making 102, which brings the
		// player to level 2.
		Assert.Equal(70, PreferenceManager.getPlayerCash());
		Assert.Equal(102, PreferenceManager.getXP());
		// Winning the furthest level, 6, moves the escape level on to 7.
		Assert.Equal(7, PreferenceManager.getEscapeLevel());
		Assert.Contains("Mission6:Success", Scene.Log.ToString());
		Assert.Contains("Complete Bank:LevelComplete:Level6", Scene.Log.ToString());
		Assert.Equal((int)AnimationType.WALK_WIN, level.HeroAnim.GetInteger("State"));
		Engine.Run(1);
		// Level 6 is the first level that asks for a rating, so the rate-us panel is at its shown
		// position after a second.
		Assert.Equal(level.RateUs.positions[0], level.RateUs.transform.localPosition);
		Engine.Run(5);
		Assert.True(level.FailComplete.activeSelf);
		Assert.Equal("2", level.HudScript.levelUpScreenVal.text);
		Assert.Equal(level.LevelUp.positions[0], level.LevelUp.transform.localPosition);
		Assert.Equal(5, PlayerPrefs.GetInt("Energy", 0));
		Assert.Equal(2, Constants.level);
	}

	[Fact]
	public void NextLevelOnlyFromTheFurthestAndXpIsATenthOfCash()
	{
		Level level = Scene.Started(() => Constants.Selected_Level = 3);
		PreferenceManager.setEscapeLevel(5);
		level.HudScript.onCashPicked(45);
		// Level 3 is behind the furthest level, 5, so the escape level stays at 5.
		level.HudScript.lvlComplete(true);
		Assert.Equal(5, PreferenceManager.getEscapeLevel());
		// 9 XP is a tenth of the saved cash with the fraction dropped.
		Assert.Equal(9, PreferenceManager.getXP());
		// Riot mode moves its own level from 1 to 2 and leaves the escape level at 1.
		level = Scene.Started(() => Constants.SelectedGameMode = Constants.GAME_MODE.RIOT);
		level.HudScript.lvlComplete(true);
		Assert.Equal(2, PreferenceManager.getRiotLevel());
		Assert.Equal(1, PreferenceManager.getEscapeLevel());
	}

	[Fact]
	public void RateUsIsAskedOnlyFromLevelSixEveryThirdUntilRated()
	{
		// 3 is below six, 8 is not six plus a multiple of three, and 12 qualifies but the player
		// has already rated, so each time the panel stays at its hidden position.
		foreach (int selected in new[] { 3, 8, 12 })
		{
			Level level = Scene.Started(() => Constants.Selected_Level = selected);
			PreferenceManager.HasRatedUs = selected == 12;
			level.HudScript.lvlComplete(true);
			Engine.Run(1);
			Assert.Equal(level.RateUs.positions[1], level.RateUs.transform.localPosition);
		}
	}

	[Fact]
	public void Job17_MenuNextRetry()
	{
		Level level = Scene.Started();
		// Menu drops the loaded interstitial and loads the Menu scene between 0.9 and 1.1 s later.
		level.HudScript.OnMenuPressed();
		Assert.Equal(MoPubManager.INTERSTITIAL_STATES.NOT_LOADED, MoPubManager.INTERSTITIAL_AD_STATE);
		Engine.Run(0.9f);
		Assert.Null(Application.loadedLevelName);
		Engine.Run(0.2f);
		Assert.Equal("Menu", Application.loadedLevelName);
		// Clearing the scene name lets the next assert see a new load rather than the earlier one.
		Application.loadedLevelName = null;
		level.HudScript.onNextPressed();
		Engine.Run(0.1f);
		Assert.True(Constants.OnNextPressed);
		Assert.Equal("Menu", Application.loadedLevelName);
		// Press goes through SendMessage with DontRequireReceiver, so a renamed handler shows up
		// only as failed asserts.
		Scene.Press(level.HudScript, "onRetryPressed");
		Engine.Run(0.1f);
		Assert.Equal("office environment", Application.loadedLevelName);
		// The retry spends one of the 5 energy units.
		Assert.Equal(4, PlayerPrefs.GetInt("Energy", 0));
	}

	[Fact]
	public void RetryWithAndWithoutEnergy()
	{
		Level level = Scene.Started(() => Constants.SelectedGameMode = Constants.GAME_MODE.RIOT);
		// In riot mode a retry loads hintMode instead of the level.
		Scene.Press(level.HudScript, "onRetryPressed");
		Engine.Run(1.1f);
		Assert.Equal("hintMode", Application.loadedLevelName);
		// After the first retry and these four uses, 5 - 1 - 4 leaves no energy, so the next retry
		// goes to Menu.
		for (int i = 0; i < 4; i++) EnergyManager.UseEnergy();
		Scene.Press(level.HudScript, "onRetryPressed");
		Engine.Run(0.1f);
		Assert.Equal("Menu", Application.loadedLevelName);
		Assert.False(EnergyManager.HasEnoughEnergyToPlay());
	}

	[Fact]
	public void Job18_ReviveOnlyWithAnInterstitialLoaded()
	{
		Level level = Scene.Started();
		Engine.Run(0.1f);
		level.HeroHealth.getHitWithDamage(100, 0);
		Engine.Run(6.1f);
		// With no interstitial loaded, the revive press does nothing and the fail panel stays up.
		MoPubManager.INTERSTITIAL_AD_STATE = MoPubManager.INTERSTITIAL_STATES.NOT_LOADED;
		Scene.Press(level.HudScript, "OnRevivePressed");
		Assert.True(level.FailComplete.activeSelf);
		AdManager.RequestAdMobInterstitial();
		// Once an interstitial has been requested, revive restores full health, the HUD and the
		// controller, and gives the guard back its own control.
		Scene.Press(level.HudScript, "OnRevivePressed");
		Assert.Equal(100, level.HeroHealth.health);
		Assert.False(level.FailComplete.activeSelf);
		Assert.True(level.HudItems.activeSelf && level.Controller.enabled && !level.Controller.isDead);
		Assert.False(level.GuardAI.hudOverride);
		// The body mesh is off 0.2 s after the revive and is on again by 10.1 s, with the guard
		// active again.
		Engine.Run(0.2f);
		Assert.False(level.HudScript.person_body_mesh.enabled);
		Engine.Run(0.9f);
		Assert.Equal("05:00", level.HudScript.timerText.text);
		// The revive uses up the interstitial, and another one is loaded between 1.1 and 10.1 s
		// after the revive.
		Assert.Equal(MoPubManager.INTERSTITIAL_STATES.NOT_LOADED, MoPubManager.INTERSTITIAL_AD_STATE);
		Engine.Run(9);
		Assert.Equal(MoPubManager.INTERSTITIAL_STATES.LOADED, MoPubManager.INTERSTITIAL_AD_STATE);
		Assert.True(level.HudScript.person_body_mesh.enabled && level.Guard.activeSelf);
	}

	[Fact]
	public void Job19_RateUs()
	{
		Level level = Scene.Started();
		level.RateUs.transform.localPosition = level.RateUs.positions[0];
		// LATER hides the panel within 0.6 s but leaves HasRatedUs false, so the player can be
		// asked again.
		Scene.Press(level.HudScript, "RateUsLATER");
		Engine.Run(0.6f);
		Assert.Equal(level.RateUs.positions[1], level.RateUs.transform.localPosition);
		Assert.False(PreferenceManager.HasRatedUs);
		level.RateUs.transform.localPosition = level.RateUs.positions[0];
		// NO hides the panel and also marks the game as rated.
		Scene.Press(level.HudScript, "RateUsNO");
		Engine.Run(0.6f);
		Assert.Equal(level.RateUs.positions[1], level.RateUs.transform.localPosition);
		Assert.True(PreferenceManager.HasRatedUs);
		PreferenceManager.HasRatedUs = false;
		// YES marks the game as rated at once and opens the game's store link.
		Scene.Press(level.HudScript, "RateUsYES");
		Assert.True(PreferenceManager.HasRatedUs);
		Assert.Equal(Constants.ANDROID_GAME_LINK, Application.openedURL);
		level.LevelUp.transform.localPosition = level.LevelUp.positions[0];
		Scene.Press(level.HudScript, "OnLevelUpContinuePressed");
		Engine.Run(0.6f);
		Assert.Equal(level.LevelUp.positions[1], level.LevelUp.transform.localPosition);
	}

	[Fact]
	public void Job20_GuidingArrow()
	{
		Level level = Scene.Load();
		Engine.Run(0.2f);
		Assert.False(level.Checkpoint.activeSelf);
		// yawTo gives the heading from the arrow to a target in degrees, measured from +z toward
		// +x as Unity's y rotation is, so a target straight along +x gives 90.
		System.Func<GameObject, float> yawTo = target =>
		{
			Vector3 to = target.transform.position - level.Arrow.transform.position;
			return System.MathF.Atan2(to.x, to.z) * 180 / System.MathF.PI;
		};
		Assert.Equal(yawTo(level.Hint.gameObject), level.Arrow.transform.eulerAngles.y, 1);
		// The arrow only turns about y and stays level.
		Assert.Equal(0, level.Arrow.transform.eulerAngles.x, 3);
		NewGuidingArrow arrow = level.Arrow.GetComponent<NewGuidingArrow>();
		level.Hero.transform.position = new Vector3(6, 0, -1);
		Engine.Run(0.1f);
		// Red is the share of the starting distance still left, scaled to 2.55, so with half the
		// way left it reads 1.275.
		Assert.Equal(arrow.remainingDistance / arrow.startingDistance * 2.55f, arrow.arrowSprite.color.r, 3);
		// Clearing the hint makes the arrow count its hints as done, show the checkpoint and turn
		// toward it.
		level.Hint.IsAcTive = false;
		Engine.Run(0.1f);
		Assert.True(arrow.HintsCompleted && level.Checkpoint.activeSelf);
		Assert.Equal(yawTo(level.Checkpoint), level.Arrow.transform.eulerAngles.y, 1);
	}

	[Fact]
	public void ArrowColourRuleAndNoArrowPastLevelTwenty()
	{
		NewGuidingArrow arrow = Scene.Load().Arrow.GetComponent<NewGuidingArrow>();
		arrow.remainingDistance = 15;
		// Against a start of 10, a distance of 15 gives green 1.275, half of 2.55, while 30 and 10
		// give no green, and 10 also gives no red.
		arrow.ChangeColor(15, 10);
		Assert.Equal(1.275f, arrow.arrowSprite.color.g, 3);
		arrow.remainingDistance = 30;
		arrow.ChangeColor(30, 10);
		Assert.Equal(0, arrow.arrowSprite.color.g);
		arrow.remainingDistance = 10;
		arrow.ChangeColor(10, 10);
		Assert.Equal(0, arrow.arrowSprite.color.g);
		Assert.Equal(0, arrow.arrowSprite.color.r);
		// Past level 20 the arrow is hidden and the checkpoint is shown from the start.
		Level level = Scene.Load(() => Constants.Selected_Level = 21);
		Engine.Run(0.2f);
		Assert.False(level.Arrow.activeSelf);
		Assert.True(level.Checkpoint.activeSelf);
	}
}
