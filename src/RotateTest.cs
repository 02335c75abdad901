/*
 * Spins the object about Z at 250 degrees per second. With physics on, it sets the Rigidbody2D
 * angular velocity each physics step; with it off, it removes the rigidbody and rotates the
 * transform each frame.
 */
using UnityEngine;

public class RotateTest : MonoBehaviour {

    public bool physics;
    Rigidbody2D rb2d;

	// Use this for initialization
	void Start () {
        rb2d = GetComponent<Rigidbody2D>();

        if(physics)
        {
        }
        else
        {
            Destroy(GetComponent<Rigidbody2D>());
        }
	}
	
	// Update is called once per frame
	void Update () {
	    if(!physics)
        {
            transform.Rotate(new Vector3(0, 0, 250 * Time.deltaTime));
        }
	}

    void FixedUpdate()
    {
        if(physics)
        {
            rb2d.angularVelocity = 250f;
        }
    }
}
