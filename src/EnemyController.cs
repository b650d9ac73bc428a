using UnityEngine;

public class EnemyController : MonoBehaviour {

	// Set by AIController while the target is within attack range.
	public bool isInsideDodgeArea;
}
