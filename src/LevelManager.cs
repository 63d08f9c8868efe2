/*
 * Holds the match state that the player, door and HUD scripts read: the fight flag and both
 * scores. It also runs the pause menu and end screens through Time.timeScale. Start shows the menu
 * and freezes time; the player scripts skip their Update while the scale is 0. Each frame, Update
 * handles menu buttons, then checks for a winner, then handles restart or quit on the end screen.
 * Players raise scores through CountScoreOne and CountScoreTwo.
 */
using UnityEngine;

public class LevelManager : MonoBehaviour {

    private PlayerOne playerOne;
    private PlayerTwo playerTwo;

    /// <summary>
    /// Read by both players and the doors; the players clear it when a fight is won.
    /// </summary>
    [HideInInspector]
    public bool fightingPlayers;

    [HideInInspector]
    public int scoreOne;
    [HideInInspector]
    public int scoreTwo;
    /// <summary>
    /// Compared with ==, which works because scores only grow by one per call.
    /// </summary>
    public int winScore = 3;

    private bool menuOn;
    private bool menuEndOn;
    public SpriteRenderer menuCanvas;
    public SpriteRenderer menuEndOne;
    public SpriteRenderer menuEndTwo;

    private SpriteRenderer menu;
    private SpriteRenderer endOne;
    private SpriteRenderer endTwo;

	void Start () {
        menu = menuCanvas.GetComponent<SpriteRenderer>();
        endOne = menuEndOne.GetComponent<SpriteRenderer>();
        endTwo = menuEndTwo.GetComponent<SpriteRenderer>();
        menuOn = true;
        menuEndOn = false;
        menu.enabled = true;
        endOne.enabled = false;
        endTwo.enabled = false;
		playerOne = FindObjectOfType<PlayerOne>();
		playerTwo = FindObjectOfType<PlayerTwo>();
        // Freezing time here means nothing moves until JoystickButton7 dismisses the menu.
        Time.timeScale = 0;
    }

	void Update () {

        if (Input.GetKeyDown(KeyCode.JoystickButton7) && menuOn) {
            menu.enabled = false;
            menuOn = false;
            Time.timeScale = 1;
        }
        // The same button quits from the menu but opens and pauses it during play.
        if (Input.GetKeyDown(KeyCode.JoystickButton6) && menuOn) {
            Application.Quit();
        } else if (Input.GetKeyDown(KeyCode.JoystickButton6) && !menuOn) {
            menu.enabled = true;
            menuOn = true;
            Time.timeScale = 0;
        }

        // The win check runs every frame, so the end screen stays and time stays frozen while a
        // score equals winScore. If neither player has won, both end screens are hidden each
        // frame.
        if (scoreOne == winScore) {
            endOne.enabled = true;
            Debug.Log("Player One Won");
            menuEndOn = true;
            Time.timeScale = 0;
        } else if (scoreTwo == winScore) {
            endTwo.enabled = true;
            Debug.Log("Player Two Won");
            menuEndOn = true;
            Time.timeScale = 0;
        } else {
            endOne.enabled = false;
            endTwo.enabled = false;
            menuEndOn = false;
        }

        // Restart resets scores, every player flag here and each player's sprite visibility, but
        // not each player's shaking direction flags.
        if (menuEndOn) {
            // Keeps time frozen even if the menu button unpaused it this frame.
            Time.timeScale = 0;
            if (Input.GetKeyDown(KeyCode.JoystickButton7)) {
                // Zeroing the scores makes the next frame's check take the else branch, which
                // hides the end screens.
                scoreOne = 0;
                scoreTwo = 0;
                menuEndOn = false;
                Time.timeScale = 1;
                // startPos was captured in each player's Start, so players return to where the
                // scene placed them.
                playerOne.transform.position = playerOne.startPos;
                playerTwo.transform.position = playerTwo.startPos;
                playerOne.GetComponent<SpriteRenderer>().enabled = true;
                playerTwo.GetComponent<SpriteRenderer>().enabled = true;
                playerOne.blockedInToilet = false;
                playerTwo.blockedInToilet = false;
                playerOne.sittingInToilet = false;
                playerTwo.sittingInToilet = false;
                playerOne.openDoor = false;
                playerTwo.openDoor = false;
                playerOne.itemPaper = false;
                playerTwo.itemPaper = false;
                playerOne.shaking = 0;
                playerTwo.shaking = 0;
                playerOne.fightingScore = 0;
                playerTwo.fightingScore = 0;
                fightingPlayers = false;
            } else if (Input.GetKeyDown(KeyCode.JoystickButton6)) {
                Application.Quit();
            }
        }

    }

    /// <summary>
    /// Called by a player when its shake count or fight count reaches the limit.
    /// </summary>
    public void CountScoreOne() {
        scoreOne++;
    }

    public void CountScoreTwo() {
        scoreTwo++;
    }
}
