/*
 * Tracks hit points for a player or enemy object and turns each hit into sound, animation,
 * health-bar and death effects. getHitWithDamage is the entry point: it clamps health at zero,
 * scales the health bar, then runs player-only or enemy-only reactions chosen by the object's tag.
 * Enemy hits pause the AIController for about a second. Enemy death marks the AI dead and invokes
 * the onDeath callback, while onHit and onDeath subscribers receive the damaged object.
 */
using UnityEngine;
using System.Collections;
using System;

public class HealthController : MonoBehaviour
{
    public enum ObjectType
    {
        ENEMY,
        FURNITURE,
        PLAYER
    }

    public float health = 100f;
    private float TimeToReclaim = 5f;
    public BloodSplatterStickMan BloodSplatter;
    private int hits;
    public AudioClip hitSound;
    public AudioClip DeathSound;
    public AudioClip attackSound;
    public AudioClip attackSound2;
    public AudioClip hitVoice;

    /// <summary>
    /// Starting health copied in Start; the health-bar width is health divided by this.
    /// </summary>
    private float totalHealth;
    public float TotalHealth
    {
        get { return totalHealth; }
    }

    public bool canGiveBonus;

    public GameObject healthBar;
    public int DeathType;
    public ObjectType characterType;

    public Bonus.BonusType dropType;
    public int dropValue;
    public AudioClip footsteps;
    /// <summary>
    /// Both callbacks start as empty lambdas, so invoking them with no subscribers does nothing.
    /// </summary>
    public System.Action<GameObject> onDeath = (GameObject GO) => { };
    public System.Action<GameObject> onHit = (GameObject GO) => { };

    void Start()
    {
        totalHealth = health;
        // With a second attack clip set, each instance picks one of the two at a 50% chance.
        if (attackSound2 != null && UnityEngine.Random.Range(0, 2) == 0)
        {
            attackSound = attackSound2;
        }
    }

    void Update()
    {
    }

    public void getHitWithDamage(float damage, int DeathT)
    {
        // DeathType is stored even when the object is already dead.
        DeathType = DeathT;
        // Returning once health is zero makes the death branches run only once.
        if (health <= 0)
        {
            return;
        }
        health -= damage;
        if (health < 0)
        {
            health = 0;
        }

        if(healthBar!=null){
            // Example: 100 total health and a 30 hit gives an X scale of 0.7; at zero the bar's Y
            // and Z are zeroed too.
            healthBar.transform.localScale= new Vector3(health/totalHealth, healthBar.transform.localScale.y, healthBar.transform.localScale.z);
            if(health==0){
                healthBar.transform.localScale= new Vector3(health/totalHealth, 0, 0);
            }
        }

        if (gameObject.CompareTag(Constants.TANK3D_TAG_PLAYER))
        {
            if (health > 0)
            {
                playSound(hitSound);
                gameObject.GetComponentInChildren<Animator>().SetBool("GotHits", true);
                // GotHits is cleared by DisableHit after 0.1 s.
                Invoke("DisableHit", 0.1f);
            }
            else
            {
                playSound(hitSound);
                playSound(DeathSound);
                gameObject.GetComponentInChildren<Controller3DExample>().isDead = true; 
                gameObject.GetComponentInChildren<Animator>().SetBool("Attacking", false);
                gameObject.GetComponentInChildren<Animator>().applyRootMotion = true;
                gameObject.GetComponentInChildren<Animator>().SetInteger("State", 2);
            }

            // Runs for every hit on the player, fatal or not.
            FindObjectOfType<HudScript>().onPlayerHit(health, totalHealth);
        }

        if (gameObject.CompareTag(Constants.TANK3D_TAG_ENEMY))
        {
            // Plays whatever clip the AudioSource holds, on top of the one-shot sounds below.
            gameObject.GetComponent<AudioSource>().Play();
            if (health > 0)
            {
                if(onHit != null)
                {
                    onHit(gameObject);
                }
                playSound(hitSound);
                playSound(hitVoice);
                // Suspends the AIController through hudOverride for 1.12 s.
                StartCoroutine(playHitAnimation());
            }

            if (health <= 0)
            {
                BloodSplatter.gameObject.SetActive(true);
                gameObject.GetComponentInChildren<Animator>().applyRootMotion = true;
                GetComponent<AttackAnimationEventReciever>().disableWeaponObject();
                GetComponent<AIController>().isDead = true;
                playSound(hitSound);
                playSound(hitVoice);
                Invoke("PlayEnemyDeathSound", 0);
                
                // Destroys nothing itself; it only invokes onDeath.
                DelayedDestroy();

                if (GetComponent<AIController>().is_flying_enemy == true)
                {
                    GetComponent<Yfixing>().enabled = false;
                    GetComponent<Animator>().enabled = false;
                    // The added Rigidbody, with the Animator and Yfixing off, lets the body fall
                    // under physics with a mass of 100.
                    gameObject.AddComponent<Rigidbody>();

                    gameObject.GetComponent<Rigidbody>().mass = 100;
                }
            }
        }
    }

    void PlayEnemyDeathSound()
    {
        playSound(DeathSound);
    }

    void DisableHit()
    {
        gameObject.GetComponentInChildren<Animator>().SetBool("GotHits", false);
    }

    private void playSound(AudioClip sound)
    {
        GetComponent<AudioSource>().PlayOneShot(sound);
    }

    private void DelayedDestroy()
    {
        onDeath(gameObject);
    }

    IEnumerator playHitAnimation()
    {
        gameObject.GetComponent<AIController>().hudOverride = true;
        gameObject.GetComponent<Animator>().SetBool("Attacking", false);
        gameObject.GetComponent<Animator>().SetTrigger("GotHit");
        
        yield return new WaitForSeconds(1.12f);
        gameObject.GetComponent<AIController>().hudOverride = false;
    }

    public void playWalkSound()
    {
        if (footsteps != null)
        {
            playSound(footsteps);
        }
    }

    public void stopWalkingSound()
    {
    }

    public void playAttackSound()
    {
        playSound(attackSound);
    }

}
