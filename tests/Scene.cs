using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>
/// The static state in src/ lasts for the process, as in a game, so the tests run one at a time in
/// this collection.
/// </summary>
[CollectionDefinition("Scene")]
public class SceneCollection {
}

/// <summary>
/// The scene's one agent, under a parent, built once as the example builds it and woken on Android,
/// so that its Awake inits the SDK's stand-in with "  my-app  ", which it prints.
/// </summary>
public static class Scene {
	public static readonly GameObject Parent = new GameObject("Scene");
	public static string[] AwakeLog;
	public static readonly VungleAdAgent Agent = Load();

	private static VungleAdAgent Load() {
		Application.platform = RuntimePlatform.Android;
		GameObject go = Example.LoadAgent(RuntimePlatform.Android, "  my-app  ");
		go.transform.parent = Parent.transform;
		AwakeLog = Output(() => go.SetActive(true));
		return go.GetComponent<VungleAdAgent>();
	}

	/// <summary>
	/// What the action prints, as lines.
	/// </summary>
	public static string[] Output(Action action) {
		TextWriter console = Console.Out;
		StringWriter output = new StringWriter();
		Console.SetOut(output);
		try {
			action();
		} finally {
			Console.SetOut(console);
		}
		return output.ToString().Split(Environment.NewLine, StringSplitOptions.RemoveEmptyEntries);
	}
}

/// <summary>
/// Records the agent's five events as text while it lives.
/// </summary>
public sealed class Events : IDisposable {
	public readonly List<string> Raised = new List<string>();

	public Events() {
		VungleAdAgent.OnAdCached += Cached;
		VungleAdAgent.OnFailedToCacheAd += Failed;
		VungleAdAgent.OnAdStarted += Started;
		VungleAdAgent.OnAdEnded += Ended;
		VungleAdAgent.OnAdViewed += Viewed;
	}

	public void Dispose() {
		VungleAdAgent.OnAdCached -= Cached;
		VungleAdAgent.OnFailedToCacheAd -= Failed;
		VungleAdAgent.OnAdStarted -= Started;
		VungleAdAgent.OnAdEnded -= Ended;
		VungleAdAgent.OnAdViewed -= Viewed;
	}

	private void Cached() {
		Raised.Add("cached");
	}

	private void Failed(string err) {
		Raised.Add("failed " + err);
	}

	private void Started() {
		Raised.Add("started");
	}

	private void Ended() {
		Raised.Add("ended");
	}

	private void Viewed(float watchedSeconds, float videoDurationSeconds, bool isCompletedView) {
		Raised.Add(FormattableString.Invariant($"viewed {watchedSeconds} {videoDurationSeconds} {isCompletedView}"));
	}
}
