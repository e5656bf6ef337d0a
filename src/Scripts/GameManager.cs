/*
 * Holds the game's shared static state: the player reference, the stage number and countdown, run
 * totals, and the enemy list and count that other scripts update. Update advances the stage
 * countdown once per second, and ResetStats clears everything for a new run.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameManager : MonoBehaviour
{
    public static GameObject player;
    public static Rigidbody2D rb;
    public static GameManager gameManager;
    public static Vector2 playerPosition;
    [SerializeField] public static List<GameObject> allEnemies = new List<GameObject>();
    public static int stage = 0, stageTimer, totalTime, count = 0, kills;
    public static float totalDamageDealt;
    float timer;

    public List<GameObject> GetColliders()
    {
        return allEnemies;
    }

    void Awake()
    {
        player = GameObject.FindWithTag("Player");
        rb = player.GetComponent<Rigidbody2D>();
        gameManager = this;
        ResetStats();
    }

    void Start()
    {
        player = GameObject.FindWithTag("Player");
        rb = player.GetComponent<Rigidbody2D>();
        gameManager = this;
        ResetStats();
        Cursor.lockState = CursorLockMode.Locked;
    }

    // Update is called once per frame
    void Update()
    {
        playerPosition = player.transform.position;
        // The timer field starts at 0, so the first second of the first stage is counted at once;
        // later stages begin with it at 1.
        if (stageTimer > 0)
        {
            timer -= 1 * Time.deltaTime;
            if (timer <= 0)
            {
                timer = 1;
                stageTimer--;
                // totalTime counts only seconds spent with a stage running.
                totalTime++;
            }
        }
    }

    public void ResetStats()
    {
        player.GetComponent<PlayerStats>().ResetStats();
        stage = 0;
        stageTimer = 0;
        totalTime = 0;
        totalDamageDealt = 0;
        kills = 0;
        count = 0;
        Time.timeScale = 1;
        Cursor.lockState = CursorLockMode.Locked;
        allEnemies = new List<GameObject>();
    }

    public void Quit()
    {
        Application.Quit();
    }

    public void RestartGame()
    {
        // Static fields survive scene loads, so they are reset before reloading scene 0.
        ResetStats();
        SceneManager.LoadScene(0);
        Time.timeScale = 1;
    }
}
