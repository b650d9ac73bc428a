/*
 * Builds a playable level entirely from code by creating GameObjects, adding components and wiring
 * their fields to one another. Make creates every object; those with no parent start inactive and
 * are queued in roots, so they stay switched off while their references are still being set. The
 * constructor builds the scene area by area with the Enemy, Button and Panel helpers, then
 * activates the queued roots. Enemy-tagged objects and the win camera are left inactive, so the
 * guards appear only when something such as StickManSpawnManager.EnableEnemies switches them on.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One level built in code, as a Unity scene would hold it: the hero, the HUD, two guards, a prisoner, a cash
/// bonus, a hint and the escape checkpoint, a hovering drone and Tapjoy. Fields are set while an object is
/// inactive, then everything but the enemies is activated, as the engine loads a scene.
/// </summary>
public class Level
{
	public GameObject Hero, Guard, StickGuard, Prisoner, Bonus, Checkpoint, Arrow, Avatar, Drone, Sink, Door, Tapjoy;
	public GameObject HudItems, PausePanel, FailComplete, GunButton, KickButton, PunchButton, SuperMoveButton;
	public Controller3DExample Controller;
	public HealthController HeroHealth;
	public Animator HeroAnim;
	public CNJoystick Joystick;
	public HudScript HudScript;
	public AIController GuardAI, StickGuardAI;
	public AnimateTweenUsingPositionArray MissionScreen, RateUs, LevelUp;
	public HintDesc Hint;

	/// <summary>
	/// Every parentless object Make creates, in creation order; the constructor's last loop
	/// activates them.
	/// </summary>
	readonly List<GameObject> roots = new List<GameObject>();

	/// <summary>
	/// Children are left active themselves and switch on with their root. The position is in world
	/// space, so callers pass absolute points such as hud.transform.position plus an offset.
	/// </summary>
	GameObject Make(string name, string tag, Vector3 position, Transform parent = null)
	{
		GameObject g = new GameObject(name);
		g.tag = tag;
		if (parent == null)
		{
			g.SetActive(false);
			roots.Add(g);
		}
		g.transform.parent = parent;
		g.transform.position = position;
		return g;
	}

	/// <summary>
	/// Adds a sized box collider, then a component of type T, and returns T so the caller can set
	/// it in one expression, as with Box&lt;Rigidbody&gt;(...).useGravity.
	/// </summary>
	static T Box<T>(GameObject g, Vector3 size, bool isTrigger) where T : Component, new()
	{
		BoxCollider box = g.AddComponent<BoxCollider>();
		box.size = size;
		box.isTrigger = isTrigger;
		return g.AddComponent<T>();
	}

	GameObject Button(string name, Transform hud)
	{
		// Each button sits 5 units right of its parent and has a box collider of default size.
		GameObject button = Make(name, "Untagged", hud.position + Vector3.right * 5, hud);
		button.AddComponent<BoxCollider>();
		return button;
	}

	AnimateTweenUsingPositionArray Panel(string name, Transform hud)
	{
		// The panel starts 50 units above the HUD, which is local position Vector3.up * 50, that
		// is positions[1]. MoveToPostion(0, ...) brings it down onto the HUD's origin; with the
		// HUD at (0, 1000, 0), the panel starts at (0, 1050, 0).
		AnimateTweenUsingPositionArray panel = Make(name, "Untagged", hud.position + Vector3.up * 50, hud).AddComponent<AnimateTweenUsingPositionArray>();
		panel.positions = new[] { Vector3.zero, Vector3.up * 50 };
		return panel;
	}

	/// <summary>
	/// Builds one enemy: a 3x2x3 trigger box with the AudioSource that EnemyGunFire plays, a
	/// NavMeshAgent, AI aimed at the player tag, an eye half a unit up, a line-of-sight sprite one
	/// unit up, a hidden blood splatter and a baton. It is a tagged root, so it stays inactive
	/// after the constructor.
	/// </summary>
	GameObject Enemy(string name, AIController.animationType type, Vector3 position, out AIController ai)
	{
		GameObject enemy = Make(name, Constants.TANK3D_TAG_ENEMY, position);
		Box<AudioSource>(enemy, new Vector3(3, 2, 3), true);
		enemy.AddComponent<NavMeshAgent>();
		enemy.AddComponent<EnemyController>();
		ai = enemy.AddComponent<AIController>();
		ai.type = type;
		ai.PrimaryTarget_Tag = Constants.TANK3D_TAG_PLAYER;
		ai.Anim = enemy.AddComponent<Animator>();
		ai.RayCastPositions = new[] { Make("Eye", "Untagged", position + Vector3.up * 0.5f, enemy.transform) };
		ai.lineofsight = Make("Line of sight", "Untagged", position + Vector3.up, enemy.transform);
		ai.lineofsight.AddComponent<tk2dSprite>();
		HealthController health = enemy.AddComponent<HealthController>();
		health.characterType = HealthController.ObjectType.ENEMY;
		health.BloodSplatter = Make("Blood", "Untagged", position, enemy.transform).AddComponent<BloodSplatterStickMan>();
		// As a child it is not in roots, so nothing in this constructor switches it back on.
		health.BloodSplatter.gameObject.SetActive(false);
		health.DeathSound = new AudioClip { name = "death" };
		enemy.AddComponent<AttackAnimationEventReciever>().weapon = Make("Baton", "Untagged", position, enemy.transform);
		return enemy;
	}

	public Level()
	{
		// The camera looks down on the ground from behind, tilted 60 degrees.
		GameObject camera = Make("Main Camera", "MainCamera", new Vector3(0, 20, -11.5f));
		camera.transform.rotation = Quaternion.Euler(60, 0, 0);
		// Camera.main finds this camera only once the final loop has activated its object, and
		// Program's Shoot depends on that.
		camera.AddComponent<Camera>();
		Make("Pull push sound", "PullPushSound", Vector3.up * 500).AddComponent<AudioSource>();
		Make("Music", "BackGroundMusic", Vector3.up * 500).AddComponent<AudioSource>();
		Make("Broken sink", "BrokenSink", new Vector3(-4, 1, 4));
		Door = Make("Locked door", "LockedDoor", new Vector3(0, 0, 20));
		Door.AddComponent<AudioSource>();
		Door.AddComponent<Rigidbody>().isKinematic = true;
		Door.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeRotation;
		Sink = Make("Sink", "Untagged", new Vector3(-4, 0, 4));
		// A 0.5-unit trigger with a gravity-free Rigidbody; Box returns the Rigidbody so gravity
		// can be switched off in place.
		Box<Rigidbody>(Sink, Vector3.one * 0.5f, true).useGravity = false;

		// The hero and the joystick that drives him.
		Hero = Make("Hero", Constants.TANK3D_TAG_PLAYER, Vector3.zero);
		Box<AudioSource>(Hero, new Vector3(1, 2, 1), false);
		HeroAnim = Hero.AddComponent<Animator>();
		Hero.AddComponent<Rigidbody>().useGravity = false;
		Hero.AddComponent<FlyingBehavior>();
		Hero.AddComponent<AttackAnimationEventReciever>().weapon = Make("Bat", "Untagged", Vector3.zero, Hero.transform);
		Hero.GetComponent<AttackAnimationEventReciever>().weapon.AddComponent<Rigidbody>().useGravity = false;
		HeroHealth = Hero.AddComponent<HealthController>();
		HeroHealth.characterType = HealthController.ObjectType.PLAYER;
		Hero.AddComponent<PlayerFiring>();
		Hero.AddComponent<GunFire>();
		Controller = Hero.AddComponent<Controller3DExample>();

		GameObject hud = Make("HUD", "Untagged", Vector3.up * 1000);
		Joystick = Make("Joystick", "Untagged", hud.transform.position, hud.transform).AddComponent<CNJoystick>();
		KickButton = Button("Kick", hud.transform);
		PunchButton = Button("Punch", hud.transform);
		SuperMoveButton = Button("Super move", hud.transform);
		// The same joystick serves as both the movement joystick and the player joystick, so
		// setting its stick steers the hero.
		Controller.MovementJoystick = Controller.playerjoystick = Joystick;
		Controller.KickButton = KickButton;
		Controller.PunchButton = PunchButton;
		Controller.SuperMoveButton = SuperMoveButton;
		Controller.playerAnim = HeroAnim;
		Controller.runThreshold = 0.5f;
		Controller.footsteps = Hero.AddComponent<AudioSource>();
		Controller.characterControllerCenterSource = Hero.transform;
		Controller.SuperMoveBar = Make("Super move bar", "Untagged", hud.transform.position, hud.transform).AddComponent<tk2dUIProgressBar>();
		Controller.sinktohide = Sink;
		Controller.DoorToUnlock = Door;
		BonusPickup pickup = Hero.AddComponent<BonusPickup>();
		pickup.CashText = Make("Cash text", "Untagged", hud.transform.position, hud.transform).AddComponent<TextMesh>();
		pickup.CashText.gameObject.SetActive(false);

		// The HUD, its panels and the spawn manager.
		HudScript = hud.AddComponent<HudScript>();
		HudScript.player = Hero;
		HudScript.person_body_mesh = Hero.AddComponent<SkinnedMeshRenderer>();
		HudScript.spawnManager = hud.AddComponent<StickManSpawnManager>();
		hud.AddComponent<tk2dUIManager>();
		// These chained assignments give HudScript and Level the same object, so Program can read
		// what HudScript changes.
		HudScript.hudItems = HudItems = Make("HUD items", "Untagged", hud.transform.position, hud.transform);
		HudScript.pausePanel = PausePanel = Make("Pause panel", "Untagged", hud.transform.position, hud.transform);
		HudScript.levelFailComplete = FailComplete = Make("Result panel", "Untagged", hud.transform.position, hud.transform);
		HudScript.timepanel = Make("Time panel", "Untagged", hud.transform.position, hud.transform);
		HudScript.TimerSprite = HudScript.timepanel.AddComponent<tk2dClippedSprite>();
		HudScript.timerText = HudScript.timepanel.AddComponent<TextMesh>();
		HudScript.txtCash = HudItems.AddComponent<TextMesh>();
		HudScript.healthBar = HudItems.AddComponent<tk2dUIProgressBar>();
		// The gun button is a child of HudItems, so hiding HudItems hides it too; the other three
		// buttons hang from the HUD root.
		HudScript.GunBuuton = GunButton = Button("Gun", HudItems.transform);
		HudScript.KickButton = KickButton;
		HudScript.SuperMove = SuperMoveButton;
		HudScript.fistbutton = PunchButton;
		HudScript.playerWin = hud.AddComponent<AudioSource>();
		HudScript.playerLoose = hud.AddComponent<AudioSource>();
		HudScript.levelUpSound = hud.AddComponent<AudioSource>();
		HudScript.MissionScreen = MissionScreen = Panel("Mission screen", hud.transform);
		HudScript.RateUs = RateUs = Panel("Rate us", hud.transform);
		HudScript.LevelUp = LevelUp = Panel("Level up", hud.transform);
		HudScript.EquipPanel = Panel("Equip", hud.transform);
		HudScript.levelUpScreenVal = LevelUp.gameObject.AddComponent<TextMesh>();
		// The win camera is a root, so the final loop skips it by reference. The fail camera is a
		// HUD child, so it has to be switched off here instead.
		HudScript.cameraEffect = Make("Win camera", "Untagged", new Vector3(0, 5, -10));
		HudScript.cameraEffect2 = Make("Fail camera", "Untagged", new Vector3(0, 5, -10), hud.transform);
		HudScript.cameraEffect2.SetActive(false);
		// Children are active by default, so these two panels are switched off here; Program later
		// reads FailComplete.activeSelf.
		PausePanel.SetActive(false);
		FailComplete.SetActive(false);

		// A stick guard with a gun, a patrolling punch guard and a prisoner whose hit calls guard 1.
		StickGuard = Enemy("Stick guard", AIController.animationType.stick, new Vector3(6, 0, 6), out StickGuardAI);
		// Both thresholds are 8, while the stick guard starts about 8.5 units from the hero at the
		// origin, since sqrt(6² + 6²) is about 8.49.
		StickGuardAI.bullet_damage = 10;
		StickGuardAI.AttackThreshold = 8;
		StickGuardAI.runThreshold = 8;
		StickGuard.AddComponent<EnemyGunFire>();
		// The muzzle is a child half a unit up, and EnemyShooting casts its ray from there along
		// the child's forward.
		Make("Gun", "Untagged", StickGuard.transform.position + Vector3.up * 0.5f, StickGuard.transform).AddComponent<EnemyShooting>();
		Guard = Enemy("Guard", AIController.animationType.punch, new Vector3(8, 0, 0), out GuardAI);
		EnemyPetrol patrol = Guard.AddComponent<EnemyPetrol>();
		patrol.points = new[] { Make("Post A", "Untagged", new Vector3(8, 0, 4)).transform, Make("Post B", "Untagged", new Vector3(8, 0, -4)).transform };
		Guard.AddComponent<GuardAlertbyPrisonerAI>().id = 1;
		Prisoner = Enemy("Prisoner", AIController.animationType.punch, new Vector3(-8, 0, 0), out AIController prisonerAI);
		prisonerAI.is_prisoner = true;
		prisonerAI.isEnabled = false;
		// Enemy already made a line-of-sight child; clearing the field only unhooks it from the
		// AI, and the child object stays.
		prisonerAI.lineofsight = null;
		GuardAlertbyPrisonerAI report = Prisoner.AddComponent<GuardAlertbyPrisonerAI>();
		report.shouldReportGuard = true;
		report.guardIDs = new[] { 1 };
		// EnableEnemies walks this array to activate these enemies and hook their deaths and hits.
		HudScript.spawnManager.enemies = new[] { Guard, StickGuard, Prisoner };

		// A cash bonus, the hint and the escape checkpoint with the arrow that guides to them.
		Bonus = Make("Cash", "CashBonus", new Vector3(12, 0, 0));
		// The field Bonus hides the type of the same name in expressions, so the enum needs
		// global::. In type arguments such as Box<Bonus>, the name still means the type.
		Box<Bonus>(Bonus, Vector3.one, true).bonusType = global::Bonus.BonusType.CASH;
		Bonus.GetComponent<Bonus>().value = 50;
		Checkpoint = Make("Escape", Constants.TANK3D_TAG_ESCAPE_CHECKPOINT, new Vector3(16, 0, 0));
		// A trigger of default size 1 centred at x = 16 spans x 15.5 to 16.5, so Program's run to
		// x = 15.5 ends at its near face.
		Checkpoint.AddComponent<BoxCollider>().isTrigger = true;
		Hint = Make("Hint", "Untagged", new Vector3(12, 0, -2)).AddComponent<HintDesc>();
		Hint.IsAcTive = true;
		Arrow = Make("Arrow", "Untagged", Vector3.up * 2, Hero.transform);
		NewGuidingArrow arrow = Arrow.AddComponent<NewGuidingArrow>();
		arrow.agent = Arrow.AddComponent<NavMeshAgent>();
		arrow.arrowSprite = new Material();
		arrow.HintsPos = Arrow.AddComponent<HintsSerialActivation>();
		arrow.HintsPos.Hints = new[] { Hint.gameObject };

		// The avatar that follows the hero on the ground, and a hovering drone that follows the avatar.
		Avatar = Make("Avatar", Constants.TANK3D_TAG_AVATAR_PLAYER, Vector3.zero);
		Avatar.AddComponent<AvatarFollow>().player = Hero.transform;
		Drone = Make("Drone", "Untagged", new Vector3(0, 3, -2));
		Drone.AddComponent<Follow>().target = Avatar.transform;
		Drone.GetComponent<Follow>().lerpFactore = 0.1f;
		Drone.AddComponent<Yfixing>();
		Make("Rotor", "Untagged", Drone.transform.position, Drone.transform).AddComponent<SudoHover>().shakevalue = 0.2f;

		Tapjoy = Make("Tapjoy", "Untagged", Vector3.zero);
		Tapjoy.AddComponent<CustomTapJoyScript>();

		Application.platform = RuntimePlatform.Android;

		foreach (GameObject g in roots)
		{
			// Enemy-tagged roots and the win camera stay off. Children follow their roots, except
			// those switched off above, such as the blood, cash text, panels and fail camera,
			// which stay off.
			if (g.tag != Constants.TANK3D_TAG_ENEMY && g != HudScript.cameraEffect) g.SetActive(true);
		}
	}
}
