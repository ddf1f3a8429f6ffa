using UnityEngine;

/// <summary>
/// Line drawn on the game manager's object; cleared when a level ends or the pause panel opens.
/// </summary>
public class lineGentrator : MonoBehaviour
{
    public void clearLine()
    {
        GetComponent<LineRenderer>().positionCount = 0;
    }
}
