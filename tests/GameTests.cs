/*
 * Plays the game through Program.Act strings, as standard input would, after the constructor's
 * Program.Start, then checks objects found by name, the active scene and component state. Helpers
 * build on each other: ToGame leaves the title and intro, Talk clicks through dialogue, Shoot
 * fills the three fields and fires, and FirstTwoHits and ToNarrowedFight replay earlier fights so
 * later tests start deep in the game. Time passes only through the frames Act runs, so each
 * expected number follows from those frame counts.
 */
using System.Collections.Generic;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The engine's state is one, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts the game as example/ does and plays it with the player's actions.</summary>
public class GameTests
{
    /// <summary>
    /// xUnit builds a new instance per test, so each test begins from a fresh title scene with
    /// every object and input dropped.
    /// </summary>
    public GameTests()
    {
        Program.Start();
    }

    static void Play(params string[] actions)
    {
        foreach (var action in actions)
        {
            Program.Act(action);
        }
    }

    static GameObject Find(string name) { return GameObject.Find(name); }
    static string Text(string name) { return Find(name).GetComponent<TextMeshProUGUI>().text; }
    static bool At(string name, float x, float y) { return Vector3.Distance(Find(name).transform.position, new Vector3(x, y, 0)) < 0.01f; }
    static int Scene => SceneManager.GetActiveScene().buildIndex;
    static Enemy Enemy => Find("enemy").GetComponent<Enemy>();
    static Gun Gun => Find("gun").GetComponent<Gun>();

    /// <summary>
    /// Reads a non-public static property of EventFlow by reflection and casts it to a list of
    /// strings; a renamed or missing property makes this throw.
    /// </summary>
    static string FirstLine(string phase)
    {
        var lines = typeof(EventFlow).GetProperty(phase, BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
        return ((List<string>)lines)[0];
    }

    static void ToGame()
    {
        Play("click");
        // The ten-round cap stops a stuck intro from looping forever.
        for (int line = 0; line < 10 && Scene == 1; line++)
        {
            Play("wait 4", "press continueButton");
        }
    }

    /// <summary>Clicks through the dialogue phases until the flow waits on the player.</summary>
    static void Talk()
    {
        Play("wait 1");
        // Ends as soon as dialogueBox is hidden, at most after ten rounds of a 5 s wait, a click
        // and half a second.
        for (int line = 0; line < 10 && Find("dialogueBox") != null; line++)
        {
            Play("wait 5", "click", "wait 0.5");
        }
    }

    static void Shoot(string length, string height, string power)
    {
        Play("type lengthDisplay " + length, "type heightDisplay " + height, "type damageDisplay " + power, "press playButton", "wait 2");
    }

    // The gun starts at pixel (400, 300); at (400, 795) it faces the first enemy.
    static void FirstTwoHits()
    {
        ToGame();
        Talk();
        // The drag ends at world (-4, 2.95), level with the enemy's y, and the shot goes with all
        // fields empty.
        Play("drag 400 300 400 795", "press playButton", "wait 2");
        Talk();
        Shoot("3", "4", "Solis");
        Talk();
    }

    static void ToNarrowedFight()
    {
        FirstTwoHits();
        Shoot("1", "10", "Terra");
        Talk();
        // Eleven seconds outlast the ten-second hint, so dialogueBox is showing again for the next
        // Talk.
        Play("wait 11");
        Talk();
        // Left for 180 frames at one degree a frame, as the key test shows, turns the gun half a
        // turn; the drag then moves it to world y 0.73.
        Play("key left 180", "drag 400 795 400 573");
        Shoot("1", "10", "Terra");
        Talk();
        Play("drag 860.3 300 501 200");
    }

    [Fact]
    public void TitleClickLoadsTheDialogueAndItsMusic()
    {
        Assert.Equal(0, Scene);
        // LoadScene only takes effect at the end of a frame, so the check follows six frames of
        // waiting.
        Play("click", "wait 0.1");
        Assert.Equal(1, Scene);
        Assert.True(GlobalScript.globalVariables.startMusic.isPlaying);
    }

    [Fact]
    public void IntroTypesEachLineWithItsSpeakerThenLoadsTheGame()
    {
        Play("click", "wait 0.5");
        Assert.InRange(Text("textDisplay").Length, 5, 15);
        Assert.Null(Find("continueButton"));
        Play("wait 3");
        Assert.Equal("Terra", Text("nameDisplay"));
        Assert.Equal(1f, Find("terraSprite").GetComponent<SpriteRenderer>().color.r);
        Assert.True(Find("dragonSprite").GetComponent<SpriteRenderer>().color.r < 0.5f);
        Play("press continueButton", "wait 3");
        Assert.Equal("Dragon", Text("nameDisplay"));
        Assert.True(Find("terraSprite").GetComponent<SpriteRenderer>().color.r < 0.5f);
        ToGame();
        Assert.Equal(2, Scene);
        Assert.False(GlobalScript.globalVariables.startMusic.isPlaying);
    }

    [Fact]
    public void GunIsDraggedTurnedByKeysUnlessLockedAndScrollOpensAndCloses()
    {
        ToGame();
        Play("drag 400 300 600 400");
        // Dragging from pixel (400, 300) to (600, 400) puts the gun at world ((600 - 800) / 100,
        // (400 - 500) / 100) = (-2, -1).
        Assert.True(At("gun", -2, -1));
        Play("key left 30");
        // Thirty frames of the left arrow give 30 degrees; thirty of the right bring it back to 0.
        Assert.Equal(30, Find("gun").transform.eulerAngles.z, 3);
        Play("key right 30");
        Assert.Equal(0, Find("gun").transform.eulerAngles.z, 3);
        // Setting gunRotateCheck directly locks turning, so ten frames of the left arrow leave the
        // angle at 0.
        Find("eventFlow").GetComponent<EventFlow>().gunRotateCheck = 1;
        Play("key left 10");
        Assert.Equal(0, Find("gun").transform.eulerAngles.z, 3);
        Play("press scrollButton");
        Assert.NotNull(Find("scroll"));
        Play("press xButton");
        Assert.Null(Find("scroll"));
    }

    [Fact]
    public void ShotEndsAtABoundaryOrOnTheEnemyWithTheArrowBack()
    {
        ToGame();
        Talk();
        Play("press playButton", "wait 0.1");
        Assert.Null(Find("playButton"));
        // During the shot the play button is hidden and the gun's body frozen on every axis;
        // afterwards only rotation stays frozen.
        Assert.Equal(RigidbodyConstraints2D.FreezeAll, Gun.rigidBody.constraints);
        Play("wait 2");
        Assert.NotNull(Find("playButton"));
        Assert.Equal(RigidbodyConstraints2D.FreezeRotation, Gun.rigidBody.constraints);
        // -3.3 is the gun's x of -4 plus the arrow's local 0.7, so the arrow is back at the gun's
        // tip.
        Assert.True(At("arrow", -3.3f, -2));
        Assert.Equal(5, Enemy.health);
        Assert.Null(Find("dialogueBox"));

        Play("drag 400 300 400 795");
        Shoot("3", "4", "Luna");
        Assert.True(At("arrow", -3.3f, 2.95f));
        // The tutorial enemy's 5 health minus Luna's 0.6 leaves 4.4.
        Assert.Equal("4.4", Text("healthDisplay"));
        Assert.NotNull(Find("dialogueBox"));
    }

    [Fact]
    public void DamageFollowsThePowerAndTheSidesAndHealthStopsAtZero()
    {
        ToGame();
        Talk();
        Play("type lengthDisplay 3", "type heightDisplay 4", "type damageDisplay Solis", "wait 0.1");
        // With length 3 and height 4, the expected numbers are 4/5 for Solis, 3/5 for Luna and 4/3
        // to two places for Terra.
        Assert.Equal("0.8", Text("damageNumDisplay"));
        Assert.Equal("5", Text("hypDisplay"));
        Play("type damageDisplay Luna", "wait 0.1");
        Assert.Equal("0.6", Text("damageNumDisplay"));
        Play("type damageDisplay Terra", "wait 0.1");
        Assert.Equal("1.33", Text("damageNumDisplay"));
        Play("type damageDisplay Sun", "wait 0.1");
        Assert.Equal("1.33", Text("damageNumDisplay"));
        Play("type lengthDisplay", "wait 0.1");
        Assert.Equal("0", Text("damageNumDisplay"));

        Play("drag 400 300 400 795");
        Shoot("1", "10", "Terra");
        // Length 1, height 10 and Terra outweigh the 5 health, and health stops at 0 rather than
        // going negative.
        Assert.Equal(0, Enemy.health);
        Assert.Equal("0", Text("healthDisplay"));
    }

    [Fact]
    public void TutorialAndFightsPlayThroughToTheEnding()
    {
        FirstTwoHits();
        Assert.True(Find("secondWarning").GetComponent<AudioSource>().isPlaying);
        Shoot("1", "10", "Terra");
        Talk();
        Play("wait 11");
        Assert.NotNull(Find("dialogueBox"));
        Talk();
        Play("key left 180", "drag 400 795 400 573");
        Shoot("1", "10", "Terra");
        Talk();
        Assert.Equal(90, Find("gun").transform.eulerAngles.z, 3);
        Assert.Equal(0.4f, Find("box").transform.localScale.x);
        Play("drag 860.3 300 501 200");
        Shoot("1", "10", "Terra");
        Talk();
        Assert.Equal(2, Enemy.health);
        Assert.True(Find("thirdWarning").GetComponent<AudioSource>().isPlaying);
        Shoot("1", "10", "Solis");
        Play("press playButton", "wait 2");
        Talk();
        Play("wait 1.1");
        Assert.Equal(1, Scene);
        Assert.Equal(1, GlobalScript.globalVariables.startScene);
        Assert.True(GlobalScript.globalVariables.endMusic.isPlaying);
    }

    [Fact]
    public void OneShotFightFailsAShotThatLeavesHealth()
    {
        FirstTwoHits();
        Play("type lengthDisplay 3", "type heightDisplay 4", "type damageDisplay Solis", "press playButton", "wait 1");
        // One second into the failed shot the stamp shows and the play button is gone; 2 s later
        // they swap back.
        Assert.NotNull(Find("failStamp"));
        Assert.Null(Find("playButton"));
        Assert.Equal(10, Enemy.health);
        Play("wait 2");
        Assert.Null(Find("failStamp"));
        Assert.NotNull(Find("playButton"));
    }

    [Fact]
    public void ShotWithinTenSecondsSkipsTheHintAndKeepsThePhasesInStep()
    {
        FirstTwoHits();
        Shoot("1", "10", "Terra");
        Talk();
        Play("key left 180", "drag 400 795 400 573");
        Shoot("1", "10", "Terra");
        // Nine seconds stay under the ten-second hint, so the text shown is the first line of
        // deadRotate.
        Play("wait 9");
        Assert.Equal(FirstLine("deadRotate"), Text("textDisplay"));
    }

    [Fact]
    public void NarrowedFightsClearHighHeightsAndTheLastOneTakesOnlySolis()
    {
        ToNarrowedFight();
        Play("type heightDisplay 11", "wait 0.1");
        Assert.Equal("", Find("heightDisplay").GetComponent<TMP_InputField>().text);
        Shoot("1", "10", "Terra");
        Talk();
        Play("type lengthDisplay 1", "type heightDisplay 1", "type damageDisplay Luna", "wait 0.1");
        Assert.Equal("", Find("damageDisplay").GetComponent<TMP_InputField>().text);
        Assert.Equal(0, Enemy.damageDone);
    }

    [Fact]
    public void EndingPlaysItsLinesThenTheGrowingOrbThenHappyTerra()
    {
        // startScene 1 makes the title's click open the ending rather than the intro.
        GlobalScript.globalVariables.startScene = 1;
        Play("click", "wait 0.1");
        Assert.True(GlobalScript.globalVariables.endMusic.isPlaying);
        for (int line = 0; line < 10 && Find("dialogueTotal") != null; line++)
        {
            Play("wait 4", "press continueButton");
        }
        Assert.Null(Find("terraSprite"));
        Assert.Null(Find("dragonSprite"));
        Assert.Null(Find("continueButton"));
        Assert.NotNull(Find("bigTerraSad"));
        Play("wait 1");
        Assert.True(Find("sunOrb").transform.localScale.x > 2);
        Play("wait 2.1");
        Assert.Null(Find("sunOrb"));
        Assert.Null(Find("bigTerraSad"));
        Assert.NotNull(Find("bigTerraHappy"));
    }
}
