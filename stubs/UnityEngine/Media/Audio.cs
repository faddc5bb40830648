// Stand-in for UnityEngine's audio (AudioClip, AudioSource, AudioListener, AudioMixer): no sound; a source plays its clip's length of game time (Time.time).
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine.Audio;

namespace UnityEngine
{
	public sealed class AudioClip : Object
	{
		internal AudioClip() : this(44100, 44100, 2)
		{
		}

		internal AudioClip(int samples, int frequency, int channels)
		{
			this.samples = samples;
			this.frequency = frequency;
			this.channels = channels;
		}

		public int samples { get; }
		public int frequency { get; }
		public int channels { get; }
		public float length => frequency > 0 ? (float)samples / frequency : 0f;

		// Length from a WAV, Ogg Vorbis or MP3 header; other data gives an empty clip.
		internal static AudioClip FromBytes(byte[] d)
		{
			string Tag(int i) => i >= 0 && i + 4 <= d.Length ? Encoding.ASCII.GetString(d, i, 4) : "";
			int LE(int i, int n)
			{
				int v = 0;
				for (int k = n - 1; k >= 0; k--)
					v = (v << 8) | d[i + k];
				return v;
			}
			try
			{
				if (Tag(0) == "RIFF" && Tag(8) == "WAVE")
				{
					int ch = 1, rate = 0, bits = 16;
					for (int i = 12; i + 8 <= d.Length; i += 8 + LE(i + 4, 4) + (LE(i + 4, 4) & 1))
					{
						if (Tag(i) == "fmt ")
						{
							ch = LE(i + 10, 2);
							rate = LE(i + 12, 4);
							bits = LE(i + 22, 2);
						}
						else if (Tag(i) == "data")
							return new AudioClip(LE(i + 4, 4) / Math.Max(1, ch * bits / 8), rate, ch);
					}
				}
				if (Tag(0) == "OggS" && d.Length > 40 && Encoding.ASCII.GetString(d, 29, 6) == "vorbis")
				{
					int last = Encoding.ASCII.GetString(d).LastIndexOf("OggS", StringComparison.Ordinal);
					return new AudioClip((int)BitConverter.ToInt64(d, last + 6), LE(40, 4), d[39]);
				}
				int s = Tag(0).StartsWith("ID3") ? 10 + ((d[6] & 127) << 21 | (d[7] & 127) << 14 | (d[8] & 127) << 7 | (d[9] & 127)) : 0;
				while (s + 4 < d.Length && !(d[s] == 0xFF && (d[s + 1] & 0xE0) == 0xE0))
					s++;
				if (s + 4 < d.Length && ((d[s + 1] >> 1) & 3) == 1)
				{
					int version = (d[s + 1] >> 3) & 3, bi = d[s + 2] >> 4, ri = (d[s + 2] >> 2) & 3;
					int[] rates1 = { 32, 40, 48, 56, 64, 80, 96, 112, 128, 160, 192, 224, 256, 320 }, rates2 = { 8, 16, 24, 32, 40, 48, 56, 64, 80, 96, 112, 128, 144, 160 };
					int kbps = bi >= 1 && bi <= 14 ? (version == 3 ? rates1 : rates2)[bi - 1] : 0;
					int rate = ri < 3 ? new[] { 44100, 48000, 32000 }[ri] >> (version == 3 ? 0 : version == 2 ? 1 : 2) : 0;
					if (kbps > 0 && rate > 0)
						return new AudioClip((int)((d.Length - s) * 8.0 / (kbps * 1000) * rate), rate, (d[s + 3] >> 6) == 3 ? 1 : 2);
				}
			}
			catch (Exception)
			{
			}
			return new AudioClip(0, 44100, 2);
		}
	}

	public class AudioSource : Behaviour
	{
		bool playing, paused;
		float startAt, seek, oneShotEnd = -1f;

		public AudioClip clip { get; set; }
		public float volume { get; set; } = 1f;
		public float pitch { get; set; } = 1f;
		public bool loop { get; set; }
		public bool mute { get; set; }
		public bool playOnAwake { get; set; } = true;
		public float spatialBlend { get; set; }
		public AudioMixerGroup outputAudioMixerGroup { get; set; }

		/// <summary>
		/// A pitch of zero or below plays at normal speed in this stub, whereas Unity plays a
		/// negative pitch backwards.
		/// </summary>
		float Speed => pitch > 0f ? pitch : 1f;
		float Length => clip != null ? clip.length : 0f;

		void Sync()
		{
			if (playing && !paused && !loop && (Time.time - startAt) * Speed >= Length)
			{
				playing = false;
				seek = 0f;
			}
		}

		public bool isPlaying
		{
			get
			{
				Sync();
				return (playing && !paused) || Time.time < oneShotEnd;
			}
		}

		public float time
		{
			get
			{
				Sync();
				if (!playing || paused)
					return seek;
				float t = Math.Max(0f, (Time.time - startAt) * Speed);
				return loop && Length > 0f ? t % Length : Math.Min(t, Length);
			}
			set
			{
				seek = value;
				if (playing && !paused)
					startAt = Time.time - value / Speed;
			}
		}

		public void Play()
		{
			if (clip == null)
				return;
			Sync();
			float from = playing ? 0f : seek;
			playing = true;
			paused = false;
			startAt = Time.time - from / Speed;
		}

		public void PlayDelayed(float delay)
		{
			Play();
			startAt += delay;
		}

		/// <summary>
		/// The volumeScale argument is ignored and nothing is heard; the one-shot only keeps
		/// isPlaying true for the clip's length, whereas Unity plays the clip scaled by
		/// volumeScale.
		/// </summary>
		public void PlayOneShot(AudioClip c, float volumeScale = 1f)
		{
			if (c != null)
				oneShotEnd = Math.Max(oneShotEnd, Time.time + c.length / Speed);
		}

		public void Stop()
		{
			playing = paused = false;
			seek = 0f;
			oneShotEnd = -1f;
		}

		public void Pause()
		{
			if (isPlaying && playing)
			{
				seek = time;
				paused = true;
			}
		}

		public void UnPause()
		{
			if (paused)
			{
				paused = false;
				startAt = Time.time - seek / Speed;
			}
		}

		void OnEnable()
		{
			if (playOnAwake && clip != null)
				Play();
		}

		void OnDisable()
		{
			Stop();
		}
	}

	public class AudioListener : Behaviour
	{
		public static float volume = 1f;
		public static bool pause;
	}
}

namespace UnityEngine.Audio
{
	public class AudioMixer : Object
	{
		readonly Dictionary<string, float> values = new Dictionary<string, float>();

		internal AudioMixer()
		{
		}

		/// <summary>
		/// Any name is stored and reported as set in this stub, whereas Unity returns false for a
		/// name that is not an exposed mixer parameter.
		/// </summary>
		public bool SetFloat(string name, float value)
		{
			values[name] = value;
			return true;
		}

		public bool GetFloat(string name, out float value)
		{
			return values.TryGetValue(name, out value);
		}

		public bool ClearFloat(string name)
		{
			return values.Remove(name);
		}
	}

	public class AudioMixerGroup : Object
	{
		internal AudioMixerGroup()
		{
		}

		public AudioMixer audioMixer { get; internal set; }
	}
}
