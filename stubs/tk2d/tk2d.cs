// Stand-in for the 2D Toolkit plug-in: components that hold the values the scripts set. Nothing is drawn.
using UnityEngine;

public class tk2dSprite : MonoBehaviour
{
	public Color color;
}

public class tk2dClippedSprite : MonoBehaviour
{
	public Rect ClipRect;
}

public class tk2dUIProgressBar : MonoBehaviour
{
	public float Value;
}

public class tk2dUIManager : MonoBehaviour
{
	public bool UseMultiTouch;
}

public class tk2dCamera : MonoBehaviour { }
