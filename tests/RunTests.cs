/*
 * Scene tests for a run itself: speed and distance score, the jump, dive, brake and drop-through
 * controls, the following camera, map chunk spawning and removal, drifting clouds, sprite tint and
 * the frame-rate count. Most tests start with Play.Start and btnStart and then read the player's
 * velocity and positions. For frame-exact checks they step EngineLoop.Frame directly.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

// Jobs of a run: run and score, controls, camera, map, clouds, tint, frame rate.
public class RunTests
{
    [Fact]
    public void RunSpeedsUpToTheCapAndScoresDistanceByPerformance()
    {
        Play.Start(("PerformanceLevel", 2));
        Play.Run("click btnStart", "wait 2");
        Assert.True(Play.Shown("MainPanel"));
        // PerformanceLevel 2 shows a x1.5 bonus, and after 2 s the speed is 1.9.
        Assert.Equal("x 1.5", Play.Text("txt_speedtimes"));
        Assert.Equal(1.9f, Play.Velocity.x, 4);
        float x = Play.Player.transform.position.x;
        // The score is 15 points per unit of x and may be up to 1.5 below x × 15.
        Assert.InRange(int.Parse(Play.Text("scoreText")), x * 15 - 1.5f, x * 15);
    }

    [Fact]
    public void EachWhole15000PointsRaisesTheCapAndNoPerformanceHidesTheBonus()
    {
        Play.Start();
        Play.Run("click btnStart", "wait 2");
        // With no performance the bonus panel is hidden and the speed cap is 1.5. Reaching 15000
        // points raises the cap to 1.7.
        Assert.False(Play.Shown("panel_speedtimes"));
        Assert.Equal(1.5f, Play.Velocity.x, 4);
        Play.Game.eventScore = 15000;
        Play.Run("wait 1");
        Assert.Equal(1.7f, Play.Velocity.x, 4);
    }

    [Fact]
    public void JumpOnlyFromTheGroundDiveOnceAndLand()
    {
        Play.Start(("DexterityLevel", 1));
        // A swipe up then W still gives one jump of 0.6. Two dives leave -0.1, so the second S
        // adds nothing. Landing zeroes the vertical speed and allows the next jump.
        Play.Run("click btnStart", "swipe up", "key W");
        Assert.Equal(0.6f, Play.Velocity.y, 4);
        Play.Run("key S", "key S");
        Assert.Equal(-0.1f, Play.Velocity.y, 4);
        Play.Run("hit ground");
        Assert.Equal(0f, Play.Velocity.y);
        Play.Run("key W");
        Assert.Equal(0.6f, Play.Velocity.y, 4);
    }

    [Fact]
    public void BrakeOnlyOnTheGroundAndRunAgainAfterThreeQuartersOfASecond()
    {
        Play.Start();
        Animator animator = Play.Player.GetComponent<Animator>();
        // A swipe left brakes on the ground and blocks jumping, and the brake ends by 0.8 s. In
        // the air, W then A jumps but does not brake.
        Play.Run("click btnStart", "wait 1", "swipe left", "key W");
        Assert.True(animator.bools["isBrake"]);
        Assert.Equal(0f, Play.Velocity.y);
        Play.Run("wait 0.8");
        Assert.False(animator.bools["isBrake"]);
        Play.Run("key W", "key A", "wait 0.1");
        Assert.Equal(0.6f, Play.Velocity.y, 4);
        Assert.False(animator.bools["isBrake"]);
    }

    [Fact]
    public void DropThroughOnlyATempSupportAndLeavingASupportMeansAirborne()
    {
        Play.Start("Map");
        Collider2D collider = Play.Player.GetComponent<Collider2D>();
        // S on plain ground does nothing, but on a branch it turns the player's collider into a
        // trigger to drop through. After leaving every support the player counts as airborne, so W
        // does not jump.
        Play.Run("click btnStart", "hit ground", "key S");
        Assert.False(collider.isTrigger);
        Play.Run("hit branch", "key S");
        Assert.True(collider.isTrigger);
        Play.Run("leave ground", "hit platform", "leave branch", "leave platform", "key W");
        Assert.Equal(0f, Play.Velocity.y);
    }

    [Fact]
    public void CameraKeepsAheadAndAboveThePlayerButNeverBelowZero()
    {
        Play.Start();
        Play.Run("click btnStart", "wait 3");
        Vector3 camera = Play.Camera.transform.position, player = Play.Player.transform.position;
        // After 3 s the camera sits 3.5 ahead of the player at height 2. With the player at -10
        // the camera stops at 0.
        Assert.Equal(player.x + 3.5f, camera.x, 1);
        Assert.Equal(2f, camera.y, 1);
        Play.Player.transform.position = new Vector3(player.x, -10, 0);
        Play.Run("wait 1");
        Assert.Equal(0f, Play.Camera.transform.position.y);
    }

    /// <summary>
    /// These are children of each chunk's background. The first two show at the chunk's start and
    /// the last two at its end.
    /// </summary>
    static readonly string[] Edges = { "terrain_base_plant", "terrain_base_final", "terrain_end_plant", "terrain_end_final" };

    // Moves the camera 5 a frame; returns each new chunk's position and which edges it shows as it
    // appears, and checks that no chunk is left 30 or more behind the camera then.
    static List<(Vector3 at, bool[] edges)> Chunks(string name, int frames)
    {
        // Transforms are kept after their objects go. Because the stub makes a destroyed object
        // equal null, old chunks are skipped, and the final assert can check that the first chunk
        // was removed.
        List<Transform> seen = new List<Transform>();
        List<(Vector3, bool[])> chunks = new List<(Vector3, bool[])>();
        for (int i = 0; i < frames; i++)
        {
            Play.Camera.transform.position = Play.Camera.transform.position + new Vector3(5, 0, 0);
            EngineLoop.Frame();
            foreach (GameObject o in EngineLoop.Live())
            {
                if (o.name != name + "(Clone)" || seen.Contains(o.transform)) continue;
                seen.Add(o.transform);
                chunks.Add((o.transform.position, System.Array.ConvertAll(Edges, e => o.transform.Find("background").Find(e).gameObject.activeSelf)));
                foreach (Transform old in seen) if (old != null) Assert.True(old.position.x > Play.Camera.transform.position.x - 30);
            }
        }
        Assert.True(seen[0] == null);
        return chunks;
    }

    [Fact]
    public void MapChunksSpawnAheadWithEdgesAtTheGapsAndOldOnesGo()
    {
        Play.Start("Map");
        (Vector3 at, bool[] edges) last = (new Vector3(-4, -2, 0), null);
        // The starting value of last stands for the chunk before the first spawned one, and the
        // first step is measured from it.
        List<(Vector3 at, bool[] edges)> chunks = Chunks("Map", 40);
        Assert.True(chunks.Count > 8);
        foreach ((Vector3 at, bool[] edges) chunk in chunks)
        {
            Assert.InRange(chunk.at.x - last.at.x, 20, 22);
            Assert.InRange(chunk.at.y - last.at.y, 0, 1);
            // A gap is a step of more than 20 or any rise. The chunk's start edges and the
            // previous chunk's end edges show plant without a gap and final with one. For example,
            // a step of exactly 20 at the same height gives plant on and final off.
            bool gap = chunk.at.x - last.at.x > 20 || chunk.at.y > last.at.y;
            Assert.Equal(new[] { !gap, gap }, chunk.edges[0..2]);
            if (last.edges != null) Assert.Equal(new[] { !gap, gap }, last.edges[2..4]);
            last = chunk;
        }
        // After 40 frames the next spawn point is still more than 20 ahead of the camera.
        Assert.True(Play.Camera.GetComponent<MapManager>().nextMapPos.x > Play.Camera.transform.position.x + 20);
    }

    [Fact]
    public void WaterChunksSitExactlyTwentyAfterTheLastWithoutEdges()
    {
        Play.Start("WaterMap");
        float x = -4;
        foreach ((Vector3 at, bool[] edges) chunk in Chunks("WaterMap", 20))
        {
            // Water chunks must sit exactly 20 apart at height -2, starting from -4, and show no
            // edges.
            Assert.Equal(new Vector3(x + 20, -2, 0), chunk.at);
            Assert.DoesNotContain(true, chunk.edges);
            x = chunk.at.x;
        }
    }

    [Fact]
    public void CloudsDriftLeftAndWrapAround()
    {
        Play.Start();
        Transform cloud = GameObject.Find("cloud1").transform;
        float x = cloud.localPosition.x;
        Play.Run("wait 1");
        // Clouds drift 0.3 per second to the left, and one just past -15 wraps to between 14.9 and
        // 15.
        Assert.Equal(x - 0.3f, cloud.localPosition.x, 3);
        cloud.localPosition = new Vector3(-14.99f, 0, 0);
        Play.Run("wait 0.1");
        Assert.InRange(cloud.localPosition.x, 14.9f, 15f);
    }

    [Fact]
    public void TintIsTheTypeColourInUnitRangeAndKeepsTheSpriteAlpha()
    {
        Play.Start("Map");
        SpriteRenderer bush = GameObject.Find("bush").GetComponent<SpriteRenderer>();
        bush.color = new Color(1, 1, 1, 0.5f);
        Play.Run("wait 0.1");
        // The tint replaces the colour with (57, 135, 43) out of 255 but keeps the alpha of 0.5
        // set above.
        Assert.Equal(new Color(57/255f, 135/255f, 43/255f, 0.5f), bush.color);
    }

    [Fact]
    public void FrameRateIsCountedAfreshEvery120Frames()
    {
        Play.Start();
        Play.Run("wait 1");
        Assert.Equal(60f, GameSetting.GetFPS(), 2);
        // Frames of 1/30 s must bring the count from 60 to 30 within 130 frames, which is more
        // than one 120-frame count.
        for (int i = 0; i < 130; i++) EngineLoop.Frame(1 / 30f);
        Assert.Equal(30f, GameSetting.GetFPS(), 2);
    }
}
