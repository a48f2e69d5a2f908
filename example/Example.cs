/*
 * Runs a scripted session against the ad agent. It reads the platform and app id from the
 * arguments and sets Application.platform. It prints each of the agent's five events, builds the
 * agent inactive and then activates it. It then sends pause and resume, plays ads through the
 * platform's singleton, and loads levels 1 and 2.
 */
using System;
using UnityEngine;

/// <summary>
/// Does Unity's part (the platform, the scene's agent, pause and level loads) and a game's calls.
/// Usage: Example android|ios|desktop appId [userId]
/// </summary>
public static class Example {

	public static int Main(string[] args) {
		// Fewer than two arguments or an unknown platform name gives null. For example, "desktop
		// app1" maps to LinuxPlayer.
		RuntimePlatform? named = args.Length < 2 ? null : args[0] switch {
			"android" => RuntimePlatform.Android,
			"ios" => RuntimePlatform.IPhonePlayer,
			"desktop" => RuntimePlatform.LinuxPlayer,
			_ => null
		};
		if (named == null) {
			Console.WriteLine("usage: Example android|ios|desktop appId [userId]");
			return 1;
		}
		RuntimePlatform platform = named.Value;
		// With no third argument, userId stays null and is passed as it is to the incentivized
		// plays.
		string userId = args.Length > 2 ? args[2] : null;
		// This is set before activation at 34, so the agent's Awake already sees the platform.
		Application.platform = platform;

		// The handlers are subscribed before the agent exists, so every event it raises from then
		// on is printed.
		VungleAdAgent.OnAdCached += () => Console.WriteLine("event OnAdCached");
		VungleAdAgent.OnFailedToCacheAd += err => Console.WriteLine("event OnFailedToCacheAd: " + err);
		VungleAdAgent.OnAdStarted += () => Console.WriteLine("event OnAdStarted");
		VungleAdAgent.OnAdEnded += () => Console.WriteLine("event OnAdEnded");
		VungleAdAgent.OnAdViewed += (watched, duration, completed) =>
			Console.WriteLine("event OnAdViewed: watched " + watched + " s of " + duration + " s, completed " + completed);

		GameObject go = LoadAgent(platform, args[1]);
		// SetActive(true) runs Awake on each component not yet awoken.
		go.SetActive(true);

		// True and then false; the iOS test expects onFocusLost and then onFocusGot.
		foreach (bool isPaused in new bool[]{true, false}) {
			Console.WriteLine("Unity: OnApplicationPause(" + isPaused + ")");
			go.SendMessage("OnApplicationPause", isPaused);
		}

		VungleAdSettings settings = new VungleAdSettings();
		// The cast gives the conditional's two branches a common type. Desktop falls to the
		// Android singleton.
		dynamic ads = platform == RuntimePlatform.IPhonePlayer ? (object)VungleAdIOS.Instance() : VungleAdAndroid.Instance();
		ads.PlayAd();
		ads.PlayAd(settings);
		ads.PlayIncentivizedAd(userId);
		ads.PlayIncentivizedAd(userId, settings);
		Console.WriteLine("IsAdCached: " + ads.IsAdCached());

		// showAdInScenes is {1}, so the iOS test expects a play after level 1 only.
		foreach (int level in new int[]{1, 2}) {
			Console.WriteLine("Unity: LoadLevel(" + level + ")");
			Application.LoadLevel(level);
		}
		return 0;
	}

	/// <summary>
	/// Builds the scene's agent as a scene load would: an inactive object with its inspector fields
	/// set. Activating it runs Awake.
	/// </summary>
	public static GameObject LoadAgent(RuntimePlatform platform, string appId) {
		GameObject go = new GameObject("Ads");
		// The object is deactivated first, so AddComponent does not run Awake before the fields
		// below are set.
		go.SetActive(false);
		VungleAdAgent agent = go.AddComponent<VungleAdAgent>();
		// Desktop sets neither app id.
		if (platform == RuntimePlatform.Android) {
			agent.appIdAndroid = appId;
		} else if (platform == RuntimePlatform.IPhonePlayer) {
			agent.appIdIOS = appId;
		}
		agent.soundEnabled = false;
		agent.adOrientation = VungleAdOrientation.MatchVideo;
		agent.debugMode = true;
		agent.autoLoadAdOnLevelLoaded = true;
		agent.showAdInScenes = new int[]{1};
		return go;
	}
}
