/*
 * Moves one small box of the end portal effect. From Start it jitters randomly around its spawn
 * position. After delayTime it stops jittering, shrinks to a thin random size, flies toward
 * targetPosition in world space and destroys itself when done.
 */
using DG.Tweening;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EndPortelBox : MonoBehaviour
{
    public Vector3 targetPosition;
    public float delayTime;
    Sequence randomMovementSeq;
    Vector3 staticPosition;
    void Start()
    {
        staticPosition = transform.position;
        randomXZMovement();
        StartCoroutine(startMove());
    }
    /// <summary>
    /// Each step builds a fresh sequence that waits up to 0.2 s, moves to a point within 0.05 in x
    /// and z of the spawn position, then calls this method again; the field always holds the newest
    /// step so startMove can kill it.
    /// </summary>
    void randomXZMovement()
    {
        float xMove = UnityEngine.Random.Range(-0.05f, 0.05f);
        float zMove = UnityEngine.Random.Range(-0.05f, 0.05f);
        Vector3 posTarget = staticPosition + new Vector3(xMove, 0, zMove);
        randomMovementSeq = DOTween.Sequence();
        randomMovementSeq.AppendInterval(UnityEngine.Random.Range(0, 0.2f));
        randomMovementSeq.Append(transform.DOMove(posTarget, UnityEngine.Random.Range(0.2f, 0.4f)));
        randomMovementSeq.AppendCallback(() =>
        {
            randomXZMovement();
        });
    }

    IEnumerator startMove()
    {
        yield return new WaitForSeconds(delayTime);
        if (randomMovementSeq.IsActive())
        {
            randomMovementSeq.Kill();
        }
        float height = UnityEngine.Random.Range(0.01f, 0.04f);
        float size = UnityEngine.Random.Range(0.01f, 0.04f);

        Sequence seq = DOTween.Sequence();
        seq.AppendInterval(UnityEngine.Random.Range(0, 0.2f));
        seq.Append(transform.DOScaleY(height, UnityEngine.Random.Range(0.1f, 0.3f)));
        seq.Join(transform.DOScaleX(size, UnityEngine.Random.Range(0.1f, 0.3f)));
        seq.Join(transform.DOScaleZ(size, UnityEngine.Random.Range(0.1f, 0.3f)));
        // Range with ints excludes the top value, giving a pause of 0, 0.1, 0.2 or 0.3 seconds.
        seq.AppendInterval(UnityEngine.Random.Range(0, 4) * 0.1f);
        seq.Append(transform.DOMove(targetPosition, UnityEngine.Random.Range(2.4f, 3.2f)));
        seq.Join(transform.DOScaleZ(0, UnityEngine.Random.Range(0.5f, 0.8f)));
        seq.Join(transform.DOScale(0, UnityEngine.Random.Range(0.5f, 0.8f)));

        seq.OnComplete(() =>
        {
            Destroy(this.gameObject);
        });
    }
}
