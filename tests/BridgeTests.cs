/*
 * Follows both native bridges end to end. On Android, the agent's calls go through
 * VungleAdNativeHelper into the Java-named class g by reflection. g answers by UnitySendMessage to
 * the object named "VungleAdAgent", which raises the events. The iOS path runs Example.dll in a
 * new process, so its static state starts fresh and its printed lines can be compared whole.
 */
using System;
using System.Diagnostics;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The Android bridge through the native helper and the SDK's Android stand-in, and the iOS bridge
/// through the native stand-in in lib__Internal.so.
/// </summary>
[Collection("Scene")]
public class BridgeTests {

	[Fact]
	public void InitSendsTheTrimmedIdAndTheAgentsSettings() {
		VungleAdAgent agent = Scene.Agent;
		// The id arrives trimmed ("  my-app  " becomes "my-app"), with sound False and debug True
		// from LoadAgent.
		Assert.Equal(new[]{"[android] g.a(my-app, False, False, 0, True)"}, Scene.AwakeLog);

		Application.platform = RuntimePlatform.Android;
		agent.appIdAndroid = " \t ";
		// A whitespace-only id gives no g.a line, so init is skipped; the id is restored after
		// because the agent is shared.
		Assert.Empty(Scene.Output(() => VungleAdAndroid.Instance().SetNativeHelper(new VungleAdNativeHelper())));
		agent.appIdAndroid = "my-app";
	}

	[Fact]
	public void PlaysRaiseStartedViewedEnded() {
		VungleAdAndroid android = VungleAdAndroid.Instance();
		VungleAdSettings settings = new VungleAdSettings();
		Application.platform = RuntimePlatform.Android;
		using (Events events = new Events()) {
			string[] log = Scene.Output(() => {
				android.PlayAd();
				android.PlayAd(settings);
				// A null userId is logged by string.Join as empty, giving "g.c()".
				android.PlayIncentivizedAd(null);
				android.PlayIncentivizedAd("player-7", settings);
			});
			Assert.Equal(new[]{"[android] g.b()", "[android] g.b(False, True, 1)", "[android] g.c()", "[android] g.c(player-7, False, True, 1)"}, log);
			string[] play = {"started", "viewed 30 30 True", "ended", "cached"};
			// Chunk(4) splits the sixteen events into four plays, each of which sends started,
			// viewed, ended, then the next ad's cached.
			Assert.Equal(new[]{play, play, play, play}, events.Raised.Chunk(4));
		}
	}

	[Fact]
	public void PauseAndResumeReachTheFocusCalls() {
		GameObject agent = Scene.Agent.gameObject;
		Application.platform = RuntimePlatform.Android;
		// Pause true reaches g.e and resume reaches g.d.
		Assert.Equal(new[]{"[android] g.e()", "[android] g.d()"}, Scene.Output(() => {
			agent.SendMessage("OnApplicationPause", true);
			agent.SendMessage("OnApplicationPause", false);
		}));
	}

	[Fact]
	public void IsAdCachedOnlyOnItsPlatform() {
		VungleAdAgent agent = Scene.Agent;
		Application.platform = RuntimePlatform.Android;
		// Android reports the ad that g cached at init; on LinuxPlayer both singletons return
		// false.
		Assert.True(VungleAdAndroid.Instance().IsAdCached());
		Application.platform = RuntimePlatform.LinuxPlayer;
		Assert.False(VungleAdAndroid.Instance().IsAdCached());
		Assert.False(VungleAdIOS.Instance().IsAdCached());
	}

	[Fact]
	public void IosExampleReachesTheNativeSide() {
		// The padded id checks that trimming also happens on iOS; the working directory lets
		// dotnet find Example.dll.
		ProcessStartInfo start = new ProcessStartInfo("dotnet", new[]{"Example.dll", "ios", "  my-app  ", "player-7"});
		start.WorkingDirectory = AppContext.BaseDirectory;
		start.RedirectStandardOutput = true;
		using (Process example = Process.Start(start)) {
			// The output is read to the end before WaitForExit, so a full pipe cannot block the
			// child.
			string[] log = example.StandardOutput.ReadToEnd().Split('\n', StringSplitOptions.RemoveEmptyEntries);
			example.WaitForExit();
			Assert.Equal(new[]{
				"Unity: OnApplicationPause(True)",
				"[ios] _em_VungleAd_Init(my-app, 0, 0, 0, 1)",
				"[ios] _em_VungleAd_onFocusLost()",
				"Unity: OnApplicationPause(False)",
				"[ios] _em_VungleAd_onFocusGot()",
				"[ios] _em_VungleAd_PlayAd(): plays the cached ad",
				"[ios] _em_VungleAd_PlayAd_With_Config(0, 1, 1): plays the cached ad",
				"[ios] _em_VungleAd_PlayIncentivizedAd(player-7): plays the cached ad",
				"[ios] _em_VungleAd_PlayIncentivizedAd_With_Config(player-7, 0, 1, 1): plays the cached ad",
				"[ios] _em_VungleAd_IsAdCached(): 1",
				"IsAdCached: True",
				"Unity: LoadLevel(1)",
				"[ios] _em_VungleAd_PlayAd(): plays the cached ad",
				"Unity: LoadLevel(2)"
			}, log);
			Assert.Equal(0, example.ExitCode);
		}
	}
}
