/*
 * Drives Level through typed commands and checks GiveForce's statics, the player's Animator and
 * Rigidbody, the menu objects and the Play Games instance after each step. Started resets those
 * statics and the reported score before building a Level, then runs one frame so that every
 * behaviour's Start has run before a test reads anything. Delays are written as wait commands in
 * seconds, each 0.02 s being one frame, so a test pins the exact frame at which a delayed effect
 * lands.
 */
using System.Linq;
using GooglePlayGames;
using UnityEngine;
using Xunit;

// GiveForce's statics outlive a scene, so the tests run one at a time and each sets those it reads.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class JobTests
{
	static Level Started(string gender = null, float health = 100)
	{
		GiveForce.Health = health;
		GiveForce.OnTrack = GiveForce.Amstopped = false;
		GiveForce.doubletwistCNT = GiveForce.doublestraightCNT = GiveForce.tripleCNT = GiveForce.whipCNT = 0;
		PlayGamesPlatform.Instance.reportedScore = null;
		Level level = new Level(gender);
		level.Run("wait 0.02");
		return level;
	}

	static void Run(Level level, params string[] lines)
	{
		foreach (string line in lines) level.Run(line);
	}

	static Animator Anim(Level level) => level.Player.GetComponent<Animator>();
	static int Impulses(Level level) => level.Player.GetComponent<Rigidbody>().forces.Count;

	[Fact]
	public void StartSignsInShowsStopAndWritesHud()
	{
		Level level = Started();
		Assert.Same(PlayGamesPlatform.Instance, Social.Active);
		Assert.True(PlayGamesPlatform.Instance.localUser.authenticated);
		Assert.True(level.ButtomStop.activeSelf);
		Assert.False(level.ButtomStart.activeSelf || level.DeadMenu.activeSelf);
		Assert.Equal("Score = 0 Health: 100", level.Hud.text);
		// Frames so far ran at times 0 to 0.76; the test expects a new score in the HUD only in
		// the frame at 0.8 s, not in the one at 0.78 s.
		level.Run("wait 0.76");
		GiveForce.Score = 7;
		level.Run("wait 0.02");
		Assert.Equal("Score = 0 Health: 100", level.Hud.text);
		level.Run("wait 0.02");
		Assert.Equal("Score = 7 Health: 100", level.Hud.text);
	}

	[Theory]
	[InlineData("male", false, true)]
	[InlineData("female", true, false)]
	[InlineData("other", true, true)]
	public void StoredGenderPicksTheCharacter(string gender, bool female, bool male)
	{
		Level level = Started(gender);
		Assert.Equal(new[] { female, female, male, male },
			new[] { level.Female.activeSelf, level.FemaleCam.activeSelf, level.Male.activeSelf, level.MaleCam.activeSelf });
	}

	[Theory]
	[InlineData("Block7", 99.7f, 3)]
	[InlineData("Wall", 100f, 0)]
	public void OnlyBlocksCostHealthAndScorePerContact(string name, float health, int score)
	{
		Level level = Started();
		Run(level, "wait 1", "hit " + name + " 3");
		// Three contacts with an object named Block7 are expected to cost 0.1 health and give one
		// point each; the HUD still shows the earlier values.
		Assert.Equal(health, GiveForce.Health, 3);
		Assert.Equal(score, GiveForce.Score);
		Assert.Equal($"Score = {score} Health: 100", level.Hud.text);
	}

	[Theory]
	[InlineData("B", 8f, 10, null)]
	[InlineData("M", 8f, 10, "BHS_Double_Fulltwist")]
	[InlineData("N", 12f, 15, null)]
	public void FlipGivesImpulseThenScoresOffTrackAfterLock(string key, float impulse, int points, string state)
	{
		Level level = Started();
		Run(level, "press " + key, "release " + key);
		// A flip gives exactly one upward impulse, 8 for B and M and 12 for N.
		Assert.Equal((0f, impulse, 0f, ForceMode.Impulse), level.Player.GetComponent<Rigidbody>().forces.Single());
		Assert.Equal(state, Anim(level).state);
		// The points are expected to land between 2.4 s and 2.5 s after the flip; off the track B
		// and M give 10 and N gives 15.
		level.Run("wait 2.4");
		Assert.Equal(0, GiveForce.Score);
		level.Run("wait 0.1");
		Assert.Equal(points, GiveForce.Score);
		Assert.Equal(1, GiveForce.doubletwistCNT + GiveForce.doublestraightCNT + GiveForce.tripleCNT);
	}

	[Theory]
	[InlineData("press B", "press M", 0)]
	[InlineData("press V", "press B", 0)]
	[InlineData("wait 0.02", "press N", 11)]
	public void FlipRefusedWithAnotherFlipKeyWhileStoppedOrPastItsCounter(string before, string flip, int counters)
	{
		Level level = Started();
		GiveForce.doubletwistCNT = GiveForce.doublestraightCNT = GiveForce.tripleCNT = counters;
		level.Run(before);
		int impulses = Impulses(level);
		Run(level, flip, "wait 3");
		Assert.Equal(impulses, Impulses(level));
	}

	[Fact]
	public void JumpEventScoresOnlyWithSpaceHeld()
	{
		Level level = Started();
		// With Space held the jump event gives one impulse, one point and one whip count; without
		// Space no impulse comes until WaitABit.
		Run(level, "press Space", "event DoJump 0.2", "wait 0.2");
		Assert.Equal(1, Impulses(level));
		Assert.Equal(1, GiveForce.Score);
		Assert.Equal(1, GiveForce.whipCNT);
		Run(level, "release Space", "event DoJump 0.2", "wait 0.2", "event SetDefaultState");
		Assert.Equal(1, Impulses(level));
		Assert.Equal("BHS_3_Backsault", Anim(level).state);
		level.Run("event WaitABit");
		Assert.Equal(2, Impulses(level));
	}

	[Fact]
	public void StopAndGoSwapButtonsAndResetCountersButNotUnderFlipLock()
	{
		Level level = Started();
		Run(level, "press V", "release V");
		Assert.True(GiveForce.Amstopped && level.ButtomStart.activeSelf && !level.ButtomStop.activeSelf);
		// Stopping is expected to set the counters to 7, 7, 7 and 20.
		Assert.Equal(new[] { 7, 7, 7, 20 }, new[] { GiveForce.doubletwistCNT, GiveForce.doublestraightCNT, GiveForce.tripleCNT, GiveForce.whipCNT });
		level.Run("press V");
		Assert.Equal("HumanoidWalk 0 0", Anim(level).state);
		Assert.False(GiveForce.Amstopped || level.ButtomStart.activeSelf || !level.ButtomStop.activeSelf);
		// V pressed while the B flip is still locked must not stop the player.
		Run(level, "release V", "press B", "release B", "press V");
		Assert.False(GiveForce.Amstopped);
	}

	[Fact]
	public void StoppedPlayerHealsAndWalksOnStickInput()
	{
		Level level = Started(health: 50);
		Run(level, "press V", "wait 4");
		// Over 4 s stopped, health is expected to rise from 50 to 50.5.
		Assert.Equal(50.5f, GiveForce.Health);
		Run(level, "axis Horizontal 1", "wait 4.7");
		Assert.Equal("StopWalk 0", Anim(level).state);
		level.Run("axis Horizontal 0");
		Assert.Equal("StopIdle 0", Anim(level).state);
		GiveForce.Health = 99;
		level.Run("wait 4");
		// At 99 health is expected not to rise.
		Assert.Equal(99f, GiveForce.Health);
	}

	[Fact]
	public void LeftControlSprints()
	{
		Level level = Started();
		level.Run("press LeftControl");
		Assert.Equal(2f, Anim(level).floats["speed"]);
		level.Run("release LeftControl");
		Assert.Equal(1f, Anim(level).floats["speed"]);
	}

	[Theory]
	[InlineData("L", 1)]
	[InlineData("Y", 0)]
	public void LevelKeysLoadLevels(string key, int loaded)
	{
		Level level = Started();
		Assert.EndsWith($"level {loaded} loaded", level.Run("press " + key));
	}

	[Theory]
	[InlineData(true)]
	[InlineData(false)]
	public void DeathShowsMenuReportsWhenSignedInAndLoadsMenu(bool signedIn)
	{
		// One contact costs 0.1, more than the 0.05 left, so the player dies; the reported score
		// is the 41 set here plus the point for that contact.
		Level level = Started(health: 0.05f);
		PlayGamesPlatform.Instance.authenticated = signedIn;
		GiveForce.Score = 41;
		level.Run("hit Block 1");
		Assert.True(level.DeadMenu.activeSelf);
		Assert.Equal("StopRun", Anim(level).state);
		Assert.Equal(signedIn ? 42 : null, PlayGamesPlatform.Instance.reportedScore);
		// Level 0 is expected to load exactly 2 s after death: not after these 99 frames, but in
		// the 100th.
		level.Run("wait 1.98");
		Assert.Null(Application.loadedLevel);
		level.Run("wait 0.02");
		Assert.Equal(0, Application.loadedLevel);
	}

	[Fact]
	public void EndMatStopsThePlayerOnceAndHandsTheTriggerToStart()
	{
		Level level = Started();
		GiveForce.OnTrack = true;
		// An object other than the player is expected to change nothing at the end mat.
		level.Run("enter EndMat Ball");
		Assert.True(GiveForce.OnTrack && level.ButtomStop.activeSelf && !level.StopMenu.activeSelf);
		level.Run("enter EndMat ThirdPersonController");
		Assert.False(GiveForce.OnTrack || level.ButtomStop.activeSelf);
		Assert.True(GiveForce.Amstopped && level.ButtomStart.activeSelf && level.StopMenu.activeSelf);
		Assert.Equal("StopRun", Anim(level).state);
		level.Run("wait 1");
		// One second after the end mat, the trigger role is expected to have passed to the start
		// line.
		Assert.True(level.Start.GetComponent<Collider>().enabled);
		Assert.False(level.EndMat.GetComponent<Collider>().enabled);
		level.Run("wait 3");
		Assert.False(level.StopMenu.activeSelf);
		// The end mat's collider is off now, so entering it again does not stop the player who
		// just started with V.
		Run(level, "press V", "enter EndMat ThirdPersonController");
		Assert.False(GiveForce.Amstopped);
	}

	[Fact]
	public void StartLinePutsThePlayerOnTrackUntilTheEndMat()
	{
		Level level = Started();
		Run(level, "enter start ThirdPersonController", "press B", "release B", "wait 2.5");
		// On the track a B flip is expected to score 50; after the end mat, off the track again,
		// the next B flip adds the off-track 10.
		Assert.Equal(50, GiveForce.Score);
		Assert.False(level.Start.GetComponent<Collider>().enabled);
		Run(level, "enter EndMat ThirdPersonController", "wait 1", "press V", "release V", "press B", "release B", "wait 2.5");
		Assert.Equal(60, GiveForce.Score);
	}

	[Fact]
	public void DoubleStraightAllowsFourAfterAStop()
	{
		Level level = Started();
		Run(level, "press V", "release V", "press V", "release V");
		for (int flip = 1; flip <= 5; flip++)
			Run(level, "press B", "release B", "wait 2.5");
		// After a stop, four B flips score 10 each and the fifth is refused, giving 4 × 10 = 40.
		Assert.Equal(40, GiveForce.Score);
	}
}
