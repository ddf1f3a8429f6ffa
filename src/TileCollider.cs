/*
 * Forwards trigger enter and exit events from this collider to the Tile component on its parent.
 */
using UnityEngine;

public class TileCollider : MonoBehaviour
{
    private Tile tile;
    void Start()
    {
        tile = transform.parent.GetComponent<Tile>();
    }

    void OnTriggerExit(Collider other)
    {
        tile.OnExit(other);
    }

    void OnTriggerEnter(Collider other)
    {
        tile.OnEnter(other);
    }
}
