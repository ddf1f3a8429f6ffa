// Stand-in for Unity's ParticleSystem and its modules: state only, no particles.
using System;

namespace UnityEngine
{
	/// <summary>A particle emitter keeping its play state, start colour, prewarm and emission rate.</summary>
	public class ParticleSystem : Component
	{
		internal MinMaxGradient startColor = Color.white;
		internal bool prewarm;
		internal MinMaxCurve rateOverTime = 10;
		public bool isPlaying { get; private set; }

		public MainModule main => new MainModule(this);
		public EmissionModule emission => new EmissionModule(this);

		public void Play() => isPlaying = true;
		public void Stop() => isPlaying = false;
		public void Clear() { }

		/// <summary>View of the main settings; setters write through to the system, as in Unity.</summary>
		public struct MainModule
		{
			readonly ParticleSystem ps;
			internal MainModule(ParticleSystem ps) { this.ps = ps; }
			public MinMaxGradient startColor { get => ps.startColor; set => ps.startColor = value; }
			public bool prewarm { get => ps.prewarm; set => ps.prewarm = value; }
		}

		/// <summary>View of the emission settings; setters write through to the system.</summary>
		public struct EmissionModule
		{
			readonly ParticleSystem ps;
			internal EmissionModule(ParticleSystem ps) { this.ps = ps; }
			public MinMaxCurve rateOverTime { get => ps.rateOverTime; set => ps.rateOverTime = value; }
		}

		[Serializable]
		public struct MinMaxGradient
		{
			public Color color;
			public MinMaxGradient(Color color) { this.color = color; }
			public static implicit operator MinMaxGradient(Color c) => new MinMaxGradient(c);
		}

		[Serializable]
		public struct MinMaxCurve
		{
			public float constant;
			public MinMaxCurve(float constant) { this.constant = constant; }
			public static implicit operator MinMaxCurve(float f) => new MinMaxCurve(f);
		}
	}
}
