/*
 * Shows a door open or closed depending on the player standing below it. Start caches the
 * LevelManager and both players. Each FixedUpdate casts a downward ray and reads the hit player's
 * openDoor and sittingInToilet flags to pick the sprite. With nobody below and no fight, the door
 * closes and returns to the rotation saved in Start. During a fight with a player below, it starts
 * a tilting coroutine.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DoorController : MonoBehaviour {

    public LayerMask doorMask;
    private LevelManager levelManager;
    private PlayerOne playerOne;
    private PlayerTwo playerTwo;

    public Sprite doorOpen;
    public Sprite doorClosed;

    public float doorRayLenght;

    private Quaternion startRot;

    void Start () {
        startRot = transform.rotation;
        levelManager = FindObjectOfType<LevelManager>();
        playerOne = FindObjectOfType<PlayerOne>();
        playerTwo = FindObjectOfType<PlayerTwo>();
    }

    void FixedUpdate() {

        // Only colliders on doorMask layers within doorRayLenght count, so a player elsewhere
        // leaves the door alone.
        RaycastHit2D doorRay = Physics2D.Raycast(transform.position, -Vector2.up, doorRayLenght, doorMask);

        if (doorRay) {

            if (doorRay.collider.tag == "PlayerOne") {
                if (playerOne.openDoor) {
                    GetComponent<SpriteRenderer>().sprite = doorOpen;
                } else {
                    GetComponent<SpriteRenderer>().sprite = doorClosed;
                }
            }
            if (doorRay.collider.tag == "PlayerTwo") {
                if (playerTwo.openDoor) {
                    GetComponent<SpriteRenderer>().sprite = doorOpen;
                } else {
                    GetComponent<SpriteRenderer>().sprite = doorClosed;
                }
            }
            // These run after the openDoor checks so they win: a seated player still has openDoor
            // true, but the door shows closed.
            if (playerTwo.sittingInToilet && doorRay.collider.tag == "PlayerTwo") {
                GetComponent<SpriteRenderer>().sprite = doorClosed;

            }
            if (playerOne.sittingInToilet && doorRay.collider.tag == "PlayerOne") {
                GetComponent<SpriteRenderer>().sprite = doorClosed;
            }

        }

        if ((!doorRay) && !levelManager.fightingPlayers) {
            GetComponent<SpriteRenderer>().sprite = doorClosed;
            transform.rotation = startRot;
        }
        if (levelManager.fightingPlayers && doorRay) {
            // While both conditions hold, a new coroutine starts on every physics step.
            StartCoroutine("FightDoorOne");
        }
    }

    IEnumerator FightDoorOne() {
        // With t of 1, Lerp returns its target, so the door jumps to the new angle. The coroutine
        // leaves it at the second angle until the no-player branch restores startRot.
        transform.rotation = Quaternion.Lerp(transform.rotation, Quaternion.Euler(transform.rotation.x, transform.rotation.y, 10f), 1);
        yield return new WaitForSeconds(0.3f);
        transform.rotation = Quaternion.Lerp(transform.rotation, Quaternion.Euler(transform.rotation.x, transform.rotation.y, -10f), 1);
        yield return new WaitForSeconds(0.3f);
    }

}
