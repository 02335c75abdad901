/*
 * Runs the bin's three-press minigame. StartControl sets beingControlled and starts a coroutine
 * that waits for three horizontal-axis presses. Each press plays its own animation, and the first
 * two also play the rustle sound and emit three particles. Before the last animation it reparents
 * whatever CheckWhatsInside lists to this object, so those objects move with it, then plays the
 * fall sound and clears beingControlled.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TrashControl : MonoBehaviour
{
    public bool beingControlled;

    int pressCounter;

    Animator anim;

    bool buttonDown;

    ParticleSystem particlSystem;

    // Start is called before the first frame update
    void Start()
    {
        anim = GetComponent<Animator>();
        particlSystem = GetComponentInChildren<ParticleSystem>();
        // The particle object starts inactive; the presses only call Emit on it.
        particlSystem.gameObject.SetActive(false);
    }

    public void StartControl()
    {
        beingControlled = true;
        StartCoroutine(Controlling());
    }

    IEnumerator Controlling()
    {
        // Presses are looked for only from 0.5 s after StartControl.
        yield return new WaitForSeconds(0.5f);
        // Any nonzero horizontal axis counts as a press. A held key counts once: each later press
        // waits for the axis to come back to zero first.
        while (Input.GetAxis("Horizontal") == 0) { yield return new WaitForEndOfFrame(); }
        anim.SetTrigger("press1");
        SoundManager.instance.playMuelleimerRaschel();
        particlSystem.Emit(3);
        // For 0.8 s after each press, the axis is not read at all.
        yield return new WaitForSeconds(0.8f);
        while (Input.GetAxis("Horizontal") != 0) { yield return new WaitForEndOfFrame(); }
        while (Input.GetAxis("Horizontal") == 0) { yield return new WaitForEndOfFrame(); }
        anim.SetTrigger("press2");
        SoundManager.instance.playMuelleimerRaschel();
        particlSystem.Emit(3);
        yield return new WaitForSeconds(0.8f);
        while (Input.GetAxis("Horizontal") != 0) { yield return new WaitForEndOfFrame(); }
        while (Input.GetAxis("Horizontal") == 0) { yield return new WaitForEndOfFrame(); }

        foreach (var go in GetComponent<CheckWhatsInside>().insideObjects)
        {
            go.transform.SetParent(gameObject.transform);
        }
        anim.SetTrigger("press3");
        yield return new WaitForSeconds(0.7f);
        SoundManager.instance.playMuelleimerFall();
        // Cleared 0.7 s after the third press, together with the fall sound.
        beingControlled = false;
    }
}
