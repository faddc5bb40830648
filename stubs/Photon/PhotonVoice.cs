// Stand-in for Photon Voice (PUN integration): recorder, speaker and settings components with no audio device behind them.
using UnityEngine;
using ExitGames.Client.Photon.Voice;

namespace ExitGames.Client.Photon.Voice
{
	// Detects voice in the sample buffers it is given; with no microphone none come, so nothing is detected.
	public class VoiceDetector
	{
		const float Threshold = 0.01f;

		public bool Detected { get; private set; }

		public void Process(float[] samples)
		{
			Detected = false;
			foreach (float s in samples)
				if (s > Threshold || s < -Threshold)
					Detected = true;
		}
	}
}

namespace ExitGames.Client.Photon.Voice.PUN
{
	internal static class ImportedOnly { }
}

public class PhotonVoiceRecorder : MonoBehaviour
{
	public VoiceDetector VoiceDetector { get; } = new VoiceDetector();
}

// Plays the remote voice linked to it; only the local player exists, so no voice ever reaches it.
public class PhotonVoiceSpeaker : MonoBehaviour
{
	public bool IsPlaying { get; private set; }
}

public class PhotonVoiceSettings : MonoBehaviour
{
}
