/*
 * Drives the game through Game.Command and checks the results through the engine's static finders,
 * the prefs file, Game's two audio sources and the captured console text. xUnit builds a new
 * JobTests for every test, so the constructor's reset runs before each one. The helpers find texts
 * and players by GameObject name, read motor speeds in the order arm1, arm2, leg1, leg2, and read
 * the computer's private timer by reflection. Most tests begin with "wait 1.1", which runs past
 * Init's one second and reaches the menu.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

// The game as the start joins it, driven by the start's commands. The engine stand-in is static,
// so the tests of this one class run one at a time, each from a new launch with no prefs.
public class JobTests
{
    private readonly StringWriter output = new StringWriter();

    /// <summary>
    /// Prefs are deleted before Launch so the new launch finds none, and the console is redirected
    /// first so every printed line lands in this test's writer.
    /// </summary>
    public JobTests()
    {
        PlayerPrefs.DeleteAll();
        Console.SetOut(output);
        Game.Launch();
    }

    private static void Play(params string[] commands)
    {
        Array.ForEach(commands, Game.Command);
    }

    private static string Scene => SceneManager.GetActiveScene().name;

    private static Text TextNamed(string name) => Object.FindObjectsOfType<Text>().First(t => t.gameObject.name == name);

    private static float[] Motors(string player)
    {
        PlayerController p = Object.FindObjectsOfType<PlayerController>().First(c => c.gameObject.name == player);
        return new[] { p.arm1.motor.motorSpeed, p.arm2.motor.motorSpeed, p.leg1.motor.motorSpeed, p.leg2.motor.motorSpeed };
    }

    /// <summary>
    /// The value comes back boxed, and Assert.Equal compares it with an earlier read to show the
    /// timer stood still.
    /// </summary>
    private static object AITimer() => typeof(AIController).GetField("timeToChange", BindingFlags.NonPublic | BindingFlags.Instance)
        .GetValue(Object.FindObjectOfType<AIController>());

    [Fact]
    public void BootLoadsTheMenuAndKeepsTheManagers()
    {
        LevelManager levels = Object.FindObjectOfType<LevelManager>();
        AudioManager audio = Object.FindObjectOfType<AudioManager>();
        Play("wait 0.9");
        Assert.Equal("Init", Scene);
        // The level is built at the end of the click's frame, two loads after the references were
        // taken.
        Play("wait 0.2", "click SinglePlayer");
        Assert.Null(Object.FindObjectOfType<Init>());
        Assert.Same(levels, Object.FindObjectOfType<LevelManager>());
        Assert.Same(audio, Object.FindObjectOfType<AudioManager>());
    }

    [Fact]
    public void MusicGoesOnAfterATrackEndsAndTheWhistleBlows()
    {
        // Neither clip given to the AudioManager lasts 31 s, so music playing now means it was
        // played again after its first track.
        Play("wait 31");
        Assert.True(Game.music.isPlaying);
        Play("ball Blue Goal");
        Assert.Equal("Whistle", Game.sound.clip.name);
        Assert.True(Game.sound.isPlaying);
    }

    [Fact]
    public void SoundSettingMutesBothAndSurvivesARestart()
    {
        // Audio 1 marks sound off, and the second Launch keeps the prefs file, so the rebuilt
        // sources come up muted.
        Play("wait 1.1", "click ChangeSound");
        Assert.Equal(1, PlayerPrefs.GetInt("Audio"));
        Assert.True(Game.music.mute && Game.sound.mute);
        Assert.Equal("SOUND OFF", TextNamed("Sound").text);
        Game.Launch();
        Play("wait 1.1");
        Assert.True(Game.music.mute);
        Assert.Equal("SOUND OFF", TextNamed("Sound").text);
        Play("click ChangeSound");
        Assert.False(Game.music.mute || Game.sound.mute);
        Assert.Equal("SOUND ON", TextNamed("Sound").text);
    }

    [Theory]
    [InlineData("SinglePlayer", "single", "Single")]
    [InlineData("MultiPlayer", "multi", "Multi")]
    public void AMatchStartsFromNilInALevelOfItsMode(string button, string type, string levels)
    {
        // Stale scores are stored first so that "0 : 0" shows they were reset; the last wait runs
        // the new level's first frame.
        PlayerPrefs.SetInt("BlueScore", 2);
        PlayerPrefs.SetInt("YellowScore", 1);
        Play("wait 1.1", "click " + button, "wait 0.02");
        Assert.Contains("Analytics: play type=" + type, output.ToString());
        Assert.StartsWith(levels, Scene);
        Assert.Equal("0 : 0", TextNamed("Score").text);
    }

    [Fact]
    public void EscapeOrExitQuitsFromTheMenu()
    {
        Play("wait 1.1", "key escape");
        Assert.True(Game.quit);
        Game.Launch();
        Play("wait 1.1", "click ExitGame");
        Assert.True(Game.quit);
    }

    [Fact]
    public void ATouchSwingsThePlayersOfItsHalf()
    {
        // Touches persist between commands, and each "wait 0.1" is five frames. The expected
        // speeds are 500 times each joint's koeficient, with opposite signs on the two sides.
        Play("wait 1.1", "click MultiPlayer", "touch 600", "wait 0.1");
        Assert.Equal(new[] { 500f, 400f, 600f, 300f }, Motors("Right 1"));
        Assert.Equal(new[] { -500f, -400f, -600f, -300f }, Motors("Left 1"));
        Play("touch 200", "wait 0.1");
        Assert.True(Motors("Right 2")[0] < 0 && Motors("Left 2")[0] > 0);
        Play("touch 400", "wait 0.1");
        Assert.True(Motors("Right 1")[0] < 0 && Motors("Left 1")[0] < 0);
    }

    [Fact]
    public void InSinglePlayerATouchAnywhereDrivesTheHumanSide()
    {
        Play("wait 1.1", "click SinglePlayer", "touch 200", "wait 0.1");
        Assert.True(Motors("Right 1")[0] > 0 && Motors("Left 1")[0] < 0);
    }

    [Fact]
    public void TheComputerFlipsBothItsPlayersBetweenItsTimes()
    {
        Play("wait 1.1", "click SinglePlayer");
        AIController ai = Object.FindObjectOfType<AIController>();
        List<int> flips = new List<int> { 0 };
        // 399 frames, about 8 s, leave room for several changes that are each 0.5 to 1.5 s apart.
        for (int frame = 1; frame < 400; frame++)
        {
            float before = Motors("Left 1")[0];
            Play("wait 0.02");
            Assert.Equal(Motors("Left 1"), Motors("Left 2"));
            if (Motors("Left 1")[0] != before)
            {
                flips.Add(frame);
            }
        }
        // More than four entries means at least four real changes, since frame 0 is only the seed.
        Assert.True(flips.Count > 4);
        // Skip(2) zipped with Skip(1) pairs each change with the one before it and drops the gap
        // from the seed. A gap of 50 frames is 1.0 s, and the upper bound allows 0.05 s, two and a
        // half frames, of slack.
        Assert.All(flips.Skip(2).Zip(flips.Skip(1), (b, a) => (b - a) * Game.FrameTime),
            gap => Assert.InRange(gap, ai.minTimeToChange, ai.maxTimeToChange + 0.05f));
    }

    [Fact]
    public void AGoalCountsOnceThenTheNextLevelOfTheModeLoads()
    {
        // A ball in the Yellow Goal counts for blue, as the (1, 0) below shows.
        Play("wait 1.1", "click SinglePlayer", "wait 0.1", "ball Yellow Goal");
        Ball ball = Object.FindObjectOfType<Ball>();
        Assert.Equal("GOAL!", TextNamed("Goal").text);
        Assert.Equal("Whistle", Game.sound.clip.name);
        // The goal's frame, two more ball frames and 95 waiting frames come to 1.96 s, just short
        // of the level's 2 s, so the same Ball is still there.
        Play("ball Blue Goal", "ball Out of Bounds", "wait 1.9");
        Assert.Equal("GOAL!", TextNamed("Goal").text);
        Assert.Equal((1, 0), (PlayerPrefs.GetInt("BlueScore"), PlayerPrefs.GetInt("YellowScore")));
        Assert.Same(ball, Object.FindObjectOfType<Ball>());
        Play("wait 0.1");
        Assert.NotSame(ball, Object.FindObjectOfType<Ball>());
        Assert.StartsWith("Single", Scene);
        Assert.Equal("1 : 0", TextNamed("Score").text);
    }

    [Fact]
    public void AnOutScoresNothingAndTheBlueGoalScoresForYellow()
    {
        // An out sets "OUT!" without scoring, and the Blue Goal then counts for yellow in the
        // reloaded level.
        Play("wait 1.1", "click MultiPlayer", "ball Out of Bounds");
        Assert.Equal("OUT!", TextNamed("Goal").text);
        Play("wait 2.1", "ball Blue Goal", "wait 2.1");
        Assert.StartsWith("Multi", Scene);
        Assert.Equal("0 : 1", TextNamed("Score").text);
    }

    [Fact]
    public void TheMenuBallOnlyReloadsTheMenu()
    {
        Play("wait 1.1");
        // Even with blue at 3, the menu ball only rebuilds the menu, which shows as a new MainMenu
        // instance.
        PlayerPrefs.SetInt("BlueScore", 3);
        MainMenu menu = Object.FindObjectOfType<MainMenu>();
        Play("ball Yellow Goal", "wait 1.1");
        Assert.Equal("MainMenu", Scene);
        Assert.NotSame(menu, Object.FindObjectOfType<MainMenu>());
        menu = Object.FindObjectOfType<MainMenu>();
        Play("ball Out of Bounds", "wait 1.1");
        Assert.NotSame(menu, Object.FindObjectOfType<MainMenu>());
    }

    [Fact]
    public void ThreeGoalsWinTheMatch()
    {
        Play("wait 1.1", "click MultiPlayer");
        for (int goal = 0; goal < 3; goal++)
        {
            // 2.1 s lets each goal's level load before the next goal, and the third goal leads to
            // the win screen instead.
            Play("ball Yellow Goal", "wait 2.1");
        }
        Assert.Equal("WinScreen", Scene);
        Assert.Equal("3 : 0", TextNamed("Score").text);
        Assert.Equal("Blue wins!", TextNamed("Winner").text);
        Play("click LoadMainMenu");
        Assert.Equal("MainMenu", Scene);
    }

    [Fact]
    public void ATieReadsYellowWins()
    {
        PlayerPrefs.SetInt("BlueScore", 3);
        PlayerPrefs.SetInt("YellowScore", 3);
        SceneManager.LoadScene("WinScreen");
        Play("wait 0.02");
        Assert.Equal("Yellow wins!", TextNamed("Winner").text);
    }

    [Fact]
    public void APauseFreezesTheCountdownsUntilUnPauseOrReturn()
    {
        // Escape comes right after the goal, so without the pause the 5 s wait would have run well
        // past the 2 s countdown.
        Play("wait 1.1", "click SinglePlayer", "wait 0.1", "ball Yellow Goal", "key escape");
        Ball ball = Object.FindObjectOfType<Ball>();
        object aiTimer = AITimer();
        Assert.Equal(0, Time.timeScale);
        Assert.True(Object.FindObjectOfType<PauseManager>().pausePanel.activeSelf);
        Play("wait 5");
        Assert.Same(ball, Object.FindObjectOfType<Ball>());
        Assert.Equal(aiTimer, AITimer());
        Play("click UnPause");
        Assert.Equal(1, Time.timeScale);
        Assert.False(Object.FindObjectOfType<PauseManager>().pausePanel.activeSelf);
        Play("wait 2", "key escape", "click Return");
        Assert.Equal("MainMenu", Scene);
    }

    [Fact]
    public void TheScoreStaysThenFadesOut()
    {
        Play("wait 1.1", "click MultiPlayer", "wait 0.9");
        Assert.Equal(1, TextNamed("Score").color.a);
        Play("wait 1.1");
        Assert.InRange(TextNamed("Score").color.a, 0.45f, 0.55f);
        Play("wait 1.1");
        Assert.True(TextNamed("Score").color.a <= 0.01f);
    }

    [Fact]
    public void ALevelSetsItsGravity()
    {
        Play("wait 1.1");
        // A value that no level uses, so equality shows the level wrote its own gravity.
        Physics2D.gravity = new Vector2(1, 1);
        Play("click MultiPlayer", "wait 0.02");
        Assert.Equal(Object.FindObjectOfType<GravityManager>().gravity, Physics2D.gravity);
    }

    [Fact]
    public void TheWinScreenShowsAnAd()
    {
        SceneManager.LoadScene("WinScreen");
        // Two frames: the first ends with the load, and the second runs the new scripts' Start.
        Play("wait 0.04");
        Assert.Contains("Ad shown", output.ToString());
    }

    [Fact]
    public void AKeptObjectSurvivesEveryLoad()
    {
        DontDestroyOnLoad kept = Object.FindObjectOfType<DontDestroyOnLoad>();
        Play("wait 1.1", "click SinglePlayer", "ball Out of Bounds", "wait 2.1");
        Assert.Same(kept, Object.FindObjectOfType<DontDestroyOnLoad>());
    }
}
