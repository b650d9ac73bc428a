/*
 * Drives one enemy guard on a NavMeshAgent: it stays at or returns to its spawn point, checks for
 * the target with raycasts in FixedUpdate, then chases, sneaks, attacks or dodges in Update.
 * FixedUpdate only raises the isNeedToChase and isAlert flags, and Update reads them each frame to
 * run the chase logic. The RandomAttack coroutine started in Start fires attack triggers whenever
 * isAttacking is set. Casual mode, entered through MovetoTVposition and left through
 * casual_mode_off, sends the guard toward TVposition and suspends the sight checks. Setting
 * hudOverride or clearing isEnabled pauses all Update logic.
 */
using System.Collections;
using UnityEngine;

public class AIController : MonoBehaviour
{
    /// <summary>
    /// Selects what RandomAttack does each cycle: punch and taser fire one animator trigger each,
    /// stick fires the gun through EnemyGunFire, and random picks one of three triggers.
    /// </summary>
    public enum animationType
    {
        punch = 0,
        stick = 1,
        taser = 2,
        random = 3
    }

    /// <summary>
    /// When set, the chase destination is the avatar-tagged sudoplayer instead of the target, and
    /// HealthController hands a dead flying enemy over to physics.
    /// </summary>
    public bool is_flying_enemy;
    SudoHover _sudohover;

    public Transform TVposition;
    private NavMeshAgent agent;
    /// <summary>
    /// Spawn position captured in Start; MoveToDefaultLocation returns here when the target is out
    /// of range and the guard is not alert.
    /// </summary>
    private Vector3 defaultLocation;
    /// <summary>
    /// Position at the previous chase or TV step; the distance from it is the per-frame
    /// displacement sent to the Translate parameter, so it depends on frame rate rather than being
    /// a speed per second.
    /// </summary>
    private Vector3 prevLocation;
    public Animator Anim;
    private GameObject player;
    private GameObject sudoplayer;
    public bool is_prisoner = false;
    public bool have_key = false;
    public bool have_card = false;
    public bool have_Gun = false;
    public bool Droping_Uniform = false;
    /// <summary>
    /// With the defaults (attack 2, sneak 3, run 4), a target 3.5 away makes the guard run at speed
    /// 4 while staying inside run range, and at 2 or less it may attack.
    /// </summary>
    public float AttackThreshold = 2.0f;
    public float runThreshold = 4f;
    public float movementThreshold = 1f;
    public bool hudOverride = false;
    public bool isDead = false;
    /// <summary>
    /// Tag of the preferred target; unless it equals the player tag, Update re-picks each frame
    /// between it and the player-tagged object by distance.
    /// </summary>
    public string PrimaryTarget_Tag = "";
    /// <summary>
    /// Starts at 100 so the guard counts as far away until the first measurement.
    /// </summary>
    private float DistanceFromPlayer = 100;
    public bool isEnabled = true;
    public string Target_Tag = "";
    public animationType type = animationType.punch;
    public bool SmartEnemy = false;
    public float SneakThreshHold = 3f;

    bool canDodge = true;
    public bool isNeedToChase = false;
    /// <summary>
    /// UpdateScale maps a hit distance between minimumDistance and this value onto a sight-cone Y
    /// scale between the two scale bounds below.
    /// </summary>
    private float maximumDistance = 14.5f;
    private float minimumDistanceScale = 0.005f;
    private float maximumDistanceScale = 1f;
    public GameObject[] RayCastPositions;
    private bool casual_mode = false;
    public bool isAlert = false;
    private EnemyPetrol enemyPetrolController;
    bool casual_mode_initiated = false;
    private EnemyShooting enemy_shoot;
    private EnemyGunFire enemy_gun_fire;
    public float bullet_damage;
    /// <summary>
    /// Fixed-step counters that thin out raycasts: the targeted ray runs every 2nd step, the
    /// forward ray every 25th.
    /// </summary>
    private int rayCastInterval = 0;
    private int rayCastInterval2 = 0;
    public GameObject lineofsight;
    private float minimumDistance = 0;
    /// <summary>
    /// Frame counter shared by MoveToTv and OldEnemyBehaviour; both refresh animator and attack
    /// state only when it is a multiple of 10.
    /// </summary>
    private int interval = 0;

    public bool isAttacking = false;
    private int attackID = 0;
    private Coroutine randomAttackRoutine;

    /// <summary>
    /// Starts this instance.
    /// </summary>
    /// <returns>The start.</returns>
    IEnumerator Start()
    {
        // Only the stick type fetches its gun components, so RandomAttack's gun fire and
        // animFireEvent depend on type being stick at start.
        if (animationType.stick == type)
        {
            enemy_gun_fire = gameObject.GetComponent<EnemyGunFire>();

            // Takes the first EnemyShooting found in the children, which animFireEvent later
            // shoots through.
            enemy_shoot = gameObject.GetComponentsInChildren<EnemyShooting>()[0];
        }

        Target_Tag = PrimaryTarget_Tag;
        player = GameObject.FindGameObjectWithTag(Target_Tag);
        sudoplayer = GameObject.FindGameObjectWithTag(Constants.TANK3D_TAG_AVATAR_PLAYER);
        agent = gameObject.GetComponent<NavMeshAgent>();
        defaultLocation = gameObject.transform.position;
        prevLocation = defaultLocation;
        // Disabled here and re-enabled after one physics step below; the agent.enabled guards
        // elsewhere skip path requests in that window.
        agent.enabled = false;

        enemyPetrolController = GetComponent<EnemyPetrol>();

        yield return new WaitForFixedUpdate();

        agent.enabled = true;
        // The attack loop runs for the object's life unless stopRandomAttack ends it, and it only
        // acts while isAttacking is set.
        randomAttackRoutine = StartCoroutine(RandomAttack());
        Anim.SetFloat("Translate", 0f);


        _sudohover = GetComponentInChildren<SudoHover>();
    }

    /// <summary>
    /// Resets the target.
    /// </summary>
    private void resetTarget()
    {
        // A tie keeps the primary target because only a strictly closer player-tagged object wins,
        // e.g. 5 against 5 picks PrimaryTarget_Tag.
        GameObject target1_player = GameObject.FindGameObjectWithTag(Constants.TANK3D_TAG_PLAYER);
        float target1_dist = Vector3.Distance(gameObject.transform.position, target1_player.transform.position);

        GameObject target2_player = GameObject.FindGameObjectWithTag(PrimaryTarget_Tag);
        float target2_dist = Vector3.Distance(gameObject.transform.position, target2_player.transform.position);

        if (target1_dist < target2_dist)
        {
            Target_Tag = Constants.TANK3D_TAG_PLAYER;
            player = target1_player;
        }
        else
        {
            Target_Tag = PrimaryTarget_Tag;
            player = GameObject.FindGameObjectWithTag(Target_Tag);
        }
    }

    /// <summary>
    /// Update this instance.
    /// </summary>
    private void Update()
    {
        if ((false == hudOverride) && (true == isEnabled))
        {
            if (PrimaryTarget_Tag != Constants.TANK3D_TAG_PLAYER)
            {
                // Runs every frame so a guard with a non-player primary target switches to the
                // player whenever the player comes closer.
                resetTarget();
            }

            if (isNeedToChase)
            {
                OldEnemyBehaviour();
            }

            // casual_mode_initiated is cleared right after, so MoveToTv runs once per
            // MovetoTVposition call while casual_mode stays set.
            if (casual_mode && casual_mode_initiated)
            {
                MoveToTv();
                casual_mode_initiated = false;
            }
        }
    }

    /// <summary>
    /// Moves to TV.
    /// </summary>
    void MoveToTv()
    {
        // With no TV there is nowhere to go, so the guard keeps its destination.
        if (!TVposition)
        {
            return;
        }

        float speedOfEnemy = Vector3.Distance(gameObject.transform.position, prevLocation);
        prevLocation = gameObject.transform.position;

        Anim.SetBool("SneakMode", true);
        agent.speed = 1;

        if (agent && agent.enabled)
        {
            agent.SetDestination(TVposition.position);
        }
        float turnSpeed = 2f;
        // Slerp by deltaTime times 2 turns only part of the way per call, about 3% of the
        // remaining angle at 60 fps.
        Quaternion rotationmatch = Quaternion.LookRotation(TVposition.position - gameObject.transform.position);
        gameObject.transform.rotation = Quaternion.Slerp(gameObject.transform.rotation, rotationmatch, Time.deltaTime * turnSpeed);

        // Shares the interval counter with the chase logic, so the Translate update happens on
        // every 10th call counted across both.
        if (interval % 10 == 0)
        {
            Anim.SetFloat("Translate", speedOfEnemy);
        }

        interval++;
    }

    /// <summary>
    /// Olds the enemy behaviour.
    /// </summary>
    void OldEnemyBehaviour()
    {
        DistanceFromPlayer = Vector3.Distance(gameObject.transform.position, player.transform.position);
        float speedOfEnemy = Vector3.Distance(gameObject.transform.position, prevLocation);
        prevLocation = gameObject.transform.position;

        // Speed switches on SneakThreshHold alone: beyond it the agent runs at 4 with acceleration
        // 8, within it the guard sneaks at 1.
        if (DistanceFromPlayer > SneakThreshHold)
        {
            Anim.SetBool("SneakMode", false);
            agent.acceleration = 8;
            agent.speed = 4;
        }
        else
        {
            Anim.SetBool("SneakMode", true);
            agent.speed = 1;
        }

        // Out of run range and not alert, the guard drops any attack and heads back to
        // defaultLocation; once alert, distance no longer sends it home.
        if (DistanceFromPlayer > runThreshold && false == isAlert)
        {
            stopAttack();
            MoveToDefaultLocation();
            Anim.SetFloat("Translate", 0f);
        }

        if (DistanceFromPlayer <= runThreshold || true == isAlert)
        {
            // Entry needs the target's Animator Translate above 5; isAlert then latches and
            // nothing in this class clears it, so later frames chase at any distance.
            if (player.GetComponent<Animator>().GetFloat("Translate") > 5f || isAlert == true)
            {
                isAlert = true;

                Color ai_light_red = Color.red;
                ai_light_red.a = 0.4f;

                if (null != lineofsight)
                {
                    // The sight cone is tinted red and then hidden while the chase lasts.
                    lineofsight.GetComponent<tk2dSprite>().color = ai_light_red;
                    lineofsight.SetActive(false);
                }

                if (agent && agent.enabled)
                {
                    agent.SetDestination(player.transform.position);
                    // A flying enemy overrides the first destination with the avatar-tagged
                    // sudoplayer in the same frame.
                    if(is_flying_enemy)
                    {
                        agent.SetDestination(sudoplayer.transform.position);
                    }
                    // A new random acceleration between 1 and 5 is drawn every frame, so the chase
                    // pace jitters.
                    agent.acceleration = Random.Range(1f, 5f);
                    Anim.SetBool("IsAngry", false);
                }

                float turnSpeed = 2f;
                Quaternion rotationmatch = Quaternion.LookRotation(player.transform.position - gameObject.transform.position);
                gameObject.transform.rotation = Quaternion.Slerp(gameObject.transform.rotation, rotationmatch, Time.deltaTime * turnSpeed);


                if (interval % 10 == 0)
                {
                    if (DistanceFromPlayer <= AttackThreshold)
                    {
                        GetComponent<EnemyController>().isInsideDodgeArea = true;

                        if (true == Constants.isAttackStart && true == SmartEnemy)
                        {
                            // Random.Range with ints excludes 10, so values 6 to 9 dodge, a 4 in
                            // 10 chance, and the rest attack.
                            if (Random.Range(0, 10) > 5)
                            {
                                Dodge();
                            }
                            else
                            {
                                isAttacking = true;
                                Anim.SetFloat("Translate", speedOfEnemy);
                            }
                        }
                        else
                        {
                            isAttacking = true;
                            Anim.SetFloat("Translate", speedOfEnemy);
                        }
                    }
                    else
                    {
                        GetComponent<EnemyController>().isInsideDodgeArea = false;
                        stopAttack();
                        isAttacking = false;
                        Anim.SetFloat("Translate", 1f);
                    }
                }
            }
        }

        interval++;
    }

    /// <summary>
    /// Fixeds the update.
    /// </summary>
    void FixedUpdate()
    {
        // Sight checks run only with a line-of-sight object and outside casual mode; the targeted
        // ray is used once the patrol controller reports contact with the player.
        if (lineofsight != null && casual_mode == false)
        {
            if (enemyPetrolController != null && enemyPetrolController.CollideToPlayer)
            {
                FindAndRaycastToPlayerSide();
            }
            else
            {
                RayCastToAllSide();
            }
        }
    }

    /// <summary>
    /// Finds the and raycast to player side.
    /// </summary>
    void FindAndRaycastToPlayerSide()
    {
        rayCastInterval++;

        if (rayCastInterval % 2 == 0)
        {
            RaycastHit hit;
            // The extra one unit is added to the direction, not the origin, so the ray tilts
            // upward less as the target gets farther away.
            Vector3 eyeToTarget = (player.transform.position - RayCastPositions[0].transform.position);

            // The hit distance rescales the sight cone even when the object hit is not the player.
            if (Physics.Raycast(RayCastPositions[0].transform.position, eyeToTarget + new Vector3(0, 1.0f, 0), out hit, 60))
            {
                GameObject who = hit.collider.gameObject;
                float hitDistance = Vector3.Distance(RayCastPositions[0].transform.position, hit.point);

                UpdateScale(hitDistance);

                // Checks the fixed player tag, not Target_Tag, so a sighting here concerns the
                // player-tagged object only.
                if (who.tag.Equals(Constants.TANK3D_TAG_PLAYER))
                {
                    Color ai_light_red = Color.red;
                    ai_light_red.a = 0.4f;
                    if (null != lineofsight)
                    {
                        lineofsight.GetComponent<tk2dSprite>().color = ai_light_red;
                    }


                    // Both flags are set, so Update starts OldEnemyBehaviour next frame and its
                    // alert branch skips the distance test.
                    isAlert = true;
                    isNeedToChase = true;
                }
            }
        }
    }

    /// <summary>
    /// Rays the cast to all side.
    /// </summary>
    void RayCastToAllSide()
    {
        // The distance is refreshed every fixed step; with no player it keeps its last value,
        // which starts at 100.
        if (player != null)
        {
            DistanceFromPlayer = Vector3.Distance(gameObject.transform.position, player.transform.position);
        }

        rayCastInterval2++;

        if (rayCastInterval2 % 25 == 0)
        {
            RaycastHit hit;

            if (Physics.Raycast(RayCastPositions[0].transform.position, transform.forward, out hit, 50))
            {
                float hitDistance = Vector3.Distance(RayCastPositions[0].transform.position, hit.point);
                UpdateScale(hitDistance);
            }
        }

        // Only raises isNeedToChase; the alert state is still decided in OldEnemyBehaviour.
        if (DistanceFromPlayer <= runThreshold)
        {
            isNeedToChase = true;
        }
    }

    /// <summary>
    /// Updates the scale.
    /// </summary>
    /// <param name="distance">Distance.</param>
    void UpdateScale(float distance)
    {
        // Example: a hit 7.25 away gives 7.25 / 14.5 = 0.5, so the Y scale is 0.005 + 0.5 × 0.995
        // ≈ 0.50; anything at or beyond 14.5 clamps to 1.
        float clampdist = (distance - minimumDistance) / (maximumDistance - minimumDistance);
        clampdist = Mathf.Clamp01(clampdist);

        Vector3 yScale = Vector3.one * maximumDistanceScale;
        Vector3 xzScale = Vector3.one * minimumDistanceScale;

        if (null != lineofsight)
        {
            // Only Y follows the distance; X and Z are reset to 1 each time.
            lineofsight.transform.localScale = new Vector3(1f, Vector3.Lerp(xzScale, yScale, clampdist).y, 1f);
        }
    }

    /// <summary>
    /// Dodge this instance.
    /// </summary>
    void Dodge()
    {
        // canDodge acts as a cooldown: one dodge blocks the next for 1 s until PlayDodge sets it
        // back.
        if (canDodge == true)
        {
            canDodge = false;
            StartCoroutine(PlayDodge());
        }
    }

    /// <summary>
    /// Plays the dodge.
    /// </summary>
    /// <returns>The dodge.</returns>
    IEnumerator PlayDodge()
    {
        // Uses the Animator on this object, which may differ from the Anim field.
        gameObject.GetComponent<Animator>().SetTrigger("Dodge");
        yield return new WaitForSeconds(1.0f);
        canDodge = true;
    }

    /// <summary>
    /// Stops the attack.
    /// </summary>
    void stopAttack()
    {
        // Clears the attack animation but not isAttacking, so RandomAttack keeps firing until a
        // caller clears that flag, as the out-of-range branch does.
        attackID = 0;
        Anim.SetBool("Attacking", false);
    }

    /// <summary>
    /// Updates the previous location.
    /// </summary>
    /// <returns>The previous location.</returns>
    IEnumerator updatePrevLocation()
    {
        // Records the position one second after being started.
        yield return new WaitForSeconds(1);
        prevLocation = gameObject.transform.position;
    }

    /// <summary>
    /// Randoms the attack.
    /// </summary>
    /// <returns>The attack.</returns>
    IEnumerator RandomAttack()
    {
        while (true)
        {
            // isDead is set by HealthController on death, which silences attacks without stopping
            // this loop.
            if (isAttacking && false == isDead)
            {
                if (type == animationType.taser)
                {
                    Anim.SetTrigger("TriggerAttack");
                }
                else if (type == animationType.punch)
                {
                    Anim.SetTrigger("TriggerAttack1");
                }
                else if (type == animationType.stick)
                {
                    // enemy_gun_fire is fetched in Start only for the stick type.
                    enemy_gun_fire.OnGunFired(bullet_damage);
                }
                else if (type == animationType.random)
                {
                    // Int Random.Range excludes 3, so each of the three triggers has a one in
                    // three chance.
                    int attackChoice = Random.Range(0, 3);
                    if (attackChoice == 0)
                    {
                        Anim.SetTrigger("TriggerAttack");
                    }
                    else if (attackChoice == 1)
                    {
                        Anim.SetTrigger("TriggerAttack1");
                    }
                    else if (attackChoice == 2)
                    {
                        Anim.SetTrigger("TriggerAttack2");
                    }
                }

                // AttackID is sent as 0 or 1 since the upper bound 2 is excluded; the field is
                // reset to 0 right after, but the animator keeps the value.
                attackID = Random.Range(0, 2);
                Anim.SetBool("Attacking", true);
                Anim.SetFloat("AttackID", attackID);
            }

            attackID = 0;
            // Waits between 0 and 3 seconds whether or not an attack fired, so attack timing is
            // irregular.
            float randomwait = Random.Range(0f, 3f);
            yield return new WaitForSeconds(randomwait);
        }
    }

    /// <summary>
    /// Stops the random attack.
    /// </summary>
    public void stopRandomAttack()
    {
        // Clearing the handle makes repeated calls do nothing.
        if (randomAttackRoutine != null)
        {
            StopCoroutine(randomAttackRoutine);
            randomAttackRoutine = null;
        }
    }

    /// <summary>
    /// Raises the attack start event.
    /// </summary>
    public void OnAttackStart()
    {
        // Sets the flag RandomAttack polls and mirrors it into the Attacking animator parameter.
        isAttacking = true;
        UpdateAttackStateMachine();
    }

    /// <summary>
    /// Raises the attack end event.
    /// </summary>
    public void OnAttackEnd()
    {
        // Attacking stays off until OldEnemyBehaviour sets isAttacking again on a later 10th frame
        // within range.
        isAttacking = false;
        UpdateAttackStateMachine();
    }

    /// <summary>
    /// Updates the attack state machine.
    /// </summary>
    void UpdateAttackStateMachine()
    {
        Anim.SetBool("Attacking", isAttacking);
    }

    /// <summary>
    /// Moves to default location.
    /// </summary>
    public void MoveToDefaultLocation()
    {
        if (agent && agent.enabled)
        {
            agent.SetDestination(defaultLocation);
        }
    }

    /// <summary>
    /// Players the is near.
    /// </summary>
    void PlayerIsNear()
    {
        if (agent && agent.enabled)
        {
            agent.SetDestination(player.transform.position);
        }
    }

    /// <summary>
    /// Attracts the enemy.
    /// </summary>
    public void AttractEnemy()
    {
        // Only latches isAlert; OldEnemyBehaviour still needs isNeedToChase before it chases.
        isAlert = true;
    }

    /// <summary>
    /// Casual_modes the off.
    /// </summary>
    public void casual_mode_off()
    {
        // Re-enables the FixedUpdate sight checks; the agent keeps its TV destination until the
        // chase logic sets another.
        casual_mode = false;
    }

    /// <summary>
    /// Raises the anim fire event.
    /// </summary>
    public void animFireEvent()
    {
        // enemy_shoot is fetched in Start only for the stick type.
        enemy_shoot.Shoot(bullet_damage);
    }

    /// <summary>
    /// determines if the guard is in casual mode or not
    /// </summary>
    /// <returns><c>true</c> if this instance is casual_mode; otherwise, <c>false</c>.</returns>
    public bool is_casual_mode()
    {
        return casual_mode;
    }

    /// <summary>
    /// moves to tv position
    /// </summary>
    public void MovetoTVposition()
    {
        // Update consumes the initiated flag on its next active frame, while casual_mode stays on
        // and suspends sight checks until casual_mode_off.
        casual_mode = true;
        casual_mode_initiated = true;
    }
}
