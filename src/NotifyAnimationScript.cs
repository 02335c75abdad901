/*
 * On start, sets movingSeed on the Steppe object's CliffAnimation, which frees its waiting
 * sequence.
 */
using UnityEngine;

public class NotifyAnimationScript : MonoBehaviour {

	// Use this for initialization
	void Start () {
	    GameObject.FindGameObjectWithTag("Steppe").GetComponent<CliffAnimation>().movingSeed = true;
	}
}
