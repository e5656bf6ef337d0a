/*
 * Handles the player's melee swing and the three coin-powered abilities. Trigger events keep a
 * list of EnemyScript objects inside the attack area, and the swing damages them all at once; the
 * abilities instead act on GameManager.allEnemies. All three abilities share
 * PlayerStats.abilityRecharge, and each spends one coin of its tier.
 */
using System.Collections.Generic;
using UnityEngine;

public class PlayerAttack : MonoBehaviour
{
    [SerializeField] private List<GameObject> enemies = new List<GameObject>();
    public float attackDelay;
    private int enemyCount;
    public List<GameObject> GetColliders()
    {
        return enemies;
    }

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetButton("Fire1") && attackDelay <= 0)
        {
            PlayerMainAttack();
        }
        if (attackDelay > 0)
        {
            attackDelay -= 1 * Time.deltaTime;
            // isAttacking drives the animation and is cleared halfway through the 0.5-second
            // delay, so the swing pose lasts about 0.25 seconds.
            if (attackDelay < .25f)
            {
                PlayerStats.isAttacking = false;
            }
        }

        if (Input.GetKeyDown("q") && PlayerStats.abilityRecharge <= 0 && PlayerStats.commonCoins > 0)
        {
            CommonAbility();
        }

        if (Input.GetKeyDown("r") && PlayerStats.abilityRecharge <= 0 && PlayerStats.rareCoins > 0)
        {
            RareAbility();
        }

        if (Input.GetKeyDown("f") && PlayerStats.abilityRecharge <= 0 && PlayerStats.legendaryCoins > 0)
        {
            enemyCount = GameManager.allEnemies.Count;
            Debug.Log(enemyCount);
            Debug.Log(GameManager.allEnemies.Count);
            LegendaryAbility();
        }
    }

    private void PlayerMainAttack()
    {
        attackDelay = .5f;
        PlayerStats.isAttacking = true;
        if (enemies.Count > 0)
        {
            // One crit roll covers the whole swing; with 0-99 rolls, a crit chance of 5 succeeds
            // on 6 of 100 values.
            if (Random.Range(0, 100) <= PlayerStats.playerCritChance)
            {
                for (int i = 0; i < enemies.Count; i++)
                {
                    enemies[i].GetComponent<EnemyScript>().TakeDamage(PlayerStats.playerDamage * PlayerStats.playerCritMultilier);
                }
            }
            else
            {
                for (int i = 0; i < enemies.Count; i++)
                {
                    enemies[i].GetComponent<EnemyScript>().TakeDamage(PlayerStats.playerDamage);
                }
            }
        }
    }

    private void CommonAbility()
    {
        PlayerStats.abilityRecharge = 10;
        PlayerStats.commonCoins--;
        for (int i = 0; i < GameManager.allEnemies.Count; i++)
        {
            // Pushes each enemy body away from the player's last recorded position, faster to the
            // left (15) than to the right (10).
            if(GameManager.allEnemies[i].GetComponent<EnemyScript>().parent.transform.position.x < GameManager.playerPosition.x)
            {
                GameManager.allEnemies[i].GetComponent<EnemyScript>().parent.GetComponent<Rigidbody2D>().velocity = new Vector2(-15, 0);
            }
            else
            {
                GameManager.allEnemies[i].GetComponent<EnemyScript>().parent.GetComponent<Rigidbody2D>().velocity = new Vector2(10, 0);
            }
        }
    }

    private void RareAbility()
    {
        PlayerStats.abilityRecharge = 10;
        PlayerStats.rareCoins--;
        // Heals half the maximum, capped at the maximum: with a maximum of 20, health 15 goes to
        // 20 and health 5 goes to 15.
        if(PlayerStats.currentPlayerHealth + PlayerStats.maxPlayerHealth/2 > PlayerStats.maxPlayerHealth)
        {
            PlayerStats.currentPlayerHealth = PlayerStats.maxPlayerHealth;
        }
        else
        {
            PlayerStats.currentPlayerHealth += PlayerStats.maxPlayerHealth/2;
        }
    }

    private void LegendaryAbility()
    {
        PlayerStats.abilityRecharge = 10;
        PlayerStats.legendaryCoins--;
        // Copies the list first because TakeDamage removes dying enemies from allEnemies, which
        // would shift the indices mid-loop.
        GameObject[] enemies = new GameObject[GameManager.allEnemies.Count];
        for (int i = 0; i < enemies.Length; i++)
        {
            enemies[i] = GameManager.allEnemies[i];
        }
        for (int i = 0; i < enemies.Length; i++)
        {
            enemies[i].GetComponent<EnemyScript>().TakeDamage(PlayerStats.playerDamage * 10);
        }
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        // Only objects carrying EnemyScript are tracked, each once; exit removes any object and
        // does nothing if it was absent.
        if (!enemies.Contains(other.gameObject) && other.gameObject.GetComponent<EnemyScript>())
        {
            enemies.Add(other.gameObject);
        }
    }

    void OnTriggerExit2D(Collider2D other)
    {
        enemies.Remove(other.gameObject);
    }
}
