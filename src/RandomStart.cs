/*
 * Holds a body until Enable makes it dynamic, optionally with a random spin in [-1, 1] and an
 * upward push in [0, 4]; Enable needs Start to have run first.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class RandomStart : MonoBehaviour
{
    private Rigidbody2D rb2d;
    public bool randomizeStart;
    // Use this for initialization
    void Start()
    {
        rb2d = GetComponent<Rigidbody2D>();
    }

    public void Enable()
    {
        rb2d.bodyType = RigidbodyType2D.Dynamic;
        if (randomizeStart)
        {
            rb2d.AddTorque(Random.Range(-1f, 1f));
            rb2d.AddForce(new Vector2(0, Random.Range(0f, 4)));
        }
  
    }





}
