using UnityEngine;

public class Yfixing : MonoBehaviour {

	private float y;
	private bool is_y_set = false;
	// Use this for initialization
	void Start () {
		// Invoke finds the method by this string; renaming setInitialY silently disables locking.
		Invoke ("setInitialY",3);
	}
	
	// Update is called once per frame
	void Update () {
		// Until the delay ends, y holds no recorded height.
		if (is_y_set == true) {
			transform.position =  new Vector3(transform.position.x, y, transform.position.z);
		}
	
	}

	void setInitialY(){
		y = transform.position.y;
		is_y_set = true;
	}
}
