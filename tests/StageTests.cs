/*
 * Plays the stages end to end: loading and the gaze-driven start button, the unit UI following the
 * head, combat and coin rewards, enemy respawn timing, hunger, the minimap, zone and portal
 * travel, and the death result screen with its buttons. Each test starts a scene with Begin or
 * StartStage, advances simulated time with Wait or WaitUntil, aims the gaze with Look, and checks
 * named objects, private fields and the PlayerPrefsEx and GlobalVars statics. Many assertions are
 * pinned to wait lengths, so a changed game delay usually means moving a wait here.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Game;

public class StageTests
{
    /// <summary>
    /// Looked up by name on each use, so it finds whatever object carries that name when read.
    /// </summary>
    private static EnemyCharCtrl Dino { get { return Get<EnemyCharCtrl>("DinoEnemy(Clone)"); } }
    private static int Health(CharObject c) { return (int)Field(c, "m_nowHealth"); }

    [Fact]
    public void LoadingSpawnsEnemiesBeforeTheStartButtonShows()
    {
        // Right after loading there is no animal enemy and the start panel is hidden; by 1.3 s all
        // three kinds exist and the button is live, so spawning comes before the start button.
        Begin("Scene01");
        Assert.Null(Find("AnimalEnemy(Clone)"));
        Assert.Equal(0f, Get<CanvasGroup>("StartPanel").alpha);
        Wait(1.3f);
        Assert.NotNull(Find("DinoEnemy(Clone)"));
        Assert.NotNull(Find("HumanEnemy(Clone)"));
        Assert.NotNull(Find("AnimalEnemy(Clone)"));
        Assert.Equal(1f, Get<CanvasGroup>("StartPanel").alpha);
        Assert.True(Get<BoxCollider>("StartButton").enabled);
    }

    [Fact]
    public void GazingAtStartBeginsTheGame()
    {
        Begin("Scene01");
        Wait(1.5f);
        // The state is still None after one second of gazing but Normal after two, bracketing the
        // start delay.
        Look("StartButton");
        Wait(1f);
        Assert.Equal(PlayerState.None, Get<PlayerCharCtrl>("Player").m_playerState);
        Wait(1f);
        Assert.Equal(PlayerState.Normal, Get<PlayerCharCtrl>("Player").m_playerState);
        Assert.True(Get<CanvasGroup>("UnitUI").alpha > 0f);
        Assert.True(Get<CanvasGroup>("StartPanel").alpha < 1f);
    }

    [Fact]
    public void GazeMovingOffAButtonOntoAPlainColliderResetsIt()
    {
        Begin("Scene01");
        Wait(1.5f);
        // A plain collider on the UI layer beside the button lets the gaze move off the button
        // onto something with no button on it.
        Scenes.Make("Wall", null, Camera.main.transform.position + new Vector3(3, 0, 5), typeof(BoxCollider)).layer = Scenes.UILayer;
        Look("StartButton");
        Wait(1f);
        Look("Wall");
        Wait(1f);
        Assert.Equal(0f, Get<Slider>("StartButton").value);
        Assert.Equal(PlayerState.None, Get<PlayerCharCtrl>("Player").m_playerState);
    }

    [Fact]
    public void UnitUIEasesTowardTheHeadsYaw()
    {
        Begin("Scene01");
        Wait(1.5f);
        Look("DinoEnemy(Clone)");
        Wait(Engine.FrameTime);
        float head = Camera.main.transform.eulerAngles.y;
        // After one frame the UI yaw must sit between 1 degree and half the head's yaw, easing
        // toward it rather than snapping.
        Assert.InRange(Find("UnitUI").transform.eulerAngles.y, 1f, head / 2);
    }

    [Fact]
    public void RunningAtAnEnemyKillsItWhileItHurtsThePlayer()
    {
        PlayerCharCtrl player = StartStage();
        Look("DinoEnemy(Clone)");
        WaitUntil(() => Dino.IsDead(), 10f);

        Assert.False(Dino.gameObject.activeSelf);
        Assert.Equal(1, PlayerPrefsEx.KillDinos);
        // A stage dino is worth 100 coins; the coin label catches up after a short wait.
        Assert.Equal(100, PlayerPrefsEx.GetCoinCount);
        Wait(0.1f);
        Assert.Equal("100", Get<Text>("CoinText").text);
        // The player must have taken damage yet survived the fight.
        Assert.InRange(Health(player), 1, 499);
        Assert.True(Get<Slider>("HpGauge").value < 1f);
        Assert.True(((Material)Field(Get<PlayerDamageEffect>("Main Camera"), "m_fadeMaterial")).color.a < 1f);
    }

    [Fact]
    public void ADeadEnemyRespawnsAfterThePlayerLeaves()
    {
        StartStage();
        Look("DinoEnemy(Clone)");
        WaitUntil(() => Dino.IsDead(), 10f);
        // Still dead 2.8 s after the death is seen, alive again at full 150 health by 3.1 s.
        Wait(2.8f);
        Assert.True(Dino.IsDead());
        Wait(0.3f);
        Assert.False(Dino.IsDead());
        Assert.True(Dino.gameObject.activeSelf);
        Assert.Equal(150, Health(Dino));
    }

    [Fact]
    public void ReleasedEnemiesStayReleased()
    {
        StartStage();
        Look("DinoEnemy(Clone)");
        WaitUntil(() => Dino.IsDead(), 10f);
        RespawnController set = Get<RespawnController>("RespawnSet0");
        // Waiting past the roughly three-second respawn delay shows that a released set ends
        // rather than bringing the enemy back.
        set.ReleaseEnemys();
        Wait(3.5f);
        Assert.Equal(RespawnState.End, set.m_respawnState);
    }

    [Fact]
    public void HungerDrainsHealthUntilHealed()
    {
        PlayerCharCtrl player = StartStage();
        PlayerDamageEffect effect = Get<PlayerDamageEffect>("Main Camera");
        // Health is untouched at 28 s; by 32 s stamina is empty, hunger is on and health has
        // drained into 400 to 490.
        Wait(28f);
        Assert.Equal(500, Health(player));
        Wait(4f);
        Assert.True((bool)Field(effect, "m_isHungry"));
        Assert.Equal(0f, Get<Slider>("SpGauge").value);
        Assert.InRange(Health(player), 400, 490);

        // Healing clears hunger at once and brings health back to 500 within two seconds.
        Click("btn_heal");
        Assert.False((bool)Field(effect, "m_isHungry"));
        Wait(2f);
        Assert.Equal(500, Health(player));
    }

    [Fact]
    public void MinimapOpensAndClosesByGaze()
    {
        PlayerCharCtrl player = StartStage();
        // Gazing at the map button for 2.2 s opens the map, and the position check over the next
        // second shows the player stands still while it is open.
        Look("MapButton");
        Wait(2.2f);
        Assert.Equal(PlayerState.CheckMap, player.m_playerState);
        Assert.Equal("Map Close", Get<Text>("MapButton").text);
        Vector3 stopped = player.transform.position;
        Wait(1f);
        Assert.Equal(1f, Get<CanvasGroup>("Map").alpha);
        Assert.Equal(stopped, player.transform.position);

        // Glancing away lets the gaze leave the button so a second look toggles it again.
        Look("Portal1");
        Wait(0.1f);
        Look("MapButton");
        Wait(2.2f);
        Assert.Equal(PlayerState.Normal, player.m_playerState);
        Assert.Equal("Map Open", Get<Text>("MapButton").text);
    }

    [Fact]
    public void OpeningTheMapMidAttackHoldsThePlayer()
    {
        PlayerCharCtrl player = StartStage();
        Look("DinoEnemy(Clone)");
        WaitUntil(() => player.m_playerState == PlayerState.Attack, 10f);
        player.SetMinimap(true);
        Wait(1.2f);
        Assert.Equal(PlayerState.CheckMap, player.m_playerState);
    }

    [Fact]
    public void ZoneHandoverSwitchesRespawnSets()
    {
        StartStage();
        Assert.True(Find("RespawnSet0").activeSelf);
        Assert.False(Find("RespawnSet1").activeSelf);
        Look("Portal1");
        Wait(7.5f);
        Assert.False(Find("RespawnSet0").activeSelf);
        Assert.True(Find("RespawnSet1").activeSelf);
    }

    /// <summary>
    /// Starts a run carrying 10 health and no stamina so the player dies within the four-second
    /// wait, with 12345 run coins and 1000 banked.
    /// </summary>
    private static PlayerCharCtrl Die()
    {
        PlayerCharCtrl player = StartStage("Scene01", () =>
        {
            GlobalVars.PlayingGame = true;
            GlobalVars.CurrHealth = 10;
            GlobalVars.CurrStemina = 0f;
            PlayerPrefsEx.GetCoinCount = 12345;
            PlayerPrefsEx.UserCoin = 1000;
        });
        Wait(4f);
        return player;
    }

    [Fact]
    public void DeathShowsResultsAndMainButtonGoesHome()
    {
        PlayerCharCtrl player = Die();
        Assert.Equal(PlayerState.Dead, player.m_playerState);
        Assert.Equal(1f, Get<CanvasGroup>("ResultPanel").alpha);
        // The run count shows with a group separator, and 1000 + 12345 = 13345 is banked at death;
        // damage after death must not bank it again.
        Assert.Equal("12,345", Get<Text>("GetCoinText").text);
        Assert.Equal("0", Get<Text>("KillDinoText").text);
        Assert.Equal(13345, PlayerPrefsEx.UserCoin);
        player.OnDamage(20);
        Assert.Equal(13345, PlayerPrefsEx.UserCoin);

        Look("MainButton");
        Wait(4.5f);
        Assert.Equal("Main", Engine.CurrentScene);
        // After returning to Main the banked total is stored in PlayerPrefs.
        Assert.Equal(13345, PlayerPrefs.GetInt("UserCoin"));
    }

    [Fact]
    public void RestartButtonBeginsANewRunAtFullHealth()
    {
        Die();
        Look("RestartButton");
        Wait(4.5f);
        Assert.Equal("Scene01", Engine.CurrentScene);
        Assert.Equal(500, Health(Get<PlayerCharCtrl>("Player")));
        // A restart begins at full health with the run's coin count back at zero.
        Assert.Equal(0, PlayerPrefsEx.GetCoinCount);
    }

    [Fact]
    public void PortalWarpsToTheNextStageCarryingHealthAndStamina()
    {
        StartStage();
        Look("Portal1");
        WaitUntil(() => Engine.CurrentScene == "Scene02", 20f);
        // Portal 1 leads to scene 2; stamina carried over lies between 1 and 25 and health and
        // stamina reach the new player, who appears at (0, 0, 70).
        Assert.Equal((2, 1), (GlobalVars.currScene, GlobalVars.currPortal));
        Assert.InRange(GlobalVars.CurrStemina, 1f, 25f);
        Wait(0.1f);

        PlayerCharCtrl player = Get<PlayerCharCtrl>("Player");
        Assert.Equal(GlobalVars.CurrHealth, Health(player));
        Assert.Equal(GlobalVars.CurrStemina, (float)Field(player, "m_nowStemina"));
        Assert.True(Vector3.Distance(new Vector3(0, 0, 70), player.transform.position) < 0.01f);
    }

    [Fact]
    public void ExitPortalOfTheLastStageBanksCoins()
    {
        // Scene15's portal returns to Main; run coins are set after the stage starts, so 1000 +
        // 500 = 1500 is both banked and saved.
        StartStage("Scene15", () => PlayerPrefsEx.UserCoin = 1000);
        PlayerPrefsEx.GetCoinCount = 500;
        Look("Portal1");
        WaitUntil(() => Engine.CurrentScene == "Main", 20f);
        Assert.Equal("Main", Engine.CurrentScene);
        Assert.Equal(1500, PlayerPrefsEx.UserCoin);
        Assert.Equal(1500, PlayerPrefs.GetInt("UserCoin"));
    }
}
