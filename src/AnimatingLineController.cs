/*
 * Drives groups of looping trail lines. createLines gives every child of a group the same size,
 * direction, speed and trail colour, and sets each one moving. It then either registers and shows
 * the group or hides it. Registered groups sit in lineAnimaitonObjects, so clearAllLines hides
 * them all and startAllLines shows them again, while stopLines hides one group and drops it from
 * the set.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AnimatingLineController : MonoBehaviour
{
    public static AnimatingLineController instance;
    public List<Transform> lineAnimaitonObjects;
    public bool animationStop=false;
    private void Awake()
    {
        // Only the first instance to wake is kept; later ones leave the static reference alone.
        if (instance == null)
        {
            instance = GetComponent<AnimatingLineController>();
        }
    }

    public IEnumerator createLines(Transform lines, float size, bool direction, float delay, Color color, bool autoStart = true)
    {
        // In power save mode nothing happens: the children are neither configured nor started, and
        // the group's active state is left unchanged.
        if (!GameManagerScript.instance.powerSaveModeOn) { 
        yield return new WaitForSeconds(delay);
        // One duration per call, so every line in the group moves at the same pace.
        float time = UnityEngine.Random.Range(0.8f, 1f);
        foreach (Transform line in lines)
        {
            AnimatingLines animatingLine = line.GetComponent<AnimatingLines>();
            animatingLine.boxSize = size;
            animatingLine.time = time;
            animatingLine.forwardDirection = direction;
            animatingLine.GetComponent<TrailRenderer>().material.SetColor("_Color", color);
            animatingLine.startLine();
        }
        if (!animationStop)
        {
            if (autoStart)
            {
                startLines(lines);
            }
            else
            {
                    lines.gameObject.SetActive(false);
            }
        }
       }
    }


    public void stopLines(Transform lines)
    {
        if (lineAnimaitonObjects != null)
        {
            lineAnimaitonObjects.Remove(lines);
        }
        lines.gameObject.SetActive(false);
    }
    public void startLines(Transform lines)
    {
        if (lineAnimaitonObjects == null)
        {
            lineAnimaitonObjects = new List<Transform>();
        }
        lineAnimaitonObjects.Add(lines);
        lines.gameObject.SetActive(true);

    }
    public void clearAllLines()
    {
        if (lineAnimaitonObjects == null)
        {
            return;
        }
        foreach (Transform t in lineAnimaitonObjects)
        {
            t.gameObject.SetActive(false);
        }
    }
    public void startAllLines()
    {
        if (lineAnimaitonObjects == null)
        {
            return;
        }
        foreach (Transform t in lineAnimaitonObjects)
        {
            t.gameObject.SetActive(true);
        }
    }
}
