// The start: does Unity's part for the scripts in src/. It builds the game's scene in code, runs
// its frames on typed input (see README.md) and prints what the screen would show.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using Cinemachine;
using UnityEngine;
using UnityEngine.UI;
using XInputDotNetPure;

public static class Program
{
    public const string SceneName = "Town";
    public static bool keyboard;

    // The parts of the scene that the screen shows, set anew each time it is built.
    public static GamepadManager lobby;
    public static PlayerInput[] cars;
    public static Flock[] flocks;
    public static PlayerScore[] scores;
    public static GameOver gameOver;
    public static FireHydrant hydrant;
    public static CarManager carNeeds;
    public static PlayerMovement walker;
    public static Transform sun;

    static readonly Dictionary<string, Action<CarManager>> carCommands = new Dictionary<string, Action<CarManager>>
    {
        ["wash"] = c => c.ChangeToWash(),
        ["repair"] = c => c.ChangeToRepair(),
        ["idle"] = c => c.ChangeToIdle(),
        ["roam"] = c => c.ChangeToRoaming(),
        ["refuel"] = c => c.ChangeToRefueling(),
    };

    public static void Main(string[] args)
    {
        keyboard = args.Contains("--keyboard");
        Engine.Register(SceneName, Build);
        Engine.Load(SceneName);
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            string error = Play(line);
            Console.WriteLine(error ?? Screen());
        }
    }

    static GameObject Thing(string name, float x, float z, Vector3 size, bool trigger = false)
    {
        var thing = new GameObject(name);
        thing.transform.position = new Vector3(x, 0, z);
        var box = thing.AddComponent<BoxCollider>();
        box.size = size;
        box.isTrigger = trigger;
        return thing;
    }

    public static void Build()
    {
        string[] colours = { "Blue", "Red", "Green", "Yellow", "Grey" };
        Material[] carMats = colours.Select(c => new Material(c)).ToArray();
        var walls = new[]
        {
            Thing("north wall", 0, 31, new Vector3(64, 2, 2)), Thing("south wall", 0, -31, new Vector3(64, 2, 2)),
            Thing("east wall", 31, 0, new Vector3(2, 2, 64)), Thing("west wall", -31, 0, new Vector3(2, 2, 64)),
        };
        var lampPosts = new[] { Thing("lamp post", -20, 8, new Vector3(0.5f, 4, 0.5f)), Thing("lamp post", 20, 8, new Vector3(0.5f, 4, 0.5f)) };

        cars = new PlayerInput[4];
        for (int i = 0; i < 4; i++)
        {
            GameObject car = Thing("car " + (i + 1), -9 + 6 * i, -22, new Vector3(2, 1, 4));
            Vehicle vehicle = i == 3 ? car.AddComponent<ArcadeVehicle>() : car.AddComponent<Vehicle>();
            vehicle.maxSpeed = 10;
            vehicle.maxTorque = 10;
            vehicle.speedModifier = 2;
            cars[i] = car.AddComponent<PlayerInput>();
            cars[i].playerIndex = (PlayerIndex)i;
            cars[i].keyboardControl = keyboard && i == 0;
            cars[i].m_PlayerCarMats = carMats;
            cars[i].m_MeshRenderer = car.AddComponent<MeshRenderer>();
            cars[i].m_MeshRenderer.material = carMats[4];
            var siren = new GameObject("siren");
            siren.transform.parent = car.transform;
            siren.AddComponent<MeshRenderer>();
            var police = car.AddComponent<PoliceAnimation>();
            police.sirenAnim = siren.AddComponent<Animator>();
            police.sirenAudio = car.AddComponent<AudioSource>();
            police.crashAudio = car.AddComponent<AudioSource>();
            police.engineAudio = car.AddComponent<AudioSource>();
            vehicle.m_rb = car.AddComponent<Rigidbody>();
        }
        lobby = new GameObject("lobby").AddComponent<GamepadManager>();
        lobby.gamepadStatus = cars.Select(c => new PlayerStatus { assignedInput = c, policeAnim = c.GetComponent<PoliceAnimation>() }).ToArray();

        var boid = new GameObject("boid");
        boid.AddComponent<Boid>();
        boid.AddComponent<Rigidbody>();
        boid.AddComponent<BoxCollider>().size = new Vector3(0.5f, 0.5f, 0.5f);
        Engine.Prefab(boid);
        flocks = new Flock[2];
        for (int i = 0; i < 2; i++)
        {
            GameObject area = Thing("flock " + (i + 1), i == 0 ? -12 : 12, 8, new Vector3(8, 1, 8), true);
            flocks[i] = area.AddComponent<Flock>();
            flocks[i].boidPrefab = boid;
            flocks[i].playerTransform = cars.Select(c => c.gameObject).ToArray();
            flocks[i].walls = walls;
            flocks[i].lampPosts = lampPosts;
            flocks[i].targetGroup = area.AddComponent<CinemachineTargetGroup>();
        }

        var hud = new GameObject("hud");
        gameOver = hud.AddComponent<GameOver>();
        gameOver.winText = hud.AddComponent<Text>();
        gameOver.cameraControl = hud.AddComponent<CinemachineTargetGroup>();
        gameOver.cameraControl.m_Targets = cars.Select(c => new CinemachineTargetGroup.Target { target = c.transform, weight = 1 }).ToArray();
        scores = new PlayerScore[4];
        for (int i = 0; i < 4; i++)
        {
            GameObject area = Thing("score " + (i + 1), i % 2 == 0 ? -16 : 16, i < 2 ? 20 : -12, new Vector3(12, 2, 12), true);
            scores[i] = area.AddComponent<PlayerScore>();
            scores[i].scoreText = area.AddComponent<Text>();
            scores[i].scoreText.text = "0";
            scores[i].flocks = flocks;
            scores[i].playerIndex = i;
            scores[i].gameOverScript = gameOver;
        }

        GameObject hydrantObject = Thing("hydrant", -3, -12, new Vector3(1, 1, 1), true);
        hydrant = hydrantObject.AddComponent<FireHydrant>();
        var hydrantSetting = new FireHydrantSetting { m_SprayingDuration = 3, m_BrokenDuration = 5 };
        Engine.Set(hydrant, "m_Settings", hydrantSetting);
        Engine.Set(hydrant, "m_FireHydrantMeshRender", hydrantObject.AddComponent<MeshRenderer>());
        Engine.Set(hydrant, "m_WaterSpray", hydrantObject.AddComponent<ParticleSystem>());
        Engine.Set(hydrant, "hitSource", hydrantObject.AddComponent<AudioSource>());

        sun = new GameObject("sun").transform;
        sun.position = new Vector3(0, 100, 0);
        sun.gameObject.AddComponent<DayNightCycle>();

        var needsCar = new GameObject("car with needs");
        needsCar.transform.position = new Vector3(50, 0, 0);
        var dirt = new[] { new Material("Clean"), new Material("Medium dirt"), new Material("Mild dirt") };
        needsCar.AddComponent<MeshRenderer>().material = dirt[0];
        carNeeds = needsCar.AddComponent<CarManager>();
        Engine.Set(carNeeds, "m_CarSettings", new CarSetting
        {
            DefaultDirtyness = 100, DefaultSocialLevel = 50, DefaultFuelLevel = 100, DirtyTextures = dirt,
            IdleFuelDecrement = 1, IdleDirtyDecrement = 1, IdleDurabilityDecrement = 2,
            RoamingFuelDecrement = 2, RoamingDirtyDecrement = 5, RoamingDurabilityDecrement = 3,
            WashingIncrement = 20, SocialIncrement = 10, RefuelingIncrement = 25,
        });

        walker = new GameObject("walker").AddComponent<PlayerMovement>();
        walker.transform.position = new Vector3(0, 0, 50);
        walker.settings = new PlayerSetting { speed = 5 };
    }

    /// <summary>Holds what the line names for its seconds; returns why it can't, or null.</summary>
    public static string Play(string line)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0 || !float.TryParse(words[0], NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds) || seconds < 0)
        {
            return "can't read \"" + line + "\": it starts with the seconds to run";
        }
        var pads = GamePad.States.Select(s => new GamePadState { IsConnected = s.IsConnected }).ToArray();
        var keys = new List<KeyCode>();
        var calls = new List<Action<CarManager>>();
        foreach (string word in words.Skip(1))
        {
            Match pad = Regex.Match(word, @"^p([1-4]):(?:(start|a|b)|(rt|lt|lx)=(-?\d*\.?\d+))$");
            if (pad.Success)
            {
                int i = pad.Groups[1].Value[0] - '1';
                float value = pad.Groups[4].Success ? float.Parse(pad.Groups[4].Value, CultureInfo.InvariantCulture) : 0;
                pads[i].IsConnected = true;
                switch (pad.Groups[2].Value + pad.Groups[3].Value)
                {
                    case "start": pads[i].Buttons.Start = ButtonState.Pressed; break;
                    case "a": pads[i].Buttons.A = ButtonState.Pressed; break;
                    case "b": pads[i].Buttons.B = ButtonState.Pressed; break;
                    case "rt": pads[i].Triggers.Right = value; break;
                    case "lt": pads[i].Triggers.Left = value; break;
                    default: pads[i].ThumbSticks.Left.X = value; break;
                }
            }
            else if (word.Length == 1 && "wasd".Contains(word)) keys.Add(Enum.Parse<KeyCode>(word.ToUpperInvariant()));
            else if (carCommands.TryGetValue(word, out var call)) calls.Add(call);
            else return "can't read \"" + line + "\": " + word + " is no pad button, key or command";
        }
        pads.CopyTo(GamePad.States, 0);
        Engine.Hold(keys.ToArray());
        calls.ForEach(call => call(carNeeds));
        Engine.Run(seconds);
        return null;
    }

    public static string Screen()
    {
        var lines = new List<string> { FormattableString.Invariant($"time {Time.time:0.00} s") };
        for (int i = 0; i < 4; i++)
        {
            PlayerStatus pad = lobby.gamepadStatus[i];
            PlayerInput car = cars[i];
            lines.Add(FormattableString.Invariant($"car {i + 1}: pad {(pad.isJoined ? "joined" : "not joined")}{(pad.isReady ? ", ready" : "")}; input {(car.enabled ? "on" : "off")}; {car.m_MeshRenderer.material.name}; at {car.transform.position}; speed {car.vehicle.m_rb.velocity.magnitude:0.0}; siren {(car.GetComponent<PoliceAnimation>().sirenAnim.enabled ? "on" : "off")}"));
        }
        for (int i = 0; i < 4; i++)
        {
            Bounds area = scores[i].GetComponent<Collider>().bounds;
            int inside = flocks.Sum(f => (f.Boids ?? new GameObject[0]).Count(b => area.Contains(b.transform.position)));
            lines.Add($"score area {i + 1}: {inside} boids inside; text \"{scores[i].scoreText.text}\"");
        }
        var targets = gameOver.cameraControl.m_Targets.Where(t => t.target != null).Select(t => t.target.gameObject.name);
        lines.Add($"win text \"{gameOver.winText.text}\"; camera targets: {string.Join(", ", targets)}");
        lines.Add($"hydrant: {hydrant.State}");
        lines.Add(FormattableString.Invariant($"car needs: dirtyness {carNeeds.Dirtyness:0.0}, social {carNeeds.SocialLevel:0.0}, fuel {carNeeds.FuelLevel:0.0}; {carNeeds.GetComponent<MeshRenderer>().material.name}"));
        lines.Add($"walker at {walker.transform.position}; sun at {sun.position}");
        return string.Join(Environment.NewLine, lines) + Environment.NewLine;
    }
}
