/*
 * An empty MonoBehaviour; it adds only a component type.
 */
using UnityEngine;

public class BloodSplatterStickMan : MonoBehaviour {
}
