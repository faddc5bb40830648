// Stand-in for UnityEngine.Video (VideoClip, VideoPlayer) and the old MovieTexture: no pictures; a player prepares in one frame
// and plays its clip's length (a URL: 5 s) of game time (Time.time), then stops or loops.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class MovieTexture : Texture
	{
		bool playing;
		float startAt;

		internal MovieTexture()
		{
		}

		public float duration { get; internal set; } = 5f;
		public bool loop { get; set; }
		/// <summary>
		/// A movie's sound is always null in this stub, unlike Unity, where it gives the clip of
		/// the movie's audio track.
		/// </summary>
		public AudioClip audioClip => null;
		public bool isPlaying => playing && (loop || Time.time - startAt < duration);

		public void Play()
		{
			if (!isPlaying)
				startAt = Time.time;
			playing = true;
		}

		/// <summary>
		/// Pause keeps no position, so a later Play starts again from the beginning, unlike Unity,
		/// where Play after Pause resumes.
		/// </summary>
		public void Pause()
		{
			playing = false;
		}

		public void Stop()
		{
			playing = false;
		}
	}
}

namespace UnityEngine.Video
{
	public enum VideoSource { VideoClip, Url }
	public enum VideoAudioOutputMode { None, AudioSource, Direct, APIOnly }
	public enum VideoRenderMode { CameraFarPlane, CameraNearPlane, RenderTexture, MaterialOverride, APIOnly }

	public sealed class VideoClip : Object
	{
		internal VideoClip()
		{
		}

		public double length { get; internal set; } = 5.0;
		public double frameRate => 30.0;
		public ulong frameCount => (ulong)(length * frameRate);
		/// <summary>
		/// Every clip is 1280 by 720 at 30 frames per second in this stub, while Unity reads these
		/// from the clip's media.
		/// </summary>
		public uint width => 1280;
		public uint height => 720;
	}

	public sealed class VideoPlayer : Behaviour
	{
		public delegate void EventHandler(VideoPlayer source);
		public delegate void ErrorEventHandler(VideoPlayer source, string message);

		public event EventHandler prepareCompleted;
		public event EventHandler started;
		public event EventHandler loopPointReached;
		public event ErrorEventHandler errorReceived;

		VideoSource src;
		string address;
		VideoClip movie;
		bool prepared, playWanted, playing, paused;
		float prepAt = -1f, startAt;
		double seek;
		int loops;
		RenderTexture tex;
		readonly Dictionary<ushort, bool> tracks = new Dictionary<ushort, bool>();
		readonly Dictionary<ushort, AudioSource> targets = new Dictionary<ushort, AudioSource>();

		public VideoSource source { get => src; set { if (src != value) Stop(); src = value; } }
		public string url { get => address; set { if (address != value) Stop(); address = value; } }
		public VideoClip clip { get => movie; set { if (movie != value) Stop(); movie = value; } }
		public bool playOnAwake { get; set; } = true;
		public bool isLooping { get; set; }
		public float playbackSpeed { get; set; } = 1f;
		public VideoAudioOutputMode audioOutputMode { get; set; } = VideoAudioOutputMode.Direct;
		public VideoRenderMode renderMode { get; set; } = VideoRenderMode.RenderTexture;
		public RenderTexture targetTexture { get; set; }

		bool HasSource => src == VideoSource.Url ? !string.IsNullOrEmpty(address) : movie != null;
		/// <summary>
		/// A URL always counts as 5 seconds long here, where Unity takes the length from the media
		/// it has prepared.
		/// </summary>
		public double length => !HasSource ? 0.0 : src == VideoSource.Url ? 5.0 : movie.length;
		public float frameRate => 30f;
		public ulong frameCount => (ulong)(length * frameRate);
		public bool isPrepared { get { Sync(); return prepared; } }
		public bool isPlaying { get { Sync(); return playing && !paused; } }
		public bool isPaused => playing && paused;
		public Texture texture => isPrepared ? (renderMode == VideoRenderMode.RenderTexture && targetTexture != null ? targetTexture : tex) : null;
		public long frame { get => (long)(time * frameRate); set => time = value / frameRate; }
		float Speed => playbackSpeed > 0f ? playbackSpeed : 1f;

		public double time
		{
			get
			{
				Sync();
				if (!playing || paused)
					return seek;
				double t = (Time.time - startAt) * Speed;
				return isLooping && length > 0 ? t % length : Math.Min(t, length);
			}
			set
			{
				seek = value;
				loops = 0;
				if (playing && !paused)
					startAt = Time.time - (float)(value / Speed);
			}
		}

		// Moves the state on to the present game time, firing the events that passed.
		void Sync()
		{
			if (prepAt >= 0f && Time.time > prepAt)
			{
				prepAt = -1f;
				prepared = true;
				tex = new RenderTexture(1280, 720, 0);
				prepareCompleted?.Invoke(this);
			}
			if (prepared && playWanted && !playing)
				Begin(Time.time);
			if (playing && !paused)
			{
				double len = length, t = (Time.time - startAt) * Speed;
				if (t < len)
					return;
				if (isLooping && len > 0)
				{
					for (int n = (int)(t / len); loops < n;)
					{
						loops++;
						loopPointReached?.Invoke(this);
					}
					return;
				}
				playing = false;
				seek = 0;
				loopPointReached?.Invoke(this);
			}
		}

		void Begin(float at)
		{
			playWanted = false;
			playing = true;
			paused = false;
			loops = 0;
			startAt = at - (float)(seek / Speed);
			started?.Invoke(this);
		}

		public void Prepare()
		{
			if (prepared || prepAt >= 0f)
				return;
			if (!HasSource)
			{
				errorReceived?.Invoke(this, "VideoPlayer has no " + (src == VideoSource.Url ? "URL" : "clip") + " to play");
				return;
			}
			prepAt = Time.time;
		}

		public void Play()
		{
			if (playing && paused)
			{
				paused = false;
				startAt = Time.time - (float)(seek / Speed);
				return;
			}
			if (playing || !HasSource)
				return;
			playWanted = true;
			Prepare();
			Sync();
		}

		public void Pause()
		{
			if (isPlaying)
			{
				seek = time;
				paused = true;
			}
		}

		public void Stop()
		{
			prepared = playWanted = playing = paused = false;
			prepAt = -1f;
			seek = 0;
			tex = null;
		}

		/// <summary>
		/// Audio tracks and their target sources are only recorded in this stub; no sound is routed
		/// or played, as Unity would do.
		/// </summary>
		public void EnableAudioTrack(ushort trackIndex, bool enabled) => tracks[trackIndex] = enabled;
		public bool IsAudioTrackEnabled(ushort trackIndex) => !tracks.TryGetValue(trackIndex, out bool on) || on;
		public void SetTargetAudioSource(ushort trackIndex, AudioSource source) => targets[trackIndex] = source;
		public AudioSource GetTargetAudioSource(ushort trackIndex) => targets.TryGetValue(trackIndex, out AudioSource s) ? s : null;

		void Update()
		{
			Sync();
		}

		void OnEnable()
		{
			if (playOnAwake && HasSource)
				Play();
		}

		void OnDisable()
		{
			Stop();
		}
	}
}
