/*
 * After each frame's updates, snaps this object to the Player, finding it by tag when unset, and
 * resets any rotation to zero.
 */
using UnityEngine;

public class FollowPlayerEffect : MonoBehaviour {

    Transform player;

    void LateUpdate()
    {
        if (!player)
        {
            player = GameObject.FindGameObjectWithTag("Player").transform;
        }

        transform.position = player.position;

        if (transform.rotation.z != 0)
            transform.rotation = Quaternion.Euler(Vector3.zero);
    }
}
