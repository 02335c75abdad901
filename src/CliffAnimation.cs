/*
 * Runs a one-time sequence when the Player enters the trigger. It waits for movingSeed, slides the
 * player to targetPoint and launches it, then changes the camera's follow and zoom before
 * activating sun and hole.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

public class CliffAnimation : MonoBehaviour {

    /// <summary>
    /// Keeps a second trigger entry from starting another coroutine.
    /// </summary>
    bool triggered;
    public Transform targetPoint;

    public GameObject sun;
    public GameObject hole;
    public bool movingSeed;

    void OnTriggerEnter2D(Collider2D other)
    {
        if(other.gameObject.CompareTag("Player") && !triggered)
        {
            triggered = true;

            other.gameObject.GetComponent<SpecialPlayerMovement>().burstOnImpact = true;

            StartCoroutine(MoveSeedToPosition());
        }
    }

    IEnumerator MoveSeedToPosition()
    {
        // Polls once per frame and stays here until another script sets movingSeed.
        while (!movingSeed)
            yield return new WaitForEndOfFrame();

        Transform player = GameObject.FindGameObjectWithTag("Player").transform;

        Rigidbody2D playerRb = player.gameObject.GetComponent<Rigidbody2D>();

        //Lerp the player to target point
        player.gameObject.GetComponent<PlayerMovement>().moving = false;
        Vector3 startPos = player.position;

        float jumpTimer = 0.3f;
        while(jumpTimer > 0f)
        {
            yield return new WaitForEndOfFrame();
            jumpTimer -= Time.deltaTime;

            // As jumpTimer goes from 0.3 to 0, the position moves from startPos toward
            // targetPoint. Each frame also tilts the player by -0.2 degrees.
            player.position = Vector3.Lerp(targetPoint.position, startPos, jumpTimer / 0.3f);
            player.Rotate(new Vector3(0f, 0f, -0.2f));
        }
        playerRb.velocity = new Vector2(3f, 0.2f);
        playerRb.angularVelocity = -0.2f;

        // Movement stays off for one second while the launch velocity plays out.
        yield return new WaitForSeconds(1f);

        player.gameObject.GetComponent<PlayerMovement>().moving = true;

        //Change cam to follow player from a different angle
        GameObject cam = GameObject.FindGameObjectWithTag("MainCamera");
        cam.GetComponent<FollowPlayer>().ReleaseCam();
        cam.GetComponent<FollowPlayer>().offset = new Vector2(0.3f, 0.03f);
        cam.GetComponent<FollowPlayer>().downBarrier = -1000f;
        cam.GetComponent<FollowPlayer>().followYHeight = true;
        cam.GetComponent<CamZoom>().ChangeZoom(1.5f, 2f);

        // The zoom takes two seconds and finishes within this wait, before vertical following is
        // switched off.
        yield return new WaitForSeconds(3f);

        cam.GetComponent<FollowPlayer>().followYHeight = false;

        //Birdy is waiting
        sun.SetActive(true);

        //Enable hole collider
        hole.SetActive(true);
    }
}
