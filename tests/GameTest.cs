using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the example's game afresh for each test; commands are typed as a player types them.
/// </summary>
public abstract class GameTest
{
    protected GameTest()
    {
        Game.Begin();
    }

    protected static void Play(params string[] commands)
    {
        foreach (string command in commands) Game.Do(command);
    }

    protected static T Get<T>(string name)
    {
        return GameObject.Find(name).GetComponent<T>();
    }
}
