/*
 * Plays the closing sequence once, when the player enters the trigger. After 2 s it starts the
 * last music, zooms and pans the camera, wakes the sun and grows the seed. It then shows the
 * credits and sets them to disappear. About 30 s after entry it fades the DamagePlane sprite to
 * black over 2 s and quits on the next key press.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TriggerFinalScene : MonoBehaviour
{
    public GameObject plant1;
    public GameObject plant2;
    public GameObject plant3;
    public GameObject plant4;

    SpriteRenderer rend1;
    SpriteRenderer rend2;
    SpriteRenderer rend3;
    SpriteRenderer rend4;

    public GameObject sun;
    public GameObject credits;
    public GameObject seed;

    bool triggered;

    // Start is called before the first frame update
    void Start()
    {
        rend1 = plant1.GetComponent<SpriteRenderer>();
        rend2 = plant2.GetComponent<SpriteRenderer>();
        rend3 = plant3.GetComponent<SpriteRenderer>();
        rend4 = plant4.GetComponent<SpriteRenderer>();
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (!triggered && other.gameObject.CompareTag("Player"))
        {
            triggered = true;
            StartCoroutine(EndingSequence());
        }
    }

    IEnumerator EndingSequence()
    {
        yield return new WaitForSeconds(2);
        SoundManager.instance.playMusik6();
        GameObject cam = GameObject.FindGameObjectWithTag("MainCamera");
        // Both camera moves get 7 as their second argument.
        cam.GetComponent<CamZoom>().ChangeZoom(5.1f, 7);
        cam.GetComponent<FollowPlayer>().MoveToPosition(new Vector3(131, -18.5f, cam.transform.position.z), 7);
        sun.GetComponent<Animator>().SetTrigger("GoodMorning");
        yield return new WaitForSeconds(1);
        seed.GetComponent<Animator>().SetTrigger("Grow");
        yield return new WaitForSeconds(12);
        credits.SetActive(true);
        yield return new WaitForSeconds(2);
        credits.GetComponent<textAppear>().disappear = true;
        credits.GetComponent<textAppear>().Do();
        yield return new WaitForSeconds(13);
        
        GameObject plane = GameObject.Find("DamagePlane");
        // The plane's Animator is removed so that only this loop sets its color.
        Destroy(plane.GetComponent<Animator>());
        SpriteRenderer rend = plane.GetComponent<SpriteRenderer>();
        rend.color = new Color(0, 0, 0, 0);
        float currentAlpha = 0;
        // Alpha is currentAlpha / 2 while currentAlpha climbs to 2 at one per second; after 1 s
        // the plane is half opaque.
        while(currentAlpha < 2f)
        {
            yield return new WaitForEndOfFrame();
            rend.color = new Color(0, 0, 0, currentAlpha / 2f);
            currentAlpha += Time.deltaTime;
        }
        // The last loop step leaves alpha just under 1, so full black is set here.
        rend.color = Color.black;
        yield return new WaitForSeconds(0.5f);
        // Checks for a key press every frame and runs until one quits the game.
        while (true)
        {
            yield return new WaitForEndOfFrame();
            if (Input.anyKeyDown)
            {
                Application.Quit();
            }
        }
    }
}
