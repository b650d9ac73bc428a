using UnityEngine;

public class PlayerScript : MonoBehaviour {

	// HudScript listens to this to end the level.
	public static event System.Action OnGameOver;
}
