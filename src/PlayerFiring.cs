/*
 * Handles taps. Each touch that begins this frame is cast as a ray from the main camera, out to
 * 100 units. Colliders within 0.2 units of the hit point are checked, and GunFire.OnGunFired is
 * called with false for at most one enemy and with true for every "OfficeWorker" collider.
 */
using UnityEngine;
public class PlayerFiring : MonoBehaviour
{
    private Vector3 worldPos;
    private float x;
    private float y;
    private float speed = 5.0f;
    private float damping = 2.0f;
    /// <summary>
    /// Limits each touch to one enemy shot; it is cleared on the first enemy and restored after the
    /// collider loop.
    /// </summary>
    private bool firstkilled=true;
    void Start()
    {
    }

    // Touches are read once a frame, since a touch's Began phase lasts one frame.
    private void Update()
    {
              for (int i = 0; i < Input.touchCount; i++)
        {
            if (Input.touchCount > 0)
            {
                if (Input.GetTouch(i).phase == TouchPhase.Began)
                {
                    // Nothing fires while time is stopped, as in the back pause.
                    if (!Constants.IsGamePause && Time.timeScale > 0)
                    {
                        Ray ray = Camera.main.ScreenPointToRay(new Vector3(Input.GetTouch(i).position.x,
                                                                            Input.GetTouch(i).position.y, 0));

                        RaycastHit hit;

                        // The debug ray is only drawn in the editor's scene view.
                        Debug.DrawRay(ray.origin, ray.direction * 10, Color.yellow);

                        if (Physics.Raycast(ray.origin, ray.direction, out hit, 100))
                        {
                            // The small sphere around the hit point lets a tap just beside a
                            // target still count.
                            Collider[] cols = Physics.OverlapSphere(hit.point, 0.2f);
                            foreach (Collider col in cols)
                            {
                                if (col.CompareTag(Constants.TANK3D_TAG_ENEMY) && firstkilled==true)
                                {
                                    firstkilled = false;
                                    gameObject.GetComponent<GunFire>().OnGunFired(col.gameObject,false);
                                }
                                if (col.CompareTag("OfficeWorker"))
                                {
                                      gameObject.GetComponent<GunFire>().OnGunFired(col.gameObject, true);
                                }
                            }
                            // Resetting here lets the next touch in the same frame shoot another
                            // enemy.
                            firstkilled = true;
                        }
                    }
                }
            }
        }
    }
}
