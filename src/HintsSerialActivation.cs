using UnityEngine;

/// <summary>
/// The level's hints in the order they are met.
/// </summary>
public class HintsSerialActivation : MonoBehaviour {

	public GameObject[] Hints;
	public int currentHintnumber;
}
