using UnityEngine;

/// <summary>
/// The player's gun, fired at what a touch hits.
/// </summary>
public class GunFire : MonoBehaviour {

	public float damage = 25f;

	// DeathType 1 is an office worker's death, 0 a guard's.
	public void OnGunFired(GameObject target, bool isOfficeWorker)
	{
		GetComponent<AudioSource>().Play();
		target.GetComponent<HealthController>().getHitWithDamage(damage, isOfficeWorker ? 1 : 0);
	}
}
