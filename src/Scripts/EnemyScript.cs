/*
 * Runs an enemy's hitbox: it scales stats by stage, registers in GameManager.allEnemies, and takes
 * and deals damage. On death it drops a coin and destroys the parent body. Every removal path also
 * lowers GameManager.count, which DoorScript reads to allow leaving the stage.
 */
using UnityEngine;

public class EnemyScript : MonoBehaviour
{
    public EnemyData enemyData;
    [SerializeField] private float enemyHealth;
    public GameObject parent;
    private float enemyDamage;
    public bool enemyCanBeHit;
    [SerializeField] private GameObject commonCoin, rareCoin, legendaryCoin;
    private float aoeTimer;
    private float timer;
    void Start()
    {
        SetStats();
        GameManager.allEnemies.Add(gameObject);
    }
    void OnAwake()
    {
        SetStats();
    }
    void Update()
    {
        // Ends the red hit flash set by TakeDamage once its 0.25-second timer runs out.
        if(timer > 0)
        {
            timer -= 1 * Time.deltaTime;
            if(timer < 0)
            {
                timer = 0;
                parent.GetComponent<SpriteRenderer>().color = new Color(255, 255, 255);
            }
        }
        // The area tick only runs while unpaused. aoeTimer keeps falling while the player is out
        // of range, so a hit lands at once on coming within 7 units, then at most once per second.
        if(PlayerStats.playerAOEDamage > 0 && Time.timeScale == 1)
        {
            aoeTimer -= 1 * Time.deltaTime;
            if (aoeTimer <= 0 && Vector2.Distance(GameManager.player.transform.position, gameObject.transform.position) <= 7)
            {
                TakeDamage(PlayerStats.playerDamage * PlayerStats.playerAOEDamage);
                aoeTimer = 1;
            }
            

        }
    }

    void LateUpdate()
    {
        // Falling off the map removes the enemy without counting a kill or dropping a coin.
        if(parent.transform.position.y < -10)
        {
            GameManager.allEnemies.Remove(gameObject);
            GameManager.count--;
            Destroy(parent);
        }
    }

    private void SetStats()
    {
        // Example: base health 10 gives 10 + 10^0 = 11 at stage 1 and 10 + 10^1 = 20 at stage 10.
        // The float cast keeps integer division from flattening the exponent to 0; damage reaches
        // base + base at stage 13.
        enemyHealth = Mathf.RoundToInt(enemyData.enemyHealth + Mathf.Pow(enemyData.enemyHealth, (float)(GameManager.stage - 1) / 9));
        enemyDamage = Mathf.RoundToInt(enemyData.enemyDamage + Mathf.Pow(enemyData.enemyDamage, (float)(GameManager.stage - 1) / 12));
    }

    public void TakeDamage(float amount)
    {
        enemyHealth -= amount;
        GameManager.totalDamageDealt += amount;
        parent.GetComponent<SpriteRenderer>().color = new Color(255, 0, 0);
        timer = .25f;
        if (enemyHealth <= 0)
        {
            GameManager.allEnemies.Remove(gameObject);
            SpawnCoin();
            GameManager.kills++;
            GameManager.count--;
            Destroy(parent);
        }
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.tag == "Player")
        {
            GameManager.player.GetComponent<PlayerStats>().TakeDamage(enemyDamage);
        }
        
    }
    public void BatAttack()
    {
        GameManager.player.GetComponent<PlayerStats>().TakeDamage(enemyDamage);
    }
    public void CardLauncherAttack()
    {
        GameManager.player.GetComponent<PlayerStats>().TakeDamage(enemyDamage);
    }
    private void SpawnCoin()
    {
        // Two 0-99 rolls decide the drop: the first drops a coin at all when at or below
        // playerLuck, and the second picks the tier. At luck 20 the thresholds are 5 and 25, so 6
        // of 100 rolls give legendary and 20 give rare.
        int spawnChance = Random.Range(0, 100);
        if(spawnChance <= PlayerStats.playerLuck)
        {
            spawnChance = Random.Range(0, 100);
            if (spawnChance <= 5 + ((PlayerStats.playerLuck - 20) / 5))
            {
                Instantiate(legendaryCoin, parent.transform.position, transform.rotation);
            }
            else if (spawnChance <= 25 + ((PlayerStats.playerLuck - 20) / 10))
            {
                Instantiate(rareCoin, parent.transform.position, transform.rotation);
            }
            else
            {
                Instantiate(commonCoin, parent.transform.position, transform.rotation);
            }
        }
        
    }
}
