using UnityEngine;

/// <summary>
/// Persistent scene component that supplies native setup values from its inspector fields and
/// raises the static ad events below.
/// </summary>
public class VungleAdAgent : MonoBehaviour {

	public delegate void OnAdCached_Delegate();
	public delegate void OnFailedToCacheAd_Delegate(string err);
	public delegate void OnAdStarted_Delegate();
	public delegate void OnAdEnded_Delegate();
	public delegate void OnAdViewed_Delegate(float watchedSeconds, float videoDurationSeconds, bool isCompletedView);


	/// <summary>
	/// Handlers are static, so subscriptions outlive scene loads; unsubscribe when the listener is
	/// destroyed.
	/// </summary>
	private static OnAdCached_Delegate OnAdCached_Handler;
	/// <summary>
	/// Occurs when on ad cached.
	/// </summary>
	public static event OnAdCached_Delegate OnAdCached
	{
		add { OnAdCached_Handler += value; }
		remove { OnAdCached_Handler -= value; }
	}

	
	private static OnFailedToCacheAd_Delegate OnFailedToCacheAd_Handler;
	/// <summary>
	/// Occurs when on failed to cache ad.
	/// </summary>
	public static event OnFailedToCacheAd_Delegate OnFailedToCacheAd
	{
		add { OnFailedToCacheAd_Handler += value; }
		remove { OnFailedToCacheAd_Handler -= value; }
	}
	

	private static OnAdStarted_Delegate OnAdStarted_Handler;
	/// <summary>
	/// Occurs when on ad started.
	/// </summary>
	public static event OnAdStarted_Delegate OnAdStarted
	{
		add { OnAdStarted_Handler += value; }
		remove { OnAdStarted_Handler -= value; }
	}


	private static OnAdEnded_Delegate OnAdEnded_Handler;
	/// <summary>
	/// Occurs when on ad ended.
	/// </summary>
	public static event OnAdEnded_Delegate OnAdEnded
	{
		add { OnAdEnded_Handler += value; }
		remove { OnAdEnded_Handler -= value; }
	}


	private static OnAdViewed_Delegate OnAdViewed_Handler;
	/// <summary>
	/// Occurs when on ad viewed.
	/// </summary>
	public static event OnAdViewed_Delegate OnAdViewed
	{
		add { OnAdViewed_Handler += value; }
		remove { OnAdViewed_Handler -= value; }
	}


	public string appIdAndroid = string.Empty;
	public string appIdIOS = string.Empty;
	public bool debugMode = false;
	public VungleAdOrientation adOrientation = VungleAdOrientation.AutoRotate;
	public bool soundEnabled = true;

	public bool autoLoadAdOnLevelLoaded = false;
	public int[] showAdInScenes = new int[0];

	/// <summary>
	/// Shared by all agents; the first Awake sets it, so later copies destroy themselves.
	/// </summary>
	private static bool _instanceFound = false;

	#region MonoBehaviour
	void Awake() {
		bool isDuplicate = _instanceFound;
		// Renames the object to the type name, which is the name the platform classes look up with
		// GameObject.Find.
		RetainGameObject(ref _instanceFound, gameObject, GetType().ToString());
		// Only the kept agent hands the native helper in; on Android that inits with its fields.
		if (!isDuplicate) {
			VungleAdAndroid.Instance().SetNativeHelper(new VungleAdNativeHelper());
		}
	}

	/// <summary>
	/// Pause is sent as focus lost and resume as focus got; other platforms do nothing.
	/// </summary>
	void OnApplicationPause(bool isPaused) {
		if (Application.platform == RuntimePlatform.Android) {
			if (!isPaused) {
				VungleAdAndroid.Instance().onFocusGot();
			} else {
				VungleAdAndroid.Instance().onFocusLost();
			}
		} else if (Application.platform == RuntimePlatform.IPhonePlayer) {
			if (!isPaused) {
				VungleAdIOS.Instance().onFocusGot();
			} else {
				VungleAdIOS.Instance().onFocusLost();
			}
		}
	}

	void OnLevelWasLoaded(int level)
	{
		bool isMatched = false;

		// An empty list means every scene matches.
		if (showAdInScenes.Length == 0) {
			isMatched = true;
		} else {
			for (int i = 0; i < showAdInScenes.Length; i++) {
				if (level == showAdInScenes[i]) {
					isMatched = true;
					break;
				}
			}
		}

		// Both must hold; a matching scene alone plays nothing.
		if (isMatched && autoLoadAdOnLevelLoaded) {
			PlayAd();
		}
	}
	#endregion


	#region messages
	/// <summary>
	/// Ons the ad cached.
	/// </summary>
	private void a() {
		// Each event fires only when it has subscribers.
		if (OnAdCached_Handler != null) {
			OnAdCached_Handler();
		}
	}

	/// <summary>
	/// Ons the failed to cache ad.
	/// </summary>
	/// <param name="err">Error.</param>
	private void b(string err) {
		if (OnFailedToCacheAd_Handler != null) {
			OnFailedToCacheAd_Handler(err);
		}
	}

	/// <summary>
	/// Ons the ad started.
	/// </summary>
	private void c() {
		if (OnAdStarted_Handler != null) {
			OnAdStarted_Handler();
		}
	}

	/// <summary>
	/// Ons the ad ended.
	/// </summary>
	private void d() {
		if (OnAdEnded_Handler != null) {
			OnAdEnded_Handler();
		}
	}

	/// <summary>
	/// Ons the ad viewed.
	/// </summary>
	/// <param name="result">Result. Format string: watchedSeconds|videoDurationSeconds|1. Time in milliseconds</param>
	private void e(string result) {
		// Expected form is watched|duration|flag in milliseconds, e.g. "12500|30000|1" gives 12.5,
		// 30.0 and true.
		if (result != null) {
			var strs = result.Split(new string[]{"|"}, System.StringSplitOptions.None);
			// Fewer than three fields raises no event; extra fields are ignored.
			if (strs.Length > 2) {
				int watchMS = 0;
				int videoLenMS = 0;
				float watchS = 0f;
				float videoLenS = 0f;
				bool completed = false;

				// A field that fails to parse stays 0 seconds instead of dropping the event.
				if (int.TryParse(strs[0], out watchMS)) {
					watchS = watchMS / 1000.0f;
				}

				if (int.TryParse(strs[1], out videoLenMS)) {
					videoLenS = videoLenMS / 1000.0f;
				}

				// Only the exact text "1" marks a completed view.
				if (strs[2].Equals("1")) {
					completed = true;
				}

				if (OnAdViewed_Handler != null) {
					OnAdViewed_Handler(watchS, videoLenS, completed);
				}
			}
		}
	}
	#endregion

	/// <summary>
	/// The first object passed while the flag is false is kept; any later one is destroyed.
	/// </summary>
	public static void RetainGameObject(ref bool instanceFound, GameObject go, string goName) {
		if (go == null) return;
		if (instanceFound) {
			Destroy(go);
			return;
		}
		instanceFound = true;
		if (goName != null) {
			go.name = goName;
		}
		// Ancestors are marked too, since DontDestroyOnLoad acts on the root object; otherwise an
		// unloading parent would take this object with it.
		Transform p = go.transform.parent;
		while (p != null) {
			GameObject pgo = p.gameObject;
			if (pgo != null) {
				DontDestroyOnLoad(pgo);
			}
			p = p.parent;
		}
		DontDestroyOnLoad(go);
	}

	/// <summary>
	/// Plays the ad.
	/// </summary>
	private void PlayAd() {
		if (Application.platform == RuntimePlatform.Android) {
			VungleAdAndroid.Instance().PlayAd();
		} else if (Application.platform == RuntimePlatform.IPhonePlayer) {
			VungleAdIOS.Instance().PlayAd();
		}
	}
}
