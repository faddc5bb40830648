/*
 * Sends a theme's base colour as a static lighting effect to six Chroma device types, running the
 * work on another thread through ChromaUtils.RunOnThread.
 */
using ChromaSDK;
using UnityEngine;

public class RazerChromaController : MonoBehaviour {
    //Connection manager
    private ChromaConnectionManager _mConnectionManager;

	// Use this for initialization
	void Start () {
        // The connection manager is captured here, so a RefreshTheme before Start would
        // dereference null on the worker thread.
        _mConnectionManager = ChromaConnectionManager.Instance;
	}

    public void RefreshTheme(Theme t) {
        ChromaUtils.RunOnThread(() => { SetEffectStaticOnAll(t.baseColor); });
    }

    private void SetEffectStaticOnAll(Color color) {
        // If the client is not connected yet, the colour is dropped with a warning rather than
        // queued, so a later RefreshTheme is needed to apply it.
        if (!_mConnectionManager.Connected) {
            this.NoConnection();
            return;
        }

        Api.ChromaApi api = _mConnectionManager.ApiChromaInstance;

        // Chroma Link
        int ec = ChromaUtils.ToBGR(color);
        // The colour is converted once with ToBGR, and that same integer goes to each of the six
        // device calls.
        api.PutChromaLinkStatic(ec);

        api.PutHeadsetStatic(ec);

        api.PutKeyboardStatic(ec);

        api.PutKeypadStatic(ec);

        api.PutMouseStatic(ec);

        api.PutMousepadStatic(ec);
    }

    private void NoConnection() {
        Debug.LogWarning("Chroma client is not yet connected!");
    }
}
