using UnityEngine;
using Xunit;

public class WorldTests : GameTest
{
    [Fact]
    public void PlayerStandsAtSpawnPositionAfterOneFrame()
    {
        Engine.Frame();

        Assert.Equal(Game.playerData.spawnPosition, GameObject.FindGameObjectWithTag("Player").transform.position);
    }
}
