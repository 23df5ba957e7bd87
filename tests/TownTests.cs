/*
 * Tests for the town: boid flocks, score areas, game over, the hydrant, car needs, the walker and
 * the sun. Each test reloads the scene through Game and then either plays timed lines or steps
 * single frames with Engine.Frame. Between these steps the tests move objects directly, such as
 * cars, boids and score areas, to set up each case.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class FlockTests
{
    static float MeanX(Flock flock) => flock.Boids.Average(b => b.transform.position.x);

    [Fact]
    public void BoidsSpawnInTheAreaAreTargetedFleeACarAndFaceWhereTheyMove()
    {
        Game.Load();
        Engine.Frame();
        Flock flock = Program.flocks[0];
        Bounds area = flock.GetComponent<Collider>().bounds;
        // The area is widened by 0.3 on each axis so that boids spawned on its edge still count as
        // inside.
        area.size += new Vector3(0.3f, 0.3f, 0.3f);
        Assert.Equal(10, flock.Boids.Length);
        Assert.All(flock.Boids, b => Assert.True(area.Contains(b.transform.position)));
        Assert.Equal(flock.Boids.Select(b => b.transform), flock.targetGroup.m_Targets.Select(t => t.target));

        Game.Play("0.5");
        float alone = MeanX(flock);
        // Because of the fixed seed, reloading spawns the same flock again. The only difference is
        // a car placed 5 units to +x, so any change in mean x comes from fleeing that car.
        Game.Load();
        Engine.Frame();
        flock = Program.flocks[0];
        Program.cars[0].transform.position = flock.transform.position + new Vector3(5, 0, 0);
        Game.Play("0.5");
        Assert.True(MeanX(flock) < alone - 1);
        foreach (Rigidbody body in flock.Boids.Select(b => b.GetComponent<Rigidbody>()))
        {
            // Speeds are capped at 6, and each boid faces along its velocity to within 0.01.
            Assert.True(body.velocity.magnitude <= 6.001f);
            Vector3 facing = body.transform.forward - body.velocity / body.velocity.magnitude;
            Assert.True(facing.magnitude < 0.01f);
        }
    }
}

public class ScoreTests
{
    /// <summary>Loads the scene with the score areas moved out of the boids' reach.</summary>
    static void LoadWithAreasApart()
    {
        Game.Load();
        // The four areas move to x=100 and z=0, 20, 40 and 60, well apart and away from the boids.
        for (int i = 0; i < 4; i++) Program.scores[i].transform.position = new Vector3(100, 0, 20 * i);
    }

    /// <summary>Runs to the next once-a-second check with the given boids put in score area 1.</summary>
    static void CheckWithBoidsInside(params GameObject[] boids)
    {
        // 0.98 seconds plus one frame lands on the next check, with the boids placed just before
        // it.
        Game.Play("0.98");
        foreach (GameObject boid in boids) boid.transform.position = Program.scores[0].transform.position;
        Engine.Frame();
    }

    [Fact]
    public void ABoidInsideScoresOnePointPerFlockPerSecond()
    {
        LoadWithAreasApart();
        Engine.Frame();
        CheckWithBoidsInside();
        Assert.Equal("0", Program.scores[0].scoreText.text);
        // The whole of flock 0 inside adds only 1, so a flock scores once however many of its
        // boids are in the area.
        CheckWithBoidsInside(Program.flocks[0].Boids);
        Assert.Equal("1", Program.scores[0].scoreText.text);
        // One boid from each of two flocks adds 2, taking the score from 1 to 3.
        CheckWithBoidsInside(Program.flocks[0].Boids[0], Program.flocks[1].Boids[0]);
        Assert.Equal("3", Program.scores[0].scoreText.text);
    }

    [Fact]
    public void PassingMaxScoreWinsAndTheSceneRestartsFourSecondsLater()
    {
        LoadWithAreasApart();
        GameOver gameOver = Program.gameOver;
        gameOver.maxScore = 1;
        Engine.Frame();
        // A score of 1 equals maxScore and does not win; the second point passes it and declares
        // player 1.
        CheckWithBoidsInside(Program.flocks[0].Boids[0]);
        Assert.Equal("", gameOver.winText.text);
        CheckWithBoidsInside(Program.flocks[0].Boids[0]);
        Assert.Equal("Player 1 wins!", gameOver.winText.text);
        Assert.Equal("", Program.scores[0].scoreText.text);
        // After the win, car 0 is the only non-null camera target.
        Assert.Equal(new[] { Program.cars[0].transform }, gameOver.cameraControl.m_Targets.Select(t => t.target).Where(t => t != null));
        // After 3.9 seconds the GameOver is still the same object, and after 4.1 it has been
        // replaced by a freshly loaded one.
        Game.Play("3.9");
        Assert.Same(gameOver, Program.gameOver);
        Game.Play("0.2");
        Assert.NotSame(gameOver, Program.gameOver);
        Assert.Equal("", Program.gameOver.winText.text);
    }
}

public class HydrantTests
{
    [Fact]
    public void ACarBreaksTheHydrantWhichSpraysThenStaysBrokenThenMends()
    {
        Game.Load();
        Game.StartRound();
        FireHydrant hydrant = Program.hydrant;
        var mesh = hydrant.GetComponent<MeshRenderer>();
        Transform car = Program.cars[1].transform;
        while (hydrant.State == FireHydrant.HydrantState.Default) Game.Play("0.02 p2:rt=1");
        Assert.False(mesh.enabled);
        Assert.True(hydrant.GetComponent<ParticleSystem>().isPlaying);
        Assert.True(hydrant.GetComponent<AudioSource>().isPlaying);
        Game.Play("0.5");
        Program.cars[1].vehicle.currentSpeed = 0;
        // The car is stopped and moved away so that the hydrant can run through its states
        // unhindered.
        car.position = new Vector3(-3, 0, -22);
        // About 3.1 seconds after the break, the hydrant is Broken and no longer spraying.
        Game.Play("2.6");
        Assert.Equal(FireHydrant.HydrantState.Broken, hydrant.State);
        Assert.False(hydrant.GetComponent<ParticleSystem>().isPlaying);
        // Touching a hydrant that is already Broken leaves it Broken.
        car.position = hydrant.transform.position;
        Game.Play("0.1");
        Assert.Equal(FireHydrant.HydrantState.Broken, hydrant.State);
        Assert.False(mesh.enabled);
        car.position = new Vector3(-3, 0, -22);
        // Five seconds clear of cars bring it back to Default with its mesh shown.
        Game.Play("5");
        Assert.Equal(FireHydrant.HydrantState.Default, hydrant.State);
        Assert.True(mesh.enabled);
    }
}

public class CarNeedsTests
{
    static void AssertStats(float dirtyness, float social, float fuel)
    {
        Assert.Equal(dirtyness, Program.carNeeds.Dirtyness, 2);
        Assert.Equal(social, Program.carNeeds.SocialLevel, 2);
        Assert.Equal(fuel, Program.carNeeds.FuelLevel, 2);
    }

    [Fact]
    public void EachStateChangesItsStatsPerSecond()
    {
        Game.Load();
        Game.Play("1");
        AssertStats(95, 47, 98);
        // Idle for one second: Dirtyness -1, SocialLevel -2, FuelLevel -1.
        Game.Play("1 idle");
        AssertStats(94, 45, 97);
        // Repair: SocialLevel +10 per second, and the other two still fall by 1.
        Game.Play("1 repair");
        AssertStats(93, 55, 96);
        // Refuel for 0.1 seconds adds 1.5 fuel, a rate of 15 per second.
        Game.Play("0.1 refuel");
        AssertStats(92.9f, 55, 98.5f);
        // Wash adds 2 Dirtyness in 0.1 seconds (20 per second), while fuel falls by 0.1.
        Game.Play("0.1 wash");
        AssertStats(94.9f, 55, 98.4f);
    }

    [Fact]
    public void TheMaterialFollowsTheDirtinessBandsBothWays()
    {
        Game.Load();
        MeshRenderer mesh = Program.carNeeds.GetComponent<MeshRenderer>();
        Game.Play("7");
        Assert.Equal("Medium dirt", mesh.material.name);
        // The material reads Medium dirt at 7 seconds, Mild dirt at 14, and Clean after two
        // seconds of washing.
        Game.Play("7");
        Assert.Equal("Mild dirt", mesh.material.name);
        Game.Play("2 wash");
        Assert.Equal("Clean", mesh.material.name);
    }
}

public class WorldTests
{
    [Fact]
    public void TheWalkerMovesAlongXAndMinusZAtItsSpeed()
    {
        Game.Load();
        Game.Play("1 w d");
        // One second with W and D moves the walker 5 along x, and z ends at 45.
        Assert.Equal(5f, Program.walker.transform.position.x, 3);
        Assert.Equal(45f, Program.walker.transform.position.z, 3);
    }

    [Fact]
    public void TheSunTurnsSevenDegreesASecondAroundTheOrigin()
    {
        Game.Load();
        Game.Play("1");
        Vector3 sun = Program.sun.position;
        // The sun sits 100 from the origin. After 1 second at 7 degrees per second, y is 100·cos
        // 7° ≈ 99.25 and z is 100·sin 7° ≈ 12.19.
        Assert.Equal(100 * System.MathF.Cos(7 * System.MathF.PI / 180), sun.y, 2);
        Assert.Equal(100 * System.MathF.Sin(7 * System.MathF.PI / 180), sun.z, 2);
    }
}
