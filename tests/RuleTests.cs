using System;
using System.Reflection;
using UnityEngine;
using Xunit;

// The scripts share statics and static events, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class PlayerPrefsExTests
{
    [Fact]
    public void SaveDataWritesSavedValuesAndLeavesRunCountersOut()
    {
        PlayerPrefs.DeleteAll();
        PlayerPrefsEx.UserCoin = 1234;
        PlayerPrefsEx.EquipmentChar = 2;
        PlayerPrefsEx.EquipmentItem = 5;
        PlayerPrefsEx.SetOwnedChar(2);
        PlayerPrefsEx.KillDinos = PlayerPrefsEx.KillHumans = PlayerPrefsEx.KillAnimals = 3;
        PlayerPrefsEx.GetCoinCount = 50;

        PlayerPrefsEx.SaveData();

        Assert.Equal(1234, PlayerPrefs.GetInt("UserCoin"));
        Assert.Equal(2, PlayerPrefs.GetInt("EquipmentChar"));
        Assert.Equal(5, PlayerPrefs.GetInt("EquipmentItem"));
        Assert.Equal(0b101, PlayerPrefs.GetInt("OwnedChars") & 0b111);
        foreach (string key in new[] { "KillDinos", "KillHumans", "KillAnimals", "GetCoinCount" })
        {
            Assert.False(PlayerPrefs.HasKey(key));
        }
    }
}

public class EnemyRuleTests
{
    private static EnemyCharCtrl MakeEnemy(EnemyKind kind)
    {
        EnemyCharCtrl enemy = null;
        Engine.RegisterScene("EnemyRule", () =>
        {
            GameObject set = new GameObject("Set");
            GameObject go = new GameObject("Enemy", typeof(Animator));
            go.transform.parent = set.transform;
            enemy = go.AddComponent<EnemyCharCtrl>();
            Set(enemy, "m_charInfo", new GameCharacterInfo { m_health = 10 });
            Set(enemy, "m_avatar", go.GetComponent<Animator>());
            Set(enemy, "m_enemyKind", kind);
            Set(enemy, "m_coin", 7);
            Set(enemy, "m_controller", set.AddComponent<RespawnController>());
        });
        Engine.LoadScene("EnemyRule");
        return enemy.EnemyInit(null, 0, Vector3.zero);
    }

    private static void Set(object target, string field, object value)
    {
        for (Type t = target.GetType(); t != null; t = t.BaseType)
        {
            FieldInfo f = t.GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
            if (f != null)
            {
                f.SetValue(target, value);
                return;
            }
        }
        throw new MissingFieldException(field);
    }

    [Fact]
    public void DeathCountsTheEnemysOwnKindAndCrownDoublesCoins()
    {
        PlayerPrefsEx.KillDinos = PlayerPrefsEx.KillHumans = PlayerPrefsEx.KillAnimals = PlayerPrefsEx.GetCoinCount = 0;
        PlayerPrefsEx.EquipmentItem = -1;
        EnemyCharCtrl dino = MakeEnemy(EnemyKind.Dino);

        dino.OnDamage(6);
        Assert.False(dino.IsDead());
        dino.OnDamage(6);
        dino.OnDamage(6);

        Assert.True(dino.IsDead());
        Assert.False(dino.gameObject.activeSelf);
        Assert.Equal((1, 0, 0, 7), (PlayerPrefsEx.KillDinos, PlayerPrefsEx.KillHumans, PlayerPrefsEx.KillAnimals, PlayerPrefsEx.GetCoinCount));

        PlayerPrefsEx.EquipmentItem = 6;
        MakeEnemy(EnemyKind.Human).OnDamage(10);
        Assert.Equal((1, 1, 0, 21), (PlayerPrefsEx.KillDinos, PlayerPrefsEx.KillHumans, PlayerPrefsEx.KillAnimals, PlayerPrefsEx.GetCoinCount));
        Engine.Reset();
    }
}
