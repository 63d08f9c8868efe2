/*
 * Mirrors game state onto HUD sprites every frame. The paper icons follow each player's itemPaper
 * flag. The score icons follow LevelManager.scoreOne and scoreTwo. Start caches those objects, and
 * Update only reads them and sets sprites and visibility.
 */
using UnityEngine;

public class GUIController : MonoBehaviour {

    private LevelManager levelManager;
    private PlayerOne playerOne;
    private PlayerTwo playerTwo;

    /// <summary>
    /// Shared by both players' paper icons; only the sprite swaps, visibility is untouched.
    /// </summary>
    public Sprite itemPaperOff;
    public Sprite itemPaperOn;
    public Sprite score1;
    public Sprite score2;
    public Sprite score3;
    public Sprite score4;
    public Sprite score5;

    public GameObject itemPaperOne;
    public GameObject itemPaperTwo;

    public GameObject objPlayerOne;
    public GameObject objPlayerTwo;

	void Start () {
        levelManager = FindObjectOfType<LevelManager>();
        playerOne = FindObjectOfType<PlayerOne>();
        playerTwo = FindObjectOfType<PlayerTwo>();
	}

	void Update () {

        if (playerOne.itemPaper) {
            itemPaperOne.GetComponent<SpriteRenderer>().sprite = itemPaperOn;
        } else {
            itemPaperOne.GetComponent<SpriteRenderer>().sprite = itemPaperOff;
        }

        // Only a score of 1 turns the renderer on; scores of 2 to 5 rely on it still being on,
        // since scores only rise by one through CountScoreOne. Any other value, such as 0 after a
        // restart or more than 5, hides the icon. Example: scores 0, 1, 2 show hidden, score1,
        // then score2.
        if (levelManager.scoreOne == 1) {

            objPlayerOne.GetComponent<SpriteRenderer>().enabled = true;
            objPlayerOne.GetComponent<SpriteRenderer>().sprite = score1;

		} else if (levelManager.scoreOne == 2 ) {
            objPlayerOne.GetComponent<SpriteRenderer>().sprite = score2;
		} else if (levelManager.scoreOne == 3 ) {
            objPlayerOne.GetComponent<SpriteRenderer>().sprite = score3;
		} else if (levelManager.scoreOne == 4 ) {
            objPlayerOne.GetComponent<SpriteRenderer>().sprite = score4;
		} else if (levelManager.scoreOne == 5) {
            objPlayerOne.GetComponent<SpriteRenderer>().sprite = score5;

        } else {
            objPlayerOne.GetComponent<SpriteRenderer>().enabled = false;

        }

        // Same mapping as for the first player, driven by scoreTwo.
        if (playerTwo.itemPaper) {
            itemPaperTwo.GetComponent<SpriteRenderer>().sprite = itemPaperOn;
        } else {
            itemPaperTwo.GetComponent<SpriteRenderer>().sprite = itemPaperOff;
        }

        // A score above 5 falls into the hiding branch here too.
        if (levelManager.scoreTwo == 1) {

            objPlayerTwo.GetComponent<SpriteRenderer>().enabled = true;
            objPlayerTwo.GetComponent<SpriteRenderer>().sprite = score1;

		} else if (levelManager.scoreTwo == 2 ) {
            objPlayerTwo.GetComponent<SpriteRenderer>().sprite = score2;
		} else if (levelManager.scoreTwo == 3 ) {
            objPlayerTwo.GetComponent<SpriteRenderer>().sprite = score3;
		} else if (levelManager.scoreTwo == 4 ) {
            objPlayerTwo.GetComponent<SpriteRenderer>().sprite = score4;
		} else if (levelManager.scoreTwo == 5) {
            objPlayerTwo.GetComponent<SpriteRenderer>().sprite = score5;

        } else {
            objPlayerTwo.GetComponent<SpriteRenderer>().enabled = false;

        }

    }
}
