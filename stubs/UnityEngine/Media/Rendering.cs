// Stand-in for UnityEngine's rendering and devices (Camera, renderers, ParticleSystem, QualitySettings, RenderSettings, Ping):
// plain holders of their values; the camera does plain projection math; Ping sends nothing.
using System;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public float fieldOfView { get; set; } = 60f;
		public bool orthographic { get; set; }
		public float orthographicSize { get; set; } = 5f;
		public float nearClipPlane { get; set; } = 0.3f;
		public float farClipPlane { get; set; } = 1000f;
		public float depth { get; set; }
		public Color backgroundColor { get; set; } = new Color(0.19f, 0.3f, 0.47f, 0f);
		public int pixelWidth => Screen.width;
		public int pixelHeight => Screen.height;
		public float aspect => pixelHeight > 0 ? (float)pixelWidth / pixelHeight : 1f;

		// The camera tagged MainCamera, else the first camera, else a new "Main Camera".
		public static Camera main
		{
			get
			{
				Camera first = null;
				foreach (Camera c in Object.FindObjectsOfType<Camera>())
				{
					if (c.CompareTag("MainCamera"))
						return c;
					if (first == null)
						first = c;
				}
				if (first != null)
					return first;
				var go = new GameObject("Main Camera");
				go.tag = "MainCamera";
				return go.AddComponent<Camera>();
			}
		}

		// Half the view's height at distance z (perspective) or the orthographic half height.
		float Half(float z)
		{
			float s = orthographic ? orthographicSize : Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad) * z;
			return Math.Abs(s) < 1e-6f ? 1e-6f : s;
		}

		public Vector3 WorldToViewportPoint(Vector3 position)
		{
			Vector3 v = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			float s = Half(v.z);
			return new Vector3(0.5f + 0.5f * v.x / (s * aspect), 0.5f + 0.5f * v.y / s, v.z);
		}

		public Vector3 ViewportToWorldPoint(Vector3 position)
		{
			float s = Half(position.z);
			var v = new Vector3((position.x - 0.5f) * 2f * s * aspect, (position.y - 0.5f) * 2f * s, position.z);
			return transform.position + transform.rotation * v;
		}

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 v = WorldToViewportPoint(position);
			return new Vector3(v.x * pixelWidth, v.y * pixelHeight, v.z);
		}

		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			return ViewportToWorldPoint(new Vector3(position.x / pixelWidth, position.y / pixelHeight, position.z));
		}

		public Ray ViewportPointToRay(Vector3 position)
		{
			Vector3 near = ViewportToWorldPoint(new Vector3(position.x, position.y, nearClipPlane));
			return new Ray(near, orthographic ? transform.rotation * Vector3.forward : near - transform.position);
		}

		public Ray ScreenPointToRay(Vector3 position)
		{
			return ViewportPointToRay(new Vector3(position.x / pixelWidth, position.y / pixelHeight, 0f));
		}
	}

	public class Renderer : Component
	{
		Material[] shared = { new Material() };
		int arrayOf;

		public bool enabled { get; set; } = true;
		public Material sharedMaterial { get => shared.Length > 0 ? shared[0] : null; set => sharedMaterials = new[] { value }; }
		public Material[] sharedMaterials { get => (Material[])shared.Clone(); set { shared = (Material[])value.Clone(); arrayOf = GetInstanceID(); } }

		// Reading material(s) gives this renderer its own copies, as the engine does (a copy made by Instantiate makes its own too).
		public Material[] materials
		{
			get
			{
				int id = GetInstanceID();
				if (arrayOf != id)
					sharedMaterials = shared;
				for (int i = 0; i < shared.Length; i++)
				{
					if (shared[i] != null && shared[i].ownerId != id)
						shared[i] = new Material(shared[i]) { ownerId = id };
				}
				return (Material[])shared.Clone();
			}
			set => sharedMaterials = value;
		}

		public Material material
		{
			get
			{
				Material[] m = materials;
				return m.Length > 0 ? m[0] : null;
			}
			set => sharedMaterial = value;
		}
	}

	public class MeshRenderer : Renderer
	{
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite { get; set; }
		public Color color { get; set; } = Color.white;
		public bool flipX { get; set; }
		public bool flipY { get; set; }
	}

	public class LineRenderer : Renderer
	{
		Vector3[] points = { Vector3.zero, new Vector3(0f, 0f, 1f) };

		public int positionCount { get => points.Length; set => Array.Resize(ref points, Math.Max(0, value)); }
		public float startWidth { get; set; } = 1f;
		public float endWidth { get; set; } = 1f;
		public float widthMultiplier { get; set; } = 1f;
		public Color startColor { get; set; } = Color.white;
		public Color endColor { get; set; } = Color.white;
		public bool useWorldSpace { get; set; } = true;
		public bool loop { get; set; }

		public void SetPosition(int index, Vector3 position)
		{
			if (index >= 0 && index < points.Length)
				points[index] = position;
			else
				Debug.LogError("LineRenderer.SetPosition index out of bounds!");
		}

		public Vector3 GetPosition(int index)
		{
			return index >= 0 && index < points.Length ? points[index] : Vector3.zero;
		}

		public void SetPositions(Vector3[] positions)
		{
			Array.Copy(positions, points, Math.Min(positions.Length, points.Length));
		}

		public int GetPositions(Vector3[] positions)
		{
			int n = Math.Min(positions.Length, points.Length);
			Array.Copy(points, positions, n);
			return n;
		}
	}

	// Plays from Play (or from being enabled, as its playOnAwake does) until Stop; it loops.
	public class ParticleSystem : Component
	{
		bool playing, paused;

		public bool isPlaying => playing && !paused;
		public bool isPaused => playing && paused;
		public bool isStopped => !playing;
		/// <summary>
		/// This stub simulates no particles, so the count is always zero; Unity reports the number
		/// of live particles.
		/// </summary>
		public int particleCount => 0;

		public void Play(bool withChildren = true)
		{
			playing = true;
			paused = false;
		}

		public void Pause(bool withChildren = true)
		{
			paused = playing;
		}

		public void Stop(bool withChildren = true)
		{
			playing = paused = false;
		}

		public void Clear(bool withChildren = true)
		{
		}

		void OnEnable()
		{
			Play();
		}

		void OnDisable()
		{
			Stop();
		}
	}

	public static class QualitySettings
	{
		static int level = 5;

		/// <summary>
		/// This stub returns a fixed list of six names, whereas Unity returns the quality levels
		/// set up in the project.
		/// </summary>
		public static string[] names => new[] { "Very Low", "Low", "Medium", "High", "Very High", "Ultra" };
		public static int vSyncCount { get; set; } = 1;
		public static int antiAliasing { get; set; }

		public static int GetQualityLevel()
		{
			return level;
		}

		public static void SetQualityLevel(int index, bool applyExpensiveChanges = true)
		{
			level = Math.Clamp(index, 0, names.Length - 1);
		}
	}

	public static class RenderSettings
	{
		public static Color ambientLight { get; set; } = new Color(0.212f, 0.227f, 0.259f, 1f);
		public static Material skybox { get; set; }
		public static bool fog { get; set; }
	}

	// Sends nothing: done at once, with time -1 (no answer).
	public sealed class Ping
	{
		public Ping(string address)
		{
			ip = address;
		}

		public string ip { get; }
		public bool isDone => true;
		public int time => -1;

		public void DestroyPing()
		{
		}
	}
}
