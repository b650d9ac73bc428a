/*
 * Plays the level without a player: it constructs Level, steps frames through Play, and changes
 * input as a thumb would, through the joystick's stick and Input.touches. Between stages, Report
 * logs the hero, guards, timer and cash. The run ends by completing the level and logging the
 * saved level, cash and XP.
 */
using UnityEngine;

/// <summary>
/// Does the engine's part for one short session: builds the level, then plays it frame by frame as a player
/// would, moving the hero as the run animation's root motion would.
/// </summary>
public static class Program
{
	static Level level;

	static void Play(float seconds)
	{
		// The frame count is seconds divided by frameTime, rounded to the nearest whole number by
		// adding 0.5 before truncating.
		for (int i = 0; i < (int)(seconds / Engine.frameTime + 0.5f); i++)
		{
			Engine.Frame();
			if (level.Controller.enabled)
			{
				level.Hero.transform.position += level.Hero.transform.forward * (level.HeroAnim.GetFloat("Translate") / 6f * 5f * Time.deltaTime);
			}
		}
	}

	static void Report(string moment)
	{
		Debug.Log(string.Format("[{0}] hero at {1}, health {2}; guard alerted {3}, speed {4}, health {5}; stick guard health {6}; timer {7}; cash {8}",
			moment, level.Hero.transform.position, level.HeroHealth.health, level.GuardAI.isAlert,
			level.Guard.GetComponent<NavMeshAgent>().speed, level.Guard.GetComponent<HealthController>().health,
			level.StickGuard.GetComponent<HealthController>().health, level.HudScript.timerText.text, level.HudScript.txtCash.text));
	}

	static void Shoot(GameObject enemy)
	{
		// Turns the guard's position into the camera's screen point, so the touch made from it
		// aims its ray at the guard.
		Vector3 at = Camera.main.WorldToScreenPoint(enemy.transform.position);
		Input.touches = new[] { new Touch { phase = TouchPhase.Began, position = new Vector2(at.x, at.y) } };
		Play(0.1f);
	}

	static void RunTo(float x)
	{
		level.Joystick.stick = new Vector2(1, 0);
		while (level.Hero.transform.position.x < x) Play(0.1f);
		level.Joystick.stick = new Vector2(0, 0);
	}

	public static void Main()
	{
		level = new Level();
		Play(1);
		// With DontRequireReceiver, nothing is raised if no component answers the message.
		level.HudScript.SendMessage("onMissionContinuePressed", SendMessageOptions.DontRequireReceiver);
		Report("mission started");

		RunTo(6);
		Report("ran to the guard");
		Play(3);
		Report("chased");

		for (int i = 0; i < 4; i++) Shoot(level.StickGuard);
		Report("shot the stick guard");

		RunTo(level.Bonus.transform.position.x);
		Report("picked up the bonus");

		RunTo(level.Checkpoint.transform.position.x - 0.5f);
		Report("reached the checkpoint");
		level.HudScript.lvlComplete(true);
		Play(6);
		Debug.Log("Result panel shown: " + level.FailComplete.activeSelf + "; saved level: " + PreferenceManager.getEscapeLevel()
			+ "; saved cash: " + PreferenceManager.getPlayerCash() + "; XP: " + PreferenceManager.getXP());
	}
}
