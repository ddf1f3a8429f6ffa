/*
 * Moves one object around a closed path of corner points from DataManager.titlelineTurnVectors,
 * scaled by boxSize and laid on the local XZ plane, tweening from corner to corner forever in
 * either direction.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class AnimatingLines : MonoBehaviour
{
    int turnIndex;
    public float boxSize;
    public bool forwardDirection;
    public float time;

    public void startLine()
    {
        // The sibling index picks the starting corner, so siblings start on different corners; it
        // must be below the corner count.
        turnIndex = transform.GetSiblingIndex();
        Vector2 pos = DataManager.titlelineTurnVectors[turnIndex] * boxSize;
        transform.localPosition = new Vector3(pos.x, 0, pos.y);
        go();
    }

   
    IEnumerator startGo()
    {
        yield return new WaitForSeconds(UnityEngine.Random.Range(0.1f, 0.5f));
        go();
    }
    void go()
    {
        transform.DOLocalMove(getNextPosition(), time).SetEase(Ease.Linear).OnComplete(() =>
        {
            go();
        });
    }

    Vector3 getNextPosition()
    {
        if (forwardDirection)
        {
            // Wraps at both ends: with four corners, forward from 3 goes to 0 and backward from 0
            // goes to 3.
            if (turnIndex == DataManager.titlelineTurnVectors.Length - 1)
            {
                turnIndex = 0;
            }
            else
            {
                turnIndex++;
            }
        }
        else
        {
            if (turnIndex == 0)
            {
                turnIndex = DataManager.titlelineTurnVectors.Length - 1;
            }
            else
            {
                turnIndex--;
            }
        }
        Vector2 pos = DataManager.titlelineTurnVectors[turnIndex] * boxSize;
        return new Vector3(pos.x, 0, pos.y);
    }
}
