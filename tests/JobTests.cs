/*
 * Drives the game's scripts through the same Program.Load, Program.Command and Engine.Run calls
 * the console start uses, then checks which objects are active, the saved prefs, panel positions
 * and the captured console output. Each test gets a new instance, and its constructor empties the
 * prefs file, the store's paid set and the menu-visit flag, and sends Console to a private buffer.
 * Menu writes the prefs before the scene loads, because the scripts read them as they start. Said
 * empties the buffer, so each check sees only the output since the last call.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The jobs of shared/JOBS.md, run through the start's scenes and commands, from no saved prefs.
/// </summary>
public class JobTests
{
    /// <summary>
    /// Holds all Console output, including every Debug.Log from the stubs; the tests search it for
    /// service, sound and scene messages.
    /// </summary>
    private readonly StringWriter log = new StringWriter();

    public JobTests()
    {
        // With no file, PlayerPrefs.Read returns an empty dictionary, so every GetInt gives 0 and
        // HasKey gives false.
        File.Delete("playerprefs.txt");
        Console.SetOut(log);
        // This static flag outlives a test instance, so it is reset here for the first Menu call
        // of each test to see it false.
        Globals.didOpenMainMenu = false;
        TPIAPManager.paid.Clear();
    }

    private static void Menu(params string[] prefs)
    {
        // Each string is a raw key=value line in the format PlayerPrefs.Read parses, e.g.
        // "totalScore=6000" makes GetInt("totalScore") return 6000; with no arguments the file is
        // written empty and reads as no keys.
        File.WriteAllLines("playerprefs.txt", prefs);
        // Building the scene activates its objects, which runs Awake, OnEnable and Start before
        // this returns; coroutines waiting past their first yield stay until Engine.Run or the
        // next Command.
        Program.Load("mainmenu");
    }

    private static bool Shown(string name)
    {
        // Get makes an inactive object when the scene has none, so an unknown name reads as hidden
        // instead of failing.
        return Program.Get(name).activeSelf;
    }

    private static float X(string panel)
    {
        // The object must carry a RectTransform, or this call throws.
        return Program.Get(panel).GetComponent<RectTransform>().localPosition.x;
    }

    private string Said()
    {
        var said = log.ToString();
        // Clearing the builder empties the writer; tests call Said() and ignore the result to drop
        // setup output.
        log.GetStringBuilder().Clear();
        return said;
    }

    [Fact]
    public void StartUpStartsTheServicesAndLoadsTheMainMenuAfterTwoAndAHalfSeconds()
    {
        Screen.width = 1920;
        Program.Load("start");
        // Only coroutines whose wait ends within 2.49 s of game time resume, so the main menu is
        // not loaded yet; the next 0.02 s passes the 2.5 s mark.
        Engine.Run(2.49f);
        Assert.Equal(60, Application.targetFrameRate);
        Assert.Equal("start", Application.loadedLevelName);
        var said = Said();
        foreach (var line in new[] { "Quality level set: 1", "Unity Ads initialised", "Store: started", "Chartboost: started", "AdColony: started", "AdMob: started", "AdMob: interstitial requested", "Chartboost: interstitial cached" })
        {
            Assert.Contains(line, said);
        }
        Engine.Run(0.02f);
        Assert.Equal("mainmenu", Application.loadedLevelName);
    }

    [Fact]
    public void QualityStaysAt1900Pixels()
    {
        Screen.width = 1900;
        Program.Load("start");
        // Load has already run the start scene's Start, so any quality call would be logged by
        // now; at 1900 pixels the test expects none, while at 1920 it expects one.
        Assert.DoesNotContain("Quality level", Said());
    }

    [Fact]
    public void OnlyLaterMainMenuVisitsRequestAnInterstitialAndLevelsHideTheBanner()
    {
        Menu();
        var said = Said();
        Assert.DoesNotContain("AdMob: interstitial requested", said);
        Assert.Contains("Popup ad shown", said);
        Assert.Contains("AdMob: top banner shown", said);
        Assert.True(TPChartboostManager.HasCachedMoreApps());
        // A second visit is expected to request an interstitial and not cache more apps again, as
        // HasCachedMoreApps stays true from the first visit.
        Menu();
        said = Said();
        Assert.Contains("AdMob: interstitial requested", said);
        Assert.DoesNotContain("more apps cached", said);
        // Scenes other than start get only an AdManager, so this load checks that script's
        // level-side ad calls alone.
        Program.Load("level4");
        said = Said();
        Assert.Contains("AdMob: interstitial requested", said);
        Assert.Contains("Chartboost: interstitial cached", said);
        Assert.Contains("AdMob: banner hidden", said);
    }

    [Fact]
    public void MenuShowsChaptersLevelsAndBikesAndGoesBack()
    {
        Menu("totalScore=6000");
        Assert.Equal(0.15f, Program.Get("camera").GetComponent<tk2dCamera>().ZoomFactor);
        Program.Command("menu.playAction");
        Assert.True(Shown("chapterSelect"));
        Assert.False(Shown("play"));
        Program.Command("menu.chapterSelectAction 2");
        Assert.True(Shown("levelSelectChapter2"));
        Assert.False(Shown("chapterSelect"));
        Program.Command("menu.goToMainMenu");
        Assert.True(Shown("play"));
        Assert.False(Shown("levelSelectChapter2"));
        Program.Command("menu.bikeSelectAction");
        Assert.True(Shown("bikeSelectMenu"));
        Assert.Equal("Total Points: 6000", Program.Get("TotalPointsText").GetComponent<Text>().text);
        // Splitting on the phrase yields one more piece than it has matches, so 4 means four
        // sounds across the load and the four commands.
        Assert.Equal(4, Said().Split("Sound played: menu").Length - 1);
    }

    [Fact]
    public void EscapeOpensAndClosesThePromptAndLeavesOtherScreens()
    {
        Menu();
        Program.Command("escape");
        Assert.True(Shown("exitPanel"));
        Program.Command("escape");
        Assert.False(Shown("exitPanel"));
        Assert.True(Shown("play"));
        Program.Command("menu.playAction");
        // Chapter 3 has no panel; the checks expect every chapter screen to stay hidden
        // afterwards.
        Program.Command("menu.chapterSelectAction 3");
        Assert.False(Shown("chapterSelect") || Shown("levelSelectChapter1") || Shown("levelSelectChapter2"));
        Program.Command("escape");
        Assert.True(Shown("play"));
        Assert.False(Shown("exitPanel"));
    }

    [Fact]
    public void SoundToggleSavesItsStateAndSetsTheVolume()
    {
        Menu();
        Assert.Equal(1, PlayerPrefs.GetInt("soundOnOff"));
        Assert.True(Program.Get("soundOnOffToggle").GetComponent<Toggle>().isOn);
        // "sound" flips the Toggle first and then calls soundOnOffAction, so the handler sees the
        // new value, as after a click.
        Program.Command("sound");
        Assert.Equal(0, PlayerPrefs.GetInt("soundOnOff"));
        Assert.Equal(0, AudioListener.volume);
        Program.Command("sound");
        Assert.Equal(1, PlayerPrefs.GetInt("soundOnOff"));
        Assert.Equal(1, AudioListener.volume);
    }

    [Fact]
    public void SavedSoundStateIsAppliedAtStart()
    {
        Menu("soundOnOff=0");
        Assert.Equal(0, AudioListener.volume);
        Assert.False(Program.Get("soundOnOffToggle").GetComponent<Toggle>().isOn);
        Menu("soundOnOff=1");
        Assert.Equal(1, AudioListener.volume);
        Assert.True(Program.Get("soundOnOffToggle").GetComponent<Toggle>().isOn);
    }

    [Fact]
    public void ExitPromptShowsAnAdLinksToTheNinjaGameClosesAndQuits()
    {
        Menu();
        Said();
        Program.Command("menu.exitPressed");
        Assert.True(Shown("exitPanel"));
        Assert.False(Shown("play"));
        Assert.Contains("Popup ad shown", Said());
        Program.Command("menu.exitPlayPressed");
        Assert.Contains("URL opened: market://details?id=com.examplestudio.ninjarunner", Said());
        Program.Command("menu.exitNoPressed");
        Assert.False(Shown("exitPanel"));
        Assert.True(Shown("play"));
        Program.Command("menu.exitYesPressed");
        Assert.Contains("Application quit", Said());
    }

    [Fact]
    public void StoreLinksOpenTheirPages()
    {
        Menu();
        Program.Command("menu.moreGamesPressed");
        Program.Command("menu.ninjaPressed");
        // Called directly because Command reaches only component methods of scene objects, not
        // static ones.
        Globals.goToSniperPage();
        var said = Said();
        Assert.Contains("URL opened: https://play.google.com/store/apps/developer?id=Example+Studio", said);
        Assert.Contains("URL opened: market://details?id=com.examplestudio.ninjarunner", said);
        Assert.Contains("URL opened: market://details?id=com.examplestudio.sniper", said);
    }

    [Fact]
    public void BikeTwoOpensAt5000PointsAndALockedBikeIsRefused()
    {
        Menu("totalScore=5000");
        Program.Command("menu.bikeSelectAction");
        Assert.Equal(1, PlayerPrefs.GetInt("selectedBike"));
        Assert.False(Shown("bike2lock") || Shown("bike2points"));
        Assert.True(Shown("bike3lock") && Shown("bike3points"));
        Program.Command("bikeSelectMenu.selectBike2");
        Assert.Equal(2, PlayerPrefs.GetInt("selectedBike"));
        Assert.True(Shown("bike2Selected"));
        Assert.False(Shown("bike1Selected"));
        Program.Command("bikeSelectMenu.selectBike3");
        // A refused selection is expected to leave the saved choice at 2.
        Assert.Equal(2, PlayerPrefs.GetInt("selectedBike"));
        Assert.False(Shown("bike3Selected"));
    }

    [Fact]
    public void BikeTwoStaysLockedAt4999Points()
    {
        Menu("totalScore=4999");
        Program.Command("menu.bikeSelectAction");
        Assert.True(Shown("bike2lock"));
        Program.Command("bikeSelectMenu.selectBike2");
        Assert.Equal(1, PlayerPrefs.GetInt("selectedBike"));
    }

    [Theory]
    [InlineData(2, -100.2174f)]
    [InlineData(3, -234.5015f)]
    public void SavedBikeIsMarkedAndMovesThePanel(int bike, float x)
    {
        Menu("totalScore=8000", "selectedBike=" + bike);
        Program.Command("menu.bikeSelectAction");
        Assert.True(Shown("bike" + bike + "Selected"));
        Assert.False(Shown("bike1Selected"));
        Assert.Equal(x, X("bikeSelectionPanel"));
    }

    [Fact]
    public void UnlockAllBikesOpensNothingUnpaidAndEveryBikeWhenPaid()
    {
        Menu();
        Program.Command("menu.bikeSelectAction");
        Program.Command("bikeSelectMenu.unlockAllBikesPressed");
        Assert.True(Shown("bike2lock") && Shown("unlockAllBikesButton"));
        Assert.False(PlayerPrefs.HasKey("unlockedAllBikes"));
        // With the id in paid, the stub store raises the purchase success event on the next
        // purchase.
        TPIAPManager.paid.Add(TPIAPManager.unlockAllBikesStr);
        Program.Command("bikeSelectMenu.unlockAllBikesPressed");
        Assert.All(new[] { "bike2lock", "bike2points", "bike3lock", "bike3points", "unlockAllBikesButton" }, name => Assert.False(Shown(name)));
        Assert.Equal(1, PlayerPrefs.GetInt("unlockedAllBikes"));
        Program.Command("bikeSelectMenu.selectBike3");
        Assert.Equal(3, PlayerPrefs.GetInt("selectedBike"));
    }

    [Fact]
    public void RestoredUnlockOpensTheBikesWhenTheBikeMenuStarts()
    {
        // RestoreCompletedTransactions raises the restore event for every paid id, so this id is
        // replayed whenever the bike menu asks for a restore.
        TPIAPManager.paid.Add(TPIAPManager.unlockAllBikesStr);
        Menu();
        Program.Command("menu.bikeSelectAction");
        Assert.False(Shown("bike3lock") || Shown("unlockAllBikesButton"));
        Assert.Equal(1, PlayerPrefs.GetInt("unlockedAllBikes"));
    }

    [Fact]
    public void OtherRestoredProductsLeaveTheBikesLocked()
    {
        // A paid id other than the unlock one is expected to leave the locks and write no
        // unlockedAllBikes key.
        TPIAPManager.paid.Add("remove_ads");
        Menu();
        Program.Command("menu.bikeSelectAction");
        Assert.True(Shown("bike2lock") && Shown("unlockAllBikesButton"));
        Assert.False(PlayerPrefs.HasKey("unlockedAllBikes"));
    }

    [Fact]
    public void SavedLevelsOpenTheNextOneAndSelectingItLoadsItAfterHalfASecond()
    {
        Menu("level1=1", "level2=1", "level3=1");
        // Wire made locks1-1 to locks1-18 for chapter one; with three saved levels, three of them
        // are expected hidden.
        Assert.Equal(3, Enumerable.Range(1, 18).Count(i => !Shown("locks1-" + i)));
        Assert.Equal(1555.818f, X("levelSelectPanel1"));
        Program.Command("menu.playAction");
        Program.Command("menu.chapterSelectAction 1");
        // Level 5 is still locked here, so nothing loads and the loading screen stays hidden.
        Program.Command("levelSelect1.selectLevel 5");
        Assert.Equal("mainmenu", Application.loadedLevelName);
        Assert.False(Shown("loading"));
        // Called directly, not through Command, because Command runs game time to the end and
        // would finish the load before the loading screen could be checked.
        Program.Get("levelSelect1").GetComponent<LevelSelectMenu>().selectLevel(4);
        Assert.True(Shown("loading"));
        Assert.False(Shown("levelSelectChapter1") || Shown("levelSelectChapter2"));
        // Just under the half-second wait the menu is still loaded; the 0.02 s after it passes the
        // mark and level4 loads.
        Engine.Run(0.49f);
        Assert.Equal("mainmenu", Application.loadedLevelName);
        Engine.Run(0.02f);
        Assert.Equal("level4", Application.loadedLevelName);
    }

    [Fact]
    public void ChapterTwoCountsOnFromLevel18()
    {
        Menu("level18=1");
        // Saving level 18 is expected to open chapter two's first slot and leave its second
        // closed.
        Assert.False(Shown("locks2-1"));
        Assert.True(Shown("locks2-2"));
        Assert.Equal(1379.146f, X("levelSelectPanel2"));
        // Command runs game time to the end, so an accepted selection loads at once, with no
        // separate Run needed.
        Program.Command("levelSelect2.selectLevel 20");
        Assert.Equal("mainmenu", Application.loadedLevelName);
        Program.Command("levelSelect2.selectLevel 19");
        Assert.Equal("level19", Application.loadedLevelName);
    }
}
