/*
 * Moves this piece up to its grandparent, then drops it by y with a bounce and spins it, after a
 * shared random delay.
 */
using UnityEngine;
using DG.Tweening;

public class melonpartFalldown : MonoBehaviour
{

    public float y;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    public void Do()
    {
        transform.SetParent(transform.parent.transform.parent);
        float delay = Random.Range(1.5f, 2f);
        // SetRelative makes y an offset from the current height rather than an absolute position.
        transform.DOMoveY(y, Random.Range(0.8f, 1.5f)).SetRelative(true).SetEase(Ease.OutBounce).SetDelay(delay);
        transform.DORotate(new Vector3(0,0,Random.Range(-90,90)),1.4f, RotateMode.Fast).SetDelay(delay);
    }
}
