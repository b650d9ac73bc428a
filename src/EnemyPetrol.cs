/*
 * Moves a NavMeshAgent through the waypoint transforms in order, wrapping back to the first, and
 * sets the AIController animator's Translate float to movementSpeed while travelling or 0 on
 * arrival. Patrolling starts two seconds after Start, and Update checks arrival only outside
 * casual mode and chase. With exactly one point, the enemy walks there and stops checking. Trigger
 * callbacks record player contact in CollideToPlayer.
 */
using System.Collections;
using UnityEngine;

public class EnemyPetrol : MonoBehaviour
{
    public Transform[] points;
    private int destPoint = 0;
    NavMeshAgent agent;
    private AIController AiController;
    private bool checkArrival = true;
    private bool EscortingEnemies = false;
    public float movementSpeed = 0.01f;
    public bool CollideToPlayer = false;

    void Start()
    {
        AiController = GetComponent<AIController>();
        Invoke("startPetrolling", 2.0f);
        EscortingEnemies = points.Length == 1;
    }

    void startPetrolling()
    {
        agent = GetComponent<NavMeshAgent>();

        GotoNextPoint();
    }

    void GotoNextPoint()
    {
        if (points.Length == 0)
        {
            return;
        }

        agent.destination = points[destPoint].position;

        // With three points the destinations run 0, 1, 2, 0, and destPoint always holds the next
        // index to send.
        destPoint = (destPoint + 1) % points.Length;
    }
    void Update()
    {
        if (!AiController.is_casual_mode() && !AiController.isNeedToChase && (points.Length > 0) && checkArrival)
        {
            // agent is null for the first two seconds, so this falls to the else branch and plays
            // the moving animation.
            if ((agent != null) && agent.enabled && (agent.remainingDistance < 0.5f))
            {
                AiController.Anim.SetFloat("Translate", 0.0f);
                StartCoroutine(turn());
            }
            else
            {
                AiController.Anim.SetFloat("Translate", movementSpeed);
            }
        }
    }

    IEnumerator turn()
    {
        if (EscortingEnemies)
        {
            // A single-point escort never resets checkArrival, so it stays idle after arriving.
            checkArrival = false;
            yield break;
        }
        else
        {
            checkArrival = false;
            GotoNextPoint();
            // The pause keeps Update from retargeting again before the agent reports a distance
            // for the new destination.
            yield return new WaitForSeconds(1);
            checkArrival = true;
        }
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag.Equals(Constants.TANK3D_TAG_PLAYER))
        {
            CollideToPlayer = true;
        }
    }
    void OnTriggerExit(Collider other)
    {
        if (other.gameObject.tag.Equals(Constants.TANK3D_TAG_PLAYER))
        {
            CollideToPlayer = false;
        }
    }
}
