/*
 * Keeps the camera on the player's x, clamped between two bounds, while holding its own y.
 * HubSettings and StageSettings swap the bounds, zoom and height when DoorScript changes area.
 */
using UnityEngine;

public class CameraMovment : MonoBehaviour
{
    public float leftBound, rightBound;
    private GameObject player;
    private Vector3 newPosition;
    // Start is called before the first frame update
    void Start()
    {
        player = GameObject.FindWithTag("Player");
        
    }

    // Update is called once per frame
    void Update()
    {
        newPosition = new Vector3(player.transform.position.x, transform.position.y, -1);
        // Example: in a stage, a player at x = 60 leaves the camera at x = 49.8.
        if (player.transform.position.x < leftBound)
        {
            newPosition = new Vector3(leftBound, transform.position.y, -1);
        }
        if (player.transform.position.x > rightBound)
        {
            newPosition = new Vector3(rightBound, transform.position.y, -1);
        }
        transform.position = newPosition;
    }

    public void HubSettings()
    {
        rightBound = 1.25f;
        leftBound = -1.25f;
        GetComponent<Camera>().orthographicSize = 7.5f;
        // Update never changes y, so the height set here stays until the next switch.
        transform.position = new Vector3(transform.position.x, 0, -1);
    }

    public void StageSettings()
    {
        rightBound = 49.8f;
        leftBound = 2.8f;
        GetComponent<Camera>().orthographicSize = 10f;
        transform.position = new Vector3(transform.position.x, 2.5f, -1);
    }
}
