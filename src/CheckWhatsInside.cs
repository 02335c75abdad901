/*
 * Gathers Trash-tagged objects that enter this trigger and makes them children of this object.
 * Exits drop objects from the list.
 */
using UnityEngine;
using System.Collections.Generic;

public class CheckWhatsInside : MonoBehaviour {

    public List<GameObject> insideObjects = new List<GameObject>();

    void OnTriggerEnter2D(Collider2D other)
    {
        if(!insideObjects.Contains(other.gameObject) && other.gameObject.CompareTag("Trash"))
        {
            insideObjects.Add(other.gameObject);
            // With its rigidbody destroyed, the trash stops simulating physics and moves with its
            // new parent.
            Destroy(other.gameObject.GetComponent<Rigidbody2D>());
            other.gameObject.transform.SetParent(this.gameObject.transform);
        }
    }
    void OnTriggerExit2D(Collider2D other)
    {
        if(insideObjects.Contains(other.gameObject))
        {
            insideObjects.Remove(other.gameObject);
        }
    }
}
