/*
 * Collects handlers called from elsewhere: flashing the DamagePlane, setting the release and
 * magic-effect flags, triggering the mouth animator, and a coroutine that changes the player's
 * form and attaches the player here. Start must run before TurnMouth so that mouthAnim is set.
 */
using UnityEngine;
using System.Collections;

public class NotifyScript : MonoBehaviour {

    public bool release;

    private Animator mouthAnim;
    public GameObject mouth;

    public bool magicEffectPlaying = true;

    public void Start()
    {
        mouthAnim = mouth.GetComponent<Animator>();
    }

    public void FlashScreen()
    {
        GameObject.Find("DamagePlane").GetComponent<Animator>().SetTrigger("FlashRedTrigger");
    }

    void Release()
    {
        release = true;
    }

    IEnumerator Change()
    {
        GameObject.FindGameObjectWithTag("GameManager").GetComponent<PlayerManager>().changePlayerForm(PlayerForm.quarter);
        // The Player lookup waits until the end of the frame, after the form change was requested.
        yield return new WaitForEndOfFrame();

        GameObject playerObj = GameObject.FindGameObjectWithTag("Player");

        playerObj.transform.SetParent(this.gameObject.transform);
        playerObj.GetComponent<SpecialPlayerMovement>().moving = false;
        // With movement off and the body kinematic, the player is carried by this object's
        // transform.
        playerObj.GetComponent<Rigidbody2D>().isKinematic = true;
    }

    public void TurnMouth()
    {
        mouthAnim.SetTrigger("TurnMouth");
    }

    public void MagicEffectOff()
    {
        magicEffectPlaying = false;
    }
}
