// Stand-in for MK Glow Free's camera effect: a component with no rendering.
using UnityEngine;

namespace MK.Glow
{
	public class MKGlowFree : MonoBehaviour { }
}
