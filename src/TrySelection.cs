/*
 * An empty MonoBehaviour with no fields or methods.
 */
using UnityEngine;

public class TrySelection : MonoBehaviour {
}
