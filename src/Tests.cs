using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FollowPlayer : MonoBehaviour
{

    public bool followYHeight;
    public GameObject target;
    public Vector3 offset;
    public float rightBarrier = 1000f;
    public float upBarrier = 1000f;
    public float downBarrier = -1000f;
    private Vector3 targetPos;
    private bool movingToPosition;
    private float interpVelocity;

    // Use this for initialization
    void Start()
    {
        targetPos = transform.position;
        // Widens the orthographic view by 10% on screens narrower than about 5:3 (for example 4:3
        // = 1.333 or 16:10 = 1.6), so less of the level is cut off at the sides. 16:9 = 1.777
        // keeps the authored size.
        if ((float)Screen.width / Screen.height < 1.6666666f)
        {
            GetComponent<Camera>().orthographicSize *= 1.1f;
        }
    }

    // Update is called once per frame
    void FixedUpdate()
    {
        if (target)
        {
            Vector3 posNoZ = transform.position;
            // Uses the target's z so the distance is measured only in the 2D plane. The camera's
            // own z is never changed by this step.
            posNoZ.z = target.transform.position.z;

            Vector3 targetDirection = (target.transform.position - posNoZ);

            interpVelocity = targetDirection.magnitude * 10f;

            // targetPos steps toward the target at ten times the remaining distance per second. At
            // 50 physics steps a second (deltaTime 0.02) that is 20% of the gap per step.
            // LateUpdate then lerps the camera a further 20% toward targetPos plus offset, so the
            // camera eases in twice.
            targetPos = transform.position + (targetDirection.normalized * interpVelocity * Time.deltaTime);

        }
    }

    void LateUpdate()
    {

        // While a scripted MoveTo is running or has finished, following stays off until ReleaseCam
        // clears movingToPosition.
        if (target && !movingToPosition)
        {
            // update position
            if (followYHeight)
            {
                transform.position = Vector3.Lerp(transform.position, (targetPos + offset), 0.2f);
            }
            else
            {
                // With followYHeight off, only x follows the player. y stays where it is, apart
                // from the up and down barrier clamps below.
                transform.position = new Vector3((Vector3.Lerp(transform.position, (targetPos + offset), 0.2f)).x, transform.position.y, transform.position.z);
            }
            //follow limbo
            if (transform.position.x > rightBarrier)
            {
                transform.position = new Vector3(rightBarrier, transform.position.y, transform.position.z);
            }
            else if (transform.position.x < 1.1f)
            {
                transform.position = new Vector3(1.1f, transform.position.y, transform.position.z);
            }

            //auf und ab limbo
            if (transform.position.y > upBarrier)
            {
                transform.position = new Vector3(transform.position.x, upBarrier, transform.position.z);
            }
            if (transform.position.y < downBarrier)
            {
                transform.position = new Vector3(transform.position.x, downBarrier, transform.position.z);
            }
        }

    }

    public void SetTarget(GameObject target)
    {
        this.target = target;
    }

    /// <summary>
    /// Starts a scripted camera move and stops player following. Following does not come back when
    /// the move ends; a trigger must call ReleaseCam.
    /// </summary>
    public void MoveToPosition(Vector3 targetPosition, float moveTimespan = 3)
    {
        movingToPosition = true;
        StartCoroutine(MoveTo(targetPosition, moveTimespan));
    }

    /// <summary>
    /// Freezes player input on whichever movement component the tagged Player has, waits 0.3 s,
    /// lerps the camera over moveTimespan, then waits 0.3 s more and unfreezes. Both the freeze and
    /// the unfreeze expect an object tagged Player to exist.
    /// </summary>
    IEnumerator MoveTo(Vector3 targetPosition, float moveTimespan)
    {
        if(GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerMovement>() != null)
        {
            GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerMovement>().moving = false;
        }
        if(GameObject.FindGameObjectWithTag("Player").GetComponent<SpecialPlayerMovement>() != null)
        {
            GameObject.FindGameObjectWithTag("Player").GetComponent<SpecialPlayerMovement>().moving = false;
        }

        yield return new WaitForSeconds(0.3f);

        float moveTime = moveTimespan;
        Vector3 startPos = transform.position;
        while (moveTime > 0)
        {
            yield return new WaitForEndOfFrame();
            moveTime -= Time.deltaTime;
            // The lerp goes from targetPosition toward startPos, so it is driven by the remaining
            // fraction: with 3 s left of 3 it sits at the start, and with 0 left it sits at the
            // target. The last step can overshoot past zero, so the position is set exactly after
            // the loop.
            transform.position = Vector3.Lerp(targetPosition, startPos, moveTime / moveTimespan);

        }

        transform.position = targetPosition;

        yield return new WaitForSeconds(0.3f);

        if(GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerMovement>() != null)
        {
            GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerMovement>().moving = true;
        }
        if (GameObject.FindGameObjectWithTag("Player").GetComponent<SpecialPlayerMovement>() != null)
        {
            GameObject.FindGameObjectWithTag("Player").GetComponent<SpecialPlayerMovement>().moving = true;
        }
    }

    public void ReleaseCam()
    {
        movingToPosition = false;
    }


}
public class FollowPlayerWithOffSet : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

}
public class PlayerManager : MonoBehaviour
{
    public PlayerForm currentForm;
    public GameObject playerPrefab1;
    public GameObject playerPrefab2;
    public GameObject playerPrefab3;
    public GameObject playerPrefab4;
    public GameObject playerPrefab5;
    private GameObject currentPlayerObject;
    private GameObject playerCam;

    // Use this for initialization
    void Start()
    {
        playerCam = GameObject.FindGameObjectWithTag("MainCamera");
    }

    public void InstantiatePlayer()
    {
        changePlayerForm(currentForm);
    }

    /// <summary>
    /// Replaces the current player object with a new instance of the prefab for the given form at
    /// the same position, then points the camera at it. The threeQuarter form always spawns rotated
    /// 90° about z rather than copying the old rotation.
    /// </summary>
    public void changePlayerForm(PlayerForm form)
    {
        if (currentPlayerObject == null)
        {
            // On the first call there is no cached object yet, so the one tagged Player in the
            // scene is used as the object to replace.
            currentPlayerObject = GameObject.FindGameObjectWithTag("Player");
        }
        // The position and rotation are read before Destroy. Destroy only takes effect at the end
        // of the frame, so the transform is still readable for the Instantiate calls below.
        Transform tempTran = currentPlayerObject.transform;
        GameObject newPlayerObject = null;

        switch (form)
        {
            case PlayerForm.full:
                newPlayerObject = Instantiate(playerPrefab1, tempTran.position, tempTran.rotation);
                break;
            case PlayerForm.threeQuarter:
                newPlayerObject = Instantiate(playerPrefab2, tempTran.position, Quaternion.Euler(new Vector3(0, 0, 90)));
                break;
            case PlayerForm.half:
                newPlayerObject = Instantiate(playerPrefab3, tempTran.position, tempTran.rotation);
                break;
            case PlayerForm.quarter:
                newPlayerObject = Instantiate(playerPrefab4, tempTran.position, tempTran.rotation);
                break;
            case PlayerForm.seed:
                newPlayerObject = Instantiate(playerPrefab5, tempTran.position, tempTran.rotation);
                break;
        }

        Destroy(currentPlayerObject);

        currentPlayerObject = newPlayerObject;
        currentForm = form;

        // The camera keeps following the destroyed object unless it is retargeted here.
        playerCam.GetComponent<FollowPlayer>().SetTarget(currentPlayerObject);


    }

}
public class PlayerMovement : MonoBehaviour 
{
	public float forceModifier;
	public float maxSpeedX;
	public bool currentlyStandingStill;
	public bool flatOnGround;
	public LayerMask checkIfFlatLayers;
	public PlayerForm currentForm;
	public bool moving;

	private PlayerManager playMan;
	private Vector2 currentInput = Vector2.zero;
	private List<Transform> collidingTransforms = new List<Transform> ();
	private Rigidbody2D rb2d;
	private bool colliding;
	private bool soundCoolDown;
	private float startModifier;
	private Transform leftForceLocation;
	private Transform rightForceLocation;
	private List<Transform> flatOnGroundChecker = new List<Transform>();
	private bool coroutineRunning;
	private List<ParticleSystem> particleSystems = new List<ParticleSystem>();
	private bool juiceReady;

	// Use this for initialization
	void Start () 
	{
        playMan = (GameObject.FindGameObjectWithTag("GameManager").GetComponent<PlayerManager>());

        rb2d = GetComponent<Rigidbody2D> ();
		if (transform.FindChild ("LeftForceLocation")) 
		{
			leftForceLocation = transform.FindChild ("LeftForceLocation");
		}
		if (transform.FindChild ("RightForceLocation")) 
		{
			rightForceLocation = transform.FindChild ("RightForceLocation");
		}

        startModifier = forceModifier;

        foreach (Transform child in gameObject.transform)
		{
			if((child.CompareTag ("GroundCheck")))
			{
				flatOnGroundChecker.Add (child);
			}
		}
		foreach (ParticleSystem system in GetComponentsInChildren<ParticleSystem>()) 
		{
			particleSystems.Add (system);
		}
		moving = true;
	}

	// Update is called once per frame
	void Update ()
    {
        if (moving) 
		{
			CheckIfColliding();
			UpdateInput();
			CheckIfFlatOnGround ();
			// Stuck prevention starts only when the body has nearly stopped (speed ≤ 0.01) while a
			// ground check hits. currentlyStandingStill keeps a second coroutine from starting
			// until the first one ends.
			if ((rb2d.velocity.magnitude <= 0.01f) && flatOnGround) 
			{
				if(!currentlyStandingStill)
				{
					currentlyStandingStill = true;
					StartCoroutine (StartStuckPrevention ());
				}


			}
		}
    }

    /// <summary>
    /// Waits a short random time, or 0.05 s for the half form, then boosts the torque factor
    /// elevenfold for the rolling forms. It then waits until the player presses a direction, and
    /// for the half form also gives a one-off push at the side force point. The boost lasts until
    /// 0.2 s after that input.
    /// </summary>
    IEnumerator StartStuckPrevention()
    {
        if (currentForm != PlayerForm.half)
        {
            yield return new WaitForSeconds(Random.Range(0.3f, 0.6f));
        }
        else
        {
            yield return new WaitForSeconds(0.05f);
        }

		if (currentForm == PlayerForm.full ||  currentForm == PlayerForm.threeQuarter || currentForm == PlayerForm.seed)
        {
            
			// With startModifier 5, for example, torque uses 55 until the reset below. The stored
			// startModifier is what restores it.
			forceModifier *= 11;

        }
		while (Mathf.Abs (Input.GetAxis ("Horizontal")) < 0.05f)
		{
			yield return new WaitForEndOfFrame ();
		}
		if (currentForm == PlayerForm.half) 
		{
			if (Input.GetAxis ("Horizontal") <= -0.05f) 
			{
				// The half form is flipped by a push at the left or right force point. Because
				// currentInput.x is negative here, the push direction flips too. Both force points
				// must exist as children for this form.
				rb2d.AddForceAtPosition (new Vector2 (1.2f, -1f) * 100 * currentInput.x, leftForceLocation.position);
			} else if (Input.GetAxis ("Horizontal") >= 0.05f) 
			{
				rb2d.AddForceAtPosition (new Vector2 (1.2f, 1f) * 100 * currentInput.x, rightForceLocation.position);
			}
		}

        yield return new WaitForSeconds(0.2f);
        forceModifier = startModifier;
    
        currentlyStandingStill = false;
        
    }


    void FixedUpdate()
	{
		if (colliding && moving) 
		{
            // The torque is negative for positive input, so pressing right spins the body
            // clockwise and it rolls right. Torque is only applied while touching something, so
            // input does nothing in the air.
            rb2d.AddTorque (-1f * currentInput.x * forceModifier);
            // Only horizontal speed is capped, and the sign is kept. Vertical speed from falls is
            // left untouched.
            if (Mathf.Abs(rb2d.velocity.x) > maxSpeedX)
            {
                if (Mathf.Sign(rb2d.velocity.x) == 1)
                {
                    rb2d.velocity = new Vector2(maxSpeedX, rb2d.velocity.y);

                }
                else
                {
                    rb2d.velocity = new Vector2(-maxSpeedX, rb2d.velocity.y);
                }
            }
           
		}
	}


	void OnCollisionEnter2D(Collision2D other)
	{
		if (!collidingTransforms.Contains (other.gameObject.transform))
        {
            collidingTransforms.Add(other.gameObject.transform);
        }
		
	}

	void OnCollisionExit2D(Collision2D other)
	{
		if (collidingTransforms.Contains (other.gameObject.transform))
        {
            collidingTransforms.Remove(other.gameObject.transform);
        }
	}

	IEnumerator ResetSoundCoolDown()
	{
		yield return new WaitForSeconds (0.2f);
		soundCoolDown = false;
	}

	public void CheckIfColliding()
	{
		if (collidingTransforms.Count > 0)
		{
            // Juice plays once per landing. JuiceUp re-arms juiceReady after the player has been
            // airborne for more than 0.05 s, and it is cleared here as soon as one stopped system
            // starts.
            if (juiceReady)
			{
                foreach (ParticleSystem system in particleSystems)
                {
					if (!system.isPlaying)
					{
						if(!soundCoolDown)
						{
							SoundManager.instance.playMatschSound ();
							soundCoolDown = true;
							StartCoroutine (ResetSoundCoolDown ());
						}
                        system.Play();
                        juiceReady = false;


					}

                }
				
			}
			colliding = true;
        }
		else 
		{
			if (!coroutineRunning)
			{
				StartCoroutine (JuiceUp ());
			}
			colliding = false;
		}
	}

	/// <summary>
	/// Runs while the player is airborne. It first waits for a particle system to finish, then
	/// counts the time until contact again. Only airtime longer than 0.05 s arms the next landing
	/// splash, so small bounces do not retrigger it. coroutineRunning stops duplicates from
	/// starting.
	/// </summary>
	IEnumerator JuiceUp()
	{
        coroutineRunning = true;
        float timeCounter = 0.05f;
        bool particlesRunning = true;
        while (particlesRunning)
        {
            yield return new WaitForEndOfFrame();
            foreach (ParticleSystem system in particleSystems)
            {
                if (!system.IsAlive())
                {
                    particlesRunning = false;
                }
            }
        }

        while (!colliding)
		{
			yield return new WaitForEndOfFrame ();
			timeCounter -= Time.deltaTime;
		}

		if (timeCounter < 0) 
		{
			juiceReady = true;
		}

        coroutineRunning = false;
	}

	private void UpdateInput()
	{
		currentInput.x = Input.GetAxis ("Horizontal");
	}

	private void CheckIfFlatOnGround()
	{
		foreach (Transform check in flatOnGroundChecker) 
		{
			// Any one ground-check child that hits the given layers counts as flat on the ground.
			// The first hit ends the check early.
			if (Physics2D.Linecast (transform.position, check.position, checkIfFlatLayers)) 
			{
				// Emits a burst only on the change from not flat to flat, so lying still does not
				// spray every frame.
				if (!flatOnGround) 
				{
					foreach(ParticleSystem system in particleSystems)
					{
						system.Emit (5);
						if (!soundCoolDown) 
						{
							SoundManager.instance.playMatschSound ();
							soundCoolDown = true;
							StartCoroutine (ResetSoundCoolDown ());
						}
					}
				}
				flatOnGround = true;
				return;
			}
		}
			// When no check hits, all juice particles are stopped.
			foreach(ParticleSystem system in particleSystems)
			{
				system.Stop();
			}
		flatOnGround = false;
	}
}
public class ProgressManager : MonoBehaviour 
{
    public Animator introAnim;
	public GameObject[] trashObjects;
    public GameObject particles;
	public textAppear instruction;
	private GameObject player;

    void Start () 
	{
        StartCoroutine(PlayStartAnimation());
    }

    /// <summary>
    /// Intro order: trash falls, the bin is controlled until beingControlled clears, the trash is
    /// frozen by removing its Rigidbody2D, and the objects inside the can are collected. They then
    /// get new bodies and a push of 40 to the right, and the player spawns and gets a tip-over
    /// spin. After 1 s the spilled trash is frozen again.
    /// </summary>
    IEnumerator PlayStartAnimation()
    {
        yield return new WaitForEndOfFrame();
        yield return new WaitForSeconds(3f);
		SoundManager.instance.playMuellFall ();
		foreach (GameObject component in trashObjects) 
        {
			if (component.GetComponent<RandomStart> () != null) 
			{
                component.GetComponent<RandomStart>().Enable();
            }
            
        }
        yield return new WaitForSeconds(1f);
        particles.SetActive(true);
        yield return new WaitForSeconds(1.1f);
		instruction.Do ();
		TrashControl can = GameObject.FindGameObjectWithTag("TrashCan").GetComponent<TrashControl>();
        can.StartControl();
        while (can.beingControlled)
        {
            yield return new WaitForEndOfFrame();
        }
        foreach (GameObject component in trashObjects)
        {
			if(component != null)
			{
				Destroy(component.GetComponent<Rigidbody2D>());
			}
            
        }

        yield return new WaitForSeconds(1.1f);
        can.gameObject.GetComponentInChildren<ParticleSystem>().Emit(5);
        yield return new WaitForSeconds(0.9f);
        yield return new WaitForSeconds(0.2f);
        // The items are copied into a list first because reparenting and adding bodies could
        // change what the can's insideObjects holds while it is being looped over.
        List<GameObject> trashes = new List<GameObject>();
        
        foreach (GameObject item in GameObject.FindGameObjectWithTag("TrashCan").GetComponent<CheckWhatsInside>().insideObjects)
        {
			if (item != null) 
			{
				trashes.Add (item);
			}
            
        }
        foreach (GameObject item in trashes)
        {
			if (item != null) 
			{
                // Each item is detached from the can so its new Rigidbody2D moves it on its own
                // rather than with the can.
                item.transform.SetParent(null);
                Rigidbody2D rb2d = item.AddComponent<Rigidbody2D>();
                rb2d.AddForce(new Vector2(40, 0));
            }
            
        }

		GameObject.FindGameObjectWithTag ("GameManager").GetComponent<PlayerManager> ().InstantiatePlayer ();
		yield return new WaitForSeconds (0.1f);
        GameObject.FindGameObjectWithTag("Player").GetComponent<Rigidbody2D>().AddTorque(-20);
        yield return new WaitForSeconds(0.1f);
        SoundManager.instance.playMeloneKommtRaus();
        SoundManager.instance.playMusik1();
       
        yield return new WaitForSeconds(1f);
        foreach (GameObject item in trashes)
        {
			if (item != null) 
			{
				Destroy (item.GetComponent<Rigidbody2D> ());
				Debug.Log (item.name);
			}
            
        }
    }



}
public class RandomStart : MonoBehaviour
{
    private Rigidbody2D rb2d;
    public bool randomizeStart;
    // Use this for initialization
    void Start()
    {
        rb2d = GetComponent<Rigidbody2D>();
    }

    /// <summary>
    /// Turns the kinematic trash into a dynamic body so gravity takes hold. With randomizeStart it
    /// also gets a small random spin and an upward push, so the pieces do not fall in step.
    /// </summary>
    public void Enable()
    {
        rb2d.bodyType = RigidbodyType2D.Dynamic;
        if (randomizeStart)
        {
            rb2d.AddTorque(Random.Range(-1f, 1f));
            rb2d.AddForce(new Vector2(0, Random.Range(0f, 4)));
        }
  
    }





}
public class SetCameraOffset : MonoBehaviour 
{
	public bool dontSetOffset;
	public Vector3 newOffset;
	public bool followYHeight;
	public bool setRightBarrier;
	public float rightBarrier;
	public bool setUpBarrier;
	public float upBarrier;
	public bool setDownBarrier;
	public float downBarrier;
	public bool changeCameraZoom;
	public float targetZoom;
	public bool triggerTest;
	public bool releaseCam;
	
	public bool moveCameraToLocation;
	public Transform targetPosition;
	public float camMoveTime;

	private FollowPlayer cameraFollowScript;
	private bool triggered;
	private CamZoom camZoom;
	private float startRightBarrier;
	private float startUpBarrier;
	private float startDownBarrier;
	private float startZoom;

	// Use this for initialization
	void Start () 
	{
		cameraFollowScript = GameObject.FindGameObjectWithTag ("MainCamera").GetComponent<FollowPlayer> ();
		camZoom = GameObject.FindGameObjectWithTag ("MainCamera").GetComponent<CamZoom> ();

		startRightBarrier = cameraFollowScript.rightBarrier;
		// All three barrier values go into startRightBarrier; the up and down start values stay at
		// their default.
		startRightBarrier = cameraFollowScript.upBarrier;
		startRightBarrier = cameraFollowScript.downBarrier;
		startZoom = cameraFollowScript.gameObject.GetComponent<Camera> ().orthographicSize;
	}

	void OnTriggerEnter2D(Collider2D other)
	{
		// Move-to-location triggers fire on every entry by the player and skip the triggered flag.
		// Every other option applies only on the first entry.
		if (moveCameraToLocation && other.gameObject.CompareTag("Player")) 
		{
			camZoom.ChangeZoom (targetZoom, camMoveTime);
			cameraFollowScript.MoveToPosition (targetPosition.position, camMoveTime);
		} else if (!triggered && other.gameObject.CompareTag ("Player")) 
		{
			if (!dontSetOffset) 
			{
				cameraFollowScript.offset = newOffset;
			}
			
			// followYHeight is always overwritten, so a trigger with this flag off also turns
			// vertical following off.
			if (followYHeight) 
			{
				cameraFollowScript.followYHeight = true;
			} 
			else 
			{
				cameraFollowScript.followYHeight = false;
			}

			if (setRightBarrier) 
			{
				cameraFollowScript.rightBarrier = rightBarrier;
			}

			if (setUpBarrier) 
			{
				cameraFollowScript.upBarrier = upBarrier;
			}

			if (setDownBarrier) 
			{
				cameraFollowScript.downBarrier = downBarrier;
			}
			if (changeCameraZoom) 
			{
				
				// Zoom changes from this branch always take 1.5 s. camMoveTime is used only for
				// scripted moves.
				camZoom.ChangeZoom(targetZoom, 1.5f);
			}

			if (releaseCam)
			{
				cameraFollowScript.ReleaseCam ();
			}

			triggered = true;
		}
	}
}
public class SpecialPlayerMovement : MonoBehaviour
{
    public LayerMask notThePlayer;
    public bool colliding;
    public List<Transform> collidingTransforms = new List<Transform>();
    public bool moving = true;
    public bool burstOnImpact;
    public GameObject melonenExplosion;

    private Transform rightSideCheck;
    private Transform leftSideCheck;
    private Transform roundSideCheck;
    private Transform rightRotateCenter;
    private Transform leftRotateCenter;
    private Transform tipRotateCenter;
    private List<ParticleSystem> particleSystems = new List<ParticleSystem>();
    private Vector2 currentInput = Vector2.zero;
    private Rigidbody2D rb2d;
    private bool bursted;
    public WhichSideDown currentSideDown;

    public enum WhichSideDown
    {
        rightSide, leftSide, roundSide, noState
    }

    private void Start()
    {
        rightSideCheck = transform.FindChild("RightSideCheck");
        leftSideCheck = transform.FindChild("LeftSideCheck");
        roundSideCheck = transform.FindChild("RoundSideCheck");
        rb2d = GetComponent<Rigidbody2D>();
        rightRotateCenter = transform.FindChild("RightRotateCenter");
        leftRotateCenter = transform.FindChild("LeftRotateCenter");
        tipRotateCenter = transform.FindChild("TipRotateCenter");
        foreach (ParticleSystem system in GetComponentsInChildren<ParticleSystem>())
        {
            particleSystems.Add(system);
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (moving)
        {
            CheckIfColliding();
            CheckWhichSideIsDown();
            UpdateInput();
        }
    }

    void FixedUpdate()
    {
        if (colliding && moving)
        {
            if (Input.GetAxis("Horizontal") > 0)
            {
                if (currentSideDown == WhichSideDown.leftSide)
                {
                    // Each resting side has its own pivot and push direction, so the shape tips
                    // onto its next face. The multipliers 11, 12 and 8 scale the force for each
                    // face. When no single side is down, a small torque is used instead.
                    rb2d.AddForceAtPosition((rightRotateCenter.position - tipRotateCenter.position).normalized * 11 * currentInput.x, tipRotateCenter.position);


                }
                else if (currentSideDown == WhichSideDown.rightSide)
                {
                    rb2d.AddForceAtPosition((leftRotateCenter.position - rightRotateCenter.position).normalized * 12 * currentInput.x, rightRotateCenter.position);

                }
                else if (currentSideDown == WhichSideDown.roundSide)
                {
                    rb2d.AddForceAtPosition((tipRotateCenter.position - leftRotateCenter.position).normalized * 8 * currentInput.x, leftRotateCenter.position);
                }
                else if (currentSideDown == WhichSideDown.noState)
                {
                    rb2d.AddTorque(-currentInput.x * 0.6f);
                }


            }
            else if (Input.GetAxis("Horizontal") < 0)
            {
                Debug.Log("Inputtint");
                if (currentSideDown == WhichSideDown.leftSide)
                {
                    rb2d.AddForceAtPosition((leftRotateCenter.position - rightRotateCenter.position).normalized * 11 * currentInput.x, leftRotateCenter.position);


                }
                else if (currentSideDown == WhichSideDown.rightSide)
                {
                    rb2d.AddForceAtPosition((tipRotateCenter.position - leftRotateCenter.position).normalized * 12 * currentInput.x, tipRotateCenter.position);

                }
                else if (currentSideDown == WhichSideDown.roundSide)
                {
                    rb2d.AddForceAtPosition((rightRotateCenter.position - tipRotateCenter.position).normalized * 8 * currentInput.x, rightRotateCenter.position);
                }
                else if (currentSideDown == WhichSideDown.noState)
                {
                    rb2d.AddTorque(-currentInput.x * 0.6f);
                }


            }
        }
    }

    public void CheckIfColliding()
    {
        if (collidingTransforms.Count > 0)
        {
            colliding = true;
        }
        else
        {
            colliding = false;
        }
    }

    /// <summary>
    /// A side counts as down only if its linecast alone hits. If two checks hit, the shape is on an
    /// edge and the state is noState, which emits nothing.
    /// </summary>
    private void CheckWhichSideIsDown()
    {
        WhichSideDown previousSide = currentSideDown;
        if (Physics2D.Linecast(transform.position, rightSideCheck.position, notThePlayer))
            {
            currentSideDown = WhichSideDown.rightSide;
            if (Physics2D.Linecast(transform.position, leftSideCheck.position, notThePlayer))
            {
                currentSideDown = WhichSideDown.noState;
            }
            else if (Physics2D.Linecast(transform.position, roundSideCheck.position, notThePlayer))
            {
                currentSideDown = WhichSideDown.noState;
            }
        }
        else if (Physics2D.Linecast(transform.position, leftSideCheck.position, notThePlayer))
        {
            currentSideDown = WhichSideDown.leftSide;
            if (Physics2D.Linecast(transform.position, rightSideCheck.position, notThePlayer))
            {
                currentSideDown = WhichSideDown.noState;
            }
            else if (Physics2D.Linecast(transform.position, roundSideCheck.position, notThePlayer))
            {
                currentSideDown = WhichSideDown.noState;
            }
        }
        else if (Physics2D.Linecast(transform.position, roundSideCheck.position, notThePlayer))
        {
            currentSideDown = WhichSideDown.roundSide;
            if (Physics2D.Linecast(transform.position, leftSideCheck.position, notThePlayer))
            {
                currentSideDown = WhichSideDown.noState;
            }
            else if (Physics2D.Linecast(transform.position, rightSideCheck.position, notThePlayer))
            {
                currentSideDown = WhichSideDown.noState;
            }
        }
        else
        {
            currentSideDown = WhichSideDown.noState;
        }


        // A splash and sound play only when a new face lands. Changes into noState stay silent.
        if (currentSideDown != previousSide && currentSideDown != WhichSideDown.noState)
        {
            foreach (ParticleSystem system in particleSystems)
            {
                system.Emit(2);
				SoundManager.instance.playMatschSound ();
                system.Play();
            }
        }
    }

    void OnCollisionEnter2D(Collision2D other)
    {
        // Contacts with other objects tagged Player are ignored so they cannot count as ground.
        if (!collidingTransforms.Contains(other.gameObject.transform) && !other.gameObject.CompareTag("Player"))
        {
            collidingTransforms.Add(other.gameObject.transform);
        }
        // With burstOnImpact, the first collision of any kind spawns the explosion and swaps the
        // player for the seed form. bursted stops repeats before this object is destroyed.
        if (burstOnImpact && !bursted)
        {
            Instantiate(melonenExplosion, transform.position - new Vector3(0, 0.2f, 0), Quaternion.Euler (Vector3.zero));
            bursted = true;
            GameObject.FindGameObjectWithTag("GameManager").GetComponent<PlayerManager>().changePlayerForm(PlayerForm.seed);
			SoundManager.instance.playGrosserFall ();
        }
    }

    void OnCollisionExit2D(Collision2D other)
    {
        if (collidingTransforms.Contains(other.gameObject.transform) && !other.gameObject.CompareTag("Player"))
        {
            collidingTransforms.Remove(other.gameObject.transform);
        }
    }

    /// <summary>
    /// Lets other scripts register contacts that do not come through this body's own collision
    /// callbacks. The list keeps each transform only once.
    /// </summary>
    public void AddColliderToList(Transform trans)
    {
        if (!collidingTransforms.Contains(trans))
        {
            collidingTransforms.Add(trans);
        }
    }

    public void RemoveColliderFromList(Transform trans)
    {
        if (collidingTransforms.Contains(trans))
        {
            collidingTransforms.Remove(trans);
        }
    }

    private void UpdateInput()
    {
        currentInput.x = Input.GetAxis("Horizontal");
    }
}
