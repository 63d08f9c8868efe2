/*
 * Keeps one randomly chosen cabin prefab in the scene and swaps it for a different one every 5 to
 * 9 seconds. The countdown pauses while either player has a door open. Start builds the list and
 * spawns the first cabin, and Update replaces the Cabin-tagged object and then looks up the
 * players again.
 */
using System.Collections.Generic;
using UnityEngine;

public class RandomPrefab : MonoBehaviour
{
    PlayerOne playerOne;
    PlayerTwo playerTwo;

    public GameObject Prefab1;
    public GameObject Prefab2;
    public GameObject Prefab3;
    public GameObject Prefab4;
    public GameObject Prefab5;
    public GameObject Prefab6;
    public GameObject Prefab7;
    public GameObject Prefab8;
    public GameObject Prefab9;
    public float myTimer;

    List<GameObject> prefabList = new List<GameObject>();
    private int prevIndex;
    private int prefabIndex;

    void Start()
    {
        playerOne = FindObjectOfType<PlayerOne>();
        playerTwo = FindObjectOfType<PlayerTwo>();
        myTimer = Random.Range(5, 10);

        prefabList.Add(Prefab1);
        prefabList.Add(Prefab2);
        prefabList.Add(Prefab3);
        prefabList.Add(Prefab4);
        prefabList.Add(Prefab5);
        prefabList.Add(Prefab6);
        prefabList.Add(Prefab7);
        prefabList.Add(Prefab8);
        prefabList.Add(Prefab9);
        prefabIndex = Random.Range(0, prefabList.Count);
        Instantiate(prefabList[prefabIndex]);


    }

    void Update()
    {
        if (playerOne.openDoor || playerTwo.openDoor)
        {
            Debug.Log("Czas STOP");
            // Pinning the timer at 1 each frame keeps it from reaching zero while a door is open,
            // and the countdown resumes from 1 once both doors close.
            myTimer = 1f;
        }
        else if (!playerOne.openDoor || !playerTwo.openDoor)
        {
            Debug.Log("Czas START");
        }

        if (myTimer > 0)
        {
            myTimer -= Time.deltaTime;
        }

        if (myTimer <= 0f)
        {

            prevIndex = prefabIndex;
            Destroy(GameObject.FindGameObjectWithTag("Cabin"));

            prefabIndex = Random.Range(0, prefabList.Count);
            // Rerolls until the index differs from the previous one, so the same cabin never
            // appears twice in a row; with nine entries, each roll has a one-in-nine chance of
            // repeating.
            while (prefabIndex == prevIndex)
            {
                prefabIndex = Random.Range(0, prefabList.Count);
            }
            
            Instantiate(prefabList[prefabIndex]);

            playerOne = FindObjectOfType<PlayerOne>();
            playerTwo = FindObjectOfType<PlayerTwo>();

            myTimer = Random.Range(5, 10);
        }

    }
}
