/*
 * Keeps one item on screen and swaps it on a random timer. Start fills a list with the two prefabs
 * and spawns one at random. Update counts the timer down; at zero it destroys the object tagged
 * "ItemPaper", spawns a new random prefab and draws a new delay.
 */
using System.Collections.Generic;
using UnityEngine;

public class RandomItem : MonoBehaviour {

    public GameObject Prefab1;
    public GameObject Prefab2;

    void Start () {

        // The float Range includes both ends, so the delay is 3.5 to 6 seconds.
        myTimer = Random.Range(3.5f, 6f);

        prefabList.Add(Prefab1);
        prefabList.Add(Prefab2);

        // The int Range excludes its max, so this gives 0 or 1.
        int randomPrefab = Random.Range(0, 2);
        Instantiate(prefabList[randomPrefab]);

	}

	void Update () {

        if (myTimer > 0){
            // deltaTime is scaled, so the countdown stops while timeScale is 0.
            myTimer -= Time.deltaTime;
        }

        if (myTimer <= 0){
            Debug.Log("ZMIANA");
            Destroy(GameObject.FindGameObjectWithTag("ItemPaper"));
            int randomPrefab = Random.Range(0, 2);
            Instantiate(prefabList[randomPrefab]);
            myTimer = Random.Range(3.5f, 6f);
        }

    }

    public float myTimer;
    /// <summary>
    /// Filled in Start and indexed in Update, so Start must run first.
    /// </summary>
    List<GameObject> prefabList = new List<GameObject>();
}
