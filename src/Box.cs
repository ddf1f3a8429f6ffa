/*
 * Animates a floating box and its shadow. After fading in from transparent, the box bobs between
 * low and high heights forever, and the shadow gets slightly narrower as the box rises. Each leg
 * is a new DOTween sequence built by go and chained from its own OnComplete, and clear kills the
 * current sequence to end the loop.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class Box : MonoBehaviour
{
    public Transform shadow;
    bool goingUp;
    float nextY;
    float time;
    float constantWidth;
    Sequence seq;

    void Start()
    {
    }

    public void animate()
    {
        StartCoroutine(startAnimate());
    }
    IEnumerator startAnimate()
    {
        // The shadow's starting x scale is the base width that getWidth subtracts from.
        constantWidth = shadow.localScale.x;
        float startY = UnityEngine.Random.Range(0.5f, 2f);
        float wid = getWidth(startY);
        goingUp = UnityEngine.Random.Range(0, 2) == 0;
        float delay = UnityEngine.Random.Range(1f, 4f);
        float fadeTime = UnityEngine.Random.Range(3f, 4f);
        MeshRenderer meshRenderer = GetComponent<MeshRenderer>();

        meshRenderer.materials[0].SetColor("_LightTint", DataManager.getCurrentThemeColorWithName("boxParticleBg"));
        meshRenderer.materials[1].SetColor("_Color", DataManager.getCurrentThemeColorWithName("boxParticleLine"));

        // From() makes these tweens run from zero alpha up to the current values, all after the
        // same random delay.
        meshRenderer.materials[0].DOFloat(0, "_Alpha", fadeTime).SetDelay(delay).From();
        meshRenderer.materials[1].DOFade(0, "_Color", fadeTime).SetDelay(delay).From();
        shadow.GetComponent<MeshRenderer>().material.DOFade(0, "_Color", fadeTime).SetDelay(delay).From();

        transform.localPosition = new Vector3(transform.localPosition.x, startY, transform.localPosition.z);

        shadow.localScale = new Vector3(wid, startY, wid);

        yield return new WaitForSeconds(UnityEngine.Random.Range(1f, 3f));
        go();

    }
    void go()
    {
        float stayTime = UnityEngine.Random.Range(3f, 5f);
        float dTime = UnityEngine.Random.Range(0f, 2f);
        // When goingUp is true the target is low (0 to 1), and when it is false the target is high
        // (1.5 to 2.25); the flag flips each time, so legs alternate.
        getNextPosition(ref nextY);
        float wid = getWidth(nextY);

        seq = DOTween.Sequence();
        seq.Join(shadow.DOScale(new Vector3(wid, 0.4f, wid), stayTime).SetDelay(dTime));
        seq.Join(transform.DOLocalMoveY(nextY, stayTime).SetDelay(dTime));
        seq.OnComplete(()=> {
            go();
        });
    }
    void getNextPosition(ref float Y)
    {
        if (goingUp)
        {
            Y = UnityEngine.Random.Range(0, 1f);
            goingUp = false;
        }
        else
        {
            Y = UnityEngine.Random.Range(1.5f, 2.25f);
            goingUp = true;
        }
    }

    float getWidth(float y)
    {
        // Example: a base width of 1 at height 1.5 gives 1 - 0.025 = 0.975.
        return constantWidth - (y / 60);
    }

    public void clear()
    {
        if (seq != null && seq.IsActive())
        {
            seq.Kill();
            seq = null;
        }
    }
}
