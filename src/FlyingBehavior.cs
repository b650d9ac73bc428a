using UnityEngine;

/// <summary>
/// The hero's jetpack, as the level sets it.
/// </summary>
public class FlyingBehavior : MonoBehaviour {

	public bool isFlying;
	public bool isJetPackOn;
	public float jetpackForce = 5f;
}
