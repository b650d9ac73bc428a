/*
 * Each physics step moves this object the fraction lerpFactore of its remaining distance to
 * target.
 */
using UnityEngine;

public class Follow : MonoBehaviour
{
    public Transform target;
    public float lerpFactore = 0f;

    void Start()
    {

    }

    void FixedUpdate()
    {
        transform.position = Vector3.Lerp(transform.position, target.position, lerpFactore);
    }
}
