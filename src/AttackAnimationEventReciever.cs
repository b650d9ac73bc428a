using UnityEngine;

/// <summary>
/// Holds the weapon a character carries.
/// </summary>
public class AttackAnimationEventReciever : MonoBehaviour {

	public GameObject weapon;

	public void disableWeaponObject()
	{
		if (weapon)
		{
			weapon.SetActive(false);
		}
	}
}
