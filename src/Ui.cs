/*
 * Draws the HUD each LateUpdate from the static values on PlayerStats and GameManager: health,
 * stage and timer, coin counts, dash icons and recharge, ability sliders, and whether each coin
 * button can be pressed. Escape toggles the pause menu. The item methods record pickups in the
 * inventory row. Each keeps its own count. The first pickup claims the next free slot in itemSlots
 * by activating it, setting its sprite and retagging it. Later pickups find that slot by tag and
 * write the count into its first child's Text.
 */
using UnityEngine;
using UnityEngine.UI;

public class Ui : MonoBehaviour
{
    //Editable
    public GameObject[] itemSlots;

    //Non-Editable
    [SerializeField] private Slider HealthBar;
    [SerializeField] private Text healthText;

    [SerializeField] private Button commonButton;
    [SerializeField] private Button rareButton;
    [SerializeField] private Button legendaryButton;

    [SerializeField] private Text stageTimer;
    [SerializeField] private GameObject PauseMenu;

    [SerializeField] private Text common;
    [SerializeField] private Text rare;
    [SerializeField] private Text legendary;

    [SerializeField] private GameObject dash1;
    [SerializeField] private GameObject dash2;
    [SerializeField] private Slider dashRecharge;

    [SerializeField] private Text stageText;

    [SerializeField] private Slider commonAbilityRecharge;
    [SerializeField] private Slider rareAbilityRecharge;
    [SerializeField] private Slider legendaryAbilityRecharge;

    /// <summary>
    /// Index of the next unused slot in itemSlots. It grows by one for each new kind of item, so
    /// slots fill in the order items are first picked up.
    /// </summary>
    public int filledSlots;
    /// <summary>
    /// Pickup counts per item kind. Each is only ever increased, and it is shown as the slot's
    /// label.
    /// </summary>
    private int waterCount;
    private int diceCount;
    private int ringCount;
    private int jackCount;
    private int queenCount;
    private int kingCount;
    private int glassesCount;
    private int necklaceCount;
    private int poolCount;
    private int aceCount;
    private int diamondCount;
    private int deckCount;
    private int phoneCount;

    private void Start()
    {

    }

    private void Update()
    {
        if (Input.GetKeyDown("escape"))
        {
            Pause();
        }
    }

    void LateUpdate()
    {
        // The maximum is set before the value, so the slider does not clamp the new health to an
        // old maximum.
        HealthBar.maxValue = PlayerStats.maxPlayerHealth;
        HealthBar.value = PlayerStats.currentPlayerHealth;

        healthText.text =PlayerStats.currentPlayerHealth.ToString() + " / " + PlayerStats.maxPlayerHealth.ToString();

        stageTimer.text = GameManager.stageTimer.ToString();

        stageText.text = "Stage: " + GameManager.stage.ToString();

        // All three sliders show the same shared cooldown value.
        commonAbilityRecharge.value = PlayerStats.abilityRecharge;
        rareAbilityRecharge.value = PlayerStats.abilityRecharge;
        legendaryAbilityRecharge.value = PlayerStats.abilityRecharge;

        if (GameManager.stageTimer > 0)
        {
            // The timer is shown once it is positive and is never hidden again here.
            stageTimer.gameObject.SetActive(true);
        }

        if (PlayerStats.commonCoins <= 0)
        {
            // A tier with no coins is greyed out and made unpressable, which keeps the SlotMachine
            // handlers from running without a coin.
            commonButton.GetComponent<Image>().color = new Color32(58, 58, 58, 255);
            commonButton.interactable = false;
        }
        else
        {
            commonButton.GetComponent<Image>().color = new Color(255, 255, 255);
            commonButton.interactable = true;
        }

        if (PlayerStats.rareCoins <= 0)
        {
            rareButton.GetComponent<Image>().color = new Color32(58, 58, 58, 255);
            rareButton.interactable = false;
        }
        else
        {
            rareButton.GetComponent<Image>().color = new Color(255, 255, 255);
            rareButton.interactable = true;
        }

        if (PlayerStats.legendaryCoins <= 0)
        {
            legendaryButton.GetComponent<Image>().color = new Color32(58, 58, 58, 255);
            legendaryButton.interactable = false;
        }
        else
        {
            legendaryButton.GetComponent<Image>().color = new Color(255, 255, 255);
            legendaryButton.interactable = true;
        }

        // x = 0 / x < 2 / max
        if (PlayerStats.dashes < 2)
        {
            // The bar follows the 0 to 8 second accumulator only while a charge is missing.
            dashRecharge.value = PlayerStats.dashRecharge;
        }

        // Zero charges hide both icons, one shows only the first, and two show both and empty the
        // bar.
        if (PlayerStats.dashes == 0)
        {
            dash1.SetActive(false);
            dash2.SetActive(false);
        }
        else if (PlayerStats.dashes == 1)
        {
            dash1.SetActive(true);
            dash2.SetActive(false);
        }
        else if (PlayerStats.dashes == 2)
        {
            dash1.SetActive(true);
            dash2.SetActive(true);
            dashRecharge.value = 0;
        }

        common.text = PlayerStats.commonCoins.ToString();
        rare.text = PlayerStats.rareCoins.ToString();
        legendary.text = PlayerStats.legendaryCoins.ToString();
    }

    public void Pause()
    {
        // The menu opens only while time runs normally and the player is alive. Any other state,
        // including already paused, resumes time, hides the menu and locks the cursor.
        if (Time.timeScale == 1 && PlayerStats.currentPlayerHealth > 0)
        {
            Time.timeScale = 0;
            PauseMenu.SetActive(true);
            Cursor.lockState = CursorLockMode.Confined;
        }
        else
        {
            Time.timeScale = 1;
            PauseMenu.SetActive(false);
            Cursor.lockState = CursorLockMode.Locked;
        }
    }

    //Common Items
    public void Water(Sprite sprite)
    {
        // On the first pickup, for example with filledSlots at 0, no slot is tagged Water yet. So
        // slot 0 is activated and tagged, filledSlots becomes 1, and the label is not written. The
        // second pickup finds slot 0 and writes 2.
        waterCount++;
        // The search also checks inactive slots, so unused slots must not already carry an item
        // tag.
        for (int i = 0; i < itemSlots.Length; i++)
        {
            
            if (itemSlots[i].tag == "Water")
            {
                itemSlots[i].transform.GetChild(0).GetComponent<Text>().text = waterCount.ToString();
                return;
            }
        }

        // A new kind needs filledSlots to be below itemSlots.Length.
        itemSlots[filledSlots].SetActive(true);
        itemSlots[filledSlots].GetComponent<Image>().sprite = sprite;
        // In Unity, assigning a tag requires that tag to be defined in the project's tag list.
        itemSlots[filledSlots].tag = "Water";
        filledSlots++;
    }

    public void Dice(Sprite sprite)
    {
        // Same slot logic as Water, keyed by the FuzzyDice tag.
        diceCount++;

        for (int i = 0; i < itemSlots.Length; i++)
        {

            if (itemSlots[i].tag == "FuzzyDice")
            {
                itemSlots[i].transform.GetChild(0).GetComponent<Text>().text = diceCount.ToString();
                return;
            }
        }

        itemSlots[filledSlots].SetActive(true);
        itemSlots[filledSlots].GetComponent<Image>().sprite = sprite;
        itemSlots[filledSlots].tag = "FuzzyDice";
        filledSlots++;
    }

    public void Ring(Sprite sprite)
    {
        // Same slot logic, keyed by the Ring tag.
        ringCount++;
        for (int i = 0; i < itemSlots.Length; i++)
        {

            if (itemSlots[i].tag == "Ring")
            {
                itemSlots[i].transform.GetChild(0).GetComponent<Text>().text = ringCount.ToString();
                return;
            }
        }

        itemSlots[filledSlots].SetActive(true);
        itemSlots[filledSlots].GetComponent<Image>().sprite = sprite;
        itemSlots[filledSlots].tag = "Ring";
        filledSlots++;
    }

    //Rare Itens
    public void Jack(Sprite sprite)
    {
        // Rare item. Its slot is found by the Jack tag.
        jackCount++;
        for (int i = 0; i < itemSlots.Length; i++)
        {

            if (itemSlots[i].tag == "Jack")
            {
                itemSlots[i].transform.GetChild(0).GetComponent<Text>().text = jackCount.ToString();
                return;
            }
        }

        itemSlots[filledSlots].SetActive(true);
        itemSlots[filledSlots].GetComponent<Image>().sprite = sprite;
        itemSlots[filledSlots].tag = "Jack";
        filledSlots++;
    }

    public void Queen(Sprite sprite)
    {
        // Rare item. Its slot is found by the Queen tag.
        queenCount++;

        for (int i = 0; i < itemSlots.Length; i++)
        {

            if (itemSlots[i].tag == "Queen")
            {
                itemSlots[i].transform.GetChild(0).GetComponent<Text>().text = queenCount.ToString();
                return;
            }
        }

        itemSlots[filledSlots].SetActive(true);
        itemSlots[filledSlots].GetComponent<Image>().sprite = sprite;
        itemSlots[filledSlots].tag = "Queen";
        filledSlots++;
    }

    public void King(Sprite sprite)
    {
        // Rare item. Its slot is found by the King tag.
        kingCount++;

        for (int i = 0; i < itemSlots.Length; i++)
        {

            if (itemSlots[i].tag == "King")
            {
                itemSlots[i].transform.GetChild(0).GetComponent<Text>().text = kingCount.ToString();
                return;
            }
        }

        itemSlots[filledSlots].SetActive(true);
        itemSlots[filledSlots].GetComponent<Image>().sprite = sprite;
        itemSlots[filledSlots].tag = "King";
        filledSlots++;
    }

    public void Glasses(Sprite sprite)
    {
        // Rare item. Its slot is found by the SunGlasses tag.
        glassesCount++;
        for (int i = 0; i < itemSlots.Length; i++)
        {

            if (itemSlots[i].tag == "SunGlasses")
            {
                itemSlots[i].transform.GetChild(0).GetComponent<Text>().text = glassesCount.ToString();
                return;
            }
        }

        itemSlots[filledSlots].SetActive(true);
        itemSlots[filledSlots].GetComponent<Image>().sprite = sprite;
        itemSlots[filledSlots].tag = "SunGlasses";
        filledSlots++;
    }

    public void Necklace(Sprite sprite)
    {
        // Rare item. Its slot is found by the Necklace tag.
        necklaceCount++;

        for (int i = 0; i < itemSlots.Length; i++)
        {

            if (itemSlots[i].tag == "Necklace")
            {
                itemSlots[i].transform.GetChild(0).GetComponent<Text>().text = necklaceCount.ToString();
                return;
            }
        }

        itemSlots[filledSlots].SetActive(true);
        itemSlots[filledSlots].GetComponent<Image>().sprite = sprite;
        itemSlots[filledSlots].tag = "Necklace";
        filledSlots++;
    }

    //Legendary Items
    public void Pool(Sprite sprite)
    {
        // Legendary item. Its slot is found by the PoolStick tag.
        poolCount++;

        for (int i = 0; i < itemSlots.Length; i++)
        {

            if (itemSlots[i].tag == "PoolStick")
            {
                itemSlots[i].transform.GetChild(0).GetComponent<Text>().text = poolCount.ToString();
                return;
            }
        }

        itemSlots[filledSlots].SetActive(true);
        itemSlots[filledSlots].GetComponent<Image>().sprite = sprite;
        itemSlots[filledSlots].tag = "PoolStick";
        filledSlots++;
    }

    public void Ace(Sprite sprite)
    {
        // Legendary item. Its slot is found by the Ace tag.
        aceCount++;
        for (int i = 0; i < itemSlots.Length; i++)
        {

            if (itemSlots[i].tag == "Ace")
            {
                itemSlots[i].transform.GetChild(0).GetComponent<Text>().text = aceCount.ToString();
                return;
            }
        }

        itemSlots[filledSlots].SetActive(true);
        itemSlots[filledSlots].GetComponent<Image>().sprite = sprite;
        itemSlots[filledSlots].tag = "Ace";
        filledSlots++;
    }

    public void Diamond(Sprite sprite)
    {
        // Legendary item. Its slot is found by the GlassDiamond tag.
        diamondCount++;
        for (int i = 0; i < itemSlots.Length; i++)
        {

            if (itemSlots[i].tag == "GlassDiamond")
            {
                itemSlots[i].transform.GetChild(0).GetComponent<Text>().text = diamondCount.ToString();
                return;
            }
        }

        itemSlots[filledSlots].SetActive(true);
        itemSlots[filledSlots].GetComponent<Image>().sprite = sprite;
        itemSlots[filledSlots].tag = "GlassDiamond";
        filledSlots++;
    }

    public void Deck(Sprite sprite)
    {
        // Legendary item. Its slot is found by the DeckOfCards tag.
        deckCount++;
        for (int i = 0; i < itemSlots.Length; i++)
        {

            if (itemSlots[i].tag == "DeckOfCards")
            {
                itemSlots[i].transform.GetChild(0).GetComponent<Text>().text = deckCount.ToString();
                return;
            }
        }

        itemSlots[filledSlots].SetActive(true);
        itemSlots[filledSlots].GetComponent<Image>().sprite = sprite;
        itemSlots[filledSlots].tag = "DeckOfCards";
        filledSlots++;
    }

    public void Phone(Sprite sprite)
    {
        // Legendary item. Its slot is found by the Phone tag. Its count, like the others, lives on
        // this instance and is not cleared by ResetStats.
        phoneCount++;
        for (int i = 0; i < itemSlots.Length; i++)
        {

            if (itemSlots[i].tag == "Phone")
            {
                itemSlots[i].transform.GetChild(0).GetComponent<Text>().text = phoneCount.ToString();
                return;
            }
        }

        itemSlots[filledSlots].SetActive(true);
        itemSlots[filledSlots].GetComponent<Image>().sprite = sprite;
        itemSlots[filledSlots].tag = "Phone";
        filledSlots++;
    }
}
