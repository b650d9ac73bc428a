/*
 * When a subscribed HealthController reports a hit and shouldReportGuard is set, each scene object
 * with this component whose id is listed in guardIDs gets its AIController set to chase and alert.
 */
using UnityEngine;

public class GuardAlertbyPrisonerAI : MonoBehaviour
{
    public int id;
    public bool shouldReportGuard;
    public int[] guardIDs;
    public Transform targetCellposition;
    /// <summary>
    /// Only the first SetupHitCallBack call subscribes, so later calls with any controller never
    /// add another handler.
    /// </summary>
    bool firsthit = true;

    public void SetupHitCallBack(HealthController controller)
    {
        if (firsthit)
        {
            controller.onHit += OnHit;
            firsthit = false;
        }

    }
    void OnHit(GameObject go)
    {
        if (shouldReportGuard)
        {

            // Searches the scene anew on every hit; duplicate ids alert every matching object.
            GuardAlertbyPrisonerAI[] guards = GameObject.FindObjectsOfType<GuardAlertbyPrisonerAI>();

            foreach (GuardAlertbyPrisonerAI guard in guards)
            {
                foreach (int guardID in guardIDs)
                {
                    if (guardID == guard.id)
                    {
                        guard.gameObject.GetComponent<AIController>().isNeedToChase = true;
                        guard.gameObject.GetComponent<AIController>().isAlert = true;
                    }
                }
            }




        }
    }
}
