/*
 * Forwards ad requests to a native Android object through an IVungleAdNativeHelper, using one
 * lazily created instance from Instance(). Nothing reaches native code until SetNativeHelper
 * receives a non-null helper while running on Android. That call creates the native object and
 * then reads the scene's agent to initialise it. Every public method first checks the platform and
 * the helper, so on other platforms, or before a helper is set, calls do nothing and IsAdCached
 * returns false. Settings go out as plain values, with orientation cast to its int.
 */
using UnityEngine;

public class VungleAdAndroid {
	/// <summary>
	/// Native class and method names are short strings, and they must match the native side
	/// exactly.
	/// </summary>
	private const string RM_CLASS = "g";
	private const string RM_INSTANCE = "i";
	private const string RM_INIT = "a";
	private const string RM_PLAY_AD = "b";
	private const string RM_PLAY_INCENTIVIZED_AD = "c";
	private const string RM_ON_FOCUS_GOT = "d";
	private const string RM_ON_FOCUS_LOST = "e";
	private const string RM_IS_AD_CACHED = "f";

	private IVungleAdNativeHelper _nativeHelper = null;

	#region singleton pattern
	private VungleAdAndroid() {}

	private static VungleAdAndroid _instance = null;
	#endregion

	private void GrabConfigFromAgent() {
		// Returns without doing anything if Instance() has not yet created the shared object.
		if (_instance == null) {
			return;
		}

		// The agent is found by object name. If there is no such object, no agent component, or an
		// empty app id, no init call is sent.
		GameObject go = GameObject.Find("VungleAdAgent");
		if (go != null) {
			VungleAdAgent agent = go.GetComponent<VungleAdAgent>();
			if (agent != null) {
				if (agent.appIdAndroid != null) {
					// The trimmed value is written back to the agent, so an id of only spaces
					// becomes empty and skips Init.
					agent.appIdAndroid = agent.appIdAndroid.Trim();
				}
				else {
					agent.appIdAndroid = string.Empty;
				}

				if (agent.appIdAndroid != string.Empty) {

					// Builds settings from the agent's inspector fields.
					VungleAdSettings settings = new VungleAdSettings();
					settings.soundEnabled = agent.soundEnabled;
					settings.orientation = agent.adOrientation;
					settings.debugMode = agent.debugMode;

					Init(agent.appIdAndroid, settings);
				}
			}
		}
	}

	/// <summary>
	/// Instance this instance.
	/// </summary>
	public static VungleAdAndroid Instance() {
		if (_instance == null) {
			_instance = new VungleAdAndroid();
		}
		return _instance;
	}

	/// <summary>
	/// The helper is stored on every platform, but the native object is only created and configured
	/// on Android. Creation comes before the agent config is read, so the init call that config
	/// triggers goes through a helper whose native instance already exists.
	/// </summary>
	public void SetNativeHelper(IVungleAdNativeHelper helper) {
		_nativeHelper = helper;
		if (Application.platform == RuntimePlatform.Android && _nativeHelper != null) {
			_nativeHelper.CreateInstance("com.welsavo.u3d.plugins.vungle.g", RM_INSTANCE);
			GrabConfigFromAgent();
		}
	}

	/// <summary>
	/// Init the specified appId and settings.
	/// </summary>
	/// <param name="appId">App identifier.</param>
	/// <param name="settings">Settings.</param>
	public void Init(string appId, VungleAdSettings settings) {
		if (Application.platform == RuntimePlatform.Android && _nativeHelper != null) {
			// Null inputs are replaced by an empty id and default settings (sound on, AutoRotate,
			// debug off), so no null is passed to the native call.
			if (appId == null) appId = "";
			if (settings == null) settings = new VungleAdSettings();
			// Argument order is app id, a fixed false, sound flag, orientation as int (MatchVideo
			// 0, AutoRotate 1), then debug flag.
			_nativeHelper.Call(RM_INIT, new object[]{appId, false, settings.soundEnabled, (int)settings.orientation, settings.debugMode});
		}
	}

	/// <summary>
	/// Plays the ad.
	/// </summary>
	public void PlayAd() {
		if (Application.platform == RuntimePlatform.Android && _nativeHelper != null) {
			_nativeHelper.Call(RM_PLAY_AD);
		}
	}

	/// <summary>
	/// Plays the ad.
	/// </summary>
	/// <param name="settings">Settings.</param>
	public void PlayAd(VungleAdSettings settings) {
		if (Application.platform == RuntimePlatform.Android && _nativeHelper != null) {
			if (settings == null) settings = new VungleAdSettings();
			// Unlike Init, this call does not send debugMode.
			_nativeHelper.Call(RM_PLAY_AD, false, settings.soundEnabled, (int)settings.orientation);
		}
	}
	
	/// <summary>
	/// Plaies the incentivized ad.
	/// </summary>
	/// <param name="userId">User identifier.</param>
	public void PlayIncentivizedAd(string userId) {
		if (Application.platform == RuntimePlatform.Android && _nativeHelper != null) {
			if (userId == null) userId = "";
			// The explicit array sends userId as the single argument.
			_nativeHelper.Call(RM_PLAY_INCENTIVIZED_AD, new object[]{userId});
		}
	}

	/// <summary>
	/// Plaies the incentivized ad.
	/// </summary>
	/// <param name="userId">User identifier.</param>
	/// <param name="settings">Settings.</param>
	public void PlayIncentivizedAd(string userId, VungleAdSettings settings) {
		if (Application.platform == RuntimePlatform.Android && _nativeHelper != null) {
			if (userId == null) userId = "";
			if (settings == null) settings = new VungleAdSettings();
			// Same order as PlayAd with settings, with userId placed first.
			_nativeHelper.Call(RM_PLAY_INCENTIVIZED_AD, userId, false, settings.soundEnabled, (int)settings.orientation);
		}
	}

	/// <summary>
	/// Ons the focus got.
	/// </summary>
	public void onFocusGot() {
		if (Application.platform == RuntimePlatform.Android && _nativeHelper != null) {
			_nativeHelper.Call(RM_ON_FOCUS_GOT);
		}
	}
	
	/// <summary>
	/// Ons the focus lost.
	/// </summary>
	public void onFocusLost() {
		if (Application.platform == RuntimePlatform.Android && _nativeHelper != null) {
			_nativeHelper.Call(RM_ON_FOCUS_LOST);
		}
	}


	/// <summary>
	/// Determines whether this instance is ad cached.
	/// </summary>
	/// <returns><c>true</c> if this instance is ad cached; otherwise, <c>false</c>.</returns>
	public bool IsAdCached() {
		// Defaults to false, so off Android or without a helper this reports that no ad is cached.
		bool cached = false;
		if (Application.platform == RuntimePlatform.Android && _nativeHelper != null) {
			cached = _nativeHelper.Call<bool>(RM_IS_AD_CACHED);
		}

		return cached;
	}
}
