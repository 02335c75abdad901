using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FollowPlayerWithOffSet : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

}
