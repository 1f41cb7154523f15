// One short test for each thing the game does, through scene 0 as example/ builds it and the
// commands as example/ takes them, then the rules that those rest on.
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests
{
	readonly StringWriter mOutput = new StringWriter();

	public GameTests()
	{
		PlayerPrefs.DeleteAll();
		NativeSide.Requests.Clear();
		NativeSide.PurchaseAnswer = "false";
		System.Console.SetOut(mOutput);
	}

	static void Run(params string[] commands)
	{
		foreach (string command in commands) Program.Do(command);
	}

	static GameManagerScript Game => GameManagerScript.instance;
	static Transform Seat => GameObject.Find("Seat").transform;
	static Rigidbody Roller => GameObject.Find("Roller").rigidbody;
	static string Text(string name) => GameObject.Find(name).GetComponent<TextMesh>().text;

	/// <summary>Starts a run and puts the seat, at rest, at z.</summary>
	static void PlayAt(float z)
	{
		Run("tap StartButton", "wait 1");
		PlaceSeat(z);
	}

	static void PlaceSeat(float z)
	{
		Seat.rigidbody.velocity = Vector3.zero;
		Seat.position = new Vector3(Seat.position.x, Seat.position.y, z);
	}

	[Fact]
	public void LaunchAsksForTheBannerPlaysMusicAndShowsTheStartScreen()
	{
		PlayerPrefs.SetFloat("HighScore", 7.5f);
		Program.Start();
		Assert.Equal(new[] { "Show_Banner_Top_Ads " }, NativeSide.Requests);
		Assert.Contains("sound: GameTune", mOutput.ToString());
		Assert.Equal(7.5f, GameObject.Find("Text_Max_Distance").transform.position.z);
		Assert.NotNull(GameObject.Find("StartScreen"));
		Assert.Null(GameObject.Find("GamePlayScreen"));
	}

	[Fact]
	public void SoundStatusOneMutesTheMusicAtLaunch()
	{
		PlayerPrefs.SetInt("SoundStatus", 1);
		Program.Start();
		Assert.True(GameObject.Find("Main Camera").GetComponent<AudioSource>().mute);
		Assert.DoesNotContain("sound:", mOutput.ToString());
	}

	[Fact]
	public void StartScreenStartsPlayOpensSettingsAndQuitsOnBack()
	{
		Program.Start();
		Run("tap StartButton");
		Assert.Equal(eGameStates.GamePlay, Game.eCurrentState);
		Assert.NotNull(GameObject.Find("GamePlayScreen"));
		Assert.Null(GameObject.Find("StartScreen"));
		Program.Start();
		Run("tap SettingsButton");
		Assert.Equal(eGameStates.Settings, Game.eCurrentState);
		Assert.NotNull(GameObject.Find("SettingsScreen"));
		Program.Start();
		Run("back");
		Assert.Equal("ApplicationQuit ", NativeSide.Requests.Last());
		Assert.True(Engine.quitAsked);
	}

	[Fact]
	public void HoldingPushesTheRollerAndTheSeatAndTheFirstFramePlacesTheMarks()
	{
		PlayerPrefs.SetFloat("PreviousPosition", 4);
		PlayerPrefs.SetFloat("HighScore", 6);
		Program.Start();
		Run("tap StartButton", "hold right 2", "wait 1");
		Assert.Equal(4f, GameObject.Find("Mark(Clone)").transform.position.z);
		Assert.Equal(6f, GameObject.Find("HighScoreMark(Clone)").transform.position.z);
		// The nudge of the first frame (10), then two frames leaning back (-10 each).
		Assert.Equal(1.2f, Roller.velocity.z, 4);
		Assert.Equal(-0.2f, Seat.rigidbody.velocity.z, 4);
		Run("hold left 4", "wait 1");
		Assert.Equal(-1.2f, Roller.velocity.z, 4);
		Assert.Equal(0.6f, Seat.rigidbody.velocity.z, 4);
	}

	[Theory]
	[InlineData(5, 10)]
	[InlineData(20, 15)]
	[InlineData(50, 22.5)]
	[InlineData(80, 0)]
	public void TheSeatsPushDependsOnItsTilt(float tilt, float strength)
	{
		Program.Start();
		PlayAt(0);
		Seat.eulerAngles = new Vector3(tilt, 0, 0);
		Run("hold right 1", "wait 1");
		Assert.Equal(strength * Engine.FrameTime, Seat.rigidbody.velocity.magnitude, 4);
	}

	[Fact]
	public void HudShowsTwoDecimalsOfTheSeatsZAndCountsTheAttemptOnce()
	{
		Program.Start();
		PlayAt(3.67f);
		Run("wait 5");
		Assert.Equal("3.67 METERS", Text("Text_Distance"));
		Assert.Equal(3.67f, GameObject.Find("Text_Distance").transform.position.z);
		Assert.Equal("NUMBER OF ATTEMPTS\n1", Text("Text_Attempts"));
		Assert.Equal(1, PlayerPrefs.GetInt("NumberOfAttempts"));
		PlaceSeat(-2);
		Run("wait 1");
		Assert.Equal("0 METERS", Text("Text_Distance"));
	}

	[Fact]
	public void TouchingGroundEndsTheRunShakesAndShowsTheScores()
	{
		Program.Start();
		Run("wait 50");
		PlayAt(3.5f);
		Run("wait 28", "hit Ground1");
		Assert.Contains("sound: Crash", mOutput.ToString());
		Assert.Equal(eGameStates.Shake, Game.eCurrentState);
		Assert.NotNull(GameObject.Find("GameOverScreen"));
		Assert.Equal(0, Seat.GetComponent<SpringJoint>().breakForce);
		Assert.Equal(3.5f, PlayerPrefs.GetFloat("PreviousPosition"));
		Assert.Equal(3.5f, GameObject.Find("Mark(Clone)").transform.position.z);
		Assert.NotEqual(0, GameObject.Find("Main Camera").transform.position.x);
		Assert.False(GameObject.Find("Rod").rigidbody.isKinematic);
		Assert.True(GameObject.Find("Rod").collider.enabled);
		Run("wait 28");
		Assert.Equal(eGameStates.Shake, Game.eCurrentState);
		Run("wait 30");
		Assert.Equal(eGameStates.GameOver, Game.eCurrentState);
		Assert.Equal(0, GameObject.Find("Main Camera").transform.position.x);
		Assert.Equal(3.5f, PlayerPrefs.GetFloat("HighScore"));
		Assert.Equal(3.5f, PlayerPrefs.GetFloat("TotalDistance"));
		Assert.Equal(0.58f, PlayerPrefs.GetFloat("TotalTime"));
		Assert.Equal("TIME SPENT \n0.58 secs", Text("Text_Time"));
		Assert.Equal("TOTAL TIME SPENT ON WHEEL\n0.58 secs", Text("Text_TotalTime"));
		Assert.Equal("TOTAL DISTANCE TRAVELLED\n3.5 METERS", Text("Text_TotalDistance"));
		Assert.Equal("MAXIMUM DISTANCE TRAVELLED\n3.5METERS", Text("Text_HighScore"));
		Vector3 roller = GameObject.Find("Roller").transform.position;
		Assert.Equal(new Vector3(roller.x, 0.5f, roller.z), GameObject.Find("RotatingText").transform.position);
	}

	[Fact]
	public void OnlyTheGroundsEndARunAndOnlyOnce()
	{
		Program.Start();
		Run("hit Ground0");
		Assert.Equal(eGameStates.None, Game.eCurrentState);
		Run("tap StartButton", "hit Rod", "hit Text_Max_Distance");
		Assert.Equal(eGameStates.GamePlay, Game.eCurrentState);
		Run("hit Ground2", "wait 30", "hit Ground0");
		Assert.Single(mOutput.ToString().Split('\n'), line => line.StartsWith("sound: Crash"));
		Assert.Equal(eGameStates.GameOver, Game.eCurrentState);
	}

	[Fact]
	public void TheBestIsKeptUnlessBeaten()
	{
		PlayerPrefs.SetFloat("HighScore", 100);
		Program.Start();
		PlayAt(3);
		Run("hit Ground1", "wait 31");
		Assert.Equal(100f, PlayerPrefs.GetFloat("HighScore"));
		Assert.Equal("MAXIMUM DISTANCE TRAVELLED\n100METERS", Text("Text_HighScore"));
	}

	[Fact]
	public void GameOverSendsTheScoreAndAnAdAndRetryOrBackStartsANewRun()
	{
		Program.Start();
		PlayAt(2.5f);
		Run("wait 1", "hit Ground1");
		Assert.Equal(new[] { "Show_Banner_Top_Ads ", "Send_Score 250", "Show_FullScreen_Ads " }, NativeSide.Requests);
		Run("wait 30", "tap RetryButton");
		Assert.Equal(eGameStates.None, Game.eCurrentState);
		Assert.NotNull(GameObject.Find("StartScreen"));
		Run("tap StartButton", "hit Ground1", "back");
		Assert.NotNull(GameObject.Find("StartScreen"));
		Assert.Equal(2, PlayerPrefs.GetInt("NumberOfAttempts"));
	}

	[Fact]
	public void TheRatingPromptComesOnTheTenthGameOver()
	{
		PlayerPrefs.SetInt("CheckRateIt", 9);
		Program.Start();
		Run("tap StartButton", "hit Ground1");
		Assert.Contains("RateApplication ", NativeSide.Requests);
	}

	[Fact]
	public void SettingsToggleSoundShareShowTheBoardAndAskTheStore()
	{
		PlayerPrefs.SetFloat("HighScore", 12.5f);
		Program.Start();
		AudioSource audio = GameObject.Find("Main Camera").GetComponent<AudioSource>();
		Run("tap SettingsButton", "tap Sound_Out");
		Assert.Equal(1, PlayerPrefs.GetInt("SoundStatus"));
		Assert.True(audio.mute);
		Run("tap Sound_In");
		Assert.Equal(0, PlayerPrefs.GetInt("SoundStatus"));
		Assert.False(audio.mute);
		Run("tap ShareButton", "tap LeaderBoardButton", "tap RemoveADSButton", "tap RestoreButton");
		Assert.Equal(new[] { "ShareScore 12.5", "Show_Score ", "InAppNonConsumable 1", "InAppNonConsumable 10" }, NativeSide.Requests.Skip(1));
		Assert.NotNull(GameObject.Find("RemoveADSButton"));
		Assert.Equal(0, PlayerPrefs.GetInt("Ads"));
		Run("back");
		Assert.Equal(eGameStates.None, Game.eCurrentState);
		Assert.NotNull(GameObject.Find("StartScreen"));
		Run("tap SettingsButton", "tap BackButton");
		Assert.NotNull(GameObject.Find("StartScreen"));
	}

	[Fact]
	public void OnlyAPaidPurchaseHidesTheStoreControlsForGood()
	{
		Program.Start();
		NativeSide.PurchaseAnswer = "true";
		Run("tap SettingsButton", "tap RestoreButton");
		Assert.Null(GameObject.Find("RemoveADSButton"));
		Assert.Null(GameObject.Find("RestoreButton"));
		Assert.Null(GameObject.Find("RestoreText"));
		Assert.Equal(1, PlayerPrefs.GetInt("Ads"));
		Program.Start();
		Run("tap SettingsButton");
		Assert.Null(GameObject.Find("RemoveADSButton"));
	}

	[Fact]
	public void GroundsAreRecycledAheadGoingForwardAndBehindGoingBack()
	{
		Program.Start();
		// The seat starts at 0, one spacing behind Ground1, the current one.
		Assert.Equal(-10f, GameObject.Find("Ground2").transform.position.z);
		PlayAt(10);
		Run("wait 1");
		Assert.Equal(20f, GameObject.Find("Ground2").transform.position.z);
		PlaceSeat(20);
		Run("wait 1");
		Assert.Equal(30f, GameObject.Find("Ground0").transform.position.z);
	}

	[Fact]
	public void TheGameOverScreenShattersItsMeshOnceEvenWhenTapped()
	{
		Program.Start();
		Run("tap StartButton", "hit Ground1");
		string[] Pieces() => Object.FindObjectsOfType<MeshFilter>().Select(piece => piece.name).Where(name => name != "Shatter").ToArray();
		Assert.Equal(new[] { "Triangle0", "Triangle5", "Triangle10", "Triangle15" }, Pieces());
		Assert.False(GameObject.Find("Shatter").GetComponent<MeshRenderer>().enabled);
		Run("tap Shatter");
		Assert.Equal(4, Pieces().Length);
		Assert.All(Object.FindObjectsOfType<Rigidbody>().Where(body => body.name.StartsWith("Triangle")), body => Assert.True(body.velocity.magnitude > 0));
		Run("wait 38");
		Assert.NotNull(GameObject.Find("Shatter"));
		Run("wait 2");
		Assert.Null(GameObject.Find("Shatter"));
		Assert.Equal(4, Pieces().Length);
		Run("wait 90");
		Assert.Empty(Pieces());
	}

	[Fact]
	public void OutsideGameplayTheRollerIsHeldAndTheSeatKeepsItsPose()
	{
		Program.Start();
		foreach (string screen in new[] { "StartScreen", "SettingsScreen" })
		{
			Run("tap SettingsButton");
			Roller.velocity = new Vector3(0, 0, 5);
			Seat.rigidbody.velocity = new Vector3(0, 0, 5);
			Seat.eulerAngles = new Vector3(40, 0, 0);
			Run(screen == "StartScreen" ? "back" : "wait 1", "wait 1");
			Assert.NotNull(GameObject.Find(screen));
			Assert.Equal(0, Roller.velocity.z);
			Assert.Equal(0, Roller.transform.position.z);
			Assert.Equal(new Vector3(0, 2, 0), Seat.localPosition);
			Assert.Equal(0, Vector3.Angle(Seat.up, Vector3.up), 3);
		}
	}
}
