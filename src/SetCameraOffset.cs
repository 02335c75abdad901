/*
 * Trigger zone that changes the main camera's follow and zoom settings when an object tagged
 * Player enters. In move mode it zooms and moves the camera to a target over camMoveTime on every
 * entry. Otherwise it applies its settings once, guarded by triggered.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SetCameraOffset : MonoBehaviour 
{
	public bool dontSetOffset;
	public Vector3 newOffset;
	public bool followYHeight;
	public bool setRightBarrier;
	public float rightBarrier;
	public bool setUpBarrier;
	public float upBarrier;
	public bool setDownBarrier;
	public float downBarrier;
	public bool changeCameraZoom;
	public float targetZoom;
	public bool triggerTest;
	public bool releaseCam;
	
	public bool moveCameraToLocation;
	public Transform targetPosition;
	public float camMoveTime;

	private FollowPlayer cameraFollowScript;
	private bool triggered;
	private CamZoom camZoom;
	private float startRightBarrier;
	private float startUpBarrier;
	private float startDownBarrier;
	private float startZoom;

	// Use this for initialization
	void Start () 
	{
		cameraFollowScript = GameObject.FindGameObjectWithTag ("MainCamera").GetComponent<FollowPlayer> ();
		camZoom = GameObject.FindGameObjectWithTag ("MainCamera").GetComponent<CamZoom> ();

		startRightBarrier = cameraFollowScript.rightBarrier;
		startUpBarrier = cameraFollowScript.upBarrier;
		startDownBarrier = cameraFollowScript.downBarrier;
		startZoom = cameraFollowScript.gameObject.GetComponent<Camera> ().orthographicSize;
	}

	void OnTriggerEnter2D(Collider2D other)
	{
		// This branch ignores triggered, so it runs again on each entry.
		if (moveCameraToLocation && other.gameObject.CompareTag("Player")) 
		{
			camZoom.ChangeZoom (targetZoom, camMoveTime);
			cameraFollowScript.MoveToPosition (targetPosition.position, camMoveTime);
		} else if (!triggered && other.gameObject.CompareTag ("Player")) 
		{
			if (!dontSetOffset) 
			{
				cameraFollowScript.offset = newOffset;
			}
			
			// followYHeight is always written, so a zone with the flag off turns Y following off.
			if (followYHeight) 
			{
				cameraFollowScript.followYHeight = true;
			} 
			else 
			{
				cameraFollowScript.followYHeight = false;
			}

			// Each barrier changes only when its flag is set, and the others keep their current
			// values.
			if (setRightBarrier) 
			{
				cameraFollowScript.rightBarrier = rightBarrier;
			}

			if (setUpBarrier) 
			{
				cameraFollowScript.upBarrier = upBarrier;
			}

			if (setDownBarrier) 
			{
				cameraFollowScript.downBarrier = downBarrier;
			}
			if (changeCameraZoom) 
			{
				
				// This zoom uses a fixed 1.5 s rather than camMoveTime.
				camZoom.ChangeZoom(targetZoom, 1.5f);
			}

			if (releaseCam)
			{
				cameraFollowScript.ReleaseCam ();
			}

			// Set only in this branch, so every later entry outside move mode does nothing.
			triggered = true;
		}
	}
}
