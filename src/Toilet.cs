/*
 * Casts two rays from the toilet against the player mask, and whenever the upper ray hits, sets
 * the level manager's fightingPlayers flag according to whether the lower ray also hits.
 */
using UnityEngine;

[RequireComponent(typeof(BoxCollider2D))]
public class Toilet : MonoBehaviour
{
    private LevelManager levelManager;

    public LayerMask playerMask;
    [HideInInspector]
    public RaycastHit2D outToilet;
    [HideInInspector]
    public RaycastHit2D inToilet;

    public float rayLenght;

    private Vector2 rayOrigin;

    void Start()
    {
        // Computed once, so the bottom ray stays where the toilet started even if the toilet
        // moves.
        rayOrigin = new Vector2(transform.position.x, transform.position.y - 2.6f);

        levelManager = FindObjectOfType<LevelManager>().GetComponent<LevelManager>();
    }

    void Update()
    {
        //bottom ray
        outToilet = Physics2D.Raycast(rayOrigin, -Vector2.up, rayLenght, playerMask);
        Debug.DrawRay(rayOrigin,-Vector2.up * rayLenght, Color.red);

        //top ray
        inToilet = Physics2D.Raycast(transform.position, Vector2.up, rayLenght /5f, playerMask);
        Debug.DrawRay(transform.position, Vector2.up * rayLenght / 5f, Color.blue);


        // With nothing above, the flag keeps its last value.
        if(inToilet)
        {
            if (outToilet)
            {
                levelManager. fightingPlayers = true;
                Debug.Log("FightingPlayers: " + levelManager.fightingPlayers);
            }
            else
            {
                levelManager.fightingPlayers = false;
                Debug.Log("FightingPlayers: " + levelManager.fightingPlayers);
            }
        }
    }
}
