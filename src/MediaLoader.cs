/*
 * Fetches images, sprites, audio clips, JSON and plain text over HTTP with Unity's WWW class,
 * caches each result by URL, and hands it to the caller through a delegate. A Get method answers
 * at once from its type's cache; otherwise it wraps the URL and callback in a MediaQueuedItem and
 * appends it to one of three lists: a general queue, an audio queue, or, for images and sprites
 * marked primary, a primary queue. Update takes at most one item per queue each frame, and
 * LoadQueuedItem starts the matching coroutine, which stores the result, calls back and clears
 * isLoading. Other components reach the loader through the static instance that Start assigns.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SimpleJSON;

public class MediaLoader : MonoBehaviour
{
	/// <summary>
	/// Set by LoadQueuedItem for an item from any of the three queues and cleared at the end of
	/// every load coroutine, on success or error; while it is set, Update takes nothing from the
	/// general queue.
	/// </summary>
	private bool isLoading;
	private bool isAudioLoading;
	private bool isPrimaryLoading;

	private MediaQueuedItem currentItem;

	private string s3BaseUrl = "http://media.mediahost.example/";

	/// <summary>
	/// Assigned in Start, so GetInstance returns null to any caller that runs before this
	/// component's Start.
	/// </summary>
	private static MediaLoader instance;

	/// <summary>
	/// Caches are kept per result type, so requesting one URL as an image and again as a sprite
	/// downloads it twice. Entries are never removed, so every loaded asset stays referenced for
	/// the loader's lifetime.
	/// </summary>
	private Dictionary<string, Texture2D> loadedTextures = new Dictionary<string, Texture2D>();
	private Dictionary<string, Sprite> loadedSprites = new Dictionary<string, Sprite>();
	private Dictionary<string, AudioClip> loadedClips = new Dictionary<string, AudioClip>();
	private Dictionary<string, JSONNode> loadedJSON = new Dictionary<string, JSONNode>();
	private Dictionary<string, string> loadedString = new Dictionary<string, string>();

	/// <summary>
	/// Each list is first in, first out: Update reads index 0 and removes it after starting that
	/// item's load.
	/// </summary>
	private List<MediaQueuedItem> queue = new List<MediaQueuedItem>();
	private List<MediaQueuedItem> audioQueue = new List<MediaQueuedItem>();
	private List<MediaQueuedItem> primaryQueue = new List<MediaQueuedItem>();

	public static MediaLoader GetInstance()
	{
		return instance;
	}

	void Start()
	{
		instance = this;
	}

	void Update()
	{
		// An item with a null or empty URL is removed without any callback, neither its completion
		// delegate nor onError.
		if(!isLoading && queue.Count > 0)
		{
			if(!string.IsNullOrEmpty(queue[0].url))
			{
				LoadQueuedItem(queue[0]);
			}

			queue.RemoveAt(0);
		}

		if(!isAudioLoading && audioQueue.Count > 0)
		{
			if(!string.IsNullOrEmpty(audioQueue[0].url))
			{
				LoadQueuedItem(audioQueue[0]);
			}

			audioQueue.RemoveAt(0);
		}

		if(!isPrimaryLoading && primaryQueue.Count > 0)
		{
			if(!string.IsNullOrEmpty(primaryQueue[0].url))
			{
				LoadQueuedItem(primaryQueue[0]);
			}

			primaryQueue.RemoveAt(0);
		}
	}

	/// <summary>
	/// Starts a coroutine for every completion delegate set on the item; the Get methods set
	/// exactly one, so one request means one download.
	/// </summary>
	private void LoadQueuedItem(MediaQueuedItem item)
	{
		isLoading = true;

		if(item.onImageComplete != null)
		{
			StartCoroutine(LoadImage(item.url, item.onImageComplete, item.onError));
		}

		if(item.onSpriteComplete != null)
		{
			StartCoroutine(LoadSprite(item.url, item.onSpriteComplete, item.onError));
		}

		if(item.onAudioComplete != null)
		{
			StartCoroutine(LoadAudio(item.url, item.onAudioComplete, item.onError));
		}

		if(item.onJSONComplete != null)
		{
			StartCoroutine(LoadJSON(item.url, item.onJSONComplete, item.onError));
		}

		if(item.onStringComplete != null)
		{
			StartCoroutine(LoadString(item.url, item.onStringComplete, item.onError));
		}
	}

	/// <summary>
	/// Returns the stored base URL; the load coroutines request the URLs they are given as they
	/// stand and never prepend it.
	/// </summary>
	public string GetBucket()
	{
		return s3BaseUrl;
	}

	/// <summary>
	/// On a cache hit onComplete runs synchronously, before GetImage returns; on a miss it runs on
	/// a later frame from LoadImage. Requests for a URL that is already waiting in a queue are not
	/// merged, so each one is downloaded again.
	/// </summary>
	public void GetImage(string url, MediaLoaderImageComplete onComplete, MediaLoaderError onError = null, bool isPrimary = false)
	{
		if(loadedTextures.ContainsKey(url))
		{
			onComplete(loadedTextures[url]);
		}
		else
		{
			MediaQueuedItem item = new MediaQueuedItem();
			item.url = url;
			item.onImageComplete = onComplete;
			item.onError = onError;

			if(isPrimary)
			{
				primaryQueue.Add(item);
			}
			else
			{
				queue.Add(item);
			}
		}
	}

	public void GetSprite(string url, MediaLoaderSpriteComplete onComplete, MediaLoaderError onError = null, bool isPrimary = false)
	{
		if(loadedSprites.ContainsKey(url))
		{
			onComplete(loadedSprites[url]);
		}
		else
		{
			MediaQueuedItem item = new MediaQueuedItem();
			item.url = url;
			item.onSpriteComplete = onComplete;
			item.onError = onError;

			if(isPrimary)
			{
				primaryQueue.Add(item);
			}
			else
			{
				queue.Add(item);
			}
		}
	}

	/// <summary>
	/// Audio always goes to the audio queue; unlike images and sprites it has no primary option.
	/// </summary>
	public void GetAudio(string url, MediaLoaderAudioComplete onComplete, MediaLoaderError onError = null)
	{
		if(loadedClips.ContainsKey(url))
		{
			onComplete(loadedClips[url]);
		}
		else
		{
			MediaQueuedItem item = new MediaQueuedItem();
			item.url = url;
			item.onAudioComplete = onComplete;
			item.onError = onError;

			audioQueue.Add(item);
		}
	}

	/// <summary>
	/// Every caller that hits the cache receives the same JSONNode instance, so a change one caller
	/// makes to it is seen by the others.
	/// </summary>
	public void GetJSON(string url, MediaLoaderJSON onComplete, MediaLoaderError onError = null)
	{
		if(loadedJSON.ContainsKey(url))
		{
			onComplete(loadedJSON[url]);
		}
		else
		{
			MediaQueuedItem item = new MediaQueuedItem();
			item.url = url;
			item.onJSONComplete = onComplete;
			item.onError = onError;

			queue.Add(item);
		}
	}

	public void GetString(string url, MediaLoaderString onComplete, MediaLoaderError onError = null)
	{
		if(loadedString.ContainsKey(url))
		{
			Debug.Log(url);
			onComplete(loadedString[url]);
		}
		else
		{
			MediaQueuedItem item = new MediaQueuedItem();
			item.url = url;
			item.onStringComplete = onComplete;
			item.onError = onError;

			queue.Add(item);
		}
	}

	private IEnumerator LoadImage(string url, MediaLoaderImageComplete onComplete, MediaLoaderError onError)
	{
		WWW w = new WWW(url);
		yield return w;
		
		// WWW reports success by leaving error null or empty. onError is optional, and a failed
		// URL is not cached, so a later request for it downloads again.
		if (string.IsNullOrEmpty(w.error))
		{
			// The 0x0 texture is only a target: LoadImageIntoTexture resizes it to the downloaded
			// image's dimensions.
			Texture2D tex = new Texture2D(0, 0);
			w.LoadImageIntoTexture(tex);
			
			// Two requests for the same URL can both be in flight; this guard keeps Add from
			// throwing on the second, the cache keeps the first texture, and the second caller
			// still receives its own.
			if(!loadedTextures.ContainsKey(url))
			{
				loadedTextures.Add(url, tex);
			}

			if(onComplete != null) onComplete(tex);
			
		}
		else if(onError != null) onError(w.error);
		
		isLoading = false;
	}

	private IEnumerator LoadSprite(string url, MediaLoaderSpriteComplete onComplete, MediaLoaderError onError)
	{
		WWW w = new WWW(url);
		yield return w;
		
		if (string.IsNullOrEmpty(w.error))
		{
			Texture2D tex = new Texture2D(0, 0);
			w.LoadImageIntoTexture(tex);
			
			// The rect covers the whole texture, and the pivot Vector2.zero puts the sprite's
			// origin at its bottom-left corner.
			Sprite s = Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), Vector2.zero);

			if(!loadedSprites.ContainsKey(url))
			{
				loadedSprites.Add(url, s);
			}

			if(onComplete != null) onComplete(s);
		}
		else 
		{
			Debug.Log("error: " + url + " -> " + w.error);

			if(onError != null) onError(w.error);
		}
		
		isLoading = false;
	}

	private IEnumerator LoadAudio(string url, MediaLoaderAudioComplete onComplete, MediaLoaderError onError)
	{
		WWW w = new WWW(url);
		yield return w;
		
		if (string.IsNullOrEmpty(w.error))
		{
			if(!loadedClips.ContainsKey(url))
			{
				loadedClips.Add(url, w.GetAudioClip());
			}

			if(onComplete != null) onComplete(w.GetAudioClip());
		}
		else if(onError != null) onError(w.error);
		
		isLoading = false;
	}

	private IEnumerator LoadJSON(string url, MediaLoaderJSON onComplete, MediaLoaderError onError)
	{
		WWW w = new WWW(url);
		yield return w;
		
		if (string.IsNullOrEmpty(w.error))
		{
			JSONNode json = JSON.Parse(w.text);
			
			if(!loadedJSON.ContainsKey(url))
			{
				loadedJSON.Add(url, json);
			}

			if(onComplete != null)
			{
				onComplete(json);
			}
		}
		else if(onError != null) onError(w.error);
		
		isLoading = false;
	}

	private IEnumerator LoadString(string url, MediaLoaderString onComplete, MediaLoaderError onError)
	{
		WWW w = new WWW(url);
		yield return w;

		Debug.Log(w.text);
		
		if (string.IsNullOrEmpty(w.error))
		{
			if(!loadedString.ContainsKey(url))
			{
				loadedString.Add(url, w.text);
			}

			if(onComplete != null)
			{
				onComplete(w.text);
			}
		}
		else if(onError != null) onError(w.error);
		
		isLoading = false;
	}
}

/// <summary>
/// One pending request: the URL, a single completion delegate for the requested result type and an
/// optional error callback.
/// </summary>
public class MediaQueuedItem
{
	public string url;
	public MediaLoaderImageComplete onImageComplete;
	public MediaLoaderSpriteComplete onSpriteComplete;
	public MediaLoaderAudioComplete onAudioComplete;
	public MediaLoaderJSON onJSONComplete;
	public MediaLoaderString onStringComplete;
	public MediaLoaderError onError;
}
