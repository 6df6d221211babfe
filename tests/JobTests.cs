/*
 * Drives the game through text commands passed to Game.Run, such as click, key, mouse, wait, move,
 * select and type, then checks named scene objects, their components and static flags. Play
 * captures whatever the commands print, so tests can look for log lines. Find, At, Velocity and
 * State read objects by name, and Level enters Level01 from the menu. Several tests retag objects
 * or move them directly to set up a case that walking alone would not reach.
 */
using System;
using System.IO;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// One test a job through the scenes and commands of the start, then the rules the jobs rest on.
// The engine is one static world, so the tests of this class run one after another.
public class JobTests
{
    /// <summary>
    /// xUnit builds a new instance for each test, so Game.Boot runs before each one; tests that
    /// never call Level read menu objects straight after it.
    /// </summary>
    public JobTests() => Game.Boot();

    static string Play(params string[] lines)
    {
        // Console output is swapped for a buffer so that anything the commands print comes back as
        // the return value. The finally block puts the old writer back even when a command throws,
        // so later tests do not write into a dropped buffer.
        var output = new StringWriter();
        var console = Console.Out;
        Console.SetOut(output);
        try { foreach (var line in lines) Game.Run(line); }
        finally { Console.SetOut(console); }
        return output.ToString();
    }

    static GameObject Find(string name) => GameObject.Find(name);
    static Transform At(string name) => Find(name).transform;
    static Vector3 Velocity(string name) => Find(name).GetComponent<Rigidbody>().velocity;
    static string State(string name) => Find(name).GetComponent<Animator>().state;
    /// <summary>
    /// A distance under 0.05 absorbs float rounding; the message shows both vectors when it fails.
    /// </summary>
    static void Near(Vector3 expected, Vector3 actual) => Assert.True((expected - actual).magnitude < 0.05f, expected + " expected, was " + actual);
    /// <summary>
    /// Clicks PlayGame, then waits one step before the test's own commands run.
    /// </summary>
    static void Level() => Play("click PlayGame", "wait 1");

    // Red on the north wall ahead, then blue on the east wall; the player ends up facing east.
    static void PlaceBothPortals() => Play("key Mouse0", "mouse 45 0", "key Mouse1", "wait 1");

    [Fact]
    public void MainMenuShowsControlsGoesBackAndPlaysLevel01KeepingItself()
    {
        // ControlsUI starts hidden; Controls and Back swap it with MainMenuUI, and PlayGame leaves
        // the MainMenu sound playing in Level01.
        Assert.False(Find("ControlsUI").activeSelf);
        Play("click Controls");
        Assert.False(Find("MainMenuUI").activeSelf);
        Assert.True(Find("ControlsUI").activeSelf);
        Play("click Back");
        Assert.True(Find("MainMenuUI").activeSelf);
        Assert.False(Find("ControlsUI").activeSelf);
        Play("click PlayGame");
        Assert.Equal("Level01", SceneManager.GetActiveScene().name);
        Assert.True(Find("MainMenu").GetComponent<AudioSource>().isPlaying);
    }

    [Fact]
    public void MusicStopsPlaysAndSurvivesTheSceneLoad()
    {
        var music = Find("Music").GetComponent<AudioSource>();
        Play("click StopMusic");
        Assert.False(music.isPlaying);
        Play("click PlayMusic", "click PlayGame");
        // Assert.Same shows that the same AudioSource instance is found after the load, not a
        // fresh one.
        Assert.Same(music, Find("Music").GetComponent<AudioSource>());
        Assert.True(music.isPlaying);
    }

    [Fact]
    public void WalkingPushesAlongTheCameraYaw()
    {
        Level();
        // Mouse x turns the yaw two degrees per unit (see the next test: 10 gives 20), so 45 faces
        // +x. W then moves only along x, with z and height unchanged.
        Play("mouse 45 0", "key W 25");
        Assert.True(At("Player").position.x > 2);
        Assert.Equal(0, At("Player").position.z, 2);
        Assert.Equal(1, At("Player").position.y, 2);
    }

    [Fact]
    public void JumpingLeavesTheGroundWithoutDragAndAHeldSpaceJumpsAgainAfterLanding()
    {
        Level();
        // After five steps the player is above 1.3 with drag 0 in the air; after 100 more it is
        // back at height 1 with drag 5.
        Play("key Space", "wait 5");
        Assert.True(At("Player").position.y > 1.3f);
        Assert.Equal(0, Find("Player").GetComponent<Rigidbody>().drag);
        Play("wait 100");
        Assert.Equal(1, At("Player").position.y, 2);
        Assert.Equal(5, Find("Player").GetComponent<Rigidbody>().drag);

        int jumps = 0;
        for (int frame = 0; frame < 150; frame++)
        {
            // Rising is sampled before the key, so each jump is counted once, on the frame the
            // vertical speed turns upward; four in 150 held frames means a new jump waits for
            // landing.
            bool rising = Velocity("Player").y > 0;
            Play("key Space");
            if (!rising && Velocity("Player").y > 0) jumps++;
        }
        Assert.Equal(4, jumps);
    }

    [Fact]
    public void MouseTurnsTheCameraClampsPitchAndGivesOrientationYawOnly()
    {
        Level();
        // Yaw 20 from 10 units. Mouse y of 100 would pitch 200 degrees but is clamped; 270 is -90,
        // straight up. Orientation keeps only the yaw.
        Play("mouse 10 0");
        Near(new Vector3(0, 20, 0), At("Camera").eulerAngles);
        Play("mouse 0 100");
        Near(new Vector3(270, 20, 0), At("Camera").eulerAngles);
        Near(new Vector3(0, 20, 0), At("Orientation").eulerAngles);
        Near(At("CameraPos").position, At("CameraHolder").position);
        Assert.Equal(CursorLockMode.Locked, Cursor.lockState);
        Assert.False(Cursor.visible);
    }

    [Fact]
    public void EachClickFiresOneShotOfItsColourForwardWithTheGunSound()
    {
        Level();
        // Pitch 100 clamps to straight up, so the shot flies along +y at 10000. Holding Mouse0 for
        // three frames still makes one bullet; the left button sets portalPicker and the right
        // clears it.
        Play("mouse 0 50", "key Mouse0 3");
        var shot = Assert.Single(UnityEngine.Object.FindObjectsOfType<bullet>());
        Near(new Vector3(0, 10000, 0), shot.GetComponent<Rigidbody>().velocity);
        Assert.True(bullet.portalPicker);
        Assert.True(Find("Gun").GetComponent<AudioSource>().isPlaying);
        Play("key Mouse1");
        Assert.Equal(2, UnityEngine.Object.FindObjectsOfType<bullet>().Length);
        Assert.False(bullet.portalPicker);
    }

    [Fact]
    public void AShotOnAWallMovesThatPortalThereAndHidesTheShot()
    {
        Level();
        Play("key Mouse0", "wait 1");
        // Red lands on the north wall ahead. Blue stays at its parked spot (0, -60, 0), and red's
        // parked spot is (0, -50, 0), as the floor test shows.
        Near(new Vector3(0, 1.6f, 9.9f), At("RedPortal").position);
        Assert.Empty(UnityEngine.Object.FindObjectsOfType<bullet>());
        Assert.True(PortalUIColor.RedUI);
        Near(new Vector3(0, -60, 0), At("BluePortal").position);
    }

    [Fact]
    public void PortalsFaceIntoTheSurfaceTheyAreShotOnto()
    {
        Level();
        // Each pass shoots the wall ahead, then turns 90 degrees right, so red's forward runs
        // north, east, south, west, pointing into each wall.
        foreach (var inward in new[] { Vector3.forward, Vector3.right, -Vector3.forward, -Vector3.right })
        {
            Play("key Mouse0", "wait 1", "mouse 45 0");
            Near(inward, At("RedPortal").forward);
        }
        // Retagging Ground as Wall lets the floor take a portal; looking 80 degrees down puts blue
        // there facing -y.
        Find("Ground").tag = "Wall";
        Play("mouse 0 -40", "key Mouse1", "wait 1");
        Near(new Vector3(0, -1, 0), At("BluePortal").forward);
    }

    [Fact]
    public void AShotOnTheFloorPlacesNothingAndIsHidden()
    {
        Level();
        // The floor keeps its own tag here, so red stays parked and RedUI stays false, but the
        // shot is still removed.
        Play("mouse 0 -40", "key Mouse0", "wait 1");
        Near(new Vector3(0, -50, 0), At("RedPortal").position);
        Assert.Empty(UnityEngine.Object.FindObjectsOfType<bullet>());
        Assert.False(PortalUIColor.RedUI);
    }

    [Fact]
    public void IndicatorsStartBlackAndTakeTheColourOfEachPlacedPortal()
    {
        Level();
        // The indicators compare as Color32 values: black until placed, then pure red or pure
        // blue.
        var black = new Color32(0, 0, 0, 255);
        Assert.Equal(black, Find("RedUI").GetComponent<Image>().color);
        Play("key Mouse0", "wait 1");
        Assert.Equal(new Color32(255, 0, 0, 255), Find("RedUI").GetComponent<Image>().color);
        Assert.Equal(black, Find("BlueUI").GetComponent<Image>().color);
        Play("key Mouse1", "wait 1");
        Assert.Equal(new Color32(0, 0, 255, 255), Find("BlueUI").GetComponent<Image>().color);
    }

    [Fact]
    public void ThePlayerComesOutOfTheOtherPortalMovingAwayFromItsWallAndTurned()
    {
        Level();
        PlaceBothPortals();
        // Facing east, the player walks into blue on the east wall and comes out of red on the
        // north wall (z 9.9), heading south at more than 8; the camera yaw becomes 180.
        Play("key W 55");
        Assert.True(At("Player").position.z < 8 && Math.Abs(At("Player").position.x) < 1);
        Assert.True(Velocity("Player").z < -8);
        Play("wait 1");
        Assert.Equal(180, At("Camera").eulerAngles.y, 1);
    }

    [Fact]
    public void ThePlayerComingUpOutOfAFloorPortalLooksUp()
    {
        Level();
        Find("Ground").tag = "Wall";
        // Red goes on the north wall and blue on the floor 40 degrees down. The player then turns
        // back north, levels off and walks into red, coming out of the floor and looking straight
        // up (pitch 270).
        Play("key Mouse0", "wait 1", "mouse 45 0", "mouse 0 -20", "key Mouse1", "wait 1", "mouse -45 0", "mouse 0 20", "key W 55", "wait 1");
        Assert.Equal(270, At("Camera").eulerAngles.x, 1);
    }

    [Fact]
    public void ABoxGoesToTheOtherPlacerKeepingItsVelocity()
    {
        Level();
        PlaceBothPortals();
        // Moving the box into blue's spot on the east wall sends it to the red placer turned to
        // yaw 180; its zero velocity stays zero.
        Play("move Box 9.5 1.6 0");
        Near(At("RedPortalPlacer").position, At("Box").position);
        Near(new Vector3(0, 180, 0), At("Box").eulerAngles);
        Near(Vector3.zero, Velocity("Box"));
    }

    [Fact]
    public void TrackersCopyThePlayersTravelAndFacingToTheOtherPortalAndLog()
    {
        Level();
        Play("mouse 45 0", "key W 5");
        // After about one unit of travel east, the red tracker sits one unit east of red's parked
        // spot. Blue's placers copy the same offset and the yaw of 90 as local values. K and L
        // print their log lines.
        Near(new Vector3(1, -50, 0), At("RedPortalVelocityTracker").position);
        Near(new Vector3(1, 0, 0), At("BluePortalVelocityPlacer").localPosition);
        Near(new Vector3(0, 90, 0), At("BluePortalRotationPlacer").localEulerAngles);
        Assert.Contains("Global Velocity Tracker Rotation", Play("key K"));
        Assert.Contains("Global Velocity Tracker Position", Play("key L"));
    }

    [Fact]
    public void ThePlayerOnThePlateOpensTheDoorAndOffClosesIt()
    {
        Level();
        // A walks west onto the plate near x -6, and D walks back off; the Door and Plate
        // animators switch state each time.
        Play("key A 40");
        Assert.Equal("DoorOpen", State("Door"));
        Assert.Equal("PlateDown", State("Plate"));
        Play("key D 40");
        Assert.Equal("DoorClose", State("Door"));
        Assert.Equal("PlateUp", State("Plate"));
    }

    [Fact]
    public void ABoxOnThePlateHoldsTheDoorWhileThePlayerStepsOff()
    {
        Level();
        // With the box left on the plate, the door stays open after the player steps off, and
        // closes only once the box is moved away.
        Play("move Box -6 0.5 0", "move Player -6 1 0", "move Player 0 1 0");
        Assert.Equal("DoorOpen", State("Door"));
        Play("move Box 6 0.5 -6");
        Assert.Equal("DoorClose", State("Door"));
    }

    [Fact]
    public void ThePlayerAtTheFinishLoadsTheNextLevelKeepingTheFinishSound()
    {
        Level();
        // Walking south for 60 steps reaches the finish: the log line appears, Level02 loads, and
        // the Finish sound keeps playing.
        Assert.Contains("Finished level", Play("key S 60"));
        Assert.Equal("Level02", SceneManager.GetActiveScene().name);
        Assert.True(Find("Finish").GetComponent<AudioSource>().isPlaying);
    }

    [Fact]
    public void ABoxAtTheFinishLoadsNothing()
    {
        Level();
        // The box at the finish spot neither logs nor loads, so only the player triggers the
        // finish.
        Assert.DoesNotContain("Finished level", Play("move Box 0 1 -8", "wait 1"));
        Assert.Equal("Level01", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void PTogglesPauseFreezingTheGameAndShowingTheMenu()
    {
        Level();
        // With timeScale 0, W for ten steps leaves the player at the start; the cursor is confined
        // and visible while the pause menu is up.
        Play("key P", "key W 10");
        Assert.Equal(0, Time.timeScale);
        Assert.Equal(CursorLockMode.Confined, Cursor.lockState);
        Assert.True(Cursor.visible && Find("PauseMenu").activeSelf && !Find("Crosshair").activeSelf);
        Near(new Vector3(0, 1, 0), At("Player").position);
        Play("key P");
        Assert.Equal(1, Time.timeScale);
        Assert.Equal(CursorLockMode.Locked, Cursor.lockState);
        Assert.True(!Cursor.visible && !Find("PauseMenu").activeSelf && Find("Crosshair").activeSelf);
    }

    [Fact]
    public void RestartingWhilePausedReloadsTheLevelRunning()
    {
        Level();
        // R while paused reloads Level01 with time running and the flag cleared, and W then moves
        // the player past z 0.5.
        Play("key W 10", "key P", "key R", "wait 1");
        Assert.Equal("Level01", SceneManager.GetActiveScene().name);
        Assert.Equal(1, Time.timeScale);
        Assert.False(PauseControl.gameIsPaused);
        Near(new Vector3(0, 1, 0), At("Player").position);
        Play("key W 10");
        Assert.True(At("Player").position.z > 0.5f);
    }

    [Fact]
    public void TheDropdownButtonShowsBothValuesOrAnErrorWithoutASelection()
    {
        var text = Find("DropdownText").GetComponent<TextMeshProUGUI>();
        // Without a selection the text shows the error; select 1 2 sets both dropdowns, which are
        // joined with " - ".
        Play("click OnButtonClick");
        Assert.Equal("Error: Please make a selection", text.text);
        Play("select 1 2", "click OnButtonClick");
        Assert.Equal("Selected values:\n1 - 2", text.text);
    }

    [Fact]
    public void TheDigitFieldTakesOnlyDigits()
    {
        // The 'a' is dropped, leaving three digits and the caret at 3. Called directly, '5' goes
        // in at caret 2 of "1234", giving "12534", and the caret moves to 3.
        Assert.Contains("digits: 123 (caret 3)", Play("type digits 12a3"));
        string text = "1234";
        int caret = 2;
        new TMP_DigitValidator().Validate(ref text, ref caret, '5');
        Assert.Equal(("12534", 3), (text, caret));
    }

    [Fact]
    public void ThePhoneFieldFormatsTenDigitsRefusesLettersAndStopsAtFourteen()
    {
        // The x is refused and the first ten digits become "(123) 456-7890", 14 characters; the
        // trailing "123" is not taken, and the caret rests at 14.
        Assert.Contains("phone: (123) 456-7890 (caret 14)", Play("type phone 123x4567890123"));
    }
}
