using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The engine's state is one, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts the game as example/ does and plays it with the player's actions.</summary>
public class GameTests
{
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

    static int Scene => SceneManager.GetActiveScene().buildIndex;

    [Fact]
    public void TitleClickLoadsTheDialogueAndItsMusic()
    {
        Assert.Equal(0, Scene);
        Play("click", "wait 0.1");
        Assert.Equal(1, Scene);
        Assert.True(GlobalScript.globalVariables.startMusic.isPlaying);
    }
}
