/*
 * Runs the second player: the same walk, door, sit, shake and fight rules as the first player. It
 * uses the "HorizontalTwo" and "VerticalTwo" axes and JoystickButton5, and reports to LevelManager
 * through CountScoreTwo. Public flags let PlayerOne, DoorController, GUIController and
 * LevelManager read and reset this player, and Update writes some of PlayerOne's fields directly.
 * Its fight branch runs only while the other-player ray hits.
 */
using UnityEngine;

[RequireComponent(typeof(BoxCollider2D))]
[RequireComponent(typeof(Rigidbody2D))]
public class PlayerTwo : MonoBehaviour {

    private LevelManager levelManager;
    private PlayerOne playerOne;
    /// <summary>
    /// Layers for toiletRay and shakeRay.
    /// </summary>
    public LayerMask toiletMask;
    /// <summary>
    /// Layers the ray from below the player checks for the first player.
    /// </summary>
    public LayerMask otherPlayerMask;

    public float triggerRayLenght;
    public float shakeRayLenght;

    /// <summary>
    /// Count of alternating pushes; reaching shakingMax scores and zeroes it.
    /// </summary>
    [HideInInspector]
    public int shaking;
    [HideInInspector]
    public int fightingScore;
    /// <summary>
    /// Limit shared by shaking and fightingScore.
    /// </summary>
    public int shakingMax;
    public float moveSpeed = 5f;

    [HideInInspector]
    public Vector2 otherPlayerRayOrigin;

    /// <summary>
    /// Captured in Start; walking needs this exact y, and resets move the player back here.
    /// </summary>
    [HideInInspector]
    public Vector3 startPos;

    [HideInInspector]
    public Vector2 input;

    [HideInInspector]
    public float shake;
    [HideInInspector]
    public float fighting;

    /// <summary>
    /// Both true at first, so either direction counts first; afterwards pushes must alternate.
    /// Example: left, left, right counts 2.
    /// </summary>
    private bool leftShake = true;
    private bool rightShake = true;

    /// <summary>
    /// DoorController reads this to show the open sprite.
    /// </summary>
    [HideInInspector]
    public bool openDoor;
    [HideInInspector]
    public bool blockedInToilet;
    /// <summary>
    /// Makes DoorController show the closed door even while openDoor is set.
    /// </summary>
    [HideInInspector]
    public bool sittingInToilet;
    [HideInInspector]
    public bool itemPaper;

    private AudioSource audio;
    public AudioClip doorOpenSound;
    public AudioClip closeDoorSound;
    public AudioClip cleanToiletSound;
    public AudioClip fightSound;
    public AudioClip resetSound;
    public AudioClip fartLeft;
    public AudioClip fartRight;
    public AudioClip oldManSound;
    public AudioClip pickUpSound;

    private Animator anim;
    private bool moveAnim;

    void Start () {
        startPos = transform.position;
        levelManager = FindObjectOfType<LevelManager>();
        playerOne = FindObjectOfType<PlayerOne>();
        audio = GetComponent<AudioSource>();
        anim = GetComponent<Animator>();

    }

    void Update () {

        // Input waits while the game is paused through Time.timeScale.
        if (Time.timeScale == 0) {
            return;
        }

        // Cast from the position before this frame's moves.
        RaycastHit2D toiletRay = Physics2D.Raycast(transform.position, Vector2.up, triggerRayLenght, toiletMask);

        input = new Vector2(Input.GetAxisRaw("HorizontalTwo"), Input.GetAxisRaw("VerticalTwo"));

        if (input.x != 0) {
            moveAnim = true;
        } else if (input.x == 0) {
            moveAnim = false;
        }

        anim.SetBool("Speed", moveAnim);

        // Walking is allowed only at the exact start height.
        if ((input.x > 0) && transform.position.y == startPos.y || (input.x < 0) && transform.position.y == startPos.y) {

            GetComponent<Rigidbody2D>().velocity = new Vector2(input.x * moveSpeed, 0);
            if (transform.position.x > 10f) {
                transform.position = new Vector3(10f, transform.position.y);
            } else if (transform.position.x < -10f) {
                transform.position = new Vector3(-10f, transform.position.y);
            }

        } else {
            GetComponent<Rigidbody2D>().velocity = new Vector2(0, 0);
        }

        // True at the start height or at -3.5, the open-door height. After a close at -4, the else
        // branch restores the start height unless the player is blocked.
        if ((transform.position.y == startPos.y && toiletRay) || transform.position.y == -3.5f && toiletRay) {

            if (!openDoor) {
                if (Input.GetKeyDown(KeyCode.JoystickButton5)) {
                    openDoor = true;
                    audio.clip = doorOpenSound;
                    audio.Play();
                    // Stops this frame's up input from also seating the player.
                    input.y = 0f;
                    transform.position = new Vector3 (transform.position.x, -3.5f);
                    // Order 9 puts the player behind order-10 renderers on the same layer.
                    GetComponent<SpriteRenderer>().sortingOrder = 9;
                    // Replaces the door clip, since Play restarts the source with whatever clip is
                    // set.
                    if (toiletRay.collider.tag == "CleanToilet") {
                        audio.clip = cleanToiletSound;
                        audio.Play();
                    }

                    if (toiletRay.collider.tag == "ManToilet") {
                        audio.clip = oldManSound;
                        audio.Play();
                    }
                }
            } else if ((Input.GetKeyDown(KeyCode.JoystickButton5)) && !levelManager.fightingPlayers) {
                openDoor = false;
                audio.clip = closeDoorSound;
                audio.Play();
                transform.position = new Vector3(transform.position.x, -4f);
                GetComponent<SpriteRenderer>().sortingOrder = 10;
            }

            // Up must reach 1, the door must be open and the player must hold paper outside a
            // fight. Only "CleanToilet" seats: y 0, hidden, blocked and paper used up.
            if ((openDoor) && input.y >= 1f && !sittingInToilet) {
                if (input.y > 0f && !levelManager.fightingPlayers && itemPaper) {
                    if (toiletRay.collider.tag == "CleanToilet") {
                        transform.position = new Vector3(transform.position.x, 0f);
                        GetComponent<SpriteRenderer>().enabled = false;
                        sittingInToilet = true;
                        blockedInToilet = true;
                        itemPaper = false;
                    } else if (toiletRay.collider.tag == "DirtyToilet") {
                        Debug.Log("Zjebałeś");
                    } else if (toiletRay.collider.tag == "ManToilet") {
                        Debug.Log("Zjebałeś");
                    }
                } else if (input.y > 0 && levelManager.fightingPlayers) {
                        transform.position = transform.position;
                }
            }
        } else if (!blockedInToilet) {
            transform.position = new Vector3(transform.position.x, startPos.y);
            GetComponent<SpriteRenderer>().sortingOrder = 10;
        }

        // Cast after movement; the other-player ray starts 3 units below and reaches
        // triggerRayLenght plus 2.
        RaycastHit2D shakeRay = Physics2D.Raycast(transform.position, Vector2.up, shakeRayLenght, toiletMask);
        otherPlayerRayOrigin = new Vector2(transform.position.x, transform.position.y - 3f);
        RaycastHit2D otherPlayerRay = Physics2D.Raycast(otherPlayerRayOrigin, Vector2.up, triggerRayLenght + 2f, otherPlayerMask);

        if (!levelManager.fightingPlayers) {
            // Counting needs shakeRay and no other-player hit; sittingInToilet isn't checked.
            if (shakeRay && !otherPlayerRay) {
                shake = Input.GetAxisRaw("HorizontalTwo");
                if (shake >= 0.5 && leftShake) {
                    ShakePlus();
                    leftShake = false;
                    rightShake = true;
                    audio.clip = fartLeft;
                    audio.Play();
                } else if (shake <= -0.5 && rightShake) {
                    ShakePlus();
                    leftShake = true;
                    rightShake = false;
                    audio.clip = fartRight;
                    audio.Play();
                }
                // The flags clear before the score is counted; both happen in the same frame. The
                // position stays at y 0 until the next frame's else branch moves it to the start
                // height.
                if (shaking >= shakingMax) {
                    blockedInToilet = false;
                    GetComponent<SpriteRenderer>().enabled = true;
                    openDoor = false;
                    sittingInToilet = false;
                    playerOne.sittingInToilet = false;
                    shaking = 0;
                    audio.clip = resetSound;
                    audio.Play();
                    levelManager.CountScoreTwo();
                }

            }
        } else if (levelManager.fightingPlayers && otherPlayerRay) {
                shaking = 0;

                fighting = Input.GetAxisRaw("HorizontalTwo");
                if (fighting >= 0.5 && leftShake) {
                    FightingPlus();
                    leftShake = false;
                    rightShake = true;
                    audio.clip = fartLeft;
                    audio.Play();
                } else if (fighting <= -0.5 && rightShake) {
                    FightingPlus();
                    leftShake = true;
                    rightShake = false;
                    audio.clip = fartRight;
                    audio.Play();
                }
                // Sends both players home, clears both players' door flags, ends the fight and
                // scores. Both fight counts are zeroed.
                if (fightingScore >= shakingMax) {
                    transform.position = startPos;
                    playerOne.transform.position = playerOne.startPos;

                    GetComponent<SpriteRenderer>().enabled = true;
                    playerOne.GetComponent<SpriteRenderer>().enabled = true;
                    blockedInToilet = false;
                    openDoor = false;
                    sittingInToilet = false;
                    playerOne.sittingInToilet = false;
                    playerOne.openDoor = false;
                    playerOne.blockedInToilet = false;
                    levelManager.fightingPlayers = false;
                    levelManager.CountScoreTwo();
                    fightingScore = 0;
                    shaking = 0;
                    playerOne.fightingScore = 0;
                }

            }

    }

    private void ShakePlus() {
        shaking++;
    }

    private void FightingPlus() {
        fightingScore++;
    }

    /// <summary>
    /// Plays the pickup clip only; itemPaper is not set here.
    /// </summary>
    private void OnTriggerEnter2D(Collider2D other) {
        if (other.gameObject.tag == "ItemPaper") {
            audio.clip = pickUpSound;
            audio.Play();
        }
    }
}
