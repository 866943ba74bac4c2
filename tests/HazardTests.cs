/*
 * Scene-level tests for the run's hazards. Each test starts the scene through Play with chosen
 * saved values and drives it with text commands such as click, hit, leave, key and wait. It then
 * checks texts, counts of live objects, velocity and GameManager fields. Play.Start clears
 * PlayerPrefs and reseeds Random every time, so a test that calls it twice begins its second half
 * from a fresh scene holding only the values given there. Names ending in (Clone) are instantiated
 * copies, which is how spawned eagles, bubbles, stones and particles are counted.
 */
using UnityEngine;
using Xunit;

// Jobs of hazards: pinecones and combo, frogs and bubbles, hurt and eagle, obstacles, fight.
public class HazardTests
{
    [Fact]
    public void PineconeHidesAndPaysByComboWithATip()
    {
        // Five pinecones are saved, so one pickup should show 6.
        Play.Start("Map", ("RewardNum", 5));
        int pinecones = Play.Count("pinecone");
        Play.Run("click btnStart", "hit pinecone");
        // The pinecone that is hit is hidden, so the live count drops by one.
        Assert.Equal(pinecones - 1, Play.Count("pinecone"));
        Assert.Equal("6", Play.Text("pineconeNum"));
        Assert.Equal("+100", Play.Text("rewardTip"));
        Assert.Equal("x 2", Play.Text("txt_rewardtimes"));
        // The second pickup pays at the x2 shown after the first, so the score is 100 + 100 × 2 =
        // 300.
        Play.Run("hit pinecone");
        Assert.Equal(300f, Play.Game.eventScore);
    }

    [Fact]
    public void ComboStopsAtTenAndItsBarRunsOutOverTheWisdomWindow()
    {
        Play.Start("Map", ("WisdomLevel", 1));
        Play.Run("click btnStart");
        // Eleven rewards of 100 are given, with the multiplier climbing by one per reward and held
        // at 10. That gives 100 + 200 + … + 1000 = 5500, and the eleventh adds 1000 at x10, for
        // 6500.
        for (int i = 0; i < 11; i++) Play.Game.ComputeRewardScore(100);
        Assert.Equal(6500f, Play.Game.eventScore);
        Assert.Equal("x 10", Play.Text("txt_rewardtimes"));
        // After 2.1 s the combo bar is expected at a width of 129. A further 2.2 s later its panel
        // is gone and the combo count is back to 1.
        Play.Run("wait 2.1");
        Assert.Equal(129f, GameObject.Find("img_progress").GetComponent<RectTransform>().sizeDelta.x, 0);
        Play.Run("wait 2.2");
        Assert.False(Play.Shown("panel_rewardtime"));
        Assert.Equal(1, Play.Game.comboTimes);
    }

    [Fact]
    public void FrogIsSquashedOnlyFromAboveAndHurtsOtherwise()
    {
        Play.Start("Map", ("DexterityLevel", 5));
        GameObject frog = GameObject.Find("EnemyFrog");
        // W then S jumps and dives, so the frog is met from above. It then pays 1000, is switched
        // off and calls no eagle.
        Play.Run("click btnStart", "key W", "key S", "hit EnemyFrog", "wait 2.1");
        Assert.Equal(1000f, Play.Game.eventScore);
        Assert.False(frog.activeSelf);
        Assert.Equal(0, Play.Count("EnemyEagle(Clone)"));

        // Walking straight into the frog scores nothing and turns its collider into a trigger.
        // After 0.6 s one eagle has been called.
        Play.Start("Map");
        Play.Run("click btnStart", "hit EnemyFrog", "wait 0.6");
        Assert.Equal(0f, Play.Game.eventScore);
        Assert.True(GameObject.Find("EnemyFrog").GetComponent<Collider2D>().isTrigger);
        Assert.Equal(1, Play.Count("EnemyEagle(Clone)"));
    }

    [Fact]
    public void FrogSpitsABubbleThatRollsLeftAndHurtsOnTouch()
    {
        Play.Start("Map");
        Vector3 frog = GameObject.Find("EnemyFrog").transform.position;
        // Waiting 15 s before the run starts gives the frog time to spit a bubble. The bubble must
        // lie left of the frog and have turned, which shows that it rolls.
        Play.Run("wait 15");
        GameObject bubble = GameObject.Find("bubble(Clone)");
        Assert.True(bubble.transform.position.x < frog.x);
        Assert.NotEqual(0f, bubble.transform.localRotation.eulerAngles.z);
        Play.Run("click btnStart", "hit bubble", "wait 0.6");
        // This compares with == so the stub's rule applies: a destroyed object equals null.
        Assert.True(bubble == null);
        Assert.Equal(1, Play.Count("EnemyEagle(Clone)"));
    }

    [Fact]
    public void HurtCallsOneEagleThatHoversThenDivesAndKills()
    {
        Play.Start("Map");
        // Two hurts in a row still call only one eagle.
        Play.Run("click btnStart", "hit thorns", "leave thorns", "hit thorns", "wait 1");
        Assert.Equal(1, Play.Count("EnemyEagle(Clone)"));
        Transform eagle = GameObject.Find("EnemyEagle(Clone)").transform;
        // Four seconds later the eagle hovers 7 above the player, to one decimal. After another
        // 3.5 s it is between the player's height and 6 above, so it is diving.
        Play.Run("wait 4");
        Assert.Equal(Play.Player.transform.position.y + 7, eagle.position.y, 1);
        Play.Run("wait 3.5");
        Assert.InRange(eagle.position.y, Play.Player.transform.position.y, Play.Player.transform.position.y + 6);
        Vector3 blocked = eagle.position;
        // Touching the ground stops the dive, so the position must not change over the next
        // second.
        Physics2D.Touch(eagle.gameObject, GameObject.Find("ground"));
        Play.Run("wait 1");
        Assert.Equal(blocked, eagle.position);
        Play.Run("hit EnemyEagle");
        Assert.True(Play.Player.isDead);

        Play.Start("Map");
        Play.Run("click btnStart", "hit thorns", "wait 3");
        // Standard error is captured only around the killing hit and restored before the asserts,
        // so a failing assert cannot leave it redirected for later tests. The hit must kill
        // without writing any exception text.
        System.IO.TextWriter error = System.Console.Error;
        System.IO.StringWriter written = new System.IO.StringWriter();
        System.Console.SetError(written);
        Play.Run("hit EnemyEagle");
        System.Console.SetError(error);
        Assert.True(Play.Player.isDead);
        Assert.DoesNotContain("Exception", written.ToString());
    }

    [Fact]
    public void EagleLeavesWhenFarBehindAndAnotherMayCome()
    {
        Play.Start("Map");
        Play.Run("click btnStart", "hit thorns", "wait 1");
        // Moving the player 60 ahead leaves the eagle far behind. Within 0.1 s it is gone, and the
        // next hurt can call a new one.
        Play.Player.transform.position = new Vector3(60, 0, 0);
        Play.Run("wait 0.1");
        Assert.Equal(0, Play.Count("EnemyEagle(Clone)"));
        Play.Run("hit thorns", "wait 1");
        Assert.Equal(1, Play.Count("EnemyEagle(Clone)"));
    }

    [Fact]
    public void PipeKills()
    {
        Play.Start("Map");
        Play.Run("click btnStart", "hit pipe");
        Assert.True(Play.Player.isDead);
        Assert.False(Play.Game.gameStart);
    }

    [Fact]
    public void PatrolsWalkBetweenTheirPointsFacingTheirWay()
    {
        Play.Start("Map");
        // Hedgehogs come with map chunks spawned ahead of the camera, so the camera is pushed 20
        // to the right every 0.1 s until one exists.
        while (GameObject.Find("hedgehog") == null)
        {
            Play.Camera.transform.position = Play.Camera.transform.position + new Vector3(20, 0, 0);
            Play.Run("wait 0.1");
        }
        Transform hedgehog = GameObject.Find("hedgehog").transform;
        // Over 600 single frames the hedgehog must stay between x 8 and 11. Whenever it moves it
        // must face its way: scale.x is 1 when walking left and -1 when walking right.
        for (int i = 0; i < 600; i++)
        {
            float x = hedgehog.localPosition.x;
            EngineLoop.Frame();
            Assert.InRange(hedgehog.localPosition.x, 8, 11);
            if (hedgehog.localPosition.x != x) Assert.Equal(hedgehog.localPosition.x < x ? 1 : -1, hedgehog.localScale.x);
        }
    }

    [Fact]
    public void SpawnerDropsStonesThatGoOnAnyCollision()
    {
        Play.Start("Map");
        // The first stone is expected after 5 s at local height 15, with local x from 0 to 12. A
        // second comes 5 s later, and a hit removes one.
        Play.Run("wait 5");
        Transform stone = GameObject.Find("stone(Clone)").transform;
        Assert.Equal(15f, stone.localPosition.y);
        Assert.InRange(stone.localPosition.x, 0, 12);
        Play.Run("wait 5");
        Assert.Equal(2, Play.Count("stone(Clone)"));
        Play.Run("hit stone");
        Assert.Equal(1, Play.Count("stone(Clone)"));
    }

    [Fact]
    public void PlatformLetsThePlayerThroughFromBelowAndHoldsFromAbove()
    {
        Play.Start("Map");
        // Jumping into the platform from below leaves the upward speed of 0.6 untouched, so the
        // player passes through.
        Play.Run("click btnStart", "key W", "hit platform");
        Assert.Equal(0.6f, Play.Velocity.y, 4);
        Play.Run("leave platform", "key S");
        // Placed 0.5 above the platform after a dive, the player lands on it and stops falling.
        Play.Player.transform.position = GameObject.Find("platform").transform.position + new Vector3(0, 0.5f, 0);
        Play.Run("wait 0.1", "hit platform");
        Assert.Equal(0f, Play.Velocity.y);
    }

    [Fact]
    public void FightWonThriceLeavesTheEnemyGoneAndPays()
    {
        Play.Start("Map", ("PerformanceLevel", 3));
        // At PerformanceLevel 3 the wolf starts a fight instead of killing. The player stops, the
        // wolf hides, a particle appears and the music stops.
        Play.Run("click btnStart", "wait 1", "hit wolf");
        Assert.True(Play.Game.inQTE);
        Assert.Equal(new Vector2(0, 0), Play.Velocity);
        Assert.False(Play.Shown("wolf"));
        Assert.True(Play.Shown("FightParticle(Clone)"));
        Assert.False(GameObject.Find("AudioSource").GetComponent<AudioSource>().isPlaying);
        // Three right answers end the fight with 30 pinecones, from none saved, and 1500 points.
        // The wolf stays hidden and the player runs on a second later.
        for (int i = 0; i < 3; i++) Play.Answer(true);
        Play.Run("wait 0.1");
        Assert.False(Play.Game.inQTE);
        Assert.Equal("30", Play.Text("pineconeNum"));
        Assert.Equal(1500f, Play.Game.eventScore);
        Assert.False(Play.Shown("wolf"));
        Assert.False(Play.Player.isDead);
        Play.Run("wait 1");
        Assert.True(Play.Velocity.x > 0);
    }

    [Fact]
    public void FightOutcomeFollowsTheWinsAndEachWrongOrLateAnswerCostsTen()
    {
        Play.Start("Map", ("PerformanceLevel", 3), ("RewardNum", 50));
        // A key pressed at 0.5 s, before the arrow shows between 0.9 and 1.1 s after the hit,
        // costs nothing, so the pinecones stay at 50.
        Play.Run("click btnStart", "hit wolf", "wait 0.5", "key S", "wait 0.4");
        Assert.Equal("50", Play.Text("pineconeNum"));
        Assert.Equal(0f, Play.Game.eventScore);
        Assert.False(Play.Shown("tipArrow"));
        Play.Run("wait 0.2");
        Assert.True(Play.Shown("tipArrow"));
        Play.Answer(true);
        Play.Answer(false);
        // After one right and one wrong answer, frames run until the fight ends, at most 200 of
        // them.
        for (int i = 0; i < 200 && Play.Game.inQTE; i++) EngineLoop.Frame();
        // With this result 10 pinecones are gone. The wolf stays visible but its collider is off,
        // and the player lives.
        Assert.Equal("40", Play.Text("pineconeNum"));
        Assert.True(Play.Shown("wolf"));
        Assert.False(GameObject.Find("wolf").GetComponent<Collider2D>().enabled);
        Assert.False(Play.Player.isDead);

        Play.Start("Map", ("PerformanceLevel", 3));
        Play.Run("click btnStart", "hit wolf");
        // Three wrong answers lose the fight, so the player dies and the wolf stays.
        for (int i = 0; i < 3; i++) Play.Answer(false);
        Play.Run("wait 1");
        Assert.True(Play.Player.isDead);
        Assert.True(Play.Shown("wolf"));

        // At PerformanceLevel 2 no fight starts and the wolf kills at once.
        Play.Start("Map", ("PerformanceLevel", 2));
        Play.Run("click btnStart", "hit wolf");
        Assert.True(Play.Player.isDead);
    }
}
