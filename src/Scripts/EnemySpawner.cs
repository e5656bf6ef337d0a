/*
 * Spawns batches of random enemies at a random spawn point while a stage is running, with batch
 * size and spawn pace growing with GameManager.stage.
 */
using UnityEngine;

public class EnemySpawner : MonoBehaviour
{
    public GameObject[] spawnPoints;
    [SerializeField] private GameObject[] spawns = new GameObject[3];
    public float spawnDelay = 4f;
    public GameObject dice, chip, card;
    private int batch = 1;
    private float timer;
    int randomEnemy, pickSpawner;
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        Timer();
        if(GameManager.stage <= 60)
        {
            // stage / 30 is integer division. With spawnDelay 4, spawns come about every 4 seconds
            // before stage 30, every 3 from stage 30, and every 2 from stage 60 on.
            if (timer <= GameManager.stage / 30 && GameManager.stageTimer > 0)
            {
                SpawnEnemy();
            }
        }
        else if(timer <= 2 && GameManager.stageTimer > 0)
        {
            SpawnEnemy();
        }       
    }

    private void SpawnEnemy()
    {
        // Batch odds come from one 0-99 roll. From stage 30: 31% three, 50% two, 19% one. From
        // stage 20: 11%, 30%, 59%. From stage 10: 21% two, otherwise one.
        if (GameManager.stage >= 30)
        {
            int luck = Random.Range(0, 100);
            if(luck <= 30)
            {
                batch = 3;
            }
            else if(luck <= 80)
            {
                batch = 2;
            }
            else
            {
                batch = 1;
            }
        }
        else if(GameManager.stage >= 20)
        {
            int luck = Random.Range(0, 100);
            if (luck <= 10)
            {
                batch = 3;
            }
            else if (luck <= 40)
            {
                batch = 2;
            }
            else
            {
                batch = 1;
            }
        }
        else if (GameManager.stage >= 10)
        {
            int luck = Random.Range(0, 100);
            if (luck <= 20)
            {
                batch = 2;
            }
            else
            {
                batch = 1;
            }
        }
        else
        {
            batch = 1;
        }
        pickSpawner = Random.Range(0, spawnPoints.Length);
        for (int i = 0; i < batch; i++)
        {
            // A point within 10 units of the player spawns nothing and leaves the timer unreset,
            // so a new random point is tried next frame.
            if(Vector2.Distance(spawnPoints[pickSpawner].transform.position, GameManager.player.transform.position) > 10)
            {
                randomEnemy = Random.Range(0, 3);
                // The integer Random.Range(-1, 1) gives an x offset of -1 or 0.
                Instantiate(spawns[randomEnemy], new Vector2(spawnPoints[pickSpawner].transform.position.x + Random.Range(-1, 1), spawnPoints[pickSpawner].transform.position.y), transform.rotation);
                timer = spawnDelay;
                GameManager.count++;
            }
        }
    }

    private void Timer()
    {
        if(timer > 0)
        {
            timer -= 1 * Time.deltaTime;
        }
    }

}
