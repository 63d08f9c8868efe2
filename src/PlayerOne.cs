/*
 * Runs the first player each frame. It reads the "Horizontal" and "Vertical" axes to walk at the
 * start height. An upward ray finds a toilet, and JoystickButton4 opens or closes its door.
 * Holding up with the door open and paper in hand seats the player in a clean toilet. Alternating
 * left and right then builds a count, and reaching shakingMax scores a point. When LevelManager
 * flags a fight, the same alternation feeds fightingScore, and the winner resets both players.
 * State is shared through public fields that PlayerTwo, DoorController, GUIController and
 * LevelManager read and write.
 */
using UnityEngine;

[RequireComponent(typeof(BoxCollider2D))]
[RequireComponent(typeof(Rigidbody2D))]
public class PlayerOne : MonoBehaviour {

    private LevelManager levelManager;
    private PlayerTwo playerTwo;
    /// <summary>
    /// Both toiletRay and shakeRay hit only these layers.
    /// </summary>
    public LayerMask toiletMask;
    public LayerMask otherPlayerMask;

    public float triggerRayLenght;
    public float shakeRayLenght;

    /// <summary>
    /// Number of counted alternations; reaching shakingMax scores and zeroes it.
    /// </summary>
    [HideInInspector]
    public int shaking;
    [HideInInspector]
    public int fightingScore;
    /// <summary>
    /// Also the threshold for fightingScore, so shaking and fighting need the same count.
    /// </summary>
    public int shakingMax;
    public float moveSpeed = 5f;
    [HideInInspector]
    public Vector2 otherPlayerRayOrigin;

    [HideInInspector]
    public Vector3 startPos;

    [HideInInspector]
    public Vector2 input;

    [HideInInspector]
    public float shake;
    [HideInInspector]
    public float fighting;

    /// <summary>
    /// Both start true, so the first push either way counts; after that only the opposite direction
    /// counts. Example: right, right, left adds 2.
    /// </summary>
    private bool leftShake = true;
    private bool rightShake = true;

    /// <summary>
    /// Read by DoorController to pick the door sprite.
    /// </summary>
    [HideInInspector]
    public bool openDoor;
    [HideInInspector]
    public bool blockedInToilet;
    [HideInInspector]
    public bool sittingInToilet;
    /// <summary>
    /// Needed to sit; cleared when the player sits. GUIController shows it.
    /// </summary>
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
        playerTwo = FindObjectOfType<PlayerTwo>();
        audio = GetComponent<AudioSource>();
        anim = GetComponent<Animator>();

    }

    void Update () {

        // Input waits while the game is paused through Time.timeScale.
        if (Time.timeScale == 0) {
            return;
        }

        // Checked before movement, so the door logic below uses this ray even if the player moves
        // this frame.
        RaycastHit2D toiletRay = Physics2D.Raycast(transform.position, Vector2.up, triggerRayLenght, toiletMask);

        input = new Vector2(Input.GetAxisRaw("Horizontal"), Input.GetAxisRaw("Vertical"));

        if (input.x != 0) {
            moveAnim = true;
        } else if (input.x == 0) {
            Debug.Log("Stoje");
            moveAnim = false;
        }

        // The Animator parameter "Speed" is a bool here, true while there is horizontal input.
        anim.SetBool("Speed", moveAnim);

        // Walking needs y exactly equal to startPos.y, so at door height (-3.5 or -4) the velocity
        // is zeroed. The clamp keeps x within -10 to 10, and building a Vector3 from two values
        // also sets z to 0.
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

        // The door can be used from the start height or from -3.5, the height set when the door
        // opens. After closing at -4, this test fails unless startPos.y is -4, and the else branch
        // snaps the player back to the start height.
        if ((transform.position.y == startPos.y && toiletRay) || transform.position.y == -3.5f && toiletRay) {

            if (!openDoor) {
                if (Input.GetKeyDown(KeyCode.JoystickButton4)) {
                    openDoor = true;
                    audio.clip = doorOpenSound;
                    audio.Play();
                    // Clears up input so the same frame's up press can't also seat the player
                    // below.
                    input.y = 0f;
                    // Sorting order 9 draws the player behind renderers at order 10 on the same
                    // layer; closing or leaving restores 10.
                    transform.position = new Vector3 (transform.position.x, -3.5f);
                    GetComponent<SpriteRenderer>().sortingOrder = 9;

                    // Play on the same AudioSource restarts with the new clip, so a toilet sound
                    // replaces the door sound.
                    if (toiletRay.collider.tag == "CleanToilet") {
                        audio.clip = cleanToiletSound;
                        audio.Play();
                    }

                    if (toiletRay.collider.tag == "ManToilet") {
                        audio.clip = oldManSound;
                        audio.Play();
                    }
                }
            } else if ((Input.GetKeyDown(KeyCode.JoystickButton4)) && !levelManager.fightingPlayers) {
                openDoor = false;
                audio.clip = closeDoorSound;
                audio.Play();
                transform.position = new Vector3(transform.position.x, -4f);
                GetComponent<SpriteRenderer>().sortingOrder = 10;
            }

            // Needs full up input, an open door, paper and no fight. Only a "CleanToilet" seats
            // the player: they move to y 0, are hidden, and are marked blocked so the else branch
            // below won't pull them back to the start height.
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

        // shakeRay is cast from the position after this frame's moves; the other-player ray starts
        // 3 units lower and reaches triggerRayLenght plus 2.
        RaycastHit2D shakeRay = Physics2D.Raycast(transform.position, Vector2.up, shakeRayLenght, toiletMask);
        otherPlayerRayOrigin = new Vector2(transform.position.x, transform.position.y - 3f);
        RaycastHit2D otherPlayerRay = Physics2D.Raycast(otherPlayerRayOrigin, Vector2.up, triggerRayLenght + 2f, otherPlayerMask);

        if (!levelManager.fightingPlayers) {
            // Counting depends only on the two rays, not on sittingInToilet.
            if (shakeRay && !otherPlayerRay) {
                shake = Input.GetAxisRaw("Horizontal");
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
                // Reaching the limit scores, shows the player and unblocks them. It also clears
                // the other player's sitting flag. Position isn't reset here; the next frame's
                // else branch returns the player to the start height.
                if (shaking >= shakingMax) {
                    levelManager.CountScoreOne();
                    GetComponent<SpriteRenderer>().enabled = true;
                    blockedInToilet = false;
                    openDoor = false;
                    sittingInToilet = false;
                    playerTwo.sittingInToilet = false;
                    shaking = 0;
                    audio.clip = resetSound;
                    audio.Play();
                }
            }
        } else if (levelManager.fightingPlayers) {

            // Shake progress is lost when both rays hit during a fight. Fight counting below
            // doesn't check either ray.
            if (shakeRay && otherPlayerRay) {
                shaking = 0;
            }

            fighting = Input.GetAxisRaw("Horizontal");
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
            // The winner sends both players to their start positions and clears both sets of door
            // flags. Both fight counts are zeroed so no partial count carries into the next fight.
            if (fightingScore >= shakingMax) {
                transform.position = startPos;
                playerTwo.transform.position = playerTwo.startPos;
                GetComponent<SpriteRenderer>().enabled = true;
                playerTwo.GetComponent<SpriteRenderer>().enabled = true;
                blockedInToilet = false;
                openDoor = false;
                sittingInToilet = false;
                playerTwo.sittingInToilet = false;
                playerTwo.openDoor = false;
                playerTwo.blockedInToilet = false;
                levelManager.fightingPlayers = false;
                levelManager.CountScoreOne();
                fightingScore = 0;
                shaking = 0;
                playerTwo.fightingScore = 0;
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
    /// Only plays the pickup clip; no flag changes here.
    /// </summary>
    private void OnTriggerEnter2D(Collider2D other) {
        if (other.gameObject.tag == "ItemPaper") {
            audio.clip = pickUpSound;
            audio.Play();
        }
    }
}
