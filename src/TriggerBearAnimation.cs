/*
 * Runs the bear scene, in which the bear grabs the player, rips part of it off and drops the rest.
 * One coroutine drives it and waits in turn on three flags, which only the public GrabTrigger,
 * RipOutTrigger and DropTrigger set. Each flag must be set for the coroutine to get past its step.
 * Between flags it moves the player into the bear's hand and swaps in the half form with an
 * explosion and a flash. Finally it releases the player and changes the music and the camera.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TriggerBearAnimation : MonoBehaviour
{
    Animator bearAnim;

    public Transform jumpTarget;
    public Transform bearRightArm;

    bool triggered;
    bool rippedOut;
    bool dropped;
    bool movingTowardsHand;

    /// <summary>
    /// visibleCount makes the intro sound play only on the first time the object becomes visible.
    /// </summary>
    int visibleCount;

    public void OnBecameVisible()
    {
        if (visibleCount == 0)
        {
            visibleCount++;
            StartCoroutine(bearFirstSound());
        }
    }

    IEnumerator bearFirstSound()
    {
        yield return new WaitForSeconds(1);
        SoundManager.instance.playBearFirst();
    }

    public void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.CompareTag("Player") && !triggered)
        {
            triggered = true;
            // The Animator is fetched here, just before PlayBear uses it, rather than in a Start
            // method.
            bearAnim = GetComponent<Animator>();
            StartCoroutine(PlayBear());
        }
    }

    IEnumerator PlayBear()
    {
        bearAnim.SetTrigger("Grab");
        SoundManager.instance.playBearStuff();
        while (!movingTowardsHand)
        {
            yield return new WaitForEndOfFrame();
        }

        Destroy(gameObject.GetComponent<BoxCollider2D>());
        GameObject player = GameObject.FindGameObjectWithTag("Player");
        {
            Quaternion startRot = player.transform.rotation;
            Vector3 startPos = player.transform.position;
            float jumpTimer = 0.2f;
            // Moves the player from its start pose to jumpTarget over 0.2 s. The blend factor
            // jumpTimer / 0.2 falls from 1 to 0, so Lerp runs from startPos to the target; after
            // 0.1 s the player is halfway.
            while (jumpTimer > 0)
            {
                yield return new WaitForEndOfFrame();
                jumpTimer -= Time.deltaTime;
                player.transform.position = Vector3.Lerp(jumpTarget.position, startPos, jumpTimer / 0.2f);
                player.transform.rotation = Quaternion.Lerp(jumpTarget.rotation, startRot, jumpTimer / 0.2f);
            }
        }
        
        player.transform.position = jumpTarget.position;
        player.transform.rotation = jumpTarget.rotation;
        // With its movement script and rigidbody removed and the player parented to the arm, it
        // follows the arm's animation.
        Destroy(player.GetComponent<PlayerMovement>());
        Destroy(player.GetComponent<Rigidbody2D>());
        player.transform.SetParent(bearRightArm);

        while(!rippedOut)
        {
            yield return new WaitForEndOfFrame();
        }
        GameObject.Find("DamagePlane").GetComponent<Animator>().SetTrigger("FlashBear");
        Explosions.instance.DoMelonExplosion(player.transform.position);
        GameObject.FindGameObjectWithTag("GameManager").GetComponent<PlayerManager>().changePlayerForm(PlayerForm.half);
        yield return new WaitForEndOfFrame();

        // The Player tag is looked up again after changePlayerForm, and PlayerMovement and
        // Rigidbody2D are read from that object, not from the one that lost them above.
        GameObject playerObj = GameObject.FindGameObjectWithTag("Player");
        playerObj.transform.SetParent(bearRightArm);
        playerObj.GetComponent<PlayerMovement>().moving = false;
        // Kinematic keeps physics from moving the player while it hangs from the arm.
        playerObj.GetComponent<Rigidbody2D>().isKinematic = true;
        while (!dropped)
        {
            yield return new WaitForEndOfFrame();
        }
        playerObj.transform.SetParent(null);
        playerObj.GetComponent<Rigidbody2D>().isKinematic = false;
        playerObj.GetComponent<PlayerMovement>().moving = true;
        SoundManager.instance.playMusik3();
        yield return new WaitForSeconds(0.7f);
        var followPlayer = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<FollowPlayer>();
        followPlayer.offset = new Vector2(-0.1f, 0.3f);
        // These camera changes come 0.7 s after the player is released.
        followPlayer.rightBarrier = 1000;
    }

    public void RipOutTrigger()
    {
        rippedOut = true;
    }

    public void DropTrigger()
    {
        dropped = true;
    }

    public void GrabTrigger()
    {
        movingTowardsHand = true;
    }
}
