/*
 * Checks the shared agent from Scene: a second agent is removed, and the agent survives level
 * loads. Messages a to e map to the five events, with the parsing of e's payload, and auto-play
 * depends on the listed levels.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// The agent's Awake, its messages a to e and its auto-play on level load.
/// </summary>
[Collection("Scene")]
public class AgentTests {

	[Fact]
	public void AwakeKeepsOneAgentThroughLevelLoads() {
		GameObject agent = Scene.Agent.gameObject;
		Assert.Equal("VungleAdAgent", agent.name);

		// A second agent destroys itself in Awake and inits nothing.
		GameObject second = Example.LoadAgent(RuntimePlatform.Android, "other-app");
		// Empty output means the second agent's Awake printed no SDK init line.
		Assert.Empty(Scene.Output(() => second.SetActive(true)));
		Assert.Null(GameObject.Find("Ads"));

		// This object has no parent and is not kept, so LoadLevel destroys it, while the agent's
		// root, Scene.Parent, is kept.
		new GameObject("Level object");
		Application.LoadLevel(2);
		Assert.Same(agent, GameObject.Find("VungleAdAgent"));
		Assert.Same(Scene.Parent, GameObject.Find("Scene"));
		Assert.Null(GameObject.Find("Level object"));
	}

	[Fact]
	public void MessagesRaiseTheirEvents() {
		GameObject agent = Scene.Agent.gameObject;
		using (Events events = new Events()) {
			agent.SendMessage("a");
			agent.SendMessage("b", "no fill");
			agent.SendMessage("c");
			agent.SendMessage("d");
			// The payload is in milliseconds: 12500 and 30000 become 12.5 and 30 seconds, and the
			// final 1 means completed.
			agent.SendMessage("e", "12500|30000|1");
			Assert.Equal(new[]{"cached", "failed no fill", "started", "ended", "viewed 12.5 30 True"}, events.Raised);
		}
	}

	/// <summary>
	/// Two fields raise nothing, a non-numeric watched time becomes 0, and only "1" counts as
	/// completed.
	/// </summary>
	[Theory]
	[InlineData("12500|30000", new string[0])]
	[InlineData("x|30000|1", new[]{"viewed 0 30 True"})]
	[InlineData("12500|30000|true", new[]{"viewed 12.5 30 False"})]
	public void ViewedNeedsThreeFieldsAndOnlyOneCompletes(string result, string[] raised) {
		using (Events events = new Events()) {
			Scene.Agent.gameObject.SendMessage("e", result);
			Assert.Equal(raised, events.Raised);
		}
	}

	/// <summary>
	/// A level plays when auto-load is on and the level is listed or the list is empty; with
	/// auto-load off it never plays.
	/// </summary>
	[Theory]
	[InlineData(true, new[]{1}, 1, true)]
	[InlineData(true, new[]{1}, 2, false)]
	[InlineData(true, new int[0], 2, true)]
	[InlineData(false, new[]{1}, 1, false)]
	public void LevelLoadPlaysOnlyListedLevels(bool autoLoad, int[] scenes, int level, bool plays) {
		VungleAdAgent agent = Scene.Agent;
		agent.autoLoadAdOnLevelLoaded = autoLoad;
		agent.showAdInScenes = scenes;
		Application.platform = RuntimePlatform.Android;
		using (Events events = new Events()) {
			// On Android, the play sends c, e, d, then a back to the agent.
			Scene.Output(() => Application.LoadLevel(level));
			Assert.Equal(plays ? new[]{"started", "viewed 30 30 True", "ended", "cached"} : new string[0], events.Raised);
		}
	}
}
