using UnityEngine;

public class AvatarFollow : MonoBehaviour {
	
	public Transform player;

	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void FixedUpdate () {
		// Follows the player on X and Z only; this object keeps its own height.
		transform.position = new Vector3(player.transform.position.x,transform.position.y,player.transform.position.z);
	}
}
