/*
 * Each time it becomes visible, it shakes its rotation for 1 s after a random 0.5–5 s delay.
 */
using System;
using DG.Tweening;
using UnityEngine;

public class wackelwackel : MonoBehaviour
{
    void OnBecameVisible()
    {
        transform.DOShakeRotation(1f, UnityEngine.Random.Range(6, 30), 3, 90, true).SetDelay(UnityEngine.Random.Range(0.5f, 5f));
    }
}
