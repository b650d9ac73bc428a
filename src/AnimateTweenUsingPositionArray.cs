using UnityEngine;

/// <summary>
/// Moves a HUD panel between the positions it is given, such as on screen and off screen.
/// </summary>
public class AnimateTweenUsingPositionArray : MonoBehaviour {

	public Vector3[] positions;
	const float MOVE_TIME = 0.5f;

	/// <summary>
	/// Tweens the panel to positions[index] after delay seconds of real time, or puts it there at once when instant,
	/// then calls onComplete.
	/// </summary>
	public void MoveToPostion(int index, bool instant, float delay, System.Action onComplete = null)
	{
		if (instant)
		{
			transform.localPosition = positions[index];
			if (onComplete != null)
			{
				onComplete();
			}
			return;
		}
		LeanTween.moveLocal(gameObject, positions[index], MOVE_TIME).setDelay(delay).setUseEstimatedTime(true).setOnComplete(onComplete);
	}
}
