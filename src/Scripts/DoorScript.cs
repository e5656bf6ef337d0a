/*
 * Switches between the hub and the stage area when the player presses E at the door. Entering the
 * stage starts a 30-second stage timer, raises GameManager.stage, and swaps the door colliders and
 * camera settings. Leaving needs every counted enemy gone and the timer spent, and it refills
 * health and dashes.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class DoorScript : MonoBehaviour
{
    public GameObject mainHub;
    public GameObject stage;
    public GameObject Text;
    public GameObject mainHubDoor;
    public GameObject stageDoor;
    private void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        if (Text.activeSelf && Input.GetKeyDown("e"))
        {
            if (mainHub.activeSelf)
            {
                mainHubDoor.GetComponent<BoxCollider2D>().enabled = false;
                stageDoor.GetComponent<BoxCollider2D>().enabled = true;
                mainHub.SetActive(false);
                stage.SetActive(true);
                Camera.main.GetComponent<CameraMovment>().StageSettings();
                GameManager.stageTimer = 30;
                GameManager.stage++;
            }
            else if(GameManager.count <= 0 && GameManager.stageTimer <= 0)
            {
                mainHubDoor.GetComponent<BoxCollider2D>().enabled = true;
                stageDoor.GetComponent<BoxCollider2D>().enabled = false;
                mainHub.SetActive(true);
                stage.SetActive(false);
                Camera.main.GetComponent<CameraMovment>().HubSettings();
                GameManager.stageTimer = 0;
                PlayerStats.currentPlayerHealth = PlayerStats.maxPlayerHealth;
                PlayerStats.dashes = 2;
            }
        }
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        // The prompt only appears once the stage is cleared. This also holds in the hub, since
        // returning requires both counters at or below zero and stageTimer is then set to 0.
        if (other.gameObject.tag == "Player" && GameManager.count <= 0 && GameManager.stageTimer <= 0)
        {
            Text.SetActive(true);
        }
    }

    void OnTriggerExit2D(Collider2D other)
    {
        if (other.gameObject.tag == "Player")
        {
            Text.SetActive(false);
        }
    }
}
