using UnityEngine;

/// <summary>
/// The level's enemies: enables them when the mission starts, counts their deaths, stops the dead from chasing and
/// hands their hits to GuardAlertbyPrisonerAI.
/// </summary>
public class StickManSpawnManager : MonoBehaviour {

	public GameObject[] enemies;

	public void EnableEnemies()
	{
		foreach (GameObject enemy in enemies)
		{
			enemy.SetActive(true);
			HealthController health = enemy.GetComponent<HealthController>();
			health.onDeath += OnEnemyDeath;

			GuardAlertbyPrisonerAI alert = enemy.GetComponent<GuardAlertbyPrisonerAI>();
			if (alert != null)
			{
				alert.SetupHitCallBack(health);
			}
		}
	}

	void OnEnemyDeath(GameObject enemy)
	{
		// HudScript saves this as the survival score.
		Constants.lastSurvKilled++;
		// A dead guard stops choosing targets and chasing.
		enemy.GetComponent<AIController>().isEnabled = false;
	}
}
