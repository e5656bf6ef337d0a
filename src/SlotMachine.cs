/*
 * Lets the player spend a coin on a random item while standing in this object's trigger. Entering
 * the trigger with at least one coin of any tier shows the prompt. Pressing E then opens the coin
 * selection, pauses time and frees the cursor. Each of the three button handlers spends one coin
 * of its tier, spawns a random prefab of that tier at a fixed point, closes the selection and
 * resumes time.
 */
using UnityEngine;
using UnityEngine.UI;

public class SlotMachine : MonoBehaviour
{
    public PlayerStats playerStats;
    [SerializeField] private GameObject interactText;
    [SerializeField] private GameObject coinSelection;
    public GameObject[] commonItems;
    public GameObject[] rareItems;
    public GameObject[] LegendaryItems;

    private bool inRange;
    private int random;

    private void Start()
    {
        playerStats = GameObject.FindWithTag("Player").GetComponent<PlayerStats>();
    }
    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.E))
        {
            if (inRange)
            {
                // Coins are checked again at the key press, since they may have been spent after
                // entering the trigger.
                if (PlayerStats.commonCoins > 0 || PlayerStats.rareCoins > 0 || PlayerStats.legendaryCoins > 0)
                {
                    // The selection only opens while time runs normally, so E does nothing while
                    // paused or on the death screen.
                    if (Time.timeScale == 1)
                    {
                        coinSelection.SetActive(true);
                        Time.timeScale = 0;
                        Cursor.lockState = CursorLockMode.Confined;
                    }
                }
            }
        }
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.tag == "Player")
        {
            // Entering with no coins shows no prompt, and the player has to leave and re-enter
            // after gaining a coin.
            if (PlayerStats.commonCoins > 0 || PlayerStats.rareCoins > 0 || PlayerStats.legendaryCoins > 0)
            {
                interactText.SetActive(true);
                inRange = true;
            }
        }
    }

    private void OnTriggerExit2D(Collider2D other)
    {
        if (other.gameObject.tag == "Player")
        {
            interactText.SetActive(false);
            inRange = false;
        }
    }

    public void CommonButton()
    {
        // Relies on the Ui turning this button off when commonCoins is zero or below.
        PlayerStats.commonCoins--;

        // The integer Random.Range excludes its upper value, so the index runs from 0 to Length -
        // 1.
        random = Random.Range(0, commonItems.Length);

        // Items always appear at this fixed world point, wherever the machine stands.
        Instantiate(commonItems[random], new Vector2(8.46f, -4.58f), transform.rotation);

        coinSelection.SetActive(false);
        Time.timeScale = 1;
        Cursor.lockState = CursorLockMode.Locked;
    }

    public void RareButton()
    {
        PlayerStats.rareCoins--;

        random = Random.Range(0, rareItems.Length);

        Instantiate(rareItems[random], new Vector2(8.46f, -4.58f), transform.rotation);

        coinSelection.SetActive(false);
        Time.timeScale = 1;
        Cursor.lockState = CursorLockMode.Locked;
    }

    public void LegendaryButton()
    {
        PlayerStats.legendaryCoins--;

        random = Random.Range(0, LegendaryItems.Length);

        Instantiate(LegendaryItems[random], new Vector2(8.46f, -4.58f), transform.rotation);

        coinSelection.SetActive(false);
        Time.timeScale = 1;
        Cursor.lockState = CursorLockMode.Locked;
    }
}
