/*
 * Teleports the player to a set destination when E is pressed while this elevator's prompt is
 * showing.
 */
using UnityEngine;

public class ElevatorScript : MonoBehaviour
{
    [SerializeField] private GameObject thisElevator;
    [SerializeField] private Vector3 destination;
    [SerializeField] private GameObject text;
    /// <summary>
    /// Static, so one 1-second cooldown covers every elevator and the arrival elevator cannot send
    /// the player straight back.
    /// </summary>
    private static float timer;
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        if (text.activeSelf && Input.GetKeyDown("e") && timer <= 0)
        {
            GameManager.player.transform.position = destination;
            timer = 1;
        }
        if (timer > 0)
        {
            timer -= 1 * Time.deltaTime;
        }  
    }
    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.tag == "Player")
        {
            text.SetActive(true);
        }
    }

    void OnTriggerExit2D(Collider2D other)
    {
        if (other.gameObject.tag == "Player")
        {
            text.SetActive(false);
        }
    }
}
