using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>
/// Job 1, start the level: the host's scene 2 loads and runs without a script exception, and the
/// traffic and the pedestrians come to life round the player.
/// </summary>
public class LevelTests : GameTest
{
    [Fact]
    public void LevelRunsAndSpawnsTrafficAndPedestrians()
    {
        Engine.RegisterScene(2, Level.Build);
        SceneManager.LoadScene(2);
        Engine.Step(Engine.FrameTime);
        Engine.Run(3f);

        Assert.Empty(Errors);
        Assert.NotNull(PlCtrl.I);
        int cars = 0;
        foreach (var car in TStraffSpawnItN.I.AllCars) if (car.GO.activeSelf) cars++;
        Assert.True(cars > 0, "no traffic car spawned");
        int walkers = 0;
        foreach (var w in Object.FindObjectsOfType<WlkrMainCtrl>()) if (w.GetType() == typeof(WlkrMainCtrl)) walkers++;
        Assert.True(walkers > 0, "no pedestrian spawned");
    }
}
