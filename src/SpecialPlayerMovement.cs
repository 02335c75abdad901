/*
 * Moves a three-sided player shape by pushing it at pivot points chosen by which side rests on the
 * ground. The collision callbacks, plus two public methods for other scripts, keep a list of
 * touching transforms. Update turns that list into the colliding flag, finds the side that is down
 * by linecasts and stores the horizontal input. FixedUpdate then applies a force at one pivot,
 * directed toward another, so the shape tips onto its next side; when no single side is down it
 * falls back to a small torque. A contact can also burst the shape once, switching the player to
 * the seed form.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SpecialPlayerMovement : MonoBehaviour
{
    /// <summary>
    /// Layers that the side linecasts test against.
    /// </summary>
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
    /// <summary>
    /// Keeps the burst from happening more than once.
    /// </summary>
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
            // The direction comes from a fresh axis read, while the strength uses currentInput
            // stored in Update.
            if (Input.GetAxis("Horizontal") > 0)
            {
                if (currentSideDown == WhichSideDown.leftSide)
                {
                    // Each side pairs a pivot with a direction toward another pivot; the gains are
                    // 11, 12 and 8 for the left, right and round sides.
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
                    // No side is resolved, so a torque of -0.6 times the input applies, e.g. -0.6
                    // for full right input.
                    rb2d.AddTorque(-currentInput.x * 0.6f);
                }


            }
            else if (Input.GetAxis("Horizontal") < 0)
            {
                Debug.Log("Inputtint");
                // Here currentInput.x is negative, which flips each direction vector; e.g. input
                // -1 with the left side down pushes at leftRotateCenter toward rightRotateCenter
                // with strength 11.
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

    private void CheckWhichSideIsDown()
    {
        WhichSideDown previousSide = currentSideDown;
        // Overall result: exactly one hit among the three checks selects that side, and no hit or
        // more than one gives noState.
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


        // Only a change onto a real side gives feedback: each particle system emits 2 particles,
        // plays the sound (with no cooldown) and starts.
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
        // Player-tagged objects are never recorded, and each transform is stored once.
        if (!collidingTransforms.Contains(other.gameObject.transform) && !other.gameObject.CompareTag("Player"))
        {
            collidingTransforms.Add(other.gameObject.transform);
        }
        // This check runs on any collision, Player-tagged ones included; the explosion spawns 0.2
        // below the centre with no rotation, and the player form becomes seed.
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
    /// Lets other scripts add a contact by hand; unlike the callbacks, it applies no Player tag
    /// filter.
    /// </summary>
    public void AddColliderToList(Transform trans)
    {
        if (!collidingTransforms.Contains(trans))
        {
            collidingTransforms.Add(trans);
        }
    }

    /// <summary>
    /// Removes a transform added by hand or by the callbacks, and ignores one that is absent.
    /// </summary>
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
