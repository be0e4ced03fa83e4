/*
 * Each test drives the Main menu scene through the Game helpers. Begin clears prefs and coins,
 * loads the scene and runs one frame; Click, PressKey and Wait then act on it as a player would.
 * Checks read which objects are active, where the camera rig stands, the shop labels and the
 * PlayerPrefsEx values. Opening or closing a shop moves the camera, so a Wait(2.1f) follows each
 * such step before any position or shop state is compared.
 */
using System.IO;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using Xunit;
using static Game;

public class MainMenuTests
{
    /// <summary>
    /// World x of the rig: 0 at the main menu, -32 at the unit shop and 32 at the item shop, as the
    /// asserts below expect.
    /// </summary>
    private static float CameraX { get { return Find("CameraRig").transform.position.x; } }

    [Fact]
    public void ShopsOpenByButtonAndCloseByEscapeOrClose()
    {
        Begin("Main");
        Click("UnitButton");
        Assert.False(Find("MainMenu").activeSelf);
        // The camera x is compared exactly, so the wait has to outlast the whole move; checking
        // earlier would catch the rig part way.
        Wait(2.1f);
        Assert.Equal(-32f, CameraX);
        Assert.True(Find("UnitShop").activeSelf);

        Engine.PressKey(KeyCode.Escape);
        Wait(2.1f);
        Assert.Equal(0f, CameraX);
        Assert.True(Find("MainMenu").activeSelf);
        Assert.False(Find("UnitShop").activeSelf);
        // Begin deleted every key, so the key being present shows that leaving the shop saved the
        // coin count.
        Assert.True(PlayerPrefs.HasKey("UserCoin"));

        Click("ItemButton");
        Wait(2.1f);
        Assert.Equal(32f, CameraX);
        Click("ItemClose");
        Wait(2.1f);
        Assert.Equal(0f, CameraX);
        Assert.False(Find("ItemShop").activeSelf);
    }

    [Fact]
    public void StartFadesToTheFirstStage()
    {
        Begin("Main");
        Click("StartButton");
        // Half a second in, the fade is partway, so its alpha falls between 0.3 and 0.7 and the
        // scene is still Main; by 1.2 seconds in all, Scene01 has loaded.
        Wait(0.5f);
        Assert.Equal("Main", Engine.CurrentScene);
        Assert.InRange(Get<CanvasGroup>("ScreenFade").alpha, 0.3f, 0.7f);
        Wait(0.7f);
        Assert.Equal("Scene01", Engine.CurrentScene);
    }

    [Fact]
    public void ExitQuitsAndSaves()
    {
        Begin("Main");
        PlayerPrefsEx.UserCoin = 77;
        Click("ExitButton");
        // The coins are set through PlayerPrefsEx and read back through plain PlayerPrefs, so the
        // 77 proves that Exit wrote them to the store before quitting.
        Assert.True(Engine.QuitRequested);
        Assert.Equal(77, PlayerPrefs.GetInt("UserCoin"));
    }

    [Fact]
    public void HelpBoardPagesForwardAndBack()
    {
        Begin("Main");
        Click("HelpButton");
        Assert.False(Find("MainMenu").activeSelf);
        // activeInHierarchy also needs the page's parents to be active, so this shows the board
        // itself opened.
        Assert.True(Find("Page1").activeInHierarchy);
        Assert.False(Find("PrevButton").activeSelf);

        // Two clicks from page 1 reach Page3, the last page, where Next hides itself.
        Click("NextButton");
        Click("NextButton");
        Assert.True(Find("Page3").activeSelf);
        Assert.False(Find("Page2").activeSelf);
        Assert.False(Find("NextButton").activeSelf);

        Click("PrevButton");
        Assert.True(Find("Page2").activeSelf);
        Assert.True(Find("NextButton").activeSelf);

        Click("HelpExit");
        Assert.False(Find("HelpBoard").activeSelf);
        Assert.True(Find("MainMenu").activeSelf);
    }

    [Fact]
    public void UnitShopBuysRefusesAndEquips()
    {
        // The setup runs after Begin's reset and before the scene loads, so the shop sees 5500
        // coins. Buying Unit1 for 1,000 leaves 4500. That is less than Unit2's 5,000, so the
        // second buy is refused: coins and the equipped unit stay as they were.
        Begin("Main", () => PlayerPrefsEx.UserCoin = 5500);
        Click("UnitButton");
        Wait(2.1f);
        Assert.Equal("1,000", Get<Text>("Unit1Info").text);

        Click("Unit1");
        Assert.Equal(4500, PlayerPrefsEx.UserCoin);
        Assert.Equal("Equipped", Get<Text>("Unit1Info").text);
        Assert.Equal("Owned", Get<Text>("Unit0Info").text);

        Click("Unit2");
        Assert.Equal(4500, PlayerPrefsEx.UserCoin);
        Assert.Equal("5,000", Get<Text>("Unit2Info").text);
        Assert.Equal(1, PlayerPrefsEx.EquipmentChar);

        Engine.PressKey(KeyCode.Escape);
        // The shown dino changes as soon as Escape is pressed, before the camera has gone back.
        Assert.True(Find("Dino1").activeSelf);
        Assert.False(Find("Dino0").activeSelf);
        Wait(2.1f);
        Click("UnitButton");
        Wait(2.1f);
        // Unit 0 is already owned, so picking it equips it again without spending coins.
        Click("Unit0");
        Assert.Equal(4500, PlayerPrefsEx.UserCoin);
        Assert.Equal(0, PlayerPrefsEx.EquipmentChar);
        Engine.PressKey(KeyCode.Escape);
        Assert.True(Find("Dino0").activeSelf);
    }

    [Fact]
    public void ItemShopEquipShowsTheBuffOnTheDino()
    {
        Begin("Main");
        Click("ItemButton");
        Wait(2.1f);
        Click("Item2");
        Assert.Equal(2, PlayerPrefsEx.EquipmentItem);
        Assert.Equal("Equipped", Get<Text>("Item2Info").text);
        // An item that is not equipped keeps showing its effect, its duration and a full timer.
        Assert.Equal("Stamina 50% up\nfor 30 min\n30:00", Get<Text>("Item0Info").text);

        Engine.PressKey(KeyCode.Escape);
        Assert.True(Find("Dino0Item2").activeInHierarchy);
        // Leaving the shop has written the equipped item to PlayerPrefs as well.
        Assert.Equal(2, PlayerPrefs.GetInt("EquipmentItem"));
    }

    /// <summary>
    /// Opens a shop, waits for the camera, picks one entry, leaves with Escape and waits for the
    /// camera to come back, so the next call starts from the menu.
    /// </summary>
    private static void Shop(string button, string entry)
    {
        Click(button);
        Wait(2.1f);
        Click(entry);
        Engine.PressKey(KeyCode.Escape);
        Wait(2.1f);
    }

    [Fact]
    public void SwitchingDinosLeavesOnlyTheEquippedBuff()
    {
        // 1000 coins buy Unit1 exactly, and item 2 is equipped before the first dino swap.
        Begin("Main", () =>
        {
            PlayerPrefsEx.UserCoin = 1000;
            PlayerPrefsEx.EquipmentItem = 2;
        });
        Shop("UnitButton", "Unit1");
        Assert.True(Find("Dino1Item2").activeInHierarchy);
        Shop("ItemButton", "Item5");
        Shop("UnitButton", "Unit0");

        // Item 5 was equipped while Dino1 was shown. Going back to Dino0 shows item 5 on it and
        // hides the item 2 it showed at the start.
        Assert.True(Find("Dino0Item5").activeInHierarchy);
        Assert.False(Find("Dino0Item2").activeSelf);
    }

    [Fact]
    public void RewardedAdShowsOnlyWhenReady()
    {
        Begin("Main");
        // Console output is captured. The first click comes before any ad is ready and must print
        // nothing, so the trimmed log holds only the one line.
        StringWriter log = new StringWriter();
        TextWriter console = System.Console.Out;
        System.Console.SetOut(log);
        Click("AdButton");
        Advertisement.SetReadyForTest(ShowResult.Finished);
        Click("AdButton");
        System.Console.SetOut(console);

        Assert.Equal("The ad was successfully shown.", log.ToString().Trim());
        // A shown ad is no longer ready afterwards.
        Assert.False(Advertisement.IsReady("rewardedVideo"));
    }
}
