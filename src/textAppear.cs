/*
 * Hides every text in texts1 on Awake. Do, which can also start the credits music, reveals the
 * texts one by one: each waits time seconds, then fades in and drifts up 0.25. If disappear is
 * set, they fade out again 0.5 s apart after a 3.5 s pause.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class textAppear : MonoBehaviour
{
    public TextMesh[] texts1;
    public bool disappear;
    public bool credits;
    public float time = 1.25f;

    void Awake()
    {
        foreach(TextMesh text in texts1)
        {
            // This runs in Awake so the texts are already invisible when the first frame is drawn.
            text.color = new Color(text.color.r,text.color.g,text.color.b,0);
        }
    }

    public void Do()
    {
        if(credits)
        {
            SoundManager.instance.playCredits();
        }
        StartCoroutine(Appear());
    }

    IEnumerator Appear()
    {
        foreach(TextMesh t in texts1)
        {
            yield return new WaitForSeconds(time);
            // Only alpha is tweened; the RGB values are read when the tween is created.
            DOTween.To(()=> t.color, x=> t.color = x, new Color(t.color.r,t.color.g,t.color.b,1), 1.5f);
            t.transform.DOMoveY(0.25f, 2f).SetRelative(true).SetEase(Ease.OutCubic);
        }
		if(disappear)
		{
			yield return new WaitForSeconds(3.5f);
			foreach(TextMesh t in texts1)
			{
				yield return new WaitForSeconds(0.5f);
	            DOTween.To(()=> t.color, x=> t.color = x, new Color(t.color.r,t.color.g,t.color.b,0), 1.5f);
				t.transform.DOMoveY(0.25f, 1f).SetRelative(true).SetEase(Ease.OutCubic);
			}
		}
    }
}
