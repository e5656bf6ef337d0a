/*
 * Applies a pickup's effect to PlayerStats when the player touches it, chosen by the serialized
 * itemType string. It reports most upgrades to the Ui with the item's sprite, then destroys the
 * pickup. An itemType matching none of the names is still consumed with no effect.
 */
using UnityEngine;

public class ItemScript : MonoBehaviour
{
    public PlayerStats playerStats;
    public Ui ui;
    [SerializeField] private string itemType;
    private Sprite sprite;
    void Start()
    {
        playerStats = GameObject.FindWithTag("Player").GetComponent<PlayerStats>();
        ui = GameObject.FindWithTag("UI").GetComponent<Ui>();
        sprite = GetComponent<SpriteRenderer>().sprite;
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void CollectItem()
    {
        // Coins raise both the spendable count used by PlayerAttack's abilities and a lifetime
        // total.
        if(itemType == "CommonCoin")
        {
            PlayerStats.commonCoins++;
            PlayerStats.totalCommon++;
        }
        if (itemType == "RareCoin")
        {
            PlayerStats.rareCoins++;
            PlayerStats.totalRare++;
        }
        if (itemType == "LegendaryCoin")
        {
            PlayerStats.legendaryCoins++;
            PlayerStats.totalLegendary++;
        }
        if (itemType == "Water")
        {
            PlayerStats.playerSpeed += .5f ;
            ui.Water(sprite);
        }
        if (itemType == "FuzzyDice")
        {
            // Block chance only rises while below 50, so it stops at 50.
            if(PlayerStats.playerBlockChance < 50)
            {
                PlayerStats.playerBlockChance++;
            }
            ui.Dice(sprite);
        }
        if (itemType == "Ring")
        {
            PlayerStats.playerHealingFactor += .1f;
            ui.Ring(sprite);
        }
        if (itemType == "Jack")
        {
            // Crit chance is compared against a 0-99 roll in PlayerAttack.
            PlayerStats.playerCritChance += 5;
            ui.Jack(sprite);
        }
        if (itemType == "Queen")
        {
            PlayerStats.maxPlayerHealth += 4;
            // Health-raising items also refill current health to the new maximum.
            PlayerStats.currentPlayerHealth = PlayerStats.maxPlayerHealth;
            ui.Queen(sprite);
        }
        if (itemType == "King")
        {
            PlayerStats.playerDamage += 1;
            ui.King(sprite);
        }
        if (itemType == "SunGlasses")
        {
            PlayerStats.playerCritMultilier += .1f;
            ui.Glasses(sprite);
        }
        if (itemType == "Necklace")
        {
            // Example: a maximum of 14 becomes round(15.4) = 15.
            PlayerStats.maxPlayerHealth = Mathf.RoundToInt(PlayerStats.maxPlayerHealth * 1.1f);
            PlayerStats.currentPlayerHealth = PlayerStats.maxPlayerHealth;
            ui.Necklace(sprite);
        }
        if (itemType == "PoolStick")
        {
            // Damage multipliers stack: two PoolSticks give 1.21 times damage.
            PlayerStats.playerDamage *= 1.1f;
            ui.Pool(sprite);
        }
        if (itemType == "Ace")
        {
            PlayerStats.playerCritChance += 10;
            PlayerStats.maxPlayerHealth += 8;
            PlayerStats.currentPlayerHealth = PlayerStats.maxPlayerHealth;
            PlayerStats.playerDamage += 2;
            ui.Ace(sprite);
        }
        if (itemType == "GlassDiamond")
        {
            PlayerStats.playerDamage *= 1.5f;
            ui.Diamond(sprite);
        }
        if (itemType == "DeckOfCards")
        {
            // Each deck adds 0.1 of playerDamage to EnemyScript's once-per-second area hit within
            // 7 units.
            PlayerStats.playerAOEDamage += .1f;
            ui.Deck(sprite);
        }
        if (itemType == "Phone")
        {
            // Luck sets the coin-drop chance in EnemyScript.SpawnCoin.
            PlayerStats.playerLuck += 5;
            ui.Phone(sprite);
        }
        Destroy(gameObject);
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.tag == "Player")
        {
            CollectItem();
        }
    }
}
