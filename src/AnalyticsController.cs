using UnityEngine;

/// <summary>
/// Scene singleton that reports page views and errors. Here the reports go to the log.
/// </summary>
public class AnalyticsController : MonoBehaviour {

	private static AnalyticsController instance;

	public string currentPage = "";

	public static AnalyticsController GetInstance() {
		return instance;
	}

	void Start() {
		instance = this;
	}

	public void TrackPageView(string page) {
		currentPage = page;
		Debug.Log("[Analytics] page view " + page);
	}

	public void TrackError(string error) {
		Debug.Log("[Analytics] error " + error + " on " + currentPage);
	}

	public void TrackNetworkError(string error, string endpoint) {
		Debug.Log("[Analytics] network error " + error + " at " + endpoint);
	}
}
