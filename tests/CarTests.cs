/*
 * Tests for the lobby and driving, run through Game, which reloads the scene with every pad
 * cleared and a fixed random seed and then plays typed lines. A line starts with the seconds it
 * lasts, followed by the inputs held for that time, such as p1:start, p2:rt=1 or w. The assertions
 * read Program's cars and lobby to check joining, readiness, speeds, steering, collisions and
 * audio.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class LobbyTests
{
    [Fact]
    public void TwoPadsJoinReadyAndStartTheRound()
    {
        Game.Load();
        Game.Play("0.1 p1:start p2:start");
        // Only the two joined pads get coloured cars (Blue, then Red); the unjoined slots stay
        // Grey.
        Assert.Equal(new[] { "Blue", "Red", "Grey", "Grey" }, Program.cars.Select(c => c.m_MeshRenderer.material.name));
        // After 1.9 seconds of A the siren is on but the round has not started. Another 0.2
        // seconds (2.1 in all) starts it, so the hold needed lies between those two times.
        Game.Play("1.9 p1:a p2:a");
        Assert.True(Program.cars[0].GetComponent<PoliceAnimation>().sirenAnim.enabled);
        Assert.False(Program.cars[0].enabled);
        Game.Play("0.2 p1:a p2:a");
        Assert.Equal(new[] { true, true, false, false }, Program.cars.Select(c => c.enabled));
        Assert.False(Program.lobby.enabled);
    }

    [Fact]
    public void HoldingStartJoinsOnce()
    {
        Game.Load();
        Game.Play("1 p1:start");
        Assert.True(Program.lobby.gamepadStatus[0].isJoined);
    }

    [Fact]
    public void AConnectedPadNotJoinedOrNotReadyHoldsTheStartBack()
    {
        Game.Load();
        Game.Play("0.1 p1:start p2:start");
        // Pad 1 is ready, but pad 2 has joined without holding A, so the round stays held back.
        Game.Play("3 p1:a");
        Assert.False(Program.cars[0].enabled);
        // Both pads hold A now, but setting pad 3's stick counts as a connected pad that never
        // joined, and that also blocks the start.
        Game.Play("3 p1:a p2:a p3:lx=0");
        Assert.False(Program.cars[0].enabled);
    }

    [Fact]
    public void EnablingTheLobbyAgainClearsJoinsAndDisablesTheCars()
    {
        Game.Load();
        Game.StartRound();
        Program.lobby.enabled = true;
        Assert.False(Program.lobby.gamepadStatus[0].isJoined);
        Assert.False(Program.cars[0].enabled);
    }
}

public class DrivingTests
{
    [Fact]
    public void APadDrivesSteersBrakesReversesAndSoundsTheSiren()
    {
        Game.Load();
        Game.StartRound();
        PlayerInput car = Program.cars[0];
        var police = car.GetComponent<PoliceAnimation>();
        Game.Play("1 p1:rt=1");
        // One second at full throttle along z leaves the car between -15 and -10 with x unchanged
        // at -9.
        Assert.InRange(car.transform.position.z, -15f, -10f);
        Assert.Equal(-9f, car.transform.position.x);
        // Engine volume tracks squared speed: a squared speed of 350 gives a volume of 0.5.
        Assert.Equal(car.vehicle.m_rb.velocity.sqrMagnitude / 700, police.engineAudio.volume, 3);
        Game.Play("0.3 p1:rt=1 p1:lx=1");
        Assert.True(car.transform.forward.x > 0.5f);
        Game.Play("3 p1:lt=1");
        // Three seconds on the left trigger reverse the car and cap it at half of maxSpeed, within
        // 0.1.
        Assert.InRange(car.vehicle.currentSpeed, -car.vehicle.maxSpeed / 2 - 0.1f, -car.vehicle.maxSpeed / 2);
        Game.Play("0.1 p1:a");
        Assert.True(police.sirenAnim.enabled);
        Game.Play("0.1");
        Assert.False(police.sirenAnim.enabled);
    }

    [Fact]
    public void AStoppedCarDoesNotTurn()
    {
        Game.Load();
        Game.StartRound();
        Game.Play("1 p1:lx=1");
        // With no speed, steering for a whole second leaves the car facing +z.
        Assert.Equal(1f, Program.cars[0].transform.forward.z, 4);
    }

    [Fact]
    public void TheKeyboardDrivesTurnsAndHoldsTheSpeed()
    {
        Game.Load(keyboard: true);
        Game.StartRound();
        Vehicle car = Program.cars[0].vehicle;
        Game.Play("0.5 w");
        // Half a second of W reaches a speed of 5.
        Assert.Equal(5f, car.currentSpeed, 2);
        Game.Play("0.3 w d");
        Assert.True(car.transform.forward.x > 0.3f);
        Game.Play("0.6 w a");
        Assert.True(car.transform.forward.x < 0);
        float speed = car.currentSpeed;
        Game.Play("0.5 s");
        // S leaves the current speed unchanged, and two idle seconds then bring it to zero.
        Assert.Equal(speed, car.currentSpeed);
        Game.Play("2");
        Assert.Equal(0f, car.currentSpeed);
    }

    [Fact]
    public void RunningIntoAWallCutsTheSpeedToAThirdAndPlaysTheCrash()
    {
        Game.Load();
        Game.StartRound();
        Vehicle car = Program.cars[0].vehicle;
        AudioSource crash = car.GetComponent<PoliceAnimation>().crashAudio;
        // The car is turned to face -z, and the loop drives it in 0.02-second steps until the
        // crash sound starts. before keeps the speed from the step ahead of the hit.
        car.transform.Rotate(Vector3.up, 180);
        float before = 0;
        while (!crash.isPlaying)
        {
            before = car.currentSpeed;
            Game.Play("0.02 p1:rt=1");
        }
        Assert.InRange(car.transform.position.z, -29f, -27f);
        // The last step's torque is added first and the sum is then divided by three.
        Assert.Equal((before + car.maxTorque * Time.deltaTime) / 3, car.currentSpeed, 3);
    }

    [Fact]
    public void TheArcadeCarGainsTheAmountPerSecondAndSlowsWhenReleased()
    {
        Game.Load();
        Game.Play("0.1 p4:start");
        Game.Play("2.1 p4:a");
        var car = (ArcadeVehicle)Program.cars[3].vehicle;
        Game.Play("1 p4:rt=0.5");
        // A trigger at 0.5 for one second gives a speed of 0.5. One released second drops it to
        // 0.3, and two more stop it at 0 rather than going negative.
        Assert.Equal(0.5f, car.speed, 2);
        Assert.True(car.transform.position.z > -22);
        Game.Play("1");
        Assert.Equal(0.3f, car.speed, 2);
        Game.Play("2");
        Assert.Equal(0f, car.speed);
    }
}
