/*
 * Checks the game's scripts on a fresh Level per test: each test changes it as physics or the
 * player would, plays quarter-second frames on the host's clock and asserts on position, sound,
 * colliders, tags, panels and the explosion clone.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// One class, so the tests never share the host's one scene at the same time.
public class JobTests
{
    /// <summary>
    /// xUnit makes a new instance for each test, so each test starts from a cleared host.
    /// </summary>
    readonly Level level = new Level();

    [Fact]
    public void SliderTimesFiveIsTheSpeedAndTheEngineRunsAtTwiceIt()
    {
        level.Slider.value = 0.5f;
        level.Play(0.25f);
        Assert.Equal(5f, level.Engine.transform.position.x);

        level.Slider.value = 0.01f;
        level.Play(0.25f);
        // Expects 0 though the frame before left the engine at 5.
        Assert.Equal(0f, level.Engine.transform.position.x);
    }

    [Fact]
    public void EngineSoundLoopsAtTheSavedVolumeAndPitchFollowsTheSpeed()
    {
        level.SetVelocity(10.5f);
        level.Play(0.25f);
        var sound = level.Engine.GetComponent<AudioSource>();
        Assert.True(sound.isPlaying);
        Assert.True(sound.loop);
        Assert.Equal(0.8f, sound.volume);
        // 0.8 is the volume the Level saved in PlayerPrefs; 10.5 is 0.5 × 21, the velocity the
        // example pairs with slider 0.5.
        Assert.Equal(0.5f, sound.pitch);
    }

    [Fact]
    public void LeftAndRightSwitchOnlyTheNearestPair()
    {
        level.Changer.right();
        Assert.False(Level.On(level.LeftTracks[0]));
        Assert.True(Level.On(level.RightTracks[0]));

        level.Changer.left();
        Assert.True(Level.On(level.LeftTracks[0]));
        Assert.False(Level.On(level.RightTracks[0]));
        Assert.True(Level.On(level.LeftTracks[1]) && Level.On(level.RightTracks[1]));
    }

    [Fact]
    public void TouchingATrackUntagsTheNearestPairSoTheNextIsNearest()
    {
        level.Touch(level.RightTracks[0]);
        Assert.Equal("Untagged", level.LeftTracks[0].tag);
        Assert.Equal("Untagged", level.RightTracks[0].tag);
        // Assert.Same needs the very objects: with the x 10 pair untagged, the x 30 pair is
        // expected nearest.
        Assert.Same(level.LeftTracks[1], level.Changer.FindClosestLefttrack());
        Assert.Same(level.RightTracks[1], level.Changer.FindClosestRighttrack());
    }

    [Fact]
    public void CrashSpawnsOneExplosionFlashesAndFailsTheLevelASecondLater()
    {
        level.Touch(level.Obstacle, new Vector3(20, 0, 0), new Vector3(20, 1, 0));
        Assert.True(GameObject.Find("explosion_asteroid(Clone)"));
        Assert.True(level.Flash.GetComponent<Image>().enabled);
        Assert.False(level.Failed.activeSelf);

        // Four frames: the failed panel comes one second after the crash, the flash goes by 1.5 s
        // and the explosion by 2 s.
        level.Play(1);
        Assert.True(level.Failed.activeSelf);
        Assert.True(level.Flash.GetComponent<Image>().enabled);
        level.Play(0.5f);
        Assert.False(level.Flash.GetComponent<Image>().enabled);
        Assert.True(GameObject.Find("explosion_asteroid(Clone)"));
        level.Play(0.5f);
        Assert.False(GameObject.Find("explosion_asteroid(Clone)"));

        // A second crash within two seconds: each explosion goes two seconds after its own crash.
        level.Touch(level.Obstacle, new Vector3(20, 0, 0));
        level.Play(1);
        level.Touch(level.Obstacle, new Vector3(20, 0, 0));
        level.Play(1);
        // Find returns the first clone still in the scene list; the first crash is now two seconds
        // old and its clone gone, so this finds the second.
        Assert.True(GameObject.Find("explosion_asteroid(Clone)"));
        level.Play(1);
        Assert.False(GameObject.Find("explosion_asteroid(Clone)"));
    }

    [Fact]
    public void StoppingInTheParkingAreaCompletesTheLevelOnce()
    {
        // The velocity was never set, so the engine is at rest when it enters.
        level.Enter(level.Parking);
        level.Play(0.25f);
        Assert.True(level.Complete.activeSelf);

        level.Complete.SetActive(false);
        level.Enter(level.Parking);
        level.Play(0.25f);
        Assert.False(level.Complete.activeSelf);
    }

    [Fact]
    public void OtherTagsAndAFastTrainChangeNothing()
    {
        // Neither "parkingArea" nor "Left_track" is "Collision", and two seconds covers any
        // two-second wait.
        level.Touch(level.Parking, new Vector3(0, 0, 0));
        level.Enter(level.LeftTracks[0]);
        level.Play(2);
        Assert.Equal("Left_track", level.LeftTracks[0].tag);
        Assert.False(GameObject.Find("explosion_asteroid(Clone)"));
        Assert.False(level.Failed.activeSelf || level.Complete.activeSelf);

        level.SetVelocity(5);
        level.Enter(level.Parking);
        level.Play(0.25f);
        Assert.False(level.Complete.activeSelf);
    }

    [Fact]
    public void LeftAndRightWithNoTaggedTrackThrowNothing()
    {
        foreach (var track in level.LeftTracks) track.tag = "Untagged";
        foreach (var track in level.RightTracks) track.tag = "Untagged";
        // No asserts: the test passes if neither call throws with no track tagged.
        level.Changer.left();
        level.Changer.right();
    }
}
