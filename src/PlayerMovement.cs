/*
 * Rolls the player body with input-driven torque while it touches something, and caps its
 * horizontal speed. The collision callbacks keep a list of touching objects. Each Update turns
 * that list into the colliding flag, reads the horizontal axis and casts toward the GroundCheck
 * children to decide whether the body lies flat. Landing flat and regaining contact fire particle
 * bursts and a sound, guarded by a shared 0.2 s cooldown. When the body rests flat and nearly
 * still, a coroutine either boosts the torque factor for a short time or, for the half form, kicks
 * the body at a side point.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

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
	/// <summary>
	/// Start copies the Inspector value of forceModifier here, and each stuck-prevention boost
	/// restores it afterwards.
	/// </summary>
	private float startModifier;
	private Transform leftForceLocation;
	private Transform rightForceLocation;
	private List<Transform> flatOnGroundChecker = new List<Transform>();
	/// <summary>
	/// Makes sure no more than one JuiceUp coroutine runs at a time.
	/// </summary>
	private bool coroutineRunning;
	private List<ParticleSystem> particleSystems = new List<ParticleSystem>();
	/// <summary>
	/// JuiceUp sets this after the body has been out of contact long enough, and the next contact
	/// spends it to replay the particles.
	/// </summary>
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

        // Every direct child tagged GroundCheck becomes an end point for the flatness linecasts;
        // with none of them, flatOnGround stays false.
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
			// Order matters: colliding and currentInput are refreshed here, and FixedUpdate then
			// uses them.
			CheckIfColliding();
			UpdateInput();
			CheckIfFlatOnGround ();
			if ((rb2d.velocity.magnitude <= 0.01f) && flatOnGround) 
			{
				// The flag stays set until the coroutine finishes, so only one
				// StartStuckPrevention runs at a time.
				if(!currentlyStandingStill)
				{
					currentlyStandingStill = true;
					StartCoroutine (StartStuckPrevention ());
				}


			}
		}
    }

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

		// These forms get the torque factor multiplied by 11 until the reset below, e.g. 5 becomes
		// 55; the half form gets a direct push instead.
		if (currentForm == PlayerForm.full ||  currentForm == PlayerForm.threeQuarter || currentForm == PlayerForm.seed)
        {
            
			forceModifier *= 11;

        }
		// Waits until the player presses left or right, so the boost is held for as long as there
		// is no input.
		while (Mathf.Abs (Input.GetAxis ("Horizontal")) < 0.05f)
		{
			yield return new WaitForEndOfFrame ();
		}
		if (currentForm == PlayerForm.half) 
		{
			// With full left input, (1.2, -1) * 100 * -1 gives (-120, 100) at the left point, and
			// full right gives (120, 100) at the right point, so both lift the body and push it
			// toward the pressed side.
			if (Input.GetAxis ("Horizontal") <= -0.05f) 
			{
				rb2d.AddForceAtPosition (new Vector2 (1.2f, -1f) * 100 * currentInput.x, leftForceLocation.position);
			} else if (Input.GetAxis ("Horizontal") >= 0.05f) 
			{
				rb2d.AddForceAtPosition (new Vector2 (1.2f, 1f) * 100 * currentInput.x, rightForceLocation.position);
			}
		}

        yield return new WaitForSeconds(0.2f);
        // The boost lasts only 0.2 s once input begins.
        forceModifier = startModifier;
    
        currentlyStandingStill = false;
        
    }


    void FixedUpdate()
	{
		if (colliding && moving) 
		{
            // The sign is negated so a positive (right) axis gives clockwise torque under Unity's
            // 2D convention, which rolls the body right.
            rb2d.AddTorque (-1f * currentInput.x * forceModifier);
            // Only the x component is clamped and y is kept, e.g. vx = -7 with maxSpeedX 5 becomes
            // -5.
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
		// Each transform is stored once, so the list counts touching objects rather than contact
		// events.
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
            if (juiceReady)
			{
                // juiceReady is cleared inside the loop but the loop carries on, so every idle
                // system starts in this pass while the sound plays at most once.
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
			// Leaving contact starts the recharge, unless one is already running.
			if (!coroutineRunning)
			{
				StartCoroutine (JuiceUp ());
			}
			colliding = false;
		}
	}

	IEnumerator JuiceUp()
	{
        coroutineRunning = true;
        float timeCounter = 0.05f;
        bool particlesRunning = true;
        // Waits until at least one particle system has finished.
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

        // Counts down from 0.05 s while the body is airborne and stops when contact returns, so
        // only an airborne spell longer than 0.05 s arms juiceReady.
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
			// A hit on the line from the centre to any check point counts as flat, and the first
			// hit returns without testing the rest.
			if (Physics2D.Linecast (transform.position, check.position, checkIfFlatLayers)) 
			{
				// Only on the change from not flat to flat: each system emits 5 particles, and the
				// sound plays once because the first pass sets the cooldown.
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
			// No check point was hit, so all particle systems are stopped.
			foreach(ParticleSystem system in particleSystems)
			{
				system.Stop();
			}
		flatOnGround = false;
	}
}
