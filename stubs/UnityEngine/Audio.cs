// Stand-in for Unity's AudioSource and AudioClip: state only, no sound.
namespace UnityEngine
{
	public class AudioClip : Object { }

	/// <summary>Plays a clip (here: keeps whether it plays, its volume and loop).</summary>
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1;
		public bool isPlaying { get; private set; }

		public void Play() => isPlaying = true;
		public void Stop() => isPlaying = false;

		public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume = 1) { }
	}
}
