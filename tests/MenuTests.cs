/*
 * Scene tests for the start, pause, result and upgrade menus, and for what PlayerPrefs keeps
 * between runs. Each test sets saved values through Play.Start, clicks buttons by name, and checks
 * panels, texts, lit level marks and PlayerDataCenter values. The last test calls Play.Load, which
 * reloads the scene without clearing PlayerPrefs.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Jobs of the menus: game over, upgrades, pause and music, manual, saved data.
public class MenuTests
{
    static bool MusicPlays => GameObject.Find("AudioSource").GetComponent<AudioSource>().isPlaying;

    [Fact]
    public void GameOverShowsTheResultAndPaysByScoreAndWisdom()
    {
        Play.Start("Map", ("RewardNum", 10), ("WisdomLevel", 4), ("WisdomDecay", 1), ("TheHighestScore", 99999));
        Play.Run("click btnStart");
        // The score is set directly so the reward depends on a known value.
        Play.Game.eventScore = 1500;
        Play.Run("hit pipe");
        Assert.False(MusicPlays);
        Assert.False(Play.Shown("ResultPanel"));
        // The result panel appears only after a 0.3 s delay.
        Play.Run("wait 0.3");
        Assert.True(Play.Shown("ResultPanel"));
        Assert.Equal(Play.Game.totalScore.ToString(), Play.Text("finalScore"));
        // A reward of 6 plus the 10 saved gives 16. The two tests fit a base of 3 raised by a
        // quarter per wisdom level: 3 × 2 = 6 at level 4 here, and 3 × 1.75 = 5.25, shown as 5, at
        // level 3 in the next test.
        Assert.Equal("x 6", Play.Text("pineconeRewardNum"));
        Assert.Equal("16", Play.Text("pineconeNum"));
        Assert.Equal("99999", Play.Text("txt_highestscore"));
        // A WisdomDecay of 1 runs out at game over, so WisdomLevel drops from 4 to 3.
        Assert.Equal(3, PlayerDataCenter.WisdomLevel);
    }

    [Fact]
    public void RewardGrowsByAQuarterPerWisdomLevelAndABeatenBestIsKept()
    {
        Play.Start("Map", ("WisdomLevel", 3), ("WisdomDecay", 4), ("TheHighestScore", 100));
        Play.Run("click btnStart");
        Play.Game.eventScore = 1500;
        Play.Run("hit pipe", "wait 0.3");
        Assert.Equal("x 5", Play.Text("pineconeRewardNum"));
        // The saved best of 100 is beaten, so the best now shows the final score.
        Assert.Equal(Play.Text("finalScore"), Play.Text("txt_highestscore"));
    }

    [Fact]
    public void BackToStartResetsThePlayerCameraMapAndSpawns()
    {
        Play.Start("Map");
        Play.Run("click btnStart", "wait 2", "hit thorns", "wait 0.6", "hit pipe", "wait 0.3", "click btn_back");
        Assert.True(Play.Shown("StartPanel"));
        Assert.False(Play.Shown("ResultPanel"));
        Assert.False(Play.Player.isDead);
        Assert.Equal(Vector3.zero, Play.Player.transform.position);
        Assert.Equal(new Vector3(0, 10, -10), Play.Camera.transform.position);
        Assert.Equal(0, Play.Count("EnemyEagle(Clone)"));
        Assert.Equal(1, Play.Count("Map(Clone)"));
        // The one map chunk left is a fresh first chunk, 20 to 22 to the right of the start at x
        // -4, which puts it at 16 to 18.
        Assert.InRange(GameObject.Find("Map(Clone)").transform.position.x, 16, 18);
    }

    [Fact]
    public void UpgradesCostEachLevelAboveTheOwnedOneAcrossAttributes()
    {
        Play.Start(("RewardNum", 1000), ("PerformanceLevel", 1));
        // Run returns the printed text, and clicking the disabled confirm button prints that it is
        // off.
        Assert.Equal("btn_confirm is off\n", Play.Run("click btn_confirm"));
        Play.Run("click performance3");
        // Picking performance3 lights marks 1 to 3, and the fourth stays dark.
        Assert.Equal(new[] { true, true, true, false }, new[] { Play.Lit("performance1"), Play.Lit("performance2"), Play.Lit("performance3"), Play.Lit("performance4") });
        Assert.Equal("x 500", Play.Text("txt_consume"));
        Play.Run("click dexterity2");
        // Adding dexterity up to 2 raises the total from 500 to 700, so costs add up across
        // attributes.
        Assert.Equal("x 700", Play.Text("txt_consume"));
        Play.Run("click btn_confirm");
        // Buying sets the picked levels with a decay of 4 each and spends 700 of 1000, leaving
        // 300. It also resets the cost and turns the confirm button off.
        Assert.Equal(new[] { 3, 2, 4, 4 }, new[] { PlayerDataCenter.PerformanceLevel, PlayerDataCenter.DexterityLevel, PlayerDataCenter.PerformanceDecay, PlayerDataCenter.DexterityDecay });
        Assert.Equal("300", Play.Text("pineconeNum"));
        Assert.Equal("x 0", Play.Text("txt_consume"));
        Assert.False(GameObject.Find("btn_confirm").GetComponent<Button>().enabled);
    }

    [Fact]
    public void TooFewPineconesSpendNothingAndTheTipHidesAfterOneAndAHalfSeconds()
    {
        Play.Start(("RewardNum", 100), ("PerformanceLevel", 3));
        // Picking a level at or below the owned one keeps the owned marks lit and costs nothing.
        Play.Run("click performance1");
        Assert.True(Play.Lit("performance3"));
        Assert.Equal("x 0", Play.Text("txt_consume"));
        Play.Run("click wisdom2", "click btn_confirm");
        Assert.True(Play.Shown("not_enough_tip"));
        // The tip must still show at 1.4 s and be gone by 1.5 s, with nothing spent.
        Play.Run("wait 1.4");
        Assert.True(Play.Shown("not_enough_tip"));
        Play.Run("wait 0.1");
        Assert.False(Play.Shown("not_enough_tip"));
        Assert.Equal(new[] { 100, 0 }, new[] { PlayerDataCenter.RewardNum, PlayerDataCenter.WisdomLevel });
        // Cancel clears the pending pick, so wisdom1 is dark again and confirm is off.
        Play.Run("click btnCancel");
        Assert.False(Play.Lit("wisdom1"));
        Assert.Equal("x 0", Play.Text("txt_consume"));
        Assert.False(GameObject.Find("btn_confirm").GetComponent<Button>().enabled);
    }

    [Fact]
    public void PauseStopsGameTimeUntilContinueAndToMainGoesBack()
    {
        Play.Start();
        Play.Run("click btnStart", "wait 1", "click btn_pause");
        float x = Play.Player.transform.position.x;
        Play.Run("wait 1");
        // While paused, game time holds the player still for a whole second and the music stops.
        // Continue resumes both.
        Assert.Equal(x, Play.Player.transform.position.x);
        Assert.True(Play.Shown("panel_pause"));
        Assert.False(MusicPlays);
        Play.Run("click btn_continue", "wait 0.5");
        Assert.True(Play.Player.transform.position.x > x);
        Assert.True(MusicPlays);
        // Going to the main menu from pause must leave Time.timeScale back at 1.
        Play.Run("click btn_pause", "click btn_tomain");
        Assert.Equal(1f, Time.timeScale);
        Assert.True(Play.Shown("StartPanel"));
        Assert.False(Play.Shown("panel_pause"));
    }

    [Fact]
    public void MusicButtonTurnsTheMusicOffAndOn()
    {
        Play.Start();
        Play.Run("click btnStart", "click btn_pause", "click btn_music");
        Image image = GameObject.Find("btn_music").GetComponent<Image>();
        // Switching music off sets MusicActiveMark to 1 and the button sprite to music-forbidden,
        // and the music stays off after continue. Switching it on again gives 0 and the music
        // sprite.
        Assert.Equal((1, "music-forbidden"), (PlayerDataCenter.MusicActiveMark, image.sprite.name));
        Play.Run("click btn_continue");
        Assert.False(MusicPlays);
        Play.Run("click btn_pause", "click btn_music", "click btn_continue");
        Assert.Equal((0, "music"), (PlayerDataCenter.MusicActiveMark, image.sprite.name));
        Assert.True(MusicPlays);
    }

    [Fact]
    public void ManualShowsUntilAnyKey()
    {
        Play.Start();
        Play.Run("click btn_manual");
        Assert.True(Play.Shown("manual_bg"));
        // Space is pressed here, but any key closes the manual.
        Play.Run("key Space");
        Assert.False(Play.Shown("manual_bg"));
    }

    [Fact]
    public void SavedDataLastsIntoTheNextStart()
    {
        Play.Start("Map", ("RewardNum", 200));
        // Dexterity 2 costs all 200 pinecones, and the music is switched off during the run.
        Play.Run("click dexterity2", "click btn_confirm", "click btnStart", "click btn_pause", "click btn_music", "click btn_continue");
        Play.Game.eventScore = 1000;
        Play.Run("hit pipe", "wait 0.3");
        string best = Play.Text("txt_highestscore");
        Play.Load();
        // After reloading with PlayerPrefs kept, the 2 pinecones are what the run paid. Dexterity
        // 2 is still owned, with its decay down from 4 to 3 after one game over. The best score
        // matches and the music stays off.
        Assert.Equal("2", Play.Text("pineconeNum"));
        Assert.True(Play.Lit("dexterity2"));
        Assert.Equal((3, best), (PlayerDataCenter.DexterityDecay, PlayerDataCenter.TheHighestScore.ToString()));
        Assert.False(MusicPlays);
    }
}
