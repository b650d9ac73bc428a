/*
 * A MonoBehaviour holding two hint flags and no behaviour.
 */
using UnityEngine;

public class HintDesc : MonoBehaviour {

	public bool IsAcTive;
	public bool ShoutIconHint;
}
