/*
 * Drives the player from a joystick: each frame the input becomes a camera-relative facing and,
 * when FlyingBehavior reports flying, rigidbody forces; otherwise it sets animator walk states.
 * Public handlers start attacks, pushes, pulls and tool animations through animator parameters and
 * flags on Constants, and end timed actions with Invoke delays. While isAttacking or isDead is
 * set, Update returns at once, so movement pauses until the matching end handler clears it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class Controller3DExample : MonoBehaviour {

	public const float ROTATE_SPEED = 2.0f;	

	public float movementSpeed = 5f;
	public float runThreshold = 1f;
	public TrySelection tray;

	private AudioSource pull_sink, unlock_door_sound;
	public AudioSource footsteps;
	public Vector3 gravity;
	public CNAbstractController MovementJoystick;
	public GameObject HandAnim;
	public GameObject SuperMoveButton;
	public GameObject KickButton;
	public GameObject PunchButton;
	public CNJoystick playerjoystick;
	private CharacterController _characterController;
	private Transform _mainCameraTransform, _transformCache, _playerTransform;
	public Animator playerAnim;
	public Transform characterControllerCenterSource;
	public Vector3 centerFixOffset;
	public bool isDead, is_sink_in_hand;
	public GameObject sinktohide, DoorToUnlock;
	public WeaponCollisionCheck[] weapons;
	public tk2dUIProgressBar SuperMoveBar;
	FlyingBehavior FB;
	Rigidbody rigidbody;
	int AttackID = 1;
	int interval;
	public bool isAttacking;

	// Use this for initialization
	void Awake()
	{
		rigidbody = GetComponent<Rigidbody>();
		FB = GetComponent<FlyingBehavior>();
		if(HandAnim!=null)
		{
			LeanTween.moveLocalX(HandAnim,-100.0f,0.5f).setLoopPingPong().setUseEstimatedTime(true);
		}
	}

	/// <summary>
	/// Throws if no object carries the PullPushSound or LockedDoor tag, since GetComponent is then
	/// called on null.
	/// </summary>
	void Start()
	{
		pull_sink = GameObject.FindGameObjectWithTag("PullPushSound").GetComponent<AudioSource>();
		unlock_door_sound = GameObject.FindGameObjectWithTag("LockedDoor").GetComponent<AudioSource>();
		// Get the main camera
		_mainCameraTransform = Camera.main.GetComponent<Transform>();
		
		// The transform is cached for better performance (see http://unity3d.com/support/documentation/ScriptReference/Component-transform.html)
		_transformCache = GetComponent<Transform>();
		
		// This allows our character to be controlled relative to its current rotation
		_playerTransform = transform;
	}
	
	// Update is called once per frame
	void Update()
	{
		if(isAttacking || isDead)
			return;

		// The dead zone below zeroes stick lengths under 0.4: input (0.2, 0.3) gives f = 0.36 and
		// no thrust, while full tilt (0.6, 0.8) gives f = 1 and a forward force of 10 times
		// jetpackForce.
		if(FB && FB.isFlying)
		{
			Vector3 move = new Vector3(MovementJoystick.GetAxis ("Horizontal"),0.0f,MovementJoystick.GetAxis ("Vertical"));
			
			CommonMovementMethod(move);
			
			float f = Mathf.Sqrt(move.z*move.z+ move.x*move.x);
			
			
			if(f > 0.0f && f < 0.4f)
			{
				f = 0;
			}
			
			rigidbody.AddForce(_playerTransform.forward *(f*10f*FB.jetpackForce)); 
			
			if(FB.isJetPackOn)
			{
				rigidbody.AddForce(Vector3.up*FB.jetpackForce);
			}	
		}
		else
		{
			
			Vector3 move = new Vector3(MovementJoystick.GetAxis ("Horizontal"),0.0f,MovementJoystick.GetAxis ("Vertical"));
			
			CommonMovementMethod(move);
		
			// runThreshold is compared with the raw stick length, so with the default of 1 only a
			// near-full tilt switches to state 1.
			if(move.magnitude>runThreshold)
			{
				playerAnim.SetInteger("State",1);
			}
			else
			{
				footsteps.Stop();
				playerAnim.SetInteger("State",0);		
			}
			
			if(interval%10 == 0)
			{
				float f = Mathf.Sqrt(move.z*move.z+ move.x*move.x);
				
				
				if(f > 0.0f && f < 0.4f)
				{
					f = 0;
				}
				
				// Translate is f scaled by 6, so full tilt sends 6 and a dead-zone input sends 0.
				playerAnim.SetFloat ("Translate",f*6.0f);
			}
			
			Vector3 center = playerAnim.transform.InverseTransformPoint(characterControllerCenterSource.transform.position);
			
			center.y = 1.0f;
			
			// Keeps the player from sinking below y = 0: at y = -0.5 it is moved up by 0.5.
			if(transform.position.y< 0.0f)
			{
				transform.Translate(0.0f,-transform.position.y,0.0f);
			}	
		}
	}


	
	/// <summary>
	/// Takes 2D input and maps its y onto the world z axis before the shared facing logic.
	/// </summary>
	void MoveWithEvent(Vector3 inputMovement)
	{
		
		Vector3 movement = new Vector3(inputMovement.x,0.0f,inputMovement.y);
		
		CommonMovementMethod(movement);
		
	}
	
	/// <summary>
	/// Rotates input by the camera, drops the vertical part and normalizes, so only direction
	/// matters; a zero input stays zero and RotateCoroutine then exits at once.
	/// </summary>
	void CommonMovementMethod(Vector3 movement)
	{
		// We are using the camera's forwards and right vectors as offsets from the player's movement
		movement = _mainCameraTransform.TransformDirection(movement);
		movement.y = 0;
		movement.Normalize ();

		FaceDirection(movement);
	}


	public void FaceDirection(Vector3 direction) 
	{
		// Stopping by name first keeps a single rotation running, since this is called every
		// frame.
		StopCoroutine("RotateCoroutine");
		StartCoroutine("RotateCoroutine", direction);
	}
	
	IEnumerator RotateCoroutine(Vector3 direction) 
	{
		if (direction == Vector3.zero) yield break;
		
		var lookRotation = Quaternion.LookRotation(direction);
		
		while (true)
		{
			// A Lerp factor of 1 snaps straight to the target; the loop then waits a frame and
			// ends once forward is within a squared distance of 0.2 of the direction.
			_playerTransform.rotation = Quaternion.Lerp(_playerTransform.rotation, lookRotation, 1.0f);
			
			yield return null;
			Vector3 remaining = direction - _playerTransform.forward;
			
			if (remaining.sqrMagnitude <= 0.2f)
				break;
		}
	}
	
	/// <summary>
	/// Locks attacks and movement for 2 seconds until EnableButtons runs, while the super move
	/// button stays disabled until EnableSuperMove has finished lowering the bar.
	/// </summary>
	public void OnSuperMoveStart()
	{
		isAttacking = true;
		UpdateAttackStateMachine();
		playerAnim.SetInteger("AttackType",3);
		Invoke("EnableButtons",2.0f);
		
		if(KickButton.activeSelf)
		{
			KickButton.GetComponentInChildren<BoxCollider>().enabled = false;
		}
		
		PunchButton.GetComponentInChildren<BoxCollider>().enabled = false;
		SuperMoveButton.GetComponentInChildren<BoxCollider>().enabled = false;
		StartCoroutine(EnableSuperMove());
		playerjoystick.enabled = false;
	}
	
	public void EnableButtons()
	{
		OnSuperMoveEnd();
		
		if(KickButton.activeSelf)
		{
			KickButton.GetComponentInChildren<BoxCollider>().enabled = true;		
		}
		if(PunchButton.activeSelf)
		{
			PunchButton.GetComponentInChildren<BoxCollider>().enabled = true;	
		}
		
		if(playerjoystick.gameObject.activeSelf)
		{
			playerjoystick.enabled = true;		
		}
	}
	
	public void OnSuperMoveEnd()
	{
		isAttacking = false;
		UpdateAttackStateMachine();
		playerAnim.SetFloat("AttackVal",0.0f);
	}	
	
	/// <summary>
	/// Second step of a pull, run 1 second after OnPull: clears the pull flag and, if the sink is
	/// held, parents it to the BrokenSink-tagged object with rotation frozen, then releases it 2
	/// seconds later.
	/// </summary>
	public void OnSinkPullStart()
	{
		OnPullEnd();
		if(is_sink_in_hand)
		{
			sinktohide.transform.parent = GameObject.FindGameObjectWithTag("BrokenSink").transform;
			sinktohide.transform.localPosition = Vector3.zero;
			sinktohide.transform.localRotation = Quaternion.identity;
			sinktohide.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.None;
			sinktohide.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeRotation;
			
			Invoke("OnSinkPullEnd",2.0f);
		}
	}
	
	public void OnPull()
	{
		playerAnim.SetTrigger("Pull");
		Constants.PullButtonPressed = true;
		if(is_sink_in_hand)
		{
			pull_sink.Play();
		}
		Invoke("OnSinkPullStart",1.0f);
	}
	
	public void OnPush()
	{
		playerAnim.SetTrigger("Push");
		Constants.PushButtonPressed = true;
		Invoke("OnPushEnd",2.0f);
	}
	
	
	public void OnPushEnd()
	{
		Constants.PushButtonPressed = false;
	}
	
	public void OnPullEnd()
	{
		Constants.PullButtonPressed = false;
	}
	
	public void OnClimb()
	{
		playerAnim.SetTrigger("Climb");
	}
	
	public void OnWrench()
	{
		playerAnim.SetTrigger("Wrench");
	}
	public void OnFile()
	{
		// Filing only plays inside the door collider and while cuts remain above 0.
		if(Constants.InDoorCollider && Constants.FileCutRemains>0)
		{
			playerAnim.SetTrigger("File");
		}
	}

	public void HitWithRod()
	{
		playerAnim.SetTrigger("Rod");
	}

	public void Crawl()
	{
		playerAnim.SetTrigger("Crawl");
	}

	public void HitWithHammer()
	{
		playerAnim.SetTrigger("Hammer");
	}

	public void OnDoorUnlocked()
	{
		if(DoorToUnlock!=null)
		{
			Invoke("DoorUnlocked",3.0f);
			playerAnim.SetTrigger("File");
		}
	}
	
	/// <summary>
	/// Checked again because the door may be gone by the time the 3-second delay ends.
	/// </summary>
	void DoorUnlocked()
	{
		if(DoorToUnlock)
		{	
			DoorToUnlock.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.None;
			unlock_door_sound.Play();
			Constants.firsttimedoorunlocked = true;
		}
	}
	
	/// <summary>
	/// Detaches the sink, makes it solid, turns gravity on and throws it forward with a force of
	/// 2000.
	/// </summary>
	public void OnSinkPullEnd()
	{
		sinktohide.GetComponent<Collider>().isTrigger = false;
		sinktohide.transform.parent = null;
		sinktohide.GetComponent<Rigidbody>().AddForce(transform.forward*2000);
		sinktohide.GetComponent<Rigidbody>().useGravity = true;
		is_sink_in_hand = false;
	}
	
	/// <summary>
	/// Each start handler sets an AttackType and blocks movement; the matching end handler resets
	/// AttackVal to 0.
	/// </summary>
	public void OnAtackStart()
	{
		isAttacking = true;
		UpdateAttackStateMachine();
		playerAnim.SetInteger("AttackType",0);
	}
	
	public void OnKickAtackStart()
	{
		isAttacking = true;
		UpdateAttackStateMachine();
		playerAnim.SetInteger("AttackType",1);
	}
	
	public void OnKickAtackEnd()
	{
		isAttacking = false;
		UpdateAttackStateMachine();
		playerAnim.SetFloat("AttackVal",0.0f);
	}
	
	public void OnAtackEnd()
	{
		isAttacking = false;
		UpdateAttackStateMachine();
		playerAnim.SetFloat("AttackVal",0.0f);
	}
	
	public void OnDownDefenseStart()
	{
		isAttacking = true;
		UpdateAttackStateMachine();
		playerAnim.SetInteger("AttackType",2);
	}
	
	public void OnDownDefenseEnd()
	{
		isAttacking = false;
		UpdateAttackStateMachine();
		playerAnim.SetFloat("AttackVal",0.0f);
	}
	
	public int RandomKick()
	{
		// Range(0,100) returns 0 to 99, so 51 to 99 (49 of 100 values) give 1 and the rest give 4.
		if(UnityEngine.Random.Range(0,100) >50)
		{
			return 1;
		}
		else
		{
			return 4;
		}
	}
	
	IEnumerator EnableSuperMove()
	{
		int j = 0;
		float i =1.0f;
		// Runs 101 steps of 0.1 seconds, about 10 seconds, lowering the bar value from 1 by 0.01
		// each step to about 0 before the button is re-enabled.
		while(j<=100)
		{
			SuperMoveBar.Value = i;
			i-=0.01f;
			j++;
			yield return new WaitForSeconds(0.1f);
		}
		
		if(SuperMoveButton!=null && SuperMoveButton.activeSelf)
		{
			if(SuperMoveButton.GetComponentInChildren<BoxCollider>()!=null)
			{
				SuperMoveButton.GetComponentInChildren<BoxCollider>().enabled = true;					
			}
		}
	}

	/// <summary>
	/// Mirrors isAttacking into the animator's Attacking bool and Constants.isAttackStart so both
	/// stay in step.
	/// </summary>
	void UpdateAttackStateMachine()
	{
		Debug.Log("playerAnim.GetFloat('AttackVal'): " + playerAnim.GetFloat("AttackVal"));
		playerAnim.SetBool("Attacking", isAttacking);
		Constants.isAttackStart = isAttacking;
	}
}
