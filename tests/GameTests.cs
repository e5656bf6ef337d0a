/*
 * Drives the game through Program.Run text commands (held keys, waits counted in frames, clicks)
 * and checks the result in Program.Look's screen text and in the static fields of GameManager and
 * PlayerStats. Every test starts from a freshly loaded scene and the same random seed, so
 * positions, crits, drops and spawn batches repeat exactly. The helpers below walk the player into
 * the stage, place enemy prefabs directly and read an enemy's private health. The game keeps its
 * state in static fields, so the assembly attribute makes the tests run one at a time.
 */
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// xUnit creates a new instance for each test, so the constructor runs before every one of them.
/// </summary>
public class GameTests
{
    public GameTests()
    {
        // The fixed seed makes random rolls such as spawn spots, crit chances and coin tiers
        // repeat, so exact counts and positions can be asserted.
        Random.InitState(7);
        // A load also puts coins, dashes, stage and cursor lock back to their start values, as
        // StartResetsTheRunAndShowsTheHud checks.
        Scene.Load();
    }

    private static string Run(params string[] lines)
    {
        // Commands run in order and their returned text is joined; the pickup test ends with a
        // look command to get the screen this way.
        return string.Concat(lines.Select(Program.Run));
    }

    private static Vector3 Player()
    {
        return GameManager.player.transform.position;
    }

    private static void EnterStage(bool spawning = false)
    {
        // At 0.16 a frame, 75 frames right carry the player 12 units to the stage door, and one E
        // frame goes through it.
        Run("hold D 75", "hold E 1");
        // With the spawner off, enemy counts and health checks see only what the test places
        // itself.
        GameObject.Find("Enemy Spawner").GetComponent<EnemySpawner>().enabled = spawning;
    }

    private static GameObject Spawn(string prefab, float x, float y)
    {
        // The prefab is instantiated here instead of by the spawner, so the live-enemy count that
        // the stage door and other checks read is raised by hand.
        GameManager.count++;
        GameObject enemy = Object.Instantiate(Scene.prefabs[prefab], new Vector3(x, y, 0), new Quaternion(0, 0, 0, 1));
        // One frame lets the new enemy run its first update before anything is read from it.
        Run("wait 1");
        return enemy;
    }

    private static float Health(GameObject enemy)
    {
        // enemyHealth is private, so reflection reads it from the EnemyScript on the enemy's first
        // child.
        return (float)typeof(EnemyScript).GetField("enemyHealth", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(enemy.transform.GetChild(0).GetComponent<EnemyScript>());
    }

    [Fact]
    public void StartResetsTheRunAndShowsTheHud()
    {
        // These are set away from their start values so the reload can be seen putting them back.
        PlayerStats.commonCoins = 2;
        PlayerStats.dashes = 0;
        GameManager.stage = 4;
        Cursor.lockState = CursorLockMode.None;
        Scene.Load();
        string screen = Program.Look();
        foreach (string line in new[] { "cursor Locked", "Player at (0.00, -4.50)", "Slot Machine at", "Health: 20 / 20", "Stage Text: Stage: 0", "Common Coins: 0", "Legendary Coins: 0", "Dash 2: Dash" })
        {
            Assert.Contains(line, screen);
        }
    }

    [Fact]
    public void WalkMovesTurnsAndStaysInBounds()
    {
        Run("hold D 10");
        // Ten frames give 1.6, so one walking frame is 0.16.
        Assert.Equal(1.6f, Player().x, 3);
        // Holding both directions cancels out and leaves x where it was.
        Run("hold A+D 10");
        Assert.Equal(1.6f, Player().x, 3);
        Run("hold A 5");
        Assert.Equal(0.8f, Player().x, 3);
        Assert.Equal(180, GameManager.player.transform.rotation.y);
        // 200 frames would be 32 units, but the hub bound holds the player between 13.6 and 13.8.
        Run("hold D 200");
        Assert.InRange(Player().x, 13.6f, 13.8f);
        // A position far below the floor is sent back to the origin within one frame.
        GameManager.player.transform.position = new Vector3(5, -11, 0);
        Run("wait 1");
        Assert.Equal(Vector3.zero, Player());
        EnterStage();
        Run("hold D 400");
        // The stage bound lies much further right, near 66.3.
        Assert.InRange(Player().x, 66.2f, 66.4f);
    }

    [Fact]
    public void JumpLiftsOnlyFromTheGround()
    {
        Run("hold W 1", "wait 10");
        float rising = GameManager.rb.velocity.y;
        Assert.True(Player().y > -4);
        // A second W press in mid-air adds no lift, so vertical speed keeps falling.
        Run("hold W 1");
        Assert.True(GameManager.rb.velocity.y < rising);
        Run("wait 100");
        // After landing the player rests at -4.5 with no vertical speed.
        Assert.Equal(-4.5f, Player().y, 3);
        Assert.Equal(0, GameManager.rb.velocity.y);
    }

    [Fact]
    public void DashSpendsAndRechargesDashes()
    {
        Run("hold LeftShift+A 1");
        // -8.16 is one 0.16 walking step plus 8 more units from the dash.
        Assert.Equal(-8.16f, Player().x, 3);
        Run("hold LeftShift+D 1", "hold LeftShift+D 1");
        Assert.Equal(0, PlayerStats.dashes);
        float x = Player().x;
        // With no dashes left a shift press moves only one walking step.
        Run("hold LeftShift+D 1");
        Assert.Equal(x + 0.16f, Player().x, 3);
        Assert.DoesNotContain("Dash 1: Dash", Program.Look());
        // 100 frames are two seconds at the 0.02-second frame that StageClockCountsDown shows.
        Run("wait 100");
        Assert.Contains("Dash Recharge: 2.", Program.Look());
        // Eight seconds in all bring back one dash but not the second.
        Run("wait 300");
        Assert.Contains("Dash 1: Dash", Program.Look());
        Assert.DoesNotContain("Dash 2: Dash", Program.Look());
    }

    [Fact]
    public void CameraFollowsWithinTheBoundsOfHubAndStage()
    {
        Run("hold D 75");
        Assert.Contains("Main Camera at (1.25, 0.00) size 7.50", Program.Look());
        Run("hold E 1", "wait 1");
        // Inside the stage the camera widens to size 10 and starts at (12, 2.50).
        Assert.Contains("Main Camera at (12.00, 2.50) size 10.00", Program.Look());
        Run("hold A 100");
        // Walking 16 units left moves the camera only to x 2.80, its lower bound in the stage.
        Assert.Contains("Main Camera at (2.80, 2.50)", Program.Look());
    }

    [Fact]
    public void DoorsOpenTheStageAndLetThePlayerBackWhenItIsClear()
    {
        EnterStage();
        string screen = Program.Look();
        Assert.Contains("Stage Text: Stage: 1", screen);
        Assert.Contains("Stage Timer: 30", screen);
        Assert.DoesNotContain("Hub Ground", screen);
        // A finished clock and a zero enemy count are the two things the stage door checks, per
        // the next test.
        GameManager.stageTimer = 0;
        PlayerStats.currentPlayerHealth = 5;
        PlayerStats.dashes = 0;
        // Stepping out and back puts the player on the door again before E.
        Run("hold A 20", "hold D 20", "hold E 1", "wait 1");
        screen = Program.Look();
        Assert.Contains("Hub Ground", screen);
        // Going back to the hub restores full health and both dashes.
        Assert.Contains("Health: 20 / 20", screen);
        Assert.Equal(2, PlayerStats.dashes);
        Assert.Contains("Main Camera at (1.25, 0.00) size 7.50", screen);
    }

    [Fact]
    public void StageDoorRefusesWhileTimeRunsOrAnEnemyIsLeft()
    {
        EnterStage();
        Run("hold A 20", "hold D 20", "hold E 1");
        // While the clock runs, E at the door does nothing and shows no door text.
        Assert.DoesNotContain("Stage Door Text", Program.Look());
        GameManager.stageTimer = 0;
        GameManager.count = 1;
        Run("hold A 20", "hold D 20", "hold E 1");
        Assert.DoesNotContain("Hub Ground", Program.Look());
    }

    [Fact]
    public void StageClockCountsDown()
    {
        EnterStage();
        Run("wait 100");
        // 100 frames take the clock from 30 to 28 and totalTime to 2, so each frame is 0.02
        // seconds.
        Assert.Contains("Stage Timer: 28", Program.Look());
        Assert.Equal(2, GameManager.totalTime);
    }

    [Fact]
    public void SpawnerBringsEnemiesFarFromThePlayer()
    {
        EnterStage();
        // The player is moved to the upper right so the distance check below has room to fail.
        GameManager.player.transform.position = new Vector3(28, 8, 0);
        GameObject.Find("Enemy Spawner").GetComponent<EnemySpawner>().enabled = true;
        Run("wait 10");
        Assert.Equal(1, GameManager.count);
        GameObject enemy = GameManager.allEnemies.Single().GetComponent<EnemyScript>().parent;
        Assert.True(Vector2.Distance(enemy.transform.position, Player()) > 10);
        // A second enemy arrives within four more seconds.
        Run("wait 200");
        Assert.Equal(2, GameManager.count);
    }

    [Fact]
    public void EnemyStatsAndSpawnBatchesFollowTheStage()
    {
        // Dice health is 4 at stage 0, 5 at stage 5 and 6 at stage 10.
        Assert.Equal(4, Health(Spawn("Dice", -10, -4.5f)));
        GameManager.stage = 5;
        Assert.Equal(5, Health(Spawn("Dice", -10, -4.5f)));
        GameManager.stage = 10;
        Assert.Equal(6, Health(Spawn("Dice", -10, -4.5f)));
        GameManager.stage = 11;
        Spawn("Dice", 0, -4.5f);
        // A dice placed on the player at stage 11 costs 4 health, one more than the 3 it costs at
        // stage 0.
        Assert.Equal(16, PlayerStats.currentPlayerHealth);
        // The dice already spawned would otherwise keep the count above zero.
        GameManager.count = 0;
        EnterStage(true);
        var spawner = GameObject.Find("Enemy Spawner").GetComponent<EnemySpawner>();
        // With no delay the spawner can act every frame, so each of the 40 frames yields one
        // batch.
        spawner.spawnDelay = 0;
        foreach (var (stage, most) in new[] { (1, 1), (10, 2), (30, 3) })
        {
            GameManager.stage = stage;
            // Each entry is how many enemies one frame added.
            var batches = Enumerable.Range(0, 40).Select(i => { int before = GameManager.count; Run("wait 1"); return GameManager.count - before; }).ToList();
            // The largest batch is 1 at stage 1, 2 at stage 10 and 3 at stage 30, and the smallest
            // is always 1.
            Assert.Equal(most, batches.Max());
            Assert.Equal(1, batches.Min());
        }
    }

    [Fact]
    public void EnemiesHurtOnTouchAndFallOut()
    {
        Spawn("Dice", 0, -4.5f);
        // Touching a dice at stage 0 costs 3 health, 20 to 17.
        Assert.Equal(17, PlayerStats.currentPlayerHealth);
        // A dice at y -20 is removed and no longer counted, leaving only the first.
        Spawn("Dice", 0, -20);
        Assert.Equal(1, GameManager.count);
        Assert.Single(GameManager.allEnemies);
    }

    [Fact]
    public void DiceHopsTowardThePlayer()
    {
        GameObject dice = Spawn("Dice", 5, -4.5f);
        // The dice sits still for 148 frames, just under three seconds, then hops left toward the
        // player and upward.
        Run("wait 148");
        Assert.Equal(5, dice.transform.position.x);
        Run("wait 10");
        Assert.True(dice.transform.position.x < 5);
        Assert.True(dice.transform.position.y > -4.5f);
    }

    [Fact]
    public void BatFliesToThePlayersLevelAndAttacks()
    {
        EnterStage();
        GameObject bat = Spawn("Bat", 30, 10);
        // The bat first drops to between 1 and 4 without moving sideways.
        Run("wait 50");
        Assert.Equal(30, bat.transform.position.x);
        Assert.InRange(bat.transform.position.y, 1, 4);
        Run("wait 250");
        // It then closes to x 14 and turns on batCanAttack.
        Assert.Equal(14, bat.transform.position.x, 2);
        Assert.True(bat.transform.GetChild(1).GetComponent<BatController>().batCanAttack);
        float health = PlayerStats.currentPlayerHealth;
        Run("wait 100");
        // Two seconds of attacks cost 4 health.
        Assert.Equal(health - 4, PlayerStats.currentPlayerHealth);
        GameManager.player.transform.position = new Vector3(35, 8, 0);
        Run("wait 200");
        // When the player rises to y 8 the bat follows to y 9.
        Assert.Equal(9, bat.transform.position.y, 2);
    }

    [Fact]
    public void CardLauncherThrowsCardsThatHurtOrFallAway()
    {
        EnterStage();
        GameObject launcher = Spawn("Card Launcher", 28, 10);
        Run("wait 200");
        Assert.Contains("Card(Clone)", Program.Look());
        Run("wait 160");
        // A card hits for 2 and the thrown card is gone afterwards.
        Assert.Equal(18, PlayerStats.currentPlayerHealth);
        Assert.DoesNotContain("Card(Clone)", Program.Look());
        // Dashing left dodges the next card, which is the launcher's second child and ends
        // inactive.
        Run("wait 45", "hold LeftShift+A 1");
        GameObject card = launcher.transform.GetChild(1).gameObject;
        Run("wait 190");
        Assert.True(PlayerStats.currentPlayerHealth >= 18);
        Assert.False(card.activeInHierarchy);
    }

    [Fact]
    public void AttackHitsEnemiesInRangeAndKillsThem()
    {
        GameObject dice = Spawn("Dice", 1.5f, -4.5f);
        Spawn("Dice", -6, -4.5f);
        // A crit chance of -1 means no roll can crit, so the hit takes health from 4 to 2.
        PlayerStats.playerCritChance = -1;
        Run("hold Mouse0 1");
        Assert.Equal(2, Health(dice));
        // A hit tints the sprite red; 30 frames later it is white again.
        Assert.Equal(new Color(255, 0, 0), dice.GetComponent<SpriteRenderer>().color);
        Run("wait 30");
        Assert.Equal(new Color(255, 255, 255), dice.GetComponent<SpriteRenderer>().color);
        // A crit chance of 100 makes the second hit crit and kill the dice, leaving the one at -6
        // counted.
        PlayerStats.playerCritChance = 100;
        Run("hold Mouse0 1");
        Assert.Equal(5, GameManager.totalDamageDealt);
        Assert.Equal(1, GameManager.kills);
        Assert.Equal(1, GameManager.count);
        Assert.DoesNotContain("Dice(Clone) at (1.50", Program.Look());
        // With AOE damage set, 60 frames later the damage total rises from 5 to 7.
        PlayerStats.playerAOEDamage = .5f;
        Run("wait 60");
        Assert.Equal(7, GameManager.totalDamageDealt);
    }

    [Fact]
    public void CoinDropTierFollowsLuck()
    {
        // Damage 100 kills a dice in one hit, so only the drop is left to observe.
        PlayerStats.playerDamage = 100;
        PlayerStats.playerLuck = -100;
        Spawn("Dice", 1.5f, -4.5f);
        Run("hold Mouse0 2", "wait 30");
        Assert.DoesNotContain("Coin(Clone)", Program.Look());
        PlayerStats.playerLuck = 500;
        Spawn("Dice", 1.5f, -4.5f);
        Run("hold Mouse0 2");
        // High luck drops a legendary coin where the dice died.
        Assert.Contains("LegendaryCoin(Clone) at (1.50, -4.50)", Program.Look());
    }

    [Fact]
    public void AbilitiesSpendACoinAndRecharge()
    {
        GameObject right = Spawn("Dice", 4, -4.5f), left = Spawn("Dice", -4, -4.5f);
        PlayerStats.commonCoins = 1;
        Run("hold Q 1");
        // Q pushes the dice away from the player, the right one at 10 and the left at -15, and
        // spends the common coin.
        Assert.Equal(10, right.GetComponent<Rigidbody2D>().velocity.x);
        Assert.Equal(-15, left.GetComponent<Rigidbody2D>().velocity.x);
        Assert.Equal(0, PlayerStats.commonCoins);
        PlayerStats.currentPlayerHealth = 15;
        PlayerStats.rareCoins = 1;
        PlayerStats.legendaryCoins = 1;
        // Q started a recharge, so R and F do nothing and keep their coins; the HUD shows 9.9
        // left.
        Run("hold R 1", "hold F 1");
        Assert.Equal(new[] { 1, 1 }, new[] { PlayerStats.rareCoins, PlayerStats.legendaryCoins });
        Assert.Contains("Rare Recharge: 9.9", Program.Look());
        PlayerStats.abilityRecharge = 0;
        Run("hold R 1");
        // R heals back to the full 20.
        Assert.Equal(20, PlayerStats.currentPlayerHealth);
        PlayerStats.abilityRecharge = 0;
        Run("hold F 1");
        // F kills both remaining dice and spends the legendary coin.
        Assert.Equal(2, GameManager.kills);
        Assert.Equal(0, PlayerStats.legendaryCoins);
        PlayerStats.abilityRecharge = 0;
        // With no common or rare coin left, Q and R fail and start no recharge.
        Run("hold Q 1", "hold R 1");
        Assert.Equal(0, PlayerStats.abilityRecharge);
    }

    [Fact]
    public void DamageImmunityHealingAndDeath()
    {
        var stats = GameManager.player.GetComponent<PlayerStats>();
        stats.TakeDamage(5);
        // The second hit lands inside the immunity window and is ignored.
        stats.TakeDamage(5);
        Assert.Equal(15, PlayerStats.currentPlayerHealth);
        // No healing for 149 frames; 35 more frames heal 0.2.
        Run("wait 149");
        Assert.Equal(15, PlayerStats.currentPlayerHealth);
        Run("wait 35");
        Assert.Equal(15.2f, PlayerStats.currentPlayerHealth, 3);
        PlayerStats.currentPlayerHealth = 19.95f;
        Run("wait 26");
        // Healing stops at the maximum of 20.
        Assert.Equal(20, PlayerStats.currentPlayerHealth);
        stats.TakeDamage(30);
        string screen = Program.Look();
        // Lethal damage stops time, frees the cursor and shows the report with a restart button.
        Assert.Contains("scale 0.00 cursor Confined", screen);
        Assert.Contains("Report: 0 | 0 | 0 | 0 | 0.2 |", screen);
        Assert.Contains("Restart button", screen);
    }

    [Fact]
    public void PickUpsCountCoinsAndFillTheInventory()
    {
        // Water appears twice, so 14 items fill 13 slots and Phone, the last new kind, lands in
        // slot 13.
        string[] names = { "CommonCoin", "RareCoin", "LegendaryCoin", "Water", "FuzzyDice", "Ring", "Jack", "Queen", "King", "SunGlasses", "Necklace", "PoolStick", "Ace", "GlassDiamond", "DeckOfCards", "Phone", "Water" };
        foreach (string name in names)
        {
            Object.Instantiate(Scene.prefabs[name], Player(), new Quaternion(0, 0, 0, 1));
        }
        string screen = Run("wait 2", "look");
        Assert.Equal(new[] { 1, 1, 1 }, new[] { PlayerStats.commonCoins, PlayerStats.rareCoins, PlayerStats.legendaryCoins });
        Assert.Contains("Slot 1: Water", screen);
        Assert.Contains("Slot 1 Count: 2", screen);
        Assert.Contains("Slot 13: Phone", screen);
        // Stats are rounded to two places so float drift does not fail the comparison.
        Assert.Equal(new[] { 9f, 1, .2f, 20, 34, 7.95f, 1.6f, .1f, 25 }, new[] { PlayerStats.playerSpeed, PlayerStats.playerBlockChance, PlayerStats.playerHealingFactor, PlayerStats.playerCritChance, PlayerStats.maxPlayerHealth, PlayerStats.playerDamage, PlayerStats.playerCritMultilier, PlayerStats.playerAOEDamage, PlayerStats.playerLuck }.Select(f => Mathf.Round(f * 100) / 100));
    }

    [Fact]
    public void SlotMachineTradesACoinForAnItem()
    {
        // 53 frames reach the slot machine; with no coin E opens no menu.
        Run("hold D 53", "hold E 1");
        Assert.DoesNotContain("Rare button", Program.Look());
        PlayerStats.rareCoins = 1;
        Run("hold A 53", "hold E 1");
        Assert.DoesNotContain("Rare button", Program.Look());
        Run("hold D 53", "hold E 1");
        string screen = Program.Look();
        // With a rare coin the menu opens, stops time and leaves the common choice disabled.
        Assert.Contains("scale 0.00 cursor Confined", screen);
        Assert.Contains("Common button (off)", screen);
        // Choosing Rare spends the coin, fills one slot and locks the cursor again.
        Run("click Rare", "wait 1");
        Assert.Equal(0, PlayerStats.rareCoins);
        Assert.Equal(1, GameObject.FindWithTag("UI").GetComponent<Ui>().filledSlots);
        Assert.Contains("cursor Locked", Program.Look());
    }

    [Fact]
    public void ElevatorsMoveThePlayerOncePerSecond()
    {
        EnterStage();
        Run("hold D 62", "hold E 1", "wait 20");
        Assert.Equal(new Vector3(27, 7.5f, 0), Player());
        // A second E within ten frames of the ride is ignored.
        Run("hold E 1", "wait 10");
        Assert.Equal(new Vector3(27, 7.5f, 0), Player());
        Run("wait 50", "hold E 1", "wait 40");
        // After a second has passed, E takes the player down to (22, -0.5).
        Assert.Equal(new Vector3(22, -0.5f, 0), Player());
    }

    [Fact]
    public void PauseStopsTimeUntilResumed()
    {
        Run("hold Escape 1", "hold D 10");
        string screen = Program.Look();
        Assert.Contains("scale 0.00 cursor Confined", screen);
        Assert.Contains("Resume button", screen);
        // Paused, ten frames of walking leave the player at x 0.
        Assert.Equal(0, Player().x);
        Run("hold Escape 1");
        Assert.Contains("scale 1.00 cursor Locked", Program.Look());
        // The Resume button closes the menu just like Escape.
        Run("hold Escape 1", "click Resume");
        Assert.DoesNotContain("Resume button", Program.Look());
    }

    [Fact]
    public void RestartReloadsTheRunAndQuitEndsIt()
    {
        EnterStage();
        PlayerStats.commonCoins = 3;
        Run("hold Escape 1", "click Restart");
        string screen = Program.Look();
        // Restart puts the player back in the hub with stage and coins reset.
        Assert.Contains("Hub Ground", screen);
        Assert.Contains("Stage Text: Stage: 0", screen);
        Assert.Contains("Common Coins: 0", screen);
        Assert.Contains("Player at (0.00, -4.50)", screen);
        Run("hold Escape 1", "click Quit");
        // Quit sets Engine.quit.
        Assert.True(Engine.quit);
    }
}
