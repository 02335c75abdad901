/*
 * Runs the arm-and-knife scene that cuts the melon player. Entering the trigger raises the arm and
 * leaving it lowers the arm. The first collision with the Player-tagged object freezes it, fires
 * the slice and starts a timed coroutine. That coroutine flashes red, switches the player to the
 * three-quarter form and holds the Player-tagged object still for about 2.5 s while the mouth
 * animation and sound play. It then frees the player, removes this object's box colliders and
 * changes the camera's follow settings.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TriggerArm : MonoBehaviour
{
    Animator anim;
    Animator animFlashRed;

    public GameObject flashRedScreen;

    PlayerManager playMan;

    /// <summary>
    /// Lets the slice sequence run only on the first collision.
    /// </summary>
    bool played;

    public GameObject slicedOffPart;

    public GameObject bowl;

    Animator animBowl;

    Animator animMouth;
    public melonpartFalldown[] melonParts;

    public GameObject sprechblase;

    public GameObject messer;

    public GameObject messerAfterCut;

    public GameObject mouth;

    // Start is called before the first frame update
    void Start()
    {
        anim = GetComponent<Animator>();
        animFlashRed = flashRedScreen.GetComponent<Animator>();
        playMan = GameObject.FindGameObjectWithTag("GameManager").GetComponent<PlayerManager>();
        animBowl = bowl.GetComponent<Animator>();
        animMouth = mouth.GetComponent<Animator>();
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.CompareTag("Player"))
        {
            anim.SetBool("ReadyToSlice", true);
            SoundManager.instance.playArmHoch();
        }
    }

    private void OnTriggerExit2D(Collider2D other)
    {
        if (other.gameObject.CompareTag("Player"))
        {
            anim.SetBool("ReadyToSlice", false);
        }
    }

    private void OnCollisionEnter2D(Collision2D other)
    {
        if (other.gameObject.CompareTag("Player") && !played)
        {
            played = true;
            anim.SetTrigger("Slice");
            // Freezing every rigidbody axis holds the player in place while the slice animation
            // plays.
            other.gameObject.GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezeAll;
            StartCoroutine(PlaySliceAnimation());
            SoundManager.instance.playArmRunter();
        }
    }

    IEnumerator PlaySliceAnimation()
    {
        yield return new WaitForSeconds(0.2f);
        animFlashRed.SetTrigger("FlashRedTrigger");
        playMan.changePlayerForm(PlayerForm.threeQuarter);
        sprechblase.SetActive(false);
        foreach (var melonpart in melonParts)
        {
            melonpart.Do();
        }
        yield return new WaitForEndOfFrame();
        // The player is looked up by tag again after a frame instead of reusing the collided
        // object, so the sequence acts on whatever object carries the tag after changePlayerForm.
        GameObject player = GameObject.FindGameObjectWithTag("Player");
        player.GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Static;
        player.GetComponent<PlayerMovement>().moving = false;
        yield return new WaitForSeconds(0.5f);
        animMouth.SetTrigger("Munddreh");
        SoundManager.instance.playMmmm();
        yield return new WaitForSeconds(2f);
        SoundManager.instance.playMusik2();
        player = GameObject.FindGameObjectWithTag("Player");
        player.GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Dynamic;
        player.GetComponent<PlayerMovement>().moving = true;
        // Removing every BoxCollider2D on this object stops both the trigger handlers and the
        // collision handler from firing again.
        foreach (var col in gameObject.GetComponents<BoxCollider2D>())
        {
            Destroy(col);
        }

        GameObject.FindGameObjectWithTag("MainCamera").GetComponent<FollowPlayer>().rightBarrier = 1000;
        GameObject.FindGameObjectWithTag("MainCamera").GetComponent<FollowPlayer>().offset = new Vector2(0.6f, 0.2f);
    }

    /// <summary>
    /// Hides the knife object and shows the after-cut knife in its place.
    /// </summary>
    public void setKnifeFree()
    {
        messer.SetActive(false);
        messerAfterCut.SetActive(true);
    }
}
