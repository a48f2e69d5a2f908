/*
 * Exposes the same ad API as the Android wrapper, but calls C functions linked into the iOS player
 * instead of going through a helper object. Instance() creates the single object on first use and
 * immediately reads the scene's agent to call Init. This happens on whatever platform first calls
 * it, though only the iPhone player reaches native code. Every public method checks for
 * IPhonePlayer, so elsewhere calls do nothing and IsAdCached returns false. Null ids and settings
 * are replaced by defaults before each native call.
 */
using UnityEngine;
using System.Runtime.InteropServices;

public class VungleAdIOS {
	#region external
	/// <summary>
	/// "__Internal" binds each declaration to a symbol linked into the app binary, so names and
	/// parameter order must match the native functions exactly.
	/// </summary>
	[DllImport ("__Internal")]
	private static extern void _em_VungleAd_Init(string appId, bool backButtonImmediatelyEnabled, bool soundEnabled, int orientation, bool debugMode);

	[DllImport ("__Internal")]
	private static extern void _em_VungleAd_PlayAd();

	[DllImport ("__Internal")]
	private static extern void _em_VungleAd_PlayAd_With_Config(bool backButtonImmediatelyEnabled, bool soundEnabled, int orientation);

	[DllImport ("__Internal")]
	private static extern void _em_VungleAd_PlayIncentivizedAd(string userId);

	[DllImport ("__Internal")]
	private static extern void _em_VungleAd_PlayIncentivizedAd_With_Config(string userId, bool backButtonImmediatelyEnabled, bool soundEnabled, int orientation);

	[DllImport ("__Internal")]
	private static extern void _em_VungleAd_onFocusGot();

	[DllImport ("__Internal")]
	private static extern void _em_VungleAd_onFocusLost();

	[DllImport ("__Internal")]
	private static extern bool _em_VungleAd_IsAdCached();
	#endregion
	
	#region singleton pattern
	private VungleAdIOS() {}
	
	private static VungleAdIOS _instance = null;
	#endregion
	
	/// <summary>
	/// Has no instance guard; it is only reached from Instance() after construction.
	/// </summary>
	private void GrabConfigFromAgent() {
		GameObject go = GameObject.Find("VungleAdAgent");
		if (go != null) {
			VungleAdAgent agent = go.GetComponent<VungleAdAgent>();
			if (agent != null) {
				if (agent.appIdIOS != null) {
					// The trimmed value is written back to the agent, so an id of only spaces
					// becomes empty and skips Init.
					agent.appIdIOS = agent.appIdIOS.Trim();
				}
				else {
					agent.appIdIOS = string.Empty;
				}
				
				// An empty id means no init call is made.
				if (agent.appIdIOS != string.Empty) {

					VungleAdSettings settings = new VungleAdSettings();
					settings.soundEnabled = agent.soundEnabled;
					settings.orientation = agent.adOrientation;
					settings.debugMode = agent.debugMode;

					Init(agent.appIdIOS, settings);
				}
			}
		}
	}

	/// <summary>
	/// Instance this instance.
	/// </summary>
	public static VungleAdIOS Instance() {
		if (_instance == null) {
			_instance = new VungleAdIOS();
			// The agent is read once, on the first Instance() call. Later edits to the agent's
			// fields are not picked up by this path.
			_instance.GrabConfigFromAgent();
		}
		return _instance;
	}

	/// <summary>
	/// Init the specified appId and settings.
	/// </summary>
	/// <param name="appId">App identifier.</param>
	/// <param name="settings">Settings.</param>
	public void Init(string appId, VungleAdSettings settings) {
		if (Application.platform == RuntimePlatform.IPhonePlayer) {
			// Null inputs are replaced by an empty id and default settings (sound on, AutoRotate,
			// debug off).
			if (appId == null) appId = "";
			if (settings == null) settings = new VungleAdSettings();
			// The back-button flag is always passed as false, and orientation is sent as its int
			// value.
			_em_VungleAd_Init(appId, false, settings.soundEnabled, (int)settings.orientation, settings.debugMode);
		}
	}

	/// <summary>
	/// Plays the ad.
	/// </summary>
	public void PlayAd() {
		if (Application.platform == RuntimePlatform.IPhonePlayer) {
			// Takes no arguments; the overload below supplies sound and orientation instead.
			_em_VungleAd_PlayAd();
		}
	}

	/// <summary>
	/// Plays the ad.
	/// </summary>
	/// <param name="settings">Settings.</param>
	public void PlayAd(VungleAdSettings settings) {
		if (Application.platform == RuntimePlatform.IPhonePlayer) {
			if (settings == null) settings = new VungleAdSettings();
			// debugMode is not sent here; it is only sent at init.
			_em_VungleAd_PlayAd_With_Config(false, settings.soundEnabled, (int)settings.orientation);
		}
	}
	
	/// <summary>
	/// Plaies the incentivized ad.
	/// </summary>
	/// <param name="userId">User identifier.</param>
	public void PlayIncentivizedAd(string userId) {
		if (Application.platform == RuntimePlatform.IPhonePlayer) {
			// A null user id becomes empty before crossing into native code.
			if (userId == null) userId = "";
			_em_VungleAd_PlayIncentivizedAd(userId);
		}
	}

	/// <summary>
	/// Plaies the incentivized ad.
	/// </summary>
	/// <param name="userId">User identifier.</param>
	/// <param name="settings">Settings.</param>
	public void PlayIncentivizedAd(string userId, VungleAdSettings settings) {
		if (Application.platform == RuntimePlatform.IPhonePlayer) {
			if (userId == null) userId = "";
			if (settings == null) settings = new VungleAdSettings();
			// Same fixed false back-button flag, with userId placed first.
			_em_VungleAd_PlayIncentivizedAd_With_Config(userId, false, settings.soundEnabled, (int)settings.orientation);
		}
	}

	/// <summary>
	/// Ons the focus got.
	/// </summary>
	public void onFocusGot() {
		if (Application.platform == RuntimePlatform.IPhonePlayer) {
			_em_VungleAd_onFocusGot();
		}
	}
	
	/// <summary>
	/// Ons the focus lost.
	/// </summary>
	public void onFocusLost() {
		if (Application.platform == RuntimePlatform.IPhonePlayer) {
			_em_VungleAd_onFocusLost();
		}
	}

	/// <summary>
	/// Determines whether this instance is ad cached.
	/// </summary>
	/// <returns><c>true</c> if this instance is ad cached; otherwise, <c>false</c>.</returns>
	public bool IsAdCached() {
		// Defaults to false, so off the iPhone player this reports that no ad is cached.
		bool cached = false;
		if (Application.platform == RuntimePlatform.IPhonePlayer) {
			cached = _em_VungleAd_IsAdCached();
		}
		
		return cached;
	}
}
