// Stand-in for the CN Controls joystick plug-in: the host sets where the thumb holds the stick.
using UnityEngine;

public class CNAbstractController : MonoBehaviour
{
	/// <summary>The stick's x and y, from -1 to 1, set by the host as a player's thumb would.</summary>
	public Vector2 stick;

	/// <summary>A disabled joystick takes no thumb and gives 0.</summary>
	public float GetAxis(string axisName)
	{
		if (!enabled) return 0;
		return axisName == "Horizontal" ? stick.x : axisName == "Vertical" ? stick.y : 0;
	}
}

public class CNJoystick : CNAbstractController { }
