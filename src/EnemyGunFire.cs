using UnityEngine;

/// <summary>
/// A stick guard's gun: each shot is heard and hits the player.
/// </summary>
public class EnemyGunFire : MonoBehaviour {

	public void OnGunFired(float damage)
	{
		GetComponent<AudioSource>().Play();
		GameObject.FindGameObjectWithTag(Constants.TANK3D_TAG_PLAYER).GetComponent<HealthController>().getHitWithDamage(damage, 0);
	}
}
