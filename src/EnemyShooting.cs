using UnityEngine;

/// <summary>
/// The gun's muzzle: a shot flies from here along its forward and hurts what it hits.
/// </summary>
public class EnemyShooting : MonoBehaviour {

	const float RANGE = 100f;

	public void Shoot(float damage)
	{
		RaycastHit hit;
		if (Physics.Raycast(transform.position, transform.forward, out hit, RANGE))
		{
			HealthController health = hit.collider.GetComponent<HealthController>();
			if (health != null)
			{
				health.getHitWithDamage(damage, 0);
			}
		}
	}
}
