/// <summary>
/// The player's Animator State values: 0 idle, 1 run, 2 dead, and the win walk.
/// </summary>
public enum AnimationType {
	WALK_WIN = 3
}
