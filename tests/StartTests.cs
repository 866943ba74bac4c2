/*
 * One xUnit test starts play with 42 stored under RewardNum and 2 under PerformanceLevel, then
 * checks visible and hidden panels, the counter texts, the lit performance markers and that music
 * plays.
 */
using UnityEngine;
using Xunit;

public class StartTests
{
    [Fact]
    public void StartScreenShowsStoredPineconesOwnedLevelsAndMusic()
    {
        Play.Start(("RewardNum", 42), ("PerformanceLevel", 2));
        Assert.True(Play.Shown("StartPanel"));
        foreach (string hidden in new[] { "MainPanel", "ResultPanel", "panel_pause", "manual_bg", "not_enough_tip", "tipArrow" })
            Assert.False(Play.Shown(hidden), hidden);
        Assert.Equal("42", Play.Text("pineconeNum"));
        Assert.Equal("x 0", Play.Text("txt_consume"));
        // With PerformanceLevel 2, the first two of the three markers are expected lit and the
        // third dark.
        Assert.Equal(new[] { true, true, false }, new[] { Play.Lit("performance1"), Play.Lit("performance2"), Play.Lit("performance3") });
        Assert.True(GameObject.Find("AudioSource").GetComponent<AudioSource>().isPlaying);
    }
}
