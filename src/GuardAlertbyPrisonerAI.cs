using UnityEngine;

public class GuardAlertbyPrisonerAI : MonoBehaviour
{
    public int id;
    public bool shouldReportGuard;
    public int[] guardIDs;
    public Transform targetCellposition;
    bool firsthit = true;

    public GuardAlertbyPrisonerAI() { }
    public void SetupHitCallBack(HealthController controller)
    {
        // Subscribes only once, so repeated setup calls never make OnHit run twice per hit.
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

            // Guards carry this same component, so every instance in the scene is scanned and
            // matched by id against guardIDs.
            GuardAlertbyPrisonerAI[] GameObjs = GameObject.FindObjectsOfType<GuardAlertbyPrisonerAI>();

            foreach (GuardAlertbyPrisonerAI GameObj in GameObjs)
            {
                foreach (int gd in guardIDs)
                {
                    if (gd == GameObj.id)
                    {
                        GameObj.gameObject.GetComponent<AIController>().isNeedToChase = true;
                        GameObj.gameObject.GetComponent<AIController>().isAlert = true;
                    }
                }
            }




        }
    }
}
