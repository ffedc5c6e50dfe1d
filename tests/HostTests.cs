/*
 * Checks that a fresh start on a new prefs file reaches the menu scene with 500 gold, the reward
 * button shown and no logged errors.
 */
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class HostTests
{
    [Fact]
    public void StartReachesTheMenuWithTheDefaultGold()
    {
        var prefs = Path.Combine(Path.GetTempPath(), "host-" + Path.GetRandomFileName());
        Host.Start(seed: 1, prefsPath: prefs);
        Assert.Equal("menu", SceneManager.GetActiveScene().name);
        Assert.True(MenuController.instance);
        Assert.Equal(500, PlayerData.instance.gold);
        Assert.Contains("[GetReward]", Host.Screen());
        Assert.Empty(Engine.Errors);
    }
}
