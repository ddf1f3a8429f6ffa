// Stand-in for Kirnu's Marvelous Bloom camera effect: a component holding its colour, no rendering.
using UnityEngine;

namespace Kirnu
{
	public class MarvelousBloom : MonoBehaviour
	{
		public Color bloomColor;
	}
}
