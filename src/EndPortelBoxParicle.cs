/*
 * After waitingTime, spawns count copies of boxParticlePrefab, each as a child at a random spot
 * inside a box of cubeSize with a random size. It also sets each copy's EndPortelBox delay and a
 * target one unit below particleEndPosition.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EndPortelBoxParicle : MonoBehaviour
{
    public Vector3 cubeSize;
    public Vector3 particleEndPosition;
    public GameObject boxParticlePrefab;
    public int count;
    public float waitingTime;
    public float minParticleSize;
    public float maxParticleSize;
    void Start()
    {
       StartCoroutine( generate());
    }
    IEnumerator generate()
    {
        yield return new WaitForSeconds(waitingTime);
        for (int i = 0; i < count; i++)
        {
            float size = UnityEngine.Random.Range(minParticleSize, maxParticleSize);
            Transform p = Instantiate(boxParticlePrefab, Vector3.zero, Quaternion.identity).transform;
            p.SetParent(transform);
            // The range is inset by half the particle size so the particle fits: cubeSize.x 1 and
            // size 0.2 give x between -0.4 and 0.4.
            float xPosition = UnityEngine.Random.Range((-cubeSize.x / 2 + size / 2), (cubeSize.x / 2 - size / 2));
            float yPosition = UnityEngine.Random.Range((-cubeSize.y / 2 + size / 2), (cubeSize.y / 2 - size / 2));
            float zPosition = UnityEngine.Random.Range((-cubeSize.z / 2 + size / 2), (cubeSize.z / 2 - size / 2));

            p.localPosition = new Vector3(xPosition, yPosition, zPosition);
            p.localScale = new Vector3(size, size, size);

            // The prefab must carry EndPortelBox; these fields are set before its Start runs.
            EndPortelBox endPortelBox = p.GetComponent<EndPortelBox>();
            endPortelBox.delayTime = UnityEngine.Random.Range(0.3f, 0.5f);
            endPortelBox.targetPosition = particleEndPosition + new Vector3(0, -1f, 0);
        }
    }
}
