using UnityEngine;

/// <summary>
/// Stands in for the splash's animation clip, which is art not here: over about two seconds it
/// sends SplaseScreenController the clip's events in their order.
/// </summary>
public class SplashClip : MonoBehaviour
{
	static readonly (float time, System.Action<SplaseScreenController> send)[] events =
	{
		(0.2f, s => s.startGlitchAudio()), (0.5f, s => s.glitchStart()), (1.2f, s => s.glitchEnd()),
		(1.6f, s => s.beforeEnd()), (2.0f, s => s.animationEnd()),
	};
	float time;
	int next;

	void Update()
	{
		time += Time.deltaTime;
		while (next < events.Length && time >= events[next].time)
			events[next++].send(GetComponent<SplaseScreenController>());
	}
}
