// Plays the host's part that Unity plays: builds the level, plays frames and, in the place of
// physics and the player, moves the slider, sets the engine's velocity, presses Left and Right and
// sends the engine's collisions.
using System;
using System.Linq;
using UnityEngine;

// Each Level clears the host's shared scene and clock, and its constructor plays one frame, so
// every script has had Start before the code below.
var level = new Level();
foreach (var value in new[] { 0.5f, 0.01f })
{
    level.Slider.value = value;
    // The host moves nothing itself, so velocity is set by hand: 0.5 × 21 gives 10.5, the velocity
    // at which the tests expect pitch 0.5.
    level.SetVelocity(value * 21);
    level.Play(0.25f);
    var sound = level.Engine.GetComponent<AudioSource>();
    Console.WriteLine($"slider {value}: engine x {level.Engine.transform.position.x}, sound volume {sound.volume}, pitch {sound.pitch}");
}

level.Changer.left();
Console.WriteLine("after Left, colliders on: " + level.Tracks(Level.On));
level.Changer.right();
Console.WriteLine("after Right, colliders on: " + level.Tracks(Level.On));

// No points are passed, so the scripts get a Collision with an empty contacts array.
level.Touch(level.LeftTracks[0]);
Console.WriteLine($"after touching {level.LeftTracks[0].name}: untagged {level.Tracks(t => t.tag == "Untagged")}; nearest now {level.Changer.FindClosestLefttrack().name}, {level.Changer.FindClosestRighttrack().name}");

level.Touch(level.Obstacle, new Vector3(20, 0, 0), new Vector3(20, 1, 0));
Console.WriteLine($"crash: {level.Crash()}");
level.Play(1);
Console.WriteLine($"1 s later: {level.Crash()}");
// A coroutine's wait counts from the clock when it yields and ends on the first frame whose clock
// reaches it; the tests expect the flash and the explosion gone by two seconds.
level.Play(1);
Console.WriteLine($"2 s later: {level.Crash()}");

level = new Level();
level.Enter(level.Parking);
level.SetVelocity(5);
level.Play(0.25f);
Console.WriteLine($"in the parking area at 5: level complete {level.Complete.activeSelf}");
level.SetVelocity(0.05f);
level.Play(0.25f);
Console.WriteLine($"in the parking area at 0.05: level complete {level.Complete.activeSelf}");

/// <summary>
/// The level as its scene would hold it, built in code, so that the tests play the same one.
/// </summary>
public class Level
{
    public GameObject Engine, Obstacle, Parking, Flash, Complete, Failed;
    public GameObject[] LeftTracks, RightTracks;
    public UnityEngine.UI.Slider Slider;
    public TrackChanger Changer;

    public Level()
    {
        // Host keeps one static scene, start set and clock, so without this an earlier level's
        // objects would still update, answer Find and wake coroutines.
        Host.Clear();
        // PlayerPrefs outlives Host.Clear; the tests expect the engine sound's volume to be this
        // 0.8.
        PlayerPrefs.SetFloat("SFXVolumeLevel", 0.8f);
        var controller = new GameObject("GameController").AddComponent<CarGameplay>();
        controller.GameScreen_Panel = new GameObject("GameScreen_Panel");
        Flash = new GameObject("CollisionSprite");
        Flash.AddComponent<UnityEngine.UI.Image>();
        // SetParent appends, so Flash is child 0 only because it is added first.
        Flash.transform.SetParent(controller.GameScreen_Panel.transform);
        controller.LevelComplete_Panel = Complete = Panel("LevelComplete_Panel");
        controller.LevelFailed_Panel = Failed = Panel("LevelFailed_Panel");
        var speedSlider = new GameObject("SpeedSlider");
        Slider = speedSlider.AddComponent<UnityEngine.UI.Slider>();

        Engine = new GameObject("Train_engine");
        Engine.AddComponent<Rigidbody>();
        Engine.AddComponent<removeTag>();
        // The host's Instantiate copies only name, tag and position, so each explosion is named
        // "explosion_asteroid(Clone)", the name Crash and the tests look up.
        Engine.AddComponent<TrainCollsion>().partical_prefab = new GameObject("explosion_asteroid");
        var speedControl = Engine.AddComponent<TrainSpeedControl>();
        speedControl.SpeedSlider = speedSlider;
        speedControl.engineSound = new AudioClip();
        controller.Train = new[] { Engine };
        Changer = new GameObject("TrackChanger").AddComponent<TrackChanger>();
        Changer.Train_engine = Engine;

        // The x 10 pair lies about 10.05 from the engine's start at the origin and the x 30 pair
        // about 30.02, and the tests treat index 0 as the nearest pair.
        LeftTracks = new[] { Track("Left_track", 10, 1), Track("Left_track", 30, 1) };
        RightTracks = new[] { Track("Right_track", 10, -1), Track("Right_track", 30, -1) };
        Obstacle = new GameObject("Obstacle") { tag = "Collision" };
        Parking = new GameObject("ParkingArea") { tag = "parkingArea" };
        Parking.AddComponent<Collider>();
        Parking.AddComponent<ParkingTrigger>().PlayerCar = Engine;
        // This first frame runs every script's Start and moves the clock to 0.25.
        Play(0.25f);
    }

    public void Play(float seconds)
    {
        // Frames are always a quarter second and the count rounds up: 1 gives four frames, 0.3
        // gives two, zero gives none.
        for (float t = 0; t < seconds; t += 0.25f) Host.Frame(0.25f);
    }

    public void SetVelocity(float x) => Engine.GetComponent<Rigidbody>().velocity = new Vector3(x, 0, 0);

    /// <summary>
    /// The engine enters the object's trigger collider, as physics would report it.
    /// </summary>
    public void Enter(GameObject trigger) => Engine.SendMessage("OnTriggerEnter", trigger.GetComponent<Collider>());

    /// <summary>
    /// The engine touches the object, as physics would report it.
    /// </summary>
    public void Touch(GameObject other, params Vector3[] points)
    {
        var contacts = Array.ConvertAll(points, p => new ContactPoint { point = p });
        Engine.SendMessage("OnCollisionEnter", new Collision { gameObject = other, contacts = contacts });
    }

    public static bool On(GameObject track) => track.GetComponent<Collider>().enabled;

    /// <summary>
    /// The names of the tracks that match, left then right.
    /// </summary>
    public string Tracks(Func<GameObject, bool> which) => string.Join(", ", LeftTracks.Concat(RightTracks).Where(which).Select(t => t.name));

    /// <summary>
    /// Destroy takes a clone out of the scene, so Find then returns null, which the bool conversion
    /// turns into false.
    /// </summary>
    public string Crash() => $"explosion {(bool)GameObject.Find("explosion_asteroid(Clone)")}, flash {Flash.GetComponent<UnityEngine.UI.Image>().enabled}, level failed {Failed.activeSelf}";

    static GameObject Panel(string name)
    {
        var panel = new GameObject(name);
        panel.SetActive(false);
        return panel;
    }

    static GameObject Track(string tag, float x, float z)
    {
        var track = new GameObject($"{tag} at x {x}") { tag = tag };
        track.transform.position = new Vector3(x, 0, z);
        track.AddComponent<Collider>();
        return track;
    }
}
