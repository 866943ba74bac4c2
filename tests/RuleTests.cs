/*
 * Tests GameManager's level-up and decay rules directly on PlayerDataCenter without loading a
 * scene. Each test clears PlayerPrefs first. The assembly attribute turns off parallel runs
 * because all tests share PlayerPrefs, the GameManager instance and the engine's static object
 * lists.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Rules of GameManager that need no scene.
public class RuleTests
{
    [Fact]
    public void LevelUpSetsPickedLevelsWithFourRunsOfDecay()
    {
        PlayerPrefs.DeleteAll();
        PlayerDataCenter.DexterityLevel = 1;
        // Only the picked attributes change. Dexterity keeps its level 1 with no decay, and the
        // others take the picked level with 4 runs of decay.
        GameManager.GetInstance().LevelUpEventAction(new Dictionary<string, int> { { "performance", 3 }, { "wisdom", 2 } });
        Assert.Equal(new[] { 3, 1, 2 }, new[] { PlayerDataCenter.PerformanceLevel, PlayerDataCenter.DexterityLevel, PlayerDataCenter.WisdomLevel });
        Assert.Equal(new[] { 4, 0, 4 }, new[] { PlayerDataCenter.PerformanceDecay, PlayerDataCenter.DexterityDecay, PlayerDataCenter.WisdomDecay });
    }

    [Fact]
    public void DecayDropsALevelOnlyWhenItsCounterRunsOutAndNeverBelowZero()
    {
        PlayerPrefs.DeleteAll();
        GameManager.GetInstance().LevelUpEventAction(new Dictionary<string, int> { { "performance", 3 }, { "dexterity", 1 } });
        PlayerDataCenter.DexterityDecay = 1;
        // After one countdown, dexterity's counter of 1 runs out and its level drops to 0.
        // Performance's counter goes from 4 to 3, and wisdom at 0 stays 0.
        GameManager.GetInstance().SetDecayCountdown();
        Assert.Equal(new[] { 3, 0, 0 }, new[] { PlayerDataCenter.PerformanceLevel, PlayerDataCenter.DexterityLevel, PlayerDataCenter.WisdomLevel });
        Assert.Equal(new[] { 3, 0, 0 }, new[] { PlayerDataCenter.PerformanceDecay, PlayerDataCenter.DexterityDecay, PlayerDataCenter.WisdomDecay });
        // Three more calls empty performance's counter, so its level drops from 3 to 2. Three
        // further calls bring it to 0.
        for (int i = 0; i < 3; i++) GameManager.GetInstance().SetDecayCountdown();
        Assert.Equal(2, PlayerDataCenter.PerformanceLevel);
        GameManager.GetInstance().SetDecayCountdown();
        GameManager.GetInstance().SetDecayCountdown();
        GameManager.GetInstance().SetDecayCountdown();
        Assert.Equal(0, PlayerDataCenter.PerformanceLevel);
    }
}
