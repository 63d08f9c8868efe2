/*
 * Places a paper item at a random horizontal offset, removes an ItemPaper-tagged object after a
 * short countdown, and gives the item to whichever player touches it.
 */
using UnityEngine;


public class RandomItemDestroy : MonoBehaviour
{
    PlayerOne playerOne;
    PlayerTwo playerTwo;
    public float myTimer;

    private float randomX;
    

    void Start()
    {
        randomX = Random.Range(-9f, 9f);

        playerOne = FindObjectOfType<PlayerOne>();
        playerTwo = FindObjectOfType<PlayerTwo>();

        // The integer overload excludes the upper bound, so this always yields 2 seconds.
        myTimer = Random.Range(2, 3);

        transform.Translate(randomX, 0, 0);
    }

    void Update()
    {
        if (myTimer > 0)
        {
            myTimer -= Time.deltaTime;
        }

        if (myTimer <= 0f)
        {
            Debug.Log("ZNIKA");
            // Once the timer reaches zero, this runs every frame and destroys whatever
            // ItemPaper-tagged object the lookup returns.
            Destroy(GameObject.FindGameObjectWithTag("ItemPaper"));
        }


        if (transform.position.y <= -4.4f)
        {
            // Clamps the fall at y = -4.4, and z becomes 0.
            transform.position = new Vector3(transform.position.x, -4.4f);
        }
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.tag == "PlayerOne")
        {
            playerOne.itemPaper = true;
            Debug.Log("Papier? " + playerOne.itemPaper);
            Destroy(gameObject);
        }
        else if (other.gameObject.tag == "PlayerTwo")
        {
            playerTwo.itemPaper = true;
            Debug.Log("Papier? " + playerTwo.itemPaper);
            Destroy(gameObject);
        }

    }
}
