using UnityEngine;

/// <summary>
/// A stick guard's gun: each shot is heard and hits the guard's current target.
/// </summary>
public class EnemyGunFire : MonoBehaviour {

	public void OnGunFired(float damage)
	{
		GetComponent<AudioSource>().Play();
		HealthController target = GameObject.FindGameObjectWithTag(GetComponent<AIController>().Target_Tag).GetComponent<HealthController>();
		if (target != null)
		{
			target.getHitWithDamage(damage, 0);
		}
	}
}
