/*
 * Plays the game's sound effects and music on one AudioSource, reached by other scripts through a
 * static instance, and handles quitting with Escape. Awake stores the instance and the
 * AudioSource, so the play methods need Awake to have run first. Each play method fires a clip
 * with PlayOneShot, so clips overlap instead of cutting each other off. A few play a second clip
 * from a coroutine, after a fixed delay or after the first clip's length. Update grows a counter
 * while Escape is held, shrinks it otherwise, and shows it as the alpha of the quit overlay.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SoundManager : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so the last SoundManager to wake is the one other scripts reach.
    /// </summary>
    public static SoundManager instance;

    public AudioSource source;

    public AudioClip muellFall;

    public AudioClip muelleimerRaschel;

    public AudioClip muelleimerFall;

    public AudioClip meloneKommtRaus;

    public AudioClip musik1;

    public AudioClip armHoch;

    public AudioClip armRunter;

    public AudioClip mmmm;

    public AudioClip musik2;

    public AudioClip bearFirst;

    public AudioClip bearStuff;

    public AudioClip musik3;

    public AudioClip hexenStuff;

    public AudioClip musik4;

    public AudioClip musik5;

    public AudioClip musik6;

    public AudioClip nachFall;

    public AudioClip credits;

    public AudioClip grosserFall;

    public AudioClip[] matsch;

    public SpriteRenderer quitScreen;

    /// <summary>
    /// The seconds Escape has been held. Starting at 2 makes the quit overlay begin fully
    /// opaque and then fade over 2 s.
    /// </summary>
    float escapeHeldTime = 2;

    void Awake()
    {
        instance = this;
        source = GetComponent<AudioSource>();
        // Hides the mouse cursor as soon as the manager wakes.
        Cursor.visible = false;
    }

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {

        }
        else if (Input.GetKey(KeyCode.Escape))
        {
            escapeHeldTime += Time.deltaTime;
        }
        else if (Input.GetKeyUp(KeyCode.Escape))
        {
            // On release, the game quits only if the counter is past 2; e.g. starting from 0,
            // releasing after 1.5 s leaves 1.5, the game keeps running and the value decays again.
            if (escapeHeldTime > 2)
            {
                Application.Quit();
            }
        }
        else
        {
            // Without Escape, escapeHeldTime falls at 1 per second, so from 2 the overlay fades
            // out in 2 s.
            escapeHeldTime = Mathf.MoveTowards(escapeHeldTime, 0, Time.deltaTime);
        }
        // Alpha is escapeHeldTime / 2. Holding to 2 s gives alpha 1, and values above 1 clamp as
        // fully opaque.
        quitScreen.color = new Color(quitScreen.color.r, quitScreen.color.g, quitScreen.color.b, escapeHeldTime / 2f);
    }

    public void playMuellFall()
    {
        source.PlayOneShot(muellFall,0.5f);
    }

    public void playMuelleimerRaschel()
    {
        // The volume is drawn anew on each call, between 0.2 and 0.3.
        source.PlayOneShot(muelleimerRaschel, UnityEngine.Random.Range(0.2f, 0.3f));
    }

    public void playMuelleimerFall()
    {
        source.PlayOneShot(muelleimerFall,0.5f);
    }

    public void playMeloneKommtRaus()
    {
        source.PlayOneShot(meloneKommtRaus);
    }

    public void playMusik1()
    {
        source.PlayOneShot(musik1);
    }

    public void playArmHoch()
    {
        source.PlayOneShot(armHoch);
    }

    public void playArmRunter()
    {
        source.PlayOneShot(armRunter);
    }

    public void playMmmm()
    {
        source.PlayOneShot(mmmm);
    }

    public void playMusik2()
    {
        source.PlayOneShot(musik2);
    }

    public void playBearFirst()
    {
        source.PlayOneShot(bearFirst);
    }

    public void playBearStuff()
    {
        source.PlayOneShot(bearStuff);
    }

    public void playMusik3()
    {
        source.PlayOneShot(musik3);
    }

    public void playhexenStuff()
    {
        source.PlayOneShot(hexenStuff);
    }

    public void playMusik4()
    {
        source.PlayOneShot(musik4);
        // The follow-up coroutine starts at the same moment as musik4.
        StartCoroutine(playMusik5());
    }

    IEnumerator playMusik5()
    {
        // Waits exactly musik4's length, so musik5 begins as musik4 ends.
        yield return new WaitForSeconds(musik4.length);
        source.PlayOneShot(musik5);
    }

    public void playMatschSound()
    {
        // The integer Random.Range excludes its upper bound, so every index from 0 to Length - 1
        // can be picked; an empty matsch array makes the lookup throw.
        source.PlayOneShot(matsch[UnityEngine.Random.Range(0, matsch.Length)], 0.45f);
    }

    public void playGrosserFall()
    {
        source.PlayOneShot(grosserFall);
        // nachFall starts 0.5 s after grosserFall and plays on top of it.
        StartCoroutine(DoNachFall());
    }

    public void playCredits()
    {
        // The credits clip starts 0.65 s after this call.
        StartCoroutine(DoCredits());
    }

    IEnumerator DoCredits()
    {
        yield return new WaitForSeconds(0.65f);
        source.PlayOneShot(credits);
    }

    IEnumerator DoNachFall()
    {
        yield return new WaitForSeconds(0.5f);
        source.PlayOneShot(nachFall);
    }

    public void playMusik6()
    {
        source.PlayOneShot(musik6);
    }
}
