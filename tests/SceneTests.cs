/*
 * Checks the player-only triggers, the door that loads the house, and the restart and quit
 * buttons. Log swaps Console.Out for a StringWriter while the commands run, so tests can search
 * the printed text. It then puts the previous writer back.
 */
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class SceneTests : GameTest
{
    static string Log(params string[] commands)
    {
        TextWriter console = System.Console.Out;
        StringWriter log = new StringWriter();
        System.Console.SetOut(log);
        Play(commands);
        // The previous writer is put back before returning, so later output reaches the real
        // console again.
        System.Console.SetOut(console);
        return log.ToString();
    }

    [Fact]
    public void PlayerTriggerFiresOnceAndIsRemoved()
    {
        Play("click -2 -2", "wait 1");

        Assert.Equal(1, Game.coins.value);
        Assert.Null(GameObject.Find("Coin"));
    }

    [Fact]
    public void OtherCollidersEnteringTriggersDoNothing()
    {
        // The guard walks across the coin and then to the door at (6, 0). Neither the coin nor the
        // door reacts, because they respond only to the player.
        Get<NPCmovement>("Guard").SetTarget(new Vector3(-2, -2, 0));
        Play("wait 2");
        Get<NPCmovement>("Guard").SetTarget(new Vector3(6, 0, 0));
        Play("wait 3");

        Assert.Equal(0, Game.coins.value);
        Assert.NotNull(GameObject.Find("Coin"));
        Assert.Equal("Street", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void TriggerWithoutDestroyFiresOnEachEntry()
    {
        int entries = 0;
        EventOnPlayerTrigger coin = Get<EventOnPlayerTrigger>("Coin");
        coin.destroy = false;
        coin.onPlayerTrigger.AddListener(() => entries++);
        // The player enters the coin, steps out to (-2, 0) and enters again. That makes two
        // entries, and the coin stays because destroy is off.
        Play("click -2 -2", "wait 1", "click -2 0", "wait 1", "click -2 -2", "wait 1");

        Assert.Equal(2, entries);
    }

    [Fact]
    public void DoorLoadsTheHouseWithThePlayerAtItsSpawnPosition()
    {
        string log = Log("click 6 0", "wait 3");

        Assert.Equal("House", SceneManager.GetActiveScene().name);
        // The printed start line holds the spawn position to two decimals, followed by the scene
        // name.
        Assert.Contains("Start!  (0.00, -3.00, 0.00)   House", log);
        Assert.Equal(new Vector3(0, -3, 0), GameObject.Find("Player").transform.position);
    }

    [Fact]
    public void RestartButtonLoadsTheStreetAfresh()
    {
        // The short wait lets the reload finish, so the coin is back and the player is at (-4, 0).
        Play("click -2 -2", "wait 1", "press Restart", "wait 0.02");

        Assert.NotNull(GameObject.Find("Coin"));
        Assert.Equal(new Vector3(-4, 0, 0), GameObject.Find("Player").transform.position);
    }

    [Fact]
    public void QuitButtonLogsAndQuits()
    {
        string log = Log("press Quit");
        bool playing = Application.isPlaying;
        // The flag is set back to true before the assertions run, so it is restored whatever they
        // report.
        Application.isPlaying = true;

        Assert.Contains("Quit Application", log);
        Assert.False(playing);
    }
}
