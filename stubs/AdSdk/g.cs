// Stand-in for the ad SDK's Android side, the Java class that VungleAdAndroid reaches through
// Unity's bridge: no ad service runs here, so it "plays" an ad of fixed length, reports it back to
// the agent by UnitySendMessage as the SDK does, and prints each call as a device log would.
using System;
using com.unity3d.player;

namespace com.welsavo.u3d.plugins.vungle {
	public class g {
		private const string AGENT = "VungleAdAgent";
		private const int AD_DURATION_MS = 30000;

		private static readonly g _instance = new g();
		private bool _adCached = false;

		public static g i() {
			return _instance;
		}

		/// <summary>
		/// Init: with an app id an ad is cached, without one the agent is told of the error.
		/// </summary>
		public void a(string appId, bool backButtonImmediatelyEnabled, bool soundEnabled, int orientation, bool debugMode) {
			Log("a", appId, backButtonImmediatelyEnabled, soundEnabled, orientation, debugMode);
			if (appId != string.Empty) {
				CacheAd();
			} else {
				UnityPlayer.UnitySendMessage(AGENT, "b", "no app id");
			}
		}

		public void b() {
			Log("b");
			PlayAd();
		}

		public void b(bool backButtonImmediatelyEnabled, bool soundEnabled, int orientation) {
			Log("b", backButtonImmediatelyEnabled, soundEnabled, orientation);
			PlayAd();
		}

		public void c(string userId) {
			Log("c", userId);
			PlayAd();
		}

		public void c(string userId, bool backButtonImmediatelyEnabled, bool soundEnabled, int orientation) {
			Log("c", userId, backButtonImmediatelyEnabled, soundEnabled, orientation);
			PlayAd();
		}

		public void d() {
			Log("d");
		}

		public void e() {
			Log("e");
		}

		public bool f() {
			Log("f");
			return _adCached;
		}

		/// <summary>
		/// Plays the cached ad through to its end, then caches the next; with none cached nothing
		/// plays.
		/// </summary>
		private void PlayAd() {
			if (!_adCached) {
				return;
			}
			_adCached = false;
			UnityPlayer.UnitySendMessage(AGENT, "c", "");
			UnityPlayer.UnitySendMessage(AGENT, "e", AD_DURATION_MS + "|" + AD_DURATION_MS + "|1");
			UnityPlayer.UnitySendMessage(AGENT, "d", "");
			CacheAd();
		}

		private void CacheAd() {
			_adCached = true;
			UnityPlayer.UnitySendMessage(AGENT, "a", "");
		}

		private static void Log(string method, params object[] args) {
			Console.WriteLine("[android] g." + method + "(" + string.Join(", ", args) + ")");
		}
	}
}
