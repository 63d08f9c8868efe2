/*
 * Plays the game through the stub engine the way the start does, one xUnit test at a time. The
 * constructor sends console output to a StringWriter, where sounds and "quit" are printed, drops
 * the error log, loads a 960 by 510 scene and finds the level manager and both players. Tests set
 * axes and press joystick buttons (7 to start, 6 for the menu and quit, 4 and 5 for each player's
 * door), run frames, then check positions, sprite names, scores and printed sounds. Helpers walk a
 * player to an x, steer it to paper, seat it and mash; KeepLayout fixes the stall row.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

// The engine stand-in keeps its state in one place: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test loads the scene as the start does and plays it through input and frames.
/// </summary>
public class GameTests {

    /// <summary>
    /// AudioSource.Play writes "sound OBJECT CLIP" lines here, which the tests search.
    /// </summary>
    private readonly StringWriter output = new StringWriter();
    private readonly LevelManager levelManager;
    private readonly PlayerOne playerOne;
    private readonly PlayerTwo playerTwo;

    public GameTests() {
        Console.SetOut(output);
        Console.SetError(TextWriter.Null);
        // Load runs the first frame, so every Start has run before a test body begins.
        Scene.Load(960, 510);
        levelManager = Object.FindObjectOfType<LevelManager>();
        playerOne = Object.FindObjectOfType<PlayerOne>();
        playerTwo = Object.FindObjectOfType<PlayerTwo>();
    }

    [Fact]
    public void StartMenu_OpensPausedAndButton7StartsPlay() {
        // The axis is held from the start, so only the start menu keeps player one at x -8 through
        // these frames.
        Engine.Axis("Horizontal", 1f);
        Run(30);
        Assert.True(Renderer("Menu").enabled);
        Assert.Equal(-8f, playerOne.transform.position.x);

        Engine.Press(7);
        Run(30);
        Assert.False(Renderer("Menu").enabled);
        Assert.True(playerOne.transform.position.x > -8f);
    }

    [Fact]
    public void PauseAndQuit_Button6ShowsMenuThenQuits() {
        Engine.Press(7);
        Walk("Horizontal", playerOne, -5f);
        Walk("HorizontalTwo", playerTwo, 5f);
        // With the menu up, buttons 4 and 5 leave both players at y -4 instead of stepping them
        // into a doorway.
        Engine.Press(6);
        Assert.True(Renderer("Menu").enabled);
        Assert.Equal(0f, Time.timeScale);
        Assert.False(Engine.quit);
        Engine.Press(4);
        Engine.Press(5);
        Assert.Equal(-4f, playerOne.transform.position.y);
        Assert.Equal(-4f, playerTwo.transform.position.y);

        // A second press of 6 while the menu shows quits.
        Engine.Press(6);
        Assert.True(Engine.quit);
        Assert.Contains("quit", output.ToString());
    }

    [Fact]
    public void Walk_EachPlayerOnItsAxisWithinTheRow() {
        Engine.Press(7);
        Engine.Axis("Horizontal", 1f);
        Engine.Axis("HorizontalTwo", -1f);
        // 240 frames at 1/60 s is 4 s of walking, enough to reach the row's ends at x 10 and -10.
        Run(240);
        Assert.Equal(10f, playerOne.transform.position.x);
        Assert.Equal(-10f, playerTwo.transform.position.x);
        Assert.True(playerOne.GetComponent<Animator>().GetBool("Speed"));
        Assert.True(playerTwo.GetComponent<Animator>().GetBool("Speed"));

        // Bodies free to move in y stay on the row.
        playerOne.GetComponent<Rigidbody2D>().constraints = 0;
        playerTwo.GetComponent<Rigidbody2D>().constraints = 0;
        Engine.Axis("Horizontal", -1f);
        Engine.Axis("HorizontalTwo", 1f);
        Run(240);
        Assert.Equal(-10f, playerOne.transform.position.x);
        Assert.Equal(10f, playerTwo.transform.position.x);
        Assert.Equal(-4f, playerTwo.transform.position.y);
    }

    [Fact]
    public void Doors_OpenAndCloseWithSoundsAndSprite() {
        Engine.Press(7);
        // Fixes the row first, so the stall behind Door1 cannot change mid-test.
        KeepLayout();
        Walk("Horizontal", playerOne, -5f);
        string stall = Toilets()[0].tag;

        Engine.Press(4);
        Run(2);
        Assert.Equal(-3.5f, playerOne.transform.position.y);
        Assert.Equal("doorOpen", Renderer("Door1").sprite.name);
        Assert.Contains("sound PlayerOne doorOpenSound", output.ToString());
        // Each clean-stall or old-man sound is printed exactly when the first toilet in scene
        // order has that tag.
        Assert.Equal(stall == "CleanToilet", output.ToString().Contains("cleanToiletSound"));
        Assert.Equal(stall == "ManToilet", output.ToString().Contains("oldManSound"));

        Engine.Press(4);
        Run(2);
        Assert.Equal(-4f, playerOne.transform.position.y);
        Assert.Equal("doorClosed", Renderer("Door1").sprite.name);
        Assert.Contains("sound PlayerOne closeDoorSound", output.ToString());

        Walk("HorizontalTwo", playerTwo, 5f);
        Engine.Press(5);
        Assert.Equal(-3.5f, playerTwo.transform.position.y);
    }

    [Fact]
    public void Paper_TouchedPaperIsTakenAndShown() {
        Engine.Press(7);
        TakePaper("Horizontal", playerOne);
        Assert.True(playerOne.itemPaper);
        Assert.Equal("itemPaperOn", Renderer("PaperOne").sprite.name);
        Assert.Contains("sound PlayerOne pickUpSound", output.ToString());
    }

    [Fact]
    public void Sit_PaperAndCleanStallSeatThePlayer() {
        Engine.Press(7);
        KeepLayout();
        TakePaper("Horizontal", playerOne);
        Sit("Horizontal", "Vertical", 4, playerOne, CleanStallX());
        // Two frames let the seating finish before the checks.
        Run(2);
        Assert.True(playerOne.sittingInToilet);
        Assert.False(playerOne.itemPaper);
        Assert.False(playerOne.GetComponent<SpriteRenderer>().enabled);
        Assert.Equal(0f, playerOne.transform.position.y);
        Assert.Equal("doorClosed", DoorAt(CleanStallX()).sprite.name);
    }

    [Fact]
    public void Score_MashingWhileSeatedScoresAndComesOut() {
        Engine.Press(7);
        KeepLayout();
        ScoreOnce();
        Assert.Equal(1, levelManager.scoreOne);
        Assert.True(Renderer("ScoreOne").enabled);
        Assert.Equal("score1", Renderer("ScoreOne").sprite.name);
        Assert.Equal(-4f, playerOne.transform.position.y);
        Assert.True(playerOne.GetComponent<SpriteRenderer>().enabled);
    }

    [Fact]
    public void Fight_AtTheFrontOfAnOccupiedStallTheFirstToMashWins() {
        Engine.Press(7);
        KeepLayout();
        TakePaper("Horizontal", playerOne);
        Sit("Horizontal", "Vertical", 4, playerOne, CleanStallX());
        Walk("HorizontalTwo", playerTwo, CleanStallX());
        Assert.True(levelManager.fightingPlayers);
        Run(20);
        // During a fight the occupied stall's door turns about z.
        Assert.NotEqual(0f, DoorAt(CleanStallX()).transform.rotation.z);

        Mash("HorizontalTwo", 10);
        Assert.Equal(1, levelManager.scoreTwo);
        Assert.Equal(0, levelManager.scoreOne);
        Assert.False(levelManager.fightingPlayers);
        Assert.Equal(playerOne.startPos.x, playerOne.transform.position.x);
        // Precision 0 compares after rounding both to whole numbers, so player two need only be
        // back near its start x.
        Assert.Equal(playerTwo.startPos.x, playerTwo.transform.position.x, 0);
    }

    [Fact]
    public void Win_ThreePointsShowTheEndMenuAndButton7Restarts() {
        Engine.Press(7);
        KeepLayout();
        for (int i = 0; i < 3; i++) {
            ScoreOnce();
        }
        Assert.True(Renderer("EndOne").enabled);
        Assert.Equal(0f, Time.timeScale);

        // Button 7 on an end screen restarts; one more frame lets the reset show.
        Engine.Press(7);
        Run(1);
        Assert.Equal(0, levelManager.scoreOne);
        Assert.False(Renderer("EndOne").enabled);
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void Layout_SwapsEveryFiveToNineSeconds() {
        Engine.Press(7);
        string first = Layout();
        // 299 frames is about 4.98 s, under five seconds, and 299 + 242 = 541 frames is about 9.02
        // s, past nine.
        Run(299);
        Assert.Equal(first, Layout());
        Run(242);
        Assert.NotEqual(first, Layout());
    }

    [Fact]
    public void Camera_KeepsTheShapeInAnyWindow() {
        Scene.Load(800, 600);
        // The expected rects keep a 960:510 shape, about 1.88: an 800 by 600 window (1.33) gives
        // height 1.33 / 1.88 = 0.71 and y (1 - 0.71) / 2 = 0.15; 2520 by 1080 (2.33) gives width
        // 0.81 and x 0.10.
        Assert.Contains("camera rect=0.00,0.15,1.00,0.71", Scene.Show());
        Scene.Load(2520, 1080);
        Assert.Contains("camera rect=0.10,0.00,0.81,1.00", Scene.Show());
    }

    [Fact]
    public void Seat_RefusedWithoutPaperAndInADirtyOrOldMansStall() {
        Engine.Press(7);
        RandomItem randomItem = Object.FindObjectOfType<RandomItem>();
        // A large timer and destroying the paper on the floor leave player one with none to take.
        randomItem.myTimer = 1000f;
        Object.Destroy(GameObject.FindGameObjectWithTag("ItemPaper"));
        KeepLayout();
        Sit("Horizontal", "Vertical", 4, playerOne, CleanStallX());
        Assert.False(playerOne.sittingInToilet);
        // Steps player one back out of the doorway before the next try.
        Engine.Press(4);

        randomItem.myTimer = 0f;
        TakePaper("Horizontal", playerOne);
        // The first toilet in scene order that is dirty or an old man's.
        Sit("Horizontal", "Vertical", 4, playerOne, Toilets().First(toilet => toilet.tag != "CleanToilet").transform.position.x);
        Assert.False(playerOne.sittingInToilet);
        Assert.True(playerOne.itemPaper);
        Assert.Equal(-3.5f, playerOne.transform.position.y);
    }

    [Fact]
    public void Shake_HoldingOneDirectionCountsOnce() {
        Engine.Press(7);
        KeepLayout();
        TakePaper("Horizontal", playerOne);
        Sit("Horizontal", "Vertical", 4, playerOne, CleanStallX());
        Engine.Axis("Horizontal", 1f);
        Run(30);
        Assert.Equal(1, playerOne.shaking);
    }

    [Fact]
    public void Layout_HeldWhileADoorIsOpenAndSwappedOnceBothClose() {
        Engine.Press(7);
        string first = Layout();
        Walk("Horizontal", playerOne, -5f);
        Walk("HorizontalTwo", playerTwo, 5f);
        Engine.Press(4);
        Engine.Press(5);
        // 600 frames is 10 s, past the nine-second longest wait, with a door still open.
        Run(600);
        Engine.Press(4);
        Run(600);
        Assert.Equal(first, Layout());

        Engine.Press(5);
        // Once both doors are closed, 70 frames are enough for the swap.
        Run(70);
        Assert.NotEqual(first, Layout());
    }

    [Fact]
    public void Doorway_PlayerDoesNotWalk() {
        Engine.Press(7);
        Walk("Horizontal", playerOne, -5f);
        float x = playerOne.transform.position.x;
        Engine.Press(4);
        Engine.Axis("Horizontal", 1f);
        Run(60);
        Assert.Equal(x, playerOne.transform.position.x);
    }

    [Fact]
    public void Restart_ShowsAPlayerWhoWasSeated() {
        Engine.Press(7);
        RandomPrefab randomPrefab = Object.FindObjectOfType<RandomPrefab>();
        // Rerolls the row one frame at a time, up to 100 tries, until it has two clean stalls, so
        // each player can sit in its own.
        for (int i = 0; i < 100 && Toilets().Count(toilet => toilet.tag == "CleanToilet") < 2; i++) {
            randomPrefab.myTimer = 0f;
            Run(1);
        }
        KeepLayout();
        ScoreOnce();
        ScoreOnce();
        TakePaper("HorizontalTwo", playerTwo);
        Sit("HorizontalTwo", "VerticalTwo", 5, playerTwo, Toilets().Last(toilet => toilet.tag == "CleanToilet").transform.position.x);
        Assert.True(playerTwo.sittingInToilet);
        // Player one's third point ends the game while player two is still seated.
        ScoreOnce();
        Assert.True(Renderer("EndOne").enabled);

        Engine.Press(7);
        Run(1);
        Assert.True(playerOne.GetComponent<SpriteRenderer>().enabled);
        Assert.True(playerTwo.GetComponent<SpriteRenderer>().enabled);
        Assert.Equal(playerTwo.startPos.x, playerTwo.transform.position.x);
        Assert.Equal(playerTwo.startPos.y, playerTwo.transform.position.y);
    }

    [Fact]
    public void EndMenu_Button6Quits() {
        Engine.Press(7);
        for (int i = 0; i < 3; i++) {
            // Adds player two's points directly; the next frame lets the end screen appear.
            levelManager.CountScoreTwo();
        }
        Run(1);
        Assert.True(Renderer("EndTwo").enabled);

        Engine.Press(6);
        Assert.True(Engine.quit);
    }

    private static void Run(int frames) {
        for (int i = 0; i < frames; i++) {
            Engine.Frame();
        }
    }

    private static SpriteRenderer Renderer(string name) {
        // First throws if no object has the name.
        return Engine.scene.First(gameObject => gameObject.name == name).GetComponent<SpriteRenderer>();
    }

    private static SpriteRenderer DoorAt(float x) {
        // Exact float comparison, which holds because doors and toilets are placed at the same
        // whole x values.
        return Engine.scene.First(gameObject => gameObject.GetComponent<DoorController>() != null && gameObject.transform.position.x == x).GetComponent<SpriteRenderer>();
    }

    private static List<GameObject> Toilets() {
        return Engine.scene.Where(gameObject => gameObject.GetComponent<Toilet>() != null).ToList();
    }

    private static string Layout() {
        return string.Join(",", Toilets().Select(toilet => toilet.tag));
    }

    private static float CleanStallX() {
        // The first clean toilet in scene order; with none, the call on null throws.
        return GameObject.FindGameObjectWithTag("CleanToilet").transform.position.x;
    }

    // Stops the stall row from being swapped for the rest of the test.
    private static void KeepLayout() {
        // Destroy only marks the object; the frame that follows removes it at its end.
        Object.Destroy(Object.FindObjectOfType<RandomPrefab>().gameObject);
        Run(1);
    }

    private static void Walk(string axis, Component player, float x) {
        // Steps toward x at full axis speed until within 0.05, giving up after 600 frames; one
        // more frame with the axis released makes the player stop.
        for (int i = 0; i < 600 && Math.Abs(player.transform.position.x - x) > 0.05f; i++) {
            Engine.Axis(axis, Math.Sign(x - player.transform.position.x));
            Engine.Frame();
        }
        Engine.Axis(axis, 0f);
        Engine.Frame();
    }

    private static void TakePaper(string axis, dynamic player) {
        // dynamic lets one helper read itemPaper on either player type; with no paper on the floor
        // the axis stays at 0 while the spawner works, for up to 3000 frames.
        for (int i = 0; i < 3000 && !player.itemPaper; i++) {
            GameObject paper = GameObject.FindGameObjectWithTag("ItemPaper");
            Engine.Axis(axis, paper == null ? 0f : Math.Sign(paper.transform.position.x - player.transform.position.x));
            Engine.Frame();
        }
        Engine.Axis(axis, 0f);
        Engine.Frame();
    }

    private static void Sit(string axis, string vertical, int button, Component player, float x) {
        Walk(axis, player, x);
        // The button puts the player in the doorway, and one frame of Vertical at 1 takes the
        // seat.
        Engine.Press(button);
        Engine.Axis(vertical, 1f);
        Engine.Frame();
        Engine.Axis(vertical, 0f);
    }

    private static void Mash(string axis, int times) {
        for (int i = 0; i < times; i++) {
            // The direction flips every frame, so 10 frames give 10 alternating pushes; holding
            // one direction counts once.
            Engine.Axis(axis, i % 2 == 0 ? 1f : -1f);
            Engine.Frame();
        }
        Engine.Axis(axis, 0f);
        Engine.Frame();
    }

    // Player one takes paper, sits in the leftmost clean stall and mashes out a point.
    private void ScoreOnce() {
        // Uses the first clean stall in scene order, the one CleanStallX finds.
        TakePaper("Horizontal", playerOne);
        Sit("Horizontal", "Vertical", 4, playerOne, CleanStallX());
        Mash("Horizontal", 10);
    }
}
