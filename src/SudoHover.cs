/*
 * Gives the object an endless idle bob on its three local axes with LeanTween ping-pong tweens.
 * StopHover and StartHover halt and restart the bob, and the _isHovering flag makes repeated calls
 * do nothing.
 */
using UnityEngine;

public class SudoHover : MonoBehaviour
{
    public float shakevalue;
    private AIController _aiController;
    /// <summary>
    /// Starts true because Start launches the tweens unconditionally.
    /// </summary>
    private bool _isHovering = true;

    // Start is called before the first frame update
    void Start()
    {
        _aiController = GetComponentInParent<AIController>();
        // Each axis gets its own duration from 1.00 to 1.99 seconds, since the integer range
        // excludes 200. This keeps the axes out of phase. Swing sizes are shakevalue on Y, 0.75
        // times it on X and 0.6 times it on Z.
        LeanTween.moveLocalY(gameObject, transform.localPosition.y - shakevalue, Random.Range(100,200)/100f).setLoopPingPong().setEase(LeanTweenType.easeInOutSine);
        LeanTween.moveLocalX(gameObject, transform.localPosition.x -.75f * shakevalue, Random.Range(100, 200) / 100f).setLoopPingPong().setEase(LeanTweenType.easeInOutSine);
        LeanTween.moveLocalZ(gameObject, transform.localPosition.z - .6f * shakevalue, Random.Range(100, 200) / 100f).setLoopPingPong().setEase(LeanTweenType.easeInOutSine);
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void StopHover()
    {
        if (_isHovering)
        {
            _isHovering = false;
            // Cancelling by gameObject stops every tween on this object and leaves it wherever it
            // was mid-swing.
            LeanTween.cancel(gameObject);
        }
    }

    public void StartHover()
    {
        if (!_isHovering)
        {
            _isHovering = true;
            // Offsets are measured from the current position, so after a stop the bob may centre
            // somewhere new.
            LeanTween.moveLocalY(gameObject, transform.localPosition.y - shakevalue, Random.Range(100, 200) / 100f).setLoopPingPong().setEase(LeanTweenType.easeInOutSine);
            LeanTween.moveLocalX(gameObject, transform.localPosition.x - .75f * shakevalue, Random.Range(100, 200) / 100f).setLoopPingPong().setEase(LeanTweenType.easeInOutSine);
            LeanTween.moveLocalZ(gameObject, transform.localPosition.z - .6f * shakevalue, Random.Range(100, 200) / 100f).setLoopPingPong().setEase(LeanTweenType.easeInOutSine);
        }
    }
}
