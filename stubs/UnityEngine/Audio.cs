// Stand-in for Unity's engine (AudioSource, AudioClip): there is no sound device, so playing
// prints "[BGM] <clip> vol <v>" for a looped source and "[Sound] <clip> vol <v>" otherwise.
// Clips are blank placeholders made with AudioClip.Create.
using System;
using System.Globalization;

namespace UnityEngine
{
	public sealed class AudioClip : Object
	{
		float m_Length;

		AudioClip()
		{
		}

		public float length
		{
			get { return m_Length; }
		}

		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
		{
			var clip = new AudioClip();
			clip.name = name;
			clip.m_Length = frequency > 0 ? (float)lengthSamples / frequency : 0f;
			return clip;
		}
	}

	public sealed class AudioSource : Behaviour
	{
		AudioClip m_Clip;
		float m_Volume = 1f;
		bool m_Loop;

		public AudioClip clip
		{
			get { return m_Clip; }
			set { m_Clip = value; }
		}

		public float volume
		{
			get { return m_Volume; }
			set { m_Volume = Mathf.Clamp(value, 0f, 1f); }
		}

		public bool loop
		{
			get { return m_Loop; }
			set { m_Loop = value; }
		}

		public void Play()
		{
			if (m_Clip == null) return;
			Print(m_Loop ? "[BGM] " : "[Sound] ", m_Clip, m_Volume);
		}

		// nothing plays, so there is nothing to stop
		public void Stop()
		{
		}

		public void PlayOneShot(AudioClip clip, float volumeScale = 1f)
		{
			if (clip == null) return;
			Print("[Sound] ", clip, m_Volume * volumeScale);
		}

		static void Print(string kind, AudioClip clip, float volume)
		{
			Console.WriteLine(kind + clip.name + " vol " + volume.ToString("0.##", CultureInfo.InvariantCulture));
		}
	}
}
