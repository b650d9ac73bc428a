/*
 * Turns this object into a guiding arrow that first points at each active hint in turn, then at
 * the escape checkpoint, and tints its material by how far the agent still has to go. Start
 * schedules DisableArrow, which either hides the arrow or finds and hides the checkpoint and turns
 * guiding on. Update then steers the arrow toward the next path corner, or straight at the target
 * when isDisContinousNavMesh is set. It passes the distance ratio to ChangeColor. The shared
 * Constants.ColorChangedVariable flag resets the starting distance.
 */
using UnityEngine;

public class NewGuidingArrow : MonoBehaviour {

    public bool isDisContinousNavMesh;
    public GameObject targetObj;
    public Transform CurrentHint;
    public UnityEngine.NavMeshAgent agent;

    public bool HintsCompleted;
    public HintsSerialActivation HintsPos;

    public Material arrowSprite;

    bool startGuiding;
    public float startingDistance;
    public float remainingDistance;
  
    public Color ArrowColor;




    // Use this for initialization
    void Start()
    {
        // DisableArrow runs 0.1 s after Start; until then startGuiding stays false, so Update does
        // nothing.
        Invoke("DisableArrow", 0.1f);
    }
    void DisableArrow()
    {

        // Above level 20 the arrow object is deactivated, so its Update never runs again.
        if (Constants.Selected_Level > 20)
        {
            gameObject.SetActive(false);
        }
        else
        {
            startGuiding = true;
            // The lookup must come before SetActive(false), because FindGameObjectWithTag only
            // finds active objects.
            targetObj = GameObject.FindGameObjectWithTag(Constants.TANK3D_TAG_ESCAPE_CHECKPOINT);

            targetObj.SetActive(false);
        }

    }


    // Update is called once per frame
    void Update()
    {
        if (startGuiding)
        {
            if (HintsCompleted)
            {
                // && binds tighter than ||, so the checkpoint shows on any level that is not a
                // guard-key level, or once the key is equipped.
                if (Constants.GuardKeyLevel && Constants.KeyEquipped || !Constants.GuardKeyLevel)
                {
                    targetObj.SetActive(true);
                }


                NavMeshPath path = new NavMeshPath();

                if (agent.enabled || isDisContinousNavMesh)
                {
                    if (isDisContinousNavMesh)
                    {
                        transform.LookAt(targetObj.transform.position);
                        transform.eulerAngles = new Vector3(transform.eulerAngles.x, transform.eulerAngles.y, transform.eulerAngles.z);
                    }
                    else
                    {
                        agent.CalculatePath(targetObj.transform.position, path);
                        // With fewer than two corners (no path found) the arrow keeps its heading.
                        if (path.corners.Length > 1)
                        {
                            // corners[0] is the path start at the agent, so corners[1] is the
                            // first waypoint to head toward.
                            transform.LookAt(path.corners[1]);
                        }
                        // Pitch and roll are zeroed so the arrow stays level and only turns about
                        // the vertical axis.
                        transform.eulerAngles = new Vector3(0, transform.eulerAngles.y, 0);
                    }

                    // When the shared flag is set, the current distance becomes the new start and
                    // the flag is cleared, so the ratio restarts at 1.
                    if (Constants.ColorChangedVariable==true)
                    {
                        startingDistance = Vector3.Distance(agent.transform.position, targetObj.transform.position);
                        Constants.ColorChangedVariable = false;
                    }

                    remainingDistance = Vector3.Distance(agent.transform.position, targetObj.transform.position);

                    ChangeColor(remainingDistance, startingDistance);
                }
            }
            else
            {
                // The arrow keeps pointing at the current hint while it is active or shows its
                // shout icon; otherwise hints count as done and the checkpoint becomes the target
                // from the next frame.
                if (HintsPos.Hints[HintsPos.currentHintnumber].GetComponent<HintDesc>().IsAcTive || HintsPos.Hints[HintsPos.currentHintnumber].GetComponent<HintDesc>().ShoutIconHint)
                {

                    CurrentHint = HintsPos.Hints[HintsPos.currentHintnumber].gameObject.transform;
                    NavMeshPath path = new NavMeshPath();

                    if (agent.enabled || isDisContinousNavMesh)
                    {
                        if (isDisContinousNavMesh)
                        {
                            transform.LookAt(CurrentHint.transform.position);
                            transform.eulerAngles = new Vector3(transform.eulerAngles.x, transform.eulerAngles.y, transform.eulerAngles.z);
                        }
                        else
                        {
                            agent.CalculatePath(CurrentHint.transform.position, path);
                            if (path.corners.Length > 1)
                            {
                                transform.LookAt(path.corners[1]);
                            }
                            transform.eulerAngles = new Vector3(0, transform.eulerAngles.y, 0);
                        }


                        if (Constants.ColorChangedVariable == true)
                        {
                            startingDistance = Vector3.Distance(agent.transform.position, CurrentHint.position);
                            Constants.ColorChangedVariable = false;
                        }

                        remainingDistance = Vector3.Distance(agent.transform.position, CurrentHint.position);

                        ChangeColor(remainingDistance, startingDistance);
                    }
                }
                else
                {
                    HintsCompleted = true;
                }

            }
        }

    }


    public void ChangeColor(float RemDistance, float TotalDistance)
    {
        // The ratio compares the remaining-distance field with the start, e.g. 5 of 10 gives 0.5.
        // A zero start with a nonzero remaining distance gives infinity, which the clamp below
        // turns into 2.
        float distancePercentage = (remainingDistance / TotalDistance);

        if (distancePercentage < 1)
        {

            // Closer than the start, red scales with the ratio: 0.5 gives 1.275.
            ArrowColor.r = (float)(distancePercentage * 2.55);

            arrowSprite.color = ArrowColor;

        }
        // An exact ratio of 1 (or NaN) matches neither branch, and the color is left unchanged.
        if (distancePercentage > 1)
        {
            if (distancePercentage > 2)
            {
                distancePercentage = 2;
            }

            // Farther than the start, green shrinks as the ratio grows: 1.5 gives 1.275, and 2 or
            // more gives 0.
            ArrowColor.g = (float)((2 - distancePercentage) * 2.55);

            arrowSprite.color = ArrowColor;
        }
    }




}
