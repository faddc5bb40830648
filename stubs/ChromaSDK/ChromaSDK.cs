// Stand-in for the Razer Chroma SDK (ChromaSDK): keeps the static colour set per device, never reaches hardware; RunOnThread runs on a worker the engine's next frame waits for.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using UnityEngine;

namespace ChromaSDK
{
	public class ChromaConnectionManager
	{
		static ChromaConnectionManager instance;

		public static ChromaConnectionManager Instance { get { return instance ?? (instance = new ChromaConnectionManager()); } }

		public bool Connected { get; private set; } = true;
		public Api.ChromaApi ApiChromaInstance { get; } = new Api.ChromaApi();
	}

	public static class ChromaUtils
	{
		public static void RunOnThread(Action action)
		{
			Task t = Task.Run(() =>
			{
				try { action(); }
				catch (Exception e) { Debug.LogException(e); }
			});
			lock (Engine.Pending)
				Engine.Pending.Add(t);
		}

		// Chroma colours are 0x00BBGGRR.
		public static int ToBGR(Color color)
		{
			int r = (int)(Mathf.Clamp01(color.r) * 255f);
			int g = (int)(Mathf.Clamp01(color.g) * 255f);
			int b = (int)(Mathf.Clamp01(color.b) * 255f);
			return (b << 16) | (g << 8) | r;
		}
	}

	// Nested so that src's `Api.ChromaApi` resolves through `using ChromaSDK;`.
	public static class Api
	{
		public class ChromaApi
		{
			readonly Dictionary<string, int> statics = new Dictionary<string, int>();

			public void PutChromaLinkStatic(int bgr) { Put("ChromaLink", bgr); }
			public void PutHeadsetStatic(int bgr) { Put("Headset", bgr); }
			public void PutKeyboardStatic(int bgr) { Put("Keyboard", bgr); }
			public void PutKeypadStatic(int bgr) { Put("Keypad", bgr); }
			public void PutMouseStatic(int bgr) { Put("Mouse", bgr); }
			public void PutMousepadStatic(int bgr) { Put("Mousepad", bgr); }

			// Stand-in only: the static colour last set on a device ("Keyboard", "Mouse"...), or null.
			public int? GetStatic(string device)
			{
				lock (statics)
				{
					int c;
					return statics.TryGetValue(device, out c) ? c : (int?)null;
				}
			}

			void Put(string device, int bgr)
			{
				lock (statics)
					statics[device] = bgr;
			}
		}
	}
}
