/*
 * Moves the camera after a target: FixedUpdate computes a point stepped toward the target, and
 * LateUpdate eases the camera 20% of the way to that point plus offset, then clamps it. The clamp
 * keeps x between 1.1 and rightBarrier and y between downBarrier and upBarrier, and y follows only
 * when followYHeight is set. targetPos is the state the two updates share. MoveToPosition raises
 * movingToPosition and runs a coroutine that pauses the player's movement scripts, glides the
 * camera to a point and resumes them. LateUpdate stays off until ReleaseCam clears the flag.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FollowPlayer : MonoBehaviour
{

    public bool followYHeight;
    public GameObject target;
    public Vector3 offset;
    public float rightBarrier = 1000f;
    public float upBarrier = 1000f;
    public float downBarrier = -1000f;
    private Vector3 targetPos;
    private bool movingToPosition;
    private float interpVelocity;

    // Use this for initialization
    void Start()
    {
        // Seeded so LateUpdate has a point to ease toward before the first FixedUpdate.
        targetPos = transform.position;
        // Below a 5:3 aspect, the view is widened. For example, 4:3 = 1.33 turns an orthographic
        // size of 5 into 5.5.
        if ((float)Screen.width / Screen.height < 1.6666666f)
        {
            GetComponent<Camera>().orthographicSize *= 1.1f;
        }
    }

    // Update is called once per frame
    void FixedUpdate()
    {
        if (target)
        {
            Vector3 posNoZ = transform.position;
            // Takes the target's z, so the camera's depth of -10 adds nothing to the distance.
            posNoZ.z = target.transform.position.z;

            Vector3 targetDirection = (target.transform.position - posNoZ);

            // The step is the distance·10·deltaTime. With a gap of 3 and a deltaTime of 0.02, it
            // moves 0.6 toward the target. It starts again from the camera each time, not from the
            // last targetPos.
            interpVelocity = targetDirection.magnitude * 10f;

            targetPos = transform.position + (targetDirection.normalized * interpVelocity * Time.deltaTime);

        }
    }

    void LateUpdate()
    {

        if (target && !movingToPosition)
        {
            // update position
            if (followYHeight)
            {
                transform.position = Vector3.Lerp(transform.position, (targetPos + offset), 0.2f);
            }
            else
            {
                // Keeps y and z, so only x eases.
                transform.position = new Vector3((Vector3.Lerp(transform.position, (targetPos + offset), 0.2f)).x, transform.position.y, transform.position.z);
            }
            //follow limbo
            if (transform.position.x > rightBarrier)
            {
                transform.position = new Vector3(rightBarrier, transform.position.y, transform.position.z);
            }
            else if (transform.position.x < 1.1f)
            {
                transform.position = new Vector3(1.1f, transform.position.y, transform.position.z);
            }

            //auf und ab limbo
            if (transform.position.y > upBarrier)
            {
                transform.position = new Vector3(transform.position.x, upBarrier, transform.position.z);
            }
            // Both y tests run, so if downBarrier were above upBarrier, the down clamp would win.
            if (transform.position.y < downBarrier)
            {
                transform.position = new Vector3(transform.position.x, downBarrier, transform.position.z);
            }
        }

    }

    public void SetTarget(GameObject target)
    {
        this.target = target;
    }

    public void MoveToPosition(Vector3 targetPosition, float moveTimespan = 3)
    {
        movingToPosition = true;
        StartCoroutine(MoveTo(targetPosition, moveTimespan));
    }

    IEnumerator MoveTo(Vector3 targetPosition, float moveTimespan)
    {
        // Stops whichever movement script the current Player-tagged object has.
        if(GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerMovement>() != null)
        {
            GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerMovement>().moving = false;
        }
        if(GameObject.FindGameObjectWithTag("Player").GetComponent<SpecialPlayerMovement>() != null)
        {
            GameObject.FindGameObjectWithTag("Player").GetComponent<SpecialPlayerMovement>().moving = false;
        }

        yield return new WaitForSeconds(0.3f);

        float moveTime = moveTimespan;
        Vector3 startPos = transform.position;
        while (moveTime > 0)
        {
            yield return new WaitForEndOfFrame();
            moveTime -= Time.deltaTime;
            // t = moveTime/moveTimespan runs from 1 down to 0, so the camera glides from startPos
            // to targetPosition. With a timespan of 2, after 0.5 s t = 0.75 and the camera is a
            // quarter of the way.
            transform.position = Vector3.Lerp(targetPosition, startPos, moveTime / moveTimespan);

        }

        // Lerp clamps t, and this line snaps the camera exactly onto the target.
        transform.position = targetPosition;

        yield return new WaitForSeconds(0.3f);

        // Looked up again here, because the form may have changed during the move.
        if(GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerMovement>() != null)
        {
            GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerMovement>().moving = true;
        }
        if (GameObject.FindGameObjectWithTag("Player").GetComponent<SpecialPlayerMovement>() != null)
        {
            GameObject.FindGameObjectWithTag("Player").GetComponent<SpecialPlayerMovement>().moving = true;
        }
    }

    public void ReleaseCam()
    {
        // The coroutine never clears the flag, so this is the only way following resumes after a
        // move.
        movingToPosition = false;
    }


}
