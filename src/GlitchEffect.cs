using UnityEngine;

/// <summary>
/// The glitch image effect on the main camera. The game switches it on and off; drawing it is the
/// renderer's part.
/// </summary>
public class GlitchEffect : MonoBehaviour
{
    public bool glitchOn;
    public bool undoGlitch;
}
