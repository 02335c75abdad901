/*
 * Eases an orthographic camera's size toward a target over a set time, using a coroutine that
 * ChangeZoom starts. Start must run first so the camera reference and the narrow-aspect flag are
 * set.
 */
using UnityEngine;
using System.Collections;

public class CamZoom : MonoBehaviour {

    Camera cam;

    //Mobile cam zooms out too much because it has a bigger aspect ratio (16:10)
    public bool sixteenTen;

    void Start()
    {
        cam = GetComponent<Camera>();

        // A 1440x900 screen gives 1.6, which is under the threshold, so every later zoom target is
        // enlarged by 10%.
        if((float)Screen.width / Screen.height < 1.6666666f)
        {
            sixteenTen = true;
        }
    }

    public void ChangeZoom(float targetZoom, float zoomTime = 1.5f)
    {
        StartCoroutine(MoveCameraZoom(targetZoom, zoomTime));
    }
    IEnumerator MoveCameraZoom(float targetZoom, float zoomTime)
    {
        if(sixteenTen)
            targetZoom *= 1.1f;

        float zoomTimer = zoomTime;
        float startZoom = cam.orthographicSize;

        while(zoomTimer > 0f)
        {
            yield return new WaitForEndOfFrame();

            // The lerp runs from target to start by the fraction of time remaining, so the size
            // begins at startZoom and nears targetZoom as the timer falls.
            cam.orthographicSize = Mathf.Lerp(targetZoom, startZoom, zoomTimer / zoomTime);
            zoomTimer -= Time.deltaTime;
        }

        yield break;
    }
}
