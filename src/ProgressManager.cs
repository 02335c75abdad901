/*
 * Runs the opening sequence as one timed coroutine. It releases the trash objects, shows the
 * particles and the instruction, and hands control to the trash can. Once that control ends, it
 * freezes the trash, tips out what the can holds, spawns the player and starts the music. Each
 * stage waits on fixed delays or on the can's beingControlled flag, so the steps always run in
 * this order.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ProgressManager : MonoBehaviour 
{
    public Animator introAnim;
	public GameObject[] trashObjects;
    public GameObject particles;
	public textAppear instruction;
	private GameObject player;

    void Start () 
	{
        StartCoroutine(PlayStartAnimation());
    }

    IEnumerator PlayStartAnimation()
    {
        yield return new WaitForEndOfFrame();
        yield return new WaitForSeconds(3f);
		SoundManager.instance.playMuellFall ();
		foreach (GameObject trash in trashObjects) 
        {
			if (trash.GetComponent<RandomStart> () != null) 
			{
                trash.GetComponent<RandomStart>().Enable();
            }
            
        }
        yield return new WaitForSeconds(1f);
        particles.SetActive(true);
        yield return new WaitForSeconds(1.1f);
		instruction.Do ();
		TrashControl can = GameObject.FindGameObjectWithTag("TrashCan").GetComponent<TrashControl>();
        can.StartControl();
        while (can.beingControlled)
        {
            yield return new WaitForEndOfFrame();
        }
        foreach (GameObject trash in trashObjects)
        {
			if(trash != null)
			{
				// Removing the Rigidbody2D leaves the trash fixed where it came to rest, and the
				// null check skips objects already destroyed.
				Destroy(trash.GetComponent<Rigidbody2D>());
			}
            
        }

        yield return new WaitForSeconds(1.1f);
        can.gameObject.GetComponentInChildren<ParticleSystem>().Emit(5);
        yield return new WaitForSeconds(0.9f);
        yield return new WaitForSeconds(0.2f);
        // Non-null contents are copied into a separate list, so the later loops work on this fixed
        // set.
        List<GameObject> trashes = new List<GameObject>();
        
        foreach (GameObject item in GameObject.FindGameObjectWithTag("TrashCan").GetComponent<CheckWhatsInside>().insideObjects)
        {
			if (item != null) 
			{
				trashes.Add (item);
			}
            
        }
        foreach (GameObject item in trashes)
        {
			if (item != null) 
			{
                // Each item is detached from the can and given a new body with a push of 40 along
                // x.
                item.transform.SetParent(null);
                Rigidbody2D rb2d = item.AddComponent<Rigidbody2D>();
                rb2d.AddForce(new Vector2(40, 0));
            }
            
        }

		GameObject.FindGameObjectWithTag ("GameManager").GetComponent<PlayerManager> ().InstantiatePlayer ();
		yield return new WaitForSeconds (0.1f);
        GameObject.FindGameObjectWithTag("Player").GetComponent<Rigidbody2D>().AddTorque(-20);
        yield return new WaitForSeconds(0.1f);
        SoundManager.instance.playMeloneKommtRaus();
        SoundManager.instance.playMusik1();
       
        yield return new WaitForSeconds(1f);
        foreach (GameObject item in trashes)
        {
			if (item != null) 
			{
				// After a second the added bodies are removed again, which fixes the spilled items
				// in place.
				Destroy (item.GetComponent<Rigidbody2D> ());
				Debug.Log (item.name);
			}
            
        }
    }



}
