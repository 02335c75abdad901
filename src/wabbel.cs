/*
 * Cycles the SpriteRenderer through sprites, showing each for time seconds after an initial wait
 * of time.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class wabbel : MonoBehaviour
{
    public Sprite[] sprites;
    public float time;
    private SpriteRenderer sr;
    private bool active = true;

    // Start is called before the first frame update
    void Start()
    {
        sr = GetComponent<SpriteRenderer>();
        StartCoroutine(wabbelwabbel());
    }

    IEnumerator wabbelwabbel()
    {
        yield return new WaitForSeconds(time);
        while(active)
        {
            foreach(Sprite s in sprites)
            {
                sr.sprite = s;
                // With time 0.2 and three sprites, for example, one full loop takes 0.6 s.
                yield return new WaitForSeconds(time);
            }
        }
    }
}
