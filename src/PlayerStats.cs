/*
 * Holds the player's stats in static fields, so other scripts read and change them without a
 * reference, and runs per-frame timers for damage immunity, regeneration and ability cooldown.
 * ResetStats sets the starting values. TakeDamage lowers health and starts a 0.75 second immunity
 * window and a 3 second delay before healing. When health reaches zero, it fills the report text,
 * shows the death screen and stops time. Healing then restores playerHealingFactor every half
 * second until health reaches the maximum.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerStats : MonoBehaviour
{
    [SerializeField] private Text gameReport;
    [SerializeField] private GameObject deathScreen;

    //Editable
    public static float currentPlayerHealth;
    public static float maxPlayerHealth; 
    public static float playerSpeed;
    public static float playerDamage;
    public static float playerLuck; 
    public static float playerBlockChance; 
    public static float playerHealingFactor; //the amount of health the player is healed each tick
    public static float playerCritChance; 
    public static float playerCritMultilier;
    public static float playerAOEDamage;
    
    //Non-Editable
    private static float totalHealthHealed;
    /// <summary>
    /// Counts down in seconds. While it is above zero, TakeDamage ignores hits.
    /// </summary>
    private float imunity; //time the player will be imune (invencible) on taking damage
    private float healDelay; //time to begin healing
    private float healTimer; //time until the next healing tick

    public static int commonCoins;
    public static int rareCoins;
    public static int legendaryCoins;
    public static int totalCommon;
    public static int totalRare;
    public static int totalLegendary;
    /// <summary>
    /// PlayerMovment spends these charges and refills them up to 2.
    /// </summary>
    public static int dashes; //sets how many dashes the player can have
    /// <summary>
    /// Seconds collected toward the next dash charge. It restarts at 8.
    /// </summary>
    public static float dashRecharge; //time it takes to increase dashes +1
    /// <summary>
    /// Only counted down to zero here. It is set elsewhere.
    /// </summary>
    public static float abilityRecharge; //time it takes to recharge the ability
    public static bool isAttacking;

    void Start()
    {
        // Awake and Start both reset the stats. Because they are static, values from an earlier
        // run would otherwise carry over.
        ResetStats();
    }

    void Awake()
    {
        ResetStats();
    }

    void Update()
    {
        Imunity();
        Healing();
        AbilityRecharge();
    }

    public void ResetStats()
    {
        maxPlayerHealth = 20f;
        currentPlayerHealth = maxPlayerHealth;

        playerSpeed = 8f;
        playerDamage = 2f;
        playerLuck = 20f;
        playerBlockChance = 0f;
        playerHealingFactor = .1f;
        playerCritChance = 5f;
        playerCritMultilier = 1.5f;
        playerAOEDamage = 0f;
        totalHealthHealed = 0f;

        commonCoins = 0;
        rareCoins = 0;
        legendaryCoins = 0;
        totalCommon = 0;
        totalRare = 0;
        totalLegendary = 0;
        dashes = 2;
        dashRecharge = 0f;
        abilityRecharge = 0f;
        isAttacking = false;
    }

    public void TakeDamage(float amount)
    {
        if (imunity <= 0)
        {
            // Every hit that gets through restarts the 3 second wait before regeneration.
            healDelay = 3;

            currentPlayerHealth -= amount;
            // Rounds health to one decimal. For example, 20 - 1.27 = 18.73, which becomes 187.3,
            // rounds to 187, and gives 18.7.
            currentPlayerHealth = Mathf.Round(currentPlayerHealth * 10.0f) / 10.0f;
            imunity = .75f;

            if (currentPlayerHealth <= 0)
            {
                Cursor.lockState = CursorLockMode.Confined;
                // The report holds bare values, one per line, in a fixed order. Crit damage is
                // derived as playerDamage * playerCritMultilier, which is 2 * 1.5 = 3 at the
                // start.
                gameReport.text = GameManager.stage + "\n" +
                    GameManager.totalTime + "\n" + 
                    GameManager.totalDamageDealt + "\n" +
                    GameManager.kills + "\n" +
                    totalHealthHealed + "\n\n" +

                    totalCommon + "\n" +
                    totalRare + "\n" +
                    totalLegendary + "\n\n" +

                    maxPlayerHealth + "\n" +
                    playerHealingFactor + "\n" +
                    playerDamage + "\n" +
                    (playerDamage * playerCritMultilier) + "\n" +
                    playerCritChance + "%\n" +
                    (playerDamage * playerAOEDamage) + "\n" +
                    playerBlockChance + "%";
                deathScreen.SetActive(true);
                // With time stopped, the deltaTime-based timers here also freeze.
                Time.timeScale = 0f;
            }
        }
    }

    private void Imunity()
    {
        if (imunity > 0)
        {
            // Drops by one per second of scaled time.
            imunity -= 1 * Time.deltaTime;
        }
    }
    private void AbilityRecharge()
    {
        if (abilityRecharge > 0)
        {
            abilityRecharge -= 1 * Time.deltaTime;
        } 
    }

    private void Healing()
    {
        if (healDelay > 0)
        {
            healDelay -= 1 * Time.deltaTime;
        }
        else
        {
            // Regeneration starts only once healDelay has run out.
            if (currentPlayerHealth < maxPlayerHealth) //If player is not full on health
            {
                healTimer -= 1 * Time.deltaTime;

                // healTimer starts at zero, so the first tick comes on the first frame after the
                // delay ends.
                if (healTimer <= 0) //Heal by the healing factor every 0.5 seconds
                {
                    healTimer = .5f;

                    // At 19.95 with a factor of 0.1, the sum 20.05 is not below 20. Health snaps
                    // to 20, and nothing is added to totalHealthHealed for that tick.
                    if (currentPlayerHealth + playerHealingFactor < maxPlayerHealth) //prevents the overheal of the player
                    {
                        currentPlayerHealth = currentPlayerHealth + playerHealingFactor;
                        currentPlayerHealth = Mathf.Round(currentPlayerHealth * 10.0f) / 10.0f;
                        totalHealthHealed = totalHealthHealed + playerHealingFactor;
                        totalHealthHealed = Mathf.Round(totalHealthHealed * 10.0f) / 10.0f;
                    }
                    else
                    {
                        currentPlayerHealth = maxPlayerHealth;
                    }
                }
            }
        }
    }
}
