/*
 * Runs a one-time scripted sequence when the player enters this object's trigger. It starts the
 * witch's sounds and chanting animation, then glides the player over half a second onto
 * targetPoint. It removes the player's movement and Rigidbody2D and parents the player to
 * targetPoint, so the "Lift" animation carries it along. The coroutine then polls the NotifyScript
 * on targetPoint each frame, using its magicEffectPlaying and release flags to decide when to hide
 * the effect and when to let go. Finally it finds the player again, unparents it and hands it to
 * SpecialPlayerMovement.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TriggerWitchSequence : MonoBehaviour
{
    public Transform targetPoint;
    public GameObject magicEffect;
    public GameObject kesselSmoke;

    private Animator witchAnim;
    private Animator flyObjectAnim;

    private bool triggered = false;
    private NotifyScript notifyScript;
    private bool holdingMelon = true;

    // Start is called before the first frame update
    public void Start()
    {
        witchAnim = GetComponent<Animator>();
        flyObjectAnim = targetPoint.gameObject.GetComponent<Animator>();
        notifyScript = targetPoint.gameObject.GetComponent<NotifyScript>();
    }

    private void OnTriggerEnter2D (Collider2D other)
    {
        if(!triggered && other.gameObject.CompareTag("Player"))
        {
            triggered = true;
            // Removing the collider, together with the triggered flag, keeps a second entry from
            // starting the coroutine again.
            Destroy(gameObject.GetComponent<BoxCollider2D>());
            StartCoroutine(LiftAndDrop());
        }
    }

    IEnumerator LiftAndDrop()
    {
        SoundManager.instance.playMusik4();
        SoundManager.instance.playhexenStuff();
        witchAnim.SetTrigger("Chanting");

        yield return new WaitForSeconds(0.4f);

        magicEffect.SetActive(true);

        Transform player = GameObject.FindGameObjectWithTag("Player").transform;

        Quaternion startRot = player.rotation;
        Vector3 startPos = player.position;

        float jumpTimer = 0.5f;
        while(jumpTimer>0)
        {
            yield return new WaitForEndOfFrame();
            jumpTimer-=Time.deltaTime;
            // The blend factor falls from 1 to 0, so the player moves from startPos to
            // targetPoint; after 0.25 s, for example, it is halfway.
            player.transform.position = Vector3.Lerp(targetPoint.position, startPos, (jumpTimer/0.5f));
            player.transform.rotation = Quaternion.Lerp(targetPoint.rotation, startRot, (jumpTimer/0.5f));
        }

        // jumpTimer usually overshoots below zero, so the exact target pose is set here.
        player.transform.position = targetPoint.position;
        player.transform.rotation = targetPoint.rotation;

        // Without these components, input and physics would fight the parented transform during
        // the lift.
        Destroy(player.gameObject.GetComponent<PlayerMovement>());
        Destroy(player.gameObject.GetComponent<Rigidbody2D>());

        player.SetParent(targetPoint);

        flyObjectAnim.SetTrigger("Lift");
        // Each pass waits one frame, then waits out any magic effect still playing, hides the
        // effect and turns on the kettle smoke the first time.
        while(!notifyScript.release)
        {
            yield return new WaitForEndOfFrame();    
            while(notifyScript.magicEffectPlaying)
            {
                yield return new WaitForEndOfFrame();
            }
            magicEffect.SetActive(false);
            if(!kesselSmoke.activeInHierarchy)
            {
                kesselSmoke.SetActive(true);
            }
        }

        witchAnim.SetTrigger("Cheering");

        // The player is looked up by tag again rather than reusing the earlier transform.
        player = GameObject.FindGameObjectWithTag("Player").transform;
        player.GetComponent<SpriteRenderer>().sortingOrder = 3;
        player.SetParent(null);
        Rigidbody2D rb = player.gameObject.GetComponent<Rigidbody2D>();
        rb.isKinematic = false;
        player.gameObject.GetComponent<SpecialPlayerMovement>().moving = true;
    }
}
