/*
 * Drives the whole game through the engine: each test starts a level with Engine.Start and
 * advances it with Engine.Step, at 60 frames a second, with the given keys going down in the first
 * frame. The tests then check positions, scores, labels and the loaded level. The GameTest
 * constructor gives every test a fresh PlayerPrefs file, registered levels and a fixed random
 * seed. The helpers At and Label find the first live object or text by object name. Jobs covers
 * whole runs, and Rules covers single rules such as key names, best score, music choice, roof
 * heights, deaths and speed.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

// The engine's state is global: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts the game from its own level code, with a PlayerPrefs file of its own.
/// </summary>
public abstract class GameTest {

	/// <summary>
	/// xUnit builds a new instance for each test, so this runs before every test.
	/// </summary>
	protected GameTest() {
		string prefs = Path.Combine(Path.GetTempPath(), "runner-test-prefs");
		Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", prefs);
		// File.Delete does nothing when the file is missing, so every test starts with no stored
		// best score.
		File.Delete(prefs);
		Levels.Register();
		// A fixed seed makes the draws from UnityEngine.Random repeat from test to test.
		UnityEngine.Random.InitState(1);
	}

	/// <summary>
	/// Throws if no live object has that name; destroyed objects are already left out by
	/// FindObjectsOfType.
	/// </summary>
	protected static Vector3 At(string name) {
		return Object.FindObjectsOfType<GameObject>().First(go => go.name == name).transform.position;
	}

	protected static Text Label(string name) {
		return Object.FindObjectsOfType<Text>().First(text => text.gameObject.name == name);
	}
}

public class Jobs : GameTest {

	[Fact]
	public void StoryShowsItsPanelsThenLoadsTheTitleAndSpaceHeldSkipsIt() {
		Engine.Start(0);
		// 1500 frames are 25 seconds, still in the story; by 1620 frames, 27 seconds, the title
		// has loaded.
		Engine.Step(1500);
		Assert.Equal(0, Application.loadedLevel);
		Engine.Step(120);
		Assert.Equal(1, Application.loadedLevel);

		Engine.Start(0);
		Engine.Step(90);
		// After 1.5 seconds, Space goes down in the first of 40 frames and stays held; the title
		// is loaded by the end.
		Engine.Step(40, KeyCode.Space);
		Assert.Equal(1, Application.loadedLevel);
	}

	[Fact]
	public void TitleMenuShowsHelpQuitsAndPlays() {
		// Menu y values come from Levels.Title (-20 Play, -29 Help, -38 Quit), so the markers' y
		// shows the selected entry.
		Engine.Start(1);
		Engine.Step(1, KeyCode.DownArrow);
		Engine.Step(31);
		Engine.Step(1, KeyCode.UpArrow);
		Assert.Equal(-20, At("PresentL").y);
		Engine.Step(1, KeyCode.DownArrow);
		Assert.Equal(-29, At("PresentR").y);
		Engine.Step(1, KeyCode.Space);
		SpriteRenderer help = Object.FindObjectsOfType<TitleController>()[0].HelpGO;
		Assert.True(help.enabled);
		Engine.Step(1, KeyCode.DownArrow);
		Engine.Step(1, KeyCode.Space);
		Assert.False(help.enabled);
		Engine.Step(1, KeyCode.DownArrow);
		Engine.Step(1, KeyCode.DownArrow);
		Assert.Equal(-38, At("PresentL").y);
		// Up from Quit lands on Help at -29, so one DownArrow returns to Quit and Space there ends
		// play.
		Engine.Step(1, KeyCode.UpArrow);
		Assert.Equal(-29, At("PresentL").y);
		Engine.Step(1, KeyCode.DownArrow);
		Engine.Step(1, KeyCode.Space);
		Assert.False(Application.isPlaying);

		Engine.Start(1);
		Engine.Step(31);
		Engine.Step(1, KeyCode.Space);
		Assert.Equal(2, Application.loadedLevel);
	}

	[Fact]
	public void RunSpawnsBuildingsThatScrollInFromTheRightAndAreRemoved() {
		Engine.Start(2);
		Engine.Step(105);
		// FindObjectsOfType keeps the engine's creation order, so Last gives the newest building.
		BuildingController building = Object.FindObjectsOfType<BuildingController>().Last();
		Assert.StartsWith("Building", building.gameObject.name);
		// The box is centred on the object, so x - Width / 2 is the left edge; it moves from 70–80
		// to -10–0 in 60 frames, about 80 units a second.
		Assert.InRange(building.transform.position.x - building.Width / 2, 70, 80);
		Engine.Step(60);
		Assert.InRange(building.transform.position.x - building.Width / 2, -10, 0);
		Engine.Step(600);
		// Assert.Null takes an object and would compare by reference, whereas == follows the
		// engine's rule that a destroyed object equals null.
		Assert.True(building == null);
	}

	[Fact]
	public void PlayerLandsJumpsFloatsSlamsAndDucks() {
		Engine.Start(2);
		Engine.Step(30);
		PlayerController player = GameController.instance.Player;
		// Feet are 12.5 below the centre, so y -7.5 means standing at -20. On the chimney below,
		// whose top is -14.5 + 5.5 = -9, the player stands at -9 + 12.5 = 3.5.
		Assert.Equal(-7.5f, player.transform.position.y);
		Engine.Step(40, KeyCode.Space);
		Assert.True(player.transform.position.y > 10);
		// -0.5 is minus the FloatSpeed set in Levels.Game.
		Assert.Equal(-0.5f, player.Velocity);
		Engine.Step(1, KeyCode.DownArrow);
		Assert.True(player.Velocity <= -2);
		Engine.Step(60);
		Assert.Equal(-7.5f, player.transform.position.y);
		Engine.Step(1, KeyCode.D);
		// Ducking shrinks the box height from 25 to 13 without moving the centre.
		Assert.Equal(13, player.HBox.size.y);
		Assert.Equal(-7.5f, player.transform.position.y);
		// A chimney's top is 5.5 above its centre.
		Object.Instantiate(Resources.Load("Prefabs/chiminey0"), new Vector3(-40, -14.5f), Quaternion.identity);
		Engine.Step(2);
		Assert.Equal(3.5f, player.transform.position.y);
	}

	[Fact]
	public void PresentScoresItsValueOnceAndTheCompanionDropsMore() {
		Engine.Start(2);
		Engine.Step(30);
		// Placed on the player, so its trigger box overlaps at the next fixed step; p1-0 is worth
		// 500.
		Object.Instantiate(Resources.Load("Prefabs/Presents/p1-0"), GameController.instance.Player.transform.position, Quaternion.identity);
		Engine.Step(20);
		Assert.Equal(500, GameController.instance.Score);
		Assert.Equal("Score: 500", Label("ScoreText").text);
		// Overlap is reported only when it begins, so 120 more frames add nothing.
		Engine.Step(120);
		Assert.Equal(500, GameController.instance.Score);
		Assert.Single(Object.FindObjectsOfType<PresentController>());
	}

	[Fact]
	public void DeathBringsTheResultsAndKeepsTheBest() {
		StringWriter heard = new StringWriter();
		// Played clips are printed to the console, so capturing it reveals the Die sound.
		Console.SetOut(heard);
		Engine.Start(2);
		Engine.Step(1);
		GameController.instance.GetPoints(300);
		Engine.Step(240);
		Assert.True(GameController.instance.Player.IsDead);
		Assert.Contains("plays Die", heard.ToString());
		Engine.Step(300);
		Assert.Equal(0, Label("ScoreText").color.a);
		Assert.Equal(Vector3.zero, At("Results"));
		Assert.Equal("300", Label("Score").text);
		// Best equals this score because the constructor deleted the prefs file, leaving no
		// earlier best.
		Assert.Equal("300", Label("Best").text);

		// Engine.Start clears the objects but not the prefs file, so the stored best survives the
		// restart.
		Engine.Start(2);
		Assert.Equal(300, IC.GetScore());
	}

	[Fact]
	public void RAfterDeathStartsANewRunAndEscapeQuits() {
		Engine.Start(2);
		Engine.Step(1);
		GameController.instance.GetPoints(100);
		Engine.Step(240);
		Engine.Step(1, KeyCode.R);
		Engine.Step(1);
		Assert.Equal(0, GameController.instance.Score);
		Assert.False(GameController.instance.Player.IsDead);
		Assert.Equal("Score: 0", Label("ScoreText").text);
		Engine.Step(1, KeyCode.Escape);
		Assert.False(Application.isPlaying);
	}
}

public class Rules : GameTest {

	[Fact]
	public void KeyNamesDuckTakesDownOrDMenuDownOnlyTheArrow() {
		// Input.Press sets the keys directly without running a frame, so IC reads that same input.
		Input.Press(KeyCode.D);
		Assert.True(IC.ButtonDown("Duck"));
		Assert.True(IC.ButtonHeld("Duck"));
		Assert.False(IC.ButtonDown("Down"));
		Input.Press(KeyCode.DownArrow);
		Assert.True(IC.ButtonDown("Duck"));
		Assert.True(IC.ButtonDown("Down"));
		Assert.False(IC.ButtonDown("Dive"));
		// Input is global, so the keys are released to keep them out of later tests.
		Input.Press();
	}

	[Fact]
	public void ResultsKeepTheOldBestOnALowerScore() {
		IC.StoreScore(500);
		Engine.Start(2);
		Engine.Step(1);
		GameController.instance.GetPoints(100);
		Object.Instantiate(Resources.Load("Prefabs/Results"));
		Engine.Step(1);
		Assert.Equal("100", Label("Score").text);
		Assert.Equal("500", Label("Best").text);
		Assert.Equal(500, IC.GetScore());
	}

	[Fact]
	public void StageThemeKeepsItsTrackEveryOtherCallAndNeverPicksTheLastAgain() {
		Engine.Start(2);
		Engine.Step(1);
		SoundController sound = SoundController.instance;
		string[] tracks = new string[10];
		for (int i = 0; i < tracks.Length; i++) {
			tracks[i] = sound.musicSource.clip.name;
			sound.PlayStageTheme();
		}
		for (int i = 1; i < tracks.Length; i++) {
			// The first, third and fifth calls keep the track, and the second, fourth and later
			// even calls change it, so tracks[i] matches tracks[i - 1] exactly when i is odd.
			Assert.Equal(i % 2 == 1, tracks[i] == tracks[i - 1]);
		}
		Application.LoadLevel(1);
		Engine.Step(1);
		Application.LoadLevel(2);
		Engine.Step(1);
		// Going to the title and back must bring back a Stage track, Stage1 or Stage2 from
		// Levels.Sound.
		Assert.StartsWith("Stage", sound.musicSource.clip.name);
	}

	[Fact]
	public void NewRoofStaysWithinTwoLevelsOfTheLast() {
		Engine.Start(2);
		Engine.Step(1);
		GameController game = GameController.instance;
		for (int i = 0; i < 50; i++) {
			float last = game.LastRoof;
			game.SpawnBuilding();
			// Each new roof may differ from the last one by at most 12 either way.
			Assert.InRange(game.LastRoof - last, -12, 12);
		}
	}

	[Fact]
	public void DuckChimneySideAndPitKillThePlayer() {
		// The duck at y -5 lies inside the standing player's box, which spans -20 to 5.
		Kill(() => Object.Instantiate(Resources.Load("Prefabs/duck"), new Vector3(-40, -5), Quaternion.identity));
		// This chimney spans y -20 to -9, so it meets the player's body from the side, 20 units
		// ahead, rather than under its feet.
		Kill(() => Object.Instantiate(Resources.Load("Prefabs/chiminey0"), new Vector3(-20, -14.5f), Quaternion.identity));
		Kill(() => GameController.instance.Player.transform.position = new Vector3(-40, -100));
	}

	static void Kill(Action trap) {
		// Each case restarts the game, so every trap meets a fresh run.
		Engine.Start(2);
		Engine.Step(30);
		trap();
		Engine.Step(10);
		Assert.True(GameController.instance.Player.IsDead);
	}

	[Fact]
	public void SpeedIsTwoAt4000Points() {
		Engine.Start(2);
		Engine.Step(1);
		GameController.instance.GetPoints(4000);
		// The speed follows the score at once, without a frame being run.
		Assert.Equal(2.0f, GameController.instance.GameSpeed);
	}
}
