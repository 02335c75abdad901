/*
 * Passes 2D collisions from a child collider to the parent SpecialPlayerMovement. It adds each
 * non-Player transform when contact begins and removes it when contact ends.
 */
using UnityEngine;

public class CheckCollider : MonoBehaviour {
    public SpecialPlayerMovement playMov;

	// Use this for initialization
	void Start () {
        playMov = GetComponentInParent<SpecialPlayerMovement>();
	}

    void OnCollisionEnter2D(Collision2D other)
    {
        if (!other.gameObject.CompareTag("Player"))
        {
            playMov.AddColliderToList(other.transform);
        }
    }
    void OnCollisionExit2D(Collision2D other)
    {
        if (!other.gameObject.CompareTag("Player"))
        {
            playMov.RemoveColliderFromList(other.transform);
        }
    }
}
