/*
 * Checks single game rules in isolation: which values SaveData writes to PlayerPrefs, how an
 * enemy's death updates kill counters and coin rewards, the stat and combat effects of each
 * equipment item, and how overlapping zones switch respawn sets. Tests build scenes through the
 * shared static helpers (Begin, StartStage, Engine, Scenes) and read results from PlayerPrefsEx
 * statics, private fields via Field, and named objects via Find and Get. Those statics outlive a
 * single test, so tests that assert on counters or equipment set those values themselves first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using static Game;

// The scripts share statics and static events, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class PlayerPrefsExTests
{
    [Fact]
    public void SaveDataWritesSavedValuesAndLeavesRunCountersOut()
    {
        // Wiping every key first means the HasKey checks below can only see what SaveData itself
        // wrote.
        PlayerPrefs.DeleteAll();
        PlayerPrefsEx.UserCoin = 1234;
        PlayerPrefsEx.EquipmentChar = 2;
        PlayerPrefsEx.EquipmentItem = 5;
        // The mask check below expects bit 2 set for character 2, bit 0 set as well and bit 1
        // clear.
        PlayerPrefsEx.SetOwnedChar(2);
        PlayerPrefsEx.KillDinos = PlayerPrefsEx.KillHumans = PlayerPrefsEx.KillAnimals = 3;
        PlayerPrefsEx.GetCoinCount = 50;

        PlayerPrefsEx.SaveData();

        Assert.Equal(1234, PlayerPrefs.GetInt("UserCoin"));
        Assert.Equal(2, PlayerPrefs.GetInt("EquipmentChar"));
        Assert.Equal(5, PlayerPrefs.GetInt("EquipmentItem"));
        // Masking with 0b111 ignores any higher bits, so only the first three characters are
        // compared.
        Assert.Equal(0b101, PlayerPrefs.GetInt("OwnedChars") & 0b111);
        // Per-run counters are set to nonzero values above yet must not be written by SaveData.
        foreach (string key in new[] { "KillDinos", "KillHumans", "KillAnimals", "GetCoinCount" })
        {
            Assert.False(PlayerPrefs.HasKey(key));
        }
    }
}

public class EnemyRuleTests
{
    /// <summary>
    /// The enemy variable is filled only when LoadScene runs the registered callback, which sets 10
    /// health, 7 coins and the given kind into private fields before EnemyInit is called; tests use
    /// EnemyInit's return value.
    /// </summary>
    private static EnemyCharCtrl MakeEnemy(EnemyKind kind)
    {
        EnemyCharCtrl enemy = null;
        Engine.RegisterScene("EnemyRule", () =>
        {
            GameObject set = new GameObject("Set");
            GameObject go = new GameObject("Enemy", typeof(Animator));
            // The enemy is parented under the object that receives the RespawnController assigned
            // to m_controller.
            go.transform.parent = set.transform;
            enemy = go.AddComponent<EnemyCharCtrl>();
            Scenes.Set(enemy, "m_charInfo", new GameCharacterInfo { m_health = 10 });
            Scenes.Set(enemy, "m_avatar", go.GetComponent<Animator>());
            Scenes.Set(enemy, "m_enemyKind", kind);
            Scenes.Set(enemy, "m_coin", 7);
            Scenes.Set(enemy, "m_controller", set.AddComponent<RespawnController>());
        });
        Engine.LoadScene("EnemyRule");
        return enemy.EnemyInit(null, 0, Vector3.zero);
    }

    [Fact]
    public void DeathCountsTheEnemysOwnKindAndCrownDoublesCoins()
    {
        // The counters are shared statics, so they are zeroed here to make the tuple checks count
        // only this test's kills; EquipmentItem -1 leaves no item bonus.
        PlayerPrefsEx.KillDinos = PlayerPrefsEx.KillHumans = PlayerPrefsEx.KillAnimals = PlayerPrefsEx.GetCoinCount = 0;
        PlayerPrefsEx.EquipmentItem = -1;
        EnemyCharCtrl dino = MakeEnemy(EnemyKind.Dino);

        // Trace with 10 health: the first 6 leaves it alive, the second kills it, and the third
        // lands on a dead enemy, which must not count a second kill.
        dino.OnDamage(6);
        Assert.False(dino.IsDead());
        dino.OnDamage(6);
        dino.OnDamage(6);

        Assert.True(dino.IsDead());
        Assert.False(dino.gameObject.activeSelf);
        Assert.Equal((1, 0, 0, 7), (PlayerPrefsEx.KillDinos, PlayerPrefsEx.KillHumans, PlayerPrefsEx.KillAnimals, PlayerPrefsEx.GetCoinCount));

        // With item 6 equipped, a one-hit kill of a 7-coin human raises the coin count from 7 to
        // 21, a gain of 14, twice the enemy's coins.
        PlayerPrefsEx.EquipmentItem = 6;
        MakeEnemy(EnemyKind.Human).OnDamage(10);
        Assert.Equal((1, 1, 0, 21), (PlayerPrefsEx.KillDinos, PlayerPrefsEx.KillHumans, PlayerPrefsEx.KillAnimals, PlayerPrefsEx.GetCoinCount));
        Engine.Reset();
    }
}

public class ItemRuleTests
{
    private static int Health(CharObject c) { return (int)Field(c, "m_nowHealth"); }

    /// <summary>
    /// Columns are item, max health, max stamina and attack; item 0 differs from items 1 and 2 only
    /// in stamina (45), item 1 only in health (750), item 2 only in attack (60), and item 7 in all
    /// three.
    /// </summary>
    [Theory]
    [InlineData(0, 500, 45f, 50)]
    [InlineData(1, 750, 30f, 50)]
    [InlineData(2, 500, 30f, 60)]
    [InlineData(7, 650, 39f, 60)]
    public void ItemsRaiseTheirStats(int item, int health, float stamina, int attack)
    {
        // The item is set in the Begin callback so it is already in place when the player reads
        // it.
        Begin("Scene01", () => PlayerPrefsEx.EquipmentItem = item);
        PlayerCharCtrl player = Get<PlayerCharCtrl>("Player");
        Assert.Equal(health, Field(player, "m_maxHealth"));
        Assert.Equal(stamina, Field(player, "m_maxStemina"));
        Assert.Equal(attack, ((GameCharacterInfo)Field(player, "m_charInfo")).m_attackVal);
        Assert.True(Find("PlayerItem" + item).activeSelf);
    }

    [Fact]
    public void EvasionSkipsSomeHits()
    {
        // Losing 25 to 49 health from 50 one-point hits means between 1 and 25 of them were
        // dodged.
        PlayerCharCtrl player = StartStage(setup: () => PlayerPrefsEx.EquipmentItem = 3);
        for (int i = 0; i < 50; i++)
            player.OnDamage(1);
        Assert.InRange(500 - Health(player), 25, 49);
    }

    [Fact]
    public void ShieldLetsTheRaisingHitLandThenBlocksForTenSeconds()
    {
        PlayerCharCtrl player = StartStage(setup: () => PlayerPrefsEx.EquipmentItem = 4);
        int hits = 0;
        // The 100-hit bound stops the loop if protection never turns on.
        while (!(bool)Field(player, "m_bProtection") && hits < 100)
        {
            player.OnDamage(1);
            hits++;
        }
        // Every hit counted, including the one that switched protection on, must have landed.
        Assert.Equal(500 - hits, Health(player));
        player.OnDamage(100);
        Assert.Equal(500 - hits, Health(player));

        // Just past ten seconds the block ends, so one more point lands: 499 minus the hit count.
        Wait(10.1f);
        player.OnDamage(1);
        Assert.Equal(499 - hits, Health(player));
    }

    [Fact]
    public void CriticalItemDoublesSomeBlows()
    {
        PlayerCharCtrl player = StartStage(setup: () => PlayerPrefsEx.EquipmentItem = 5);
        EnemyCharCtrl dino = Get<EnemyCharCtrl>("DinoEnemy(Clone)");
        RaycastHit hit = new RaycastHit { collider = dino.GetComponent<Collider>() };
        HashSet<int> damages = new HashSet<int>();
        for (int i = 0; i < 20; i++)
        {
            // Restoring the dino to full health (150) each round makes each sample the damage of a
            // single blow.
            dino.Initialize();
            player.Attack(hit);
            Wait(1.1f);
            damages.Add(150 - Health(dino));
        }
        // Over 20 random tries both the plain 50 and the doubled 100 must appear and nothing else.
        Assert.Equal(new[] { 50, 100 }, damages.OrderBy(d => d));
    }
}

public class ZoneRuleTests
{
    [Fact]
    public void OverlappingZonesHandBackToTheOlderZone()
    {
        PlayerCharCtrl player = StartStage();
        player.SetMinimap(true);
        ToggleTriggerManager zones = Get<ToggleTriggerManager>("Zones");
        // Moves the player to depth z, waits briefly for the triggers, then checks that exactly
        // one of the two respawn sets is active.
        Action<float, bool> moveTo = (z, firstSetOn) =>
        {
            player.transform.position = new Vector3(0, 0, z);
            Wait(0.04f);
            Assert.Equal(firstSetOn, Find("RespawnSet0").activeSelf);
            Assert.Equal(!firstSetOn, Find("RespawnSet1").activeSelf);
        };
        // Trace: 32 switches to set 1, 20 back to set 0, 32 to set 1 again; 50 keeps set 1 with
        // both trigger numbers at 1; 80 leaves with the last number at -1; 20 returns to set 0.
        moveTo(32f, false);
        moveTo(20f, true);
        moveTo(32f, false);
        moveTo(50f, false);
        Assert.Equal((1, 1), (zones.NowTriggerNumber, zones.LastTriggerNumber));
        moveTo(80f, false);
        Assert.Equal(-1, zones.LastTriggerNumber);
        moveTo(20f, true);
    }
}
