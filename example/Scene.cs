// The host's part: the scene that Unity's scene file would hold, built in code from the real src/ classes, with blank placeholder sprites.
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Scene
{
    /// <summary>
    /// Maps a name to the template registered under it: the 16 items, the Card and the three
    /// enemies. It is cleared on each Build, so a reload replaces the entries.
    /// </summary>
    public static Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();

    /// <summary>
    /// Clearing Engine.scenes first keeps Build the only scene, at index 0, across repeated loads.
    /// The frame at the end, with no keys held, runs Awake and Start for every shown script before
    /// any command.
    /// </summary>
    public static void Load()
    {
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        Engine.quit = false;
        Engine.scenes.Clear();
        Engine.scenes.Add(Build);
        SceneManager.LoadScene(0);
        Input.Hold(new KeyCode[0], true);
        Engine.Frame();
    }

    private static void Build()
    {
        // Prefabs is inactive, so Engine.Shown skips it and everything under it. The templates get
        // no Awake, Start, Update or contacts until they are copied.
        GameObject root = Make("Prefabs", null, 0, 0);
        root.SetActive(false);
        prefabs.Clear();
        foreach (string item in new[] { "CommonCoin", "RareCoin", "LegendaryCoin", "Water", "FuzzyDice", "Ring", "Jack", "Queen", "King", "SunGlasses", "Necklace", "PoolStick", "Ace", "GlassDiamond", "DeckOfCards", "Phone" })
        {
            // Each item is a 1 by 1 trigger whose itemType equals its prefab key.
            prefabs[item] = Sprite(item, root, 0, 0);
            Box(prefabs[item], 1, 1, true);
            Add<ItemScript>(prefabs[item], "itemType", item);
        }
        // Dice has health 3, damage 2 and gravity scale 1, and its solid box lets it land on
        // ground boxes. Enemy looks up the three coin prefabs made above, and an absent key throws
        // KeyNotFoundException, so this order must stay.
        GameObject dice = Enemy("Dice", root, 3, 2, 1);
        Box(dice, 1, 1, false);
        dice.GetComponent<Rigidbody2D>().mass = 4;
        dice.AddComponent<DiceController>();
        GameObject bat = Enemy("Bat", root, 2, 1, 0);
        bat.AddComponent<Animator>();
        // GetChild(0) is the hitbox that Enemy made. The attack area is added only afterwards so
        // that it does not take index 0. Gravity 0 keeps the bat from falling.
        Add<BatAttack>(bat, "child", bat.transform.GetChild(0).gameObject);
        bat.AddComponent<BatClip>();
        GameObject area = Make("Bat Attack Area", bat, 0, 0);
        Box(area, 3, 3, true);
        Add<BatController>(area, "bat", bat, "attackArea", area);
        prefabs["Card"] = Sprite("Card", root, 0, 0);
        // Card is a trigger, so Physics never treats it as solid and never rests or lands it. It
        // is registered before the launcher that refers to it.
        Box(prefabs["Card"], .5f, .5f, true);
        prefabs["Card"].AddComponent<Rigidbody2D>().mass = .15f;
        prefabs["Card"].AddComponent<Card>();
        GameObject launcher = Enemy("Card Launcher", root, 2, 1, 0);
        Add<CardLauncherScript>(launcher, "card", prefabs["Card"]);

        GameObject camera = Make("Main Camera", null, 0, 0, "MainCamera");
        camera.AddComponent<Camera>().orthographicSize = 7.5f;
        // The names passed must match CameraMovment's fields exactly; here they limit the camera
        // to x between -1.25 and 1.25.
        Add<CameraMovment>(camera, "leftBound", -1.25f, "rightBound", 1.25f);
        GameManager manager = Make("GameManager", null, 0, 0).AddComponent<GameManager>();

        GameObject hub = Make("Hub", null, 0, 0);
        // The hub floor spans y -7 to -5. The player's 1-high box centred at -4.5 therefore starts
        // with its bottom exactly on it, and Rests holds it there from the first frame.
        Box(Sprite("Hub Ground", hub, 0, -6, "Ground"), 30, 2, false);
        GameObject hubDoor = Sprite("Hub Door", hub, 12, -4);
        Box(hubDoor, 1.5f, 2, true);
        GameObject slot = Sprite("Slot Machine", hub, 8.46f, -4);
        Box(slot, 2, 2, true);
        // Set looks up each name as a field, public or not, on the component's type. The names are
        // case-sensitive, as in LegendaryItems, and a misspelt one makes GetField return null so
        // the call throws.
        SlotMachine machine = Add<SlotMachine>(slot, "interactText", Label("Slot Machine Text", slot, "Press E", false).gameObject,
            "commonItems", Items("Water", "FuzzyDice", "Ring"),
            "rareItems", Items("Jack", "Queen", "King", "SunGlasses", "Necklace"),
            "LegendaryItems", Items("PoolStick", "Ace", "GlassDiamond", "DeckOfCards", "Phone"));

        GameObject stage = Make("Stage", null, 0, 0);
        // Stage starts inactive, so at first only hub objects are shown, updated and able to
        // collide.
        stage.SetActive(false);
        // Stage Ground spans y -11 to -1, and Upper Floor spans 6 to 7.
        Box(Sprite("Stage Ground", stage, 26, -6, "Ground"), 84, 10, false);
        Box(Sprite("Upper Floor", stage, 35, 6.5f, "Ground"), 20, 1, false);
        GameObject stageDoor = Sprite("Stage Door", stage, 12, 0);
        // The box starts disabled, and Physics ignores disabled boxes, so it raises no contact
        // until it is enabled.
        Box(stageDoor, 1.5f, 2, true).enabled = false;
        foreach (GameObject door in new[] { hubDoor, stageDoor })
        {
            // Both doors get the same hub, stage and door references, each with its own hidden
            // Press E label.
            Add<DoorScript>(door, "mainHub", hub, "stage", stage, "Text", Label(door.name + " Text", door, "Press E", false).gameObject, "mainHubDoor", hubDoor, "stageDoor", stageDoor);
        }
        // The two elevators point at each other's positions, (27, 8) and (22, 0).
        Elevator("Elevator Up", stage, 22, 0, new Vector3(27, 8, 0));
        Elevator("Elevator Down", stage, 27, 8, new Vector3(22, 0, 0));
        Make("BatLowerPoint", stage, 30, 1);
        Make("BatUpperPoint", stage, 30, 9);
        // The spawn list holds the three enemy templates under the inactive Prefabs root.
        // Instantiate copies each one's own active flag, so the copies are shown once parented
        // elsewhere.
        Add<EnemySpawner>(Make("Enemy Spawner", stage, 0, 0), "spawnPoints", new[] { Make("Spawn Point 1", stage, 28, 10), Make("Spawn Point 2", stage, 42, 10) },
            "spawns", new[] { dice, bat, launcher });

        GameObject player = Sprite("Player", null, 0, -4.5f, "Player");
        Box(player, 1, 1, false);
        player.AddComponent<Rigidbody2D>();
        player.AddComponent<Animator>();

        GameObject ui = Make("UI", null, 0, 0, "UI");
        Ui hud = ui.AddComponent<Ui>();
        // These are thirteen inactive slots, each with an Image and a count label reading 1. The
        // label stays hidden while its slot is inactive.
        hud.itemSlots = new GameObject[13];
        for (int i = 0; i < 13; i++)
        {
            hud.itemSlots[i] = Make("Slot " + (i + 1), ui, 0, 0);
            hud.itemSlots[i].SetActive(false);
            hud.itemSlots[i].AddComponent<Image>();
            Label("Slot " + (i + 1) + " Count", hud.itemSlots[i], "1", true);
        }
        GameObject selection = Make("Coin Selection", ui, 0, 0);
        selection.SetActive(false);
        GameObject pause = Make("Pause Menu", ui, 0, 0);
        pause.SetActive(false);
        // Method groups become the Action each button calls. The Restart and Quit handlers need
        // manager from above.
        Press("Resume", pause, hud.Pause);
        Press("Restart", pause, manager.RestartGame);
        Press("Quit", pause, manager.Quit);
        // Set fills fields of a component that already exists. The machine had to be built before
        // the selection buttons that pass its methods.
        Set(machine, "coinSelection", selection);
        // The bars' maxima are 20 for health, 8 for dash recharge and 10 for each ability
        // recharge.
        Set(hud, "HealthBar", Bar("Health Bar", ui, 20), "healthText", Label("Health", ui, "", true),
            "commonButton", Press("Common", selection, machine.CommonButton),
            "rareButton", Press("Rare", selection, machine.RareButton),
            "legendaryButton", Press("Legendary", selection, machine.LegendaryButton),
            "stageTimer", Label("Stage Timer", ui, "", false), "PauseMenu", pause,
            "common", Label("Common Coins", ui, "", true), "rare", Label("Rare Coins", ui, "", true), "legendary", Label("Legendary Coins", ui, "", true),
            "dash1", Icon("Dash 1", ui), "dash2", Icon("Dash 2", ui), "dashRecharge", Bar("Dash Recharge", ui, 8),
            "stageText", Label("Stage Text", ui, "", true),
            "commonAbilityRecharge", Bar("Common Recharge", ui, 10), "rareAbilityRecharge", Bar("Rare Recharge", ui, 10), "legendaryAbilityRecharge", Bar("Legendary Recharge", ui, 10));
        GameObject death = Make("Death Screen", ui, 0, 0);
        death.SetActive(false);
        // This is one shown Text with newline-separated lines, which Look prints joined by " | ".
        Label("Report Labels", death, "Stage\nTime\nDamage\nKills\nHealed\n\nCommon\nRare\nLegendary\n\nMax health\nHealing\nDamage\nCritical\nCritical chance\nArea damage\nBlock chance", true);
        Text report = Label("Report", death, "", true);
        Press("Restart", death, manager.RestartGame);
        Press("Quit", death, manager.Quit);

        // PlayerStats is added only after the report text and death screen it refers to exist.
        Add<PlayerStats>(player, "gameReport", report, "deathScreen", death);
        Add<PlayerMovment>(player, "stage", stage, "leftBound", -13.8f, "rightBound", 13.8f, "jumpForce", 300f);
        player.AddComponent<PlayerAnimation>();
        // Make sets the world position before parenting, and the parent setter keeps it. The range
        // therefore sits at local (0, 0) on the player at (0, -4.5).
        GameObject range = Make("Attack Range", player, 0, -4.5f);
        Box(range, 3, 2, true);
        range.AddComponent<PlayerAttack>();
    }

    /// <summary>
    /// A new GameObject starts as a root. The position is world space and survives the later
    /// parenting.
    /// </summary>
    private static GameObject Make(string name, GameObject parent, float x, float y, string tag = "Untagged")
    {
        var obj = new GameObject(name);
        obj.tag = tag;
        obj.transform.position = new Vector3(x, y, 0);
        if (parent)
        {
            obj.transform.parent = parent.transform;
        }
        return obj;
    }

    private static GameObject Sprite(string name, GameObject parent, float x, float y, string tag = "Untagged")
    {
        GameObject obj = Make(name, parent, x, y, tag);
        // The placeholder sprite takes the object's name.
        obj.AddComponent<SpriteRenderer>().sprite = new Sprite(name);
        return obj;
    }

    private static BoxCollider2D Box(GameObject obj, float width, float height, bool trigger)
    {
        var box = obj.AddComponent<BoxCollider2D>();
        box.size = new Vector2(width, height);
        box.isTrigger = trigger;
        return box;
    }

    /// <summary>
    /// The new() constraint mirrors AddComponent's. Fields come as alternating name and value
    /// pairs.
    /// </summary>
    private static T Add<T>(GameObject obj, params object[] fields) where T : Component, new()
    {
        return Set(obj.AddComponent<T>(), fields);
    }

    /// <summary>
    /// Lookup uses typeof(T), the static type, and includes non-public instance fields. An odd
    /// argument count throws IndexOutOfRangeException at the last name, and a value of the wrong
    /// type makes SetValue throw ArgumentException.
    /// </summary>
    private static T Set<T>(T component, params object[] fields)
    {
        for (int i = 0; i < fields.Length; i += 2)
        {
            typeof(T).GetField((string)fields[i], System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic).SetValue(component, fields[i + 1]);
        }
        return component;
    }

    /// <summary>
    /// Each enemy is a sprite with a Rigidbody2D of drag 1, plus a 1 by 1 trigger child holding
    /// EnemyScript, whose parent field points back at the enemy. The enemy is also stored in
    /// prefabs under its name.
    /// </summary>
    private static GameObject Enemy(string name, GameObject root, float health, float damage, float gravity)
    {
        GameObject enemy = Sprite(name, root, 0, 0);
        Rigidbody2D body = enemy.AddComponent<Rigidbody2D>();
        body.gravityScale = gravity;
        body.drag = 1;
        GameObject hitbox = Make(name + " Hitbox", enemy, 0, 0);
        Box(hitbox, 1, 1, true);
        Add<EnemyScript>(hitbox, "enemyData", new EnemyData { enemyHealth = health, enemyDamage = damage }, "parent", enemy,
            "commonCoin", prefabs["CommonCoin"], "rareCoin", prefabs["RareCoin"], "legendaryCoin", prefabs["LegendaryCoin"]);
        prefabs[name] = enemy;
        return enemy;
    }

    /// <summary>
    /// An unknown name throws KeyNotFoundException, so every item listed must be built first.
    /// </summary>
    private static GameObject[] Items(params string[] names)
    {
        return Array.ConvertAll(names, name => prefabs[name]);
    }

    private static void Elevator(string name, GameObject stage, float x, float y, Vector3 destination)
    {
        GameObject elevator = Sprite(name, stage, x, y);
        Box(elevator, 1.5f, 2, true);
        Add<ElevatorScript>(elevator, "thisElevator", elevator, "destination", destination, "text", Label(name + " Text", elevator, "Press E", false).gameObject);
    }

    private static Text Label(string name, GameObject parent, string text, bool shown)
    {
        GameObject obj = Make(name, parent, 0, 0);
        // Passing false hides the label, as with the Press E prompts.
        obj.SetActive(shown);
        Text label = obj.AddComponent<Text>();
        label.text = text;
        return label;
    }

    private static Slider Bar(string name, GameObject parent, float max)
    {
        Slider bar = Make(name, parent, 0, 0).AddComponent<Slider>();
        bar.maxValue = max;
        return bar;
    }

    private static GameObject Icon(string name, GameObject parent)
    {
        GameObject icon = Make(name, parent, 0, 0);
        // All dash icons share a sprite named Dash, so Look prints "Dash 1: Dash".
        icon.AddComponent<Image>().sprite = new Sprite("Dash");
        return icon;
    }

    private static Button Press(string name, GameObject parent, Action onClick)
    {
        GameObject obj = Make(name, parent, 0, 0);
        obj.AddComponent<Image>();
        Button button = obj.AddComponent<Button>();
        // onClick is a plain Action that Program.Run invokes directly.
        button.onClick = onClick;
        return button;
    }
}
