/*
 * Swaps the player's form. The first change finds the current player by its Player tag, and later
 * changes use the object kept from the previous swap. Each change instantiates the prefab for the
 * requested form where the old object stands, destroys the old object, records the form and points
 * the camera's FollowPlayer at the new object. Start must have found the MainCamera first, because
 * every change uses it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PlayerManager : MonoBehaviour
{
    public PlayerForm currentForm;
    public GameObject playerPrefab1;
    public GameObject playerPrefab2;
    public GameObject playerPrefab3;
    public GameObject playerPrefab4;
    public GameObject playerPrefab5;
    private GameObject currentPlayerObject;
    private GameObject playerCam;

    // Use this for initialization
    void Start()
    {
        playerCam = GameObject.FindGameObjectWithTag("MainCamera");
    }

    public void InstantiatePlayer()
    {
        changePlayerForm(currentForm);
    }

    public void changePlayerForm(PlayerForm form)
    {
        // Only the first call looks the player up by tag.
        if (currentPlayerObject == null)
        {
            currentPlayerObject = GameObject.FindGameObjectWithTag("Player");
        }
        Transform tempTran = currentPlayerObject.transform;
        GameObject newPlayerObject = null;

        switch (form)
        {
            case PlayerForm.full:
                newPlayerObject = Instantiate(playerPrefab1, tempTran.position, tempTran.rotation);
                break;
            case PlayerForm.threeQuarter:
                // The three-quarter form always starts rotated 90° about z. Every other form keeps
                // the old object's rotation.
                newPlayerObject = Instantiate(playerPrefab2, tempTran.position, Quaternion.Euler(new Vector3(0, 0, 90)));
                break;
            case PlayerForm.half:
                newPlayerObject = Instantiate(playerPrefab3, tempTran.position, tempTran.rotation);
                break;
            case PlayerForm.quarter:
                newPlayerObject = Instantiate(playerPrefab4, tempTran.position, tempTran.rotation);
                break;
            case PlayerForm.seed:
                newPlayerObject = Instantiate(playerPrefab5, tempTran.position, tempTran.rotation);
                break;
        }

        // Unity's Destroy takes effect at the end of the frame, and the new object already took
        // the old one's place.
        Destroy(currentPlayerObject);

        currentPlayerObject = newPlayerObject;
        currentForm = form;

        // The camera starts following the new object at once.
        playerCam.GetComponent<FollowPlayer>().SetTarget(currentPlayerObject);


    }

}
