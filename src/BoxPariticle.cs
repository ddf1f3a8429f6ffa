/*
 * Scatters decorative boxes with shadows around the edges of the board. generate picks two random
 * grid positions for each non-None direction, retrying each pick until boxCheck accepts it.
 * createBox then places a pooled box and shadow at each stored position, with random jitter and a
 * scale that grows with distance from the game manager's gradient plane. The position list and the
 * box pool are shared state: the pool is built once from the first position count and reused by
 * index, and clear hides it without destroying it.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using DG.Tweening;

public class BoxPariticle : MonoBehaviour {

    [HideInInspector]
    private List<Vector2> position;
    [HideInInspector]
    private List<Box> boxObjects;

    // Box span count on each sides of the board.
    int spanBoxCount = 4;

    public GameObject prefab;
    public GameObject shadowPrefab;

    public Transform boxHolder;
    float squareSize = 1.15f;

    /// <summary>
    /// Offsets of a 3x3 neighbourhood including the point itself; boxCheck rejects a point if any
    /// of these nine cells holds a tile with an element.
    /// </summary>
    Vector2[] adjacentVectors = {
        new Vector2(0,0),
        new Vector2(1,1),
        new Vector2(1,-1),
        new Vector2(-1,-1),
        new Vector2(-1,1),
        new Vector2(0,1),
        new Vector2(0,-1),
        new Vector2(-1,0),
        new Vector2(1,0)
    };

    void Awake() {
        position = new List<Vector2>();
        boxObjects = new List<Box>();
    }

    void Start() {

    }

    // Generate and create box.
    public void generate() {
        // Positions are rebuilt on every call, while the box pool from the first call is kept and
        // indexed in position order.
        position.Clear();
        foreach (Direction directionValue in Enum.GetValues(typeof(Direction))) {
            if (directionValue != Direction.None) {
                // Two accepted positions per direction; the inner loop repeats random picks and
                // only ends once boxCheck returns true.
                for (int i = 0; i < 2; i++) {
                    bool searching = true;
                    while (searching) {
                        Vector2 p = getPosition(directionValue);
                        if (boxCheck(p)) {
                            position.Add(p);
                            searching = false;
                        }
                    }
                }
            }
        }
        createBox();
    }

    // Instantiate box on prticle position.
    void createBox() {
        boxHolder.gameObject.SetActive(true);
        // The pool is filled only once, with one box per position at that time; later calls reuse
        // those boxes by index.
        if(boxObjects.Count == 0) {
            instantiateBox();
        }
        int index = 0;
        foreach (Vector2 p in position) {
            Box box = boxObjects[index];
            index++;
            // Random sign times a magnitude in [0, 0.25]; integer Random.Range(0, 2) returns 0 or
            // 1. The fixed offsets then shift both axes, e.g. grid (5, 2) gives x near 5.75 +
            // 0.084 and z near 2.3 + 0.094.
            float rndOffSet = (UnityEngine.Random.Range(0, 2) == 0 ? 1 : -1) * UnityEngine.Random.Range(0f, 0.25f);
            float rndOffSet2 = (UnityEngine.Random.Range(0, 2) == 0 ? 1 : -1) * UnityEngine.Random.Range(0f, 0.25f);

            float fixedOffset = 0.084f;
            rndOffSet += fixedOffset;
            rndOffSet2 += fixedOffset + 0.01f;

            box.transform.localPosition = new Vector3(p.x * squareSize + rndOffSet, 0, p.y * squareSize + rndOffSet2);
            // The shadow shares the box's x and z but sits 0.4 below it.
            box.shadow.transform.localPosition = new Vector3(p.x * squareSize + rndOffSet, -0.4f, p.y * squareSize + rndOffSet2);
            float dis = Vector3.Distance(GameManagerScript.instance.gradientPlane.transform.position, box.transform.position);
            float scale = 0;
            // Boxes farther from the gradient plane get larger random scales, e.g. a distance of 7
            // gives a scale between 0.30 and 0.45.
            if(dis < 4.5f) {
                scale = UnityEngine.Random.Range(0.25f, 0.30f);
            }else if(dis < 6f) {
                scale = UnityEngine.Random.Range(0.25f, 0.35f);
            }else if(dis < 8f) {
                scale = UnityEngine.Random.Range(0.30f, 0.45f);
            }else {
                scale = UnityEngine.Random.Range(0.35f, 0.6f);
            }
            box.transform.localScale = new Vector3(scale, scale, 0.4f);
            // The shadow is a third of the box scale on x and z, with a fixed y of 0.4.
            box.shadow.localScale = new Vector3(scale / 3f, 0.4f, scale / 3f);
            box.animate();
        }
    }

    // Instantiate and store box object.
    public void instantiateBox() {
        for (int i = 0; i < position.Count; i++) {
            Box box = Instantiate(prefab, Vector3.zero, Quaternion.identity).GetComponent<Box>();
            Transform shadow = Instantiate(shadowPrefab, Vector3.zero, Quaternion.identity).transform;
            box.transform.SetParent(boxHolder);
            shadow.SetParent(boxHolder);
            box.transform.localRotation = Quaternion.Euler(90, -90, 0);
            shadow.localRotation = Quaternion.Euler(0, 0, 0);

            box.shadow = shadow;
            boxObjects.Add(box);
        }
    }

    // Return random edge grid co-oedinate according to direction.
    public Vector2 getPosition(Direction direction) {
        // Directions outside the four handled cases leave the result at (0, 0).
        int x = 0, y = 0;
        // Integer Random.Range excludes the upper bound, so randomSpan is 0..4 and randomPos is
        // -2..10. Down gives x 5..9 and Up gives x 3 down to -1; Left and Right do the same on y,
        // so 4 is never used on the span axis.
        int randomSpan = UnityEngine.Random.Range(0, spanBoxCount + 1);
        int randomPos = UnityEngine.Random.Range(-2, 11);
        switch (direction) {
            case Direction.Down:
                y = randomPos;
                x = 5 + randomSpan;
                break;
            case Direction.Up:
                y = randomPos;
                x = 3 - randomSpan;
                break;
            case Direction.Left:
                x = randomPos;
                y = 5 + randomSpan;
                break;
            case Direction.Right:
                x = randomPos;
                y = 3 - randomSpan;
                break;
        }

        return new Vector2(x, y);
    }

    // Check collision checking for unique position value.
    // Return true if value is unique else false.
    public bool boxCheck(Vector2 point) {
        int posCount = position.Count;
        foreach (Vector2 vector in adjacentVectors) {
            Tile currentTile = TileUtility.getTileForGridPosition(point + vector);
            // The Unity object test skips cells with no tile; any tile whose element type is not
            // None blocks the point.
            if (currentTile && currentTile.tileElementType != ElementType.None) {
                return false;
            }
        }

        for (int i = 0; i < posCount; i++) {
            Vector2 dif = point - position[i];
            // Rejects points within one cell of an earlier pick on both axes, e.g. (5, 3) against
            // (6, 4) fails but (7, 3) against (5, 3) passes.
            if (dif.x > -2 && dif.x < 2 && dif.y > -2 && dif.y < 2) {
                return false;
            }
        }
        return true;
    }

    // Deactive active box object.
    public void clear() {
        // Only acts when the holder has children; each box is cleared and the holder hidden, but
        // the pool stays for the next generate.
        if (boxHolder.childCount != 0) {
            foreach (Box box in boxObjects) {
                box.clear();
            }
            boxHolder.gameObject.SetActive(false);
        }
    }

}
