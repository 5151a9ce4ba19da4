using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

// One test a job that the game offers, from the start to the look and feel.
public class JobTests : GameTest
{
    [Fact]
    public void StartLoadsTheTablesSetsFourWeeklyRemindersAndOpensTheMenu()
    {
        Commands.Start(null);
        Assert.Equal("LOADING.", Text("LoadingText"));
        // Of the 31 indices from 0 through 30, exactly 30 must have level data, so one index in
        // that range has none.
        Assert.Equal(30, Enumerable.Range(0, 31).Count(i => ContentData.GetLevelData(i) != null));
        Assert.Equal("TIER 1", LanguageData.GetText("[tier 1]"));

        DayOfWeek[] days = { DayOfWeek.Friday, DayOfWeek.Saturday, DayOfWeek.Sunday, DayOfWeek.Wednesday };
        // This is the Unix epoch shifted by the current UTC offset, so adding the printed
        // milliseconds gives local wall-clock time; at UTC+2 the epoch reads 1970-01-01 02:00.
        DateTime epoch = new DateTime(1970, 1, 1).AddHours((DateTime.Now - DateTime.UtcNow).TotalHours);
        for (int id = 0; id < 4; id++)
        {
            // The regex takes the first fire time in milliseconds from the printed call for this
            // id; 604800000 ms is 7 × 24 × 3600 × 1000, a weekly repeat.
            Match call = Regex.Match(string.Join("\n", printed), @"_scheduleRepeatingNotification\(" + id + @", (\d+), 604800000,");
            // The extra 30 s lets a time from 16:59:30 onward still count as hour 17.
            DateTime date = epoch.AddMilliseconds(long.Parse(call.Groups[1].Value)).AddSeconds(30);
            Assert.Equal(days[id], date.DayOfWeek);
            Assert.Equal(17, date.Hour);
            // The next reminder must fall between 4 hours and one week plus 4 hours (172 hours)
            // from now.
            Assert.InRange((date - DateTime.Now).TotalHours, 4, 7 * 24 + 4);
        }

        // Half a second in, the menu scene is loaded and the loading text has gained a second dot.
        Commands.Wait(0.5f);
        Assert.Equal("menu", Application.loadedLevelName);
        Assert.Equal("LOADING..", Text("LoadingText"));
        Commands.Wait(1.5f);
        // The entry interstitial is shown and closed within the first 2 s.
        Assert.Contains("[MoPub] interstitial " + AdManager.entryAdUnitId + " shown and closed", printed);
        Assert.True(Global.loaderDone);
        // The input cover is gone once the loader finishes, so the menu now takes touches.
        Assert.False(Active("InputCover"));
        Assert.True(Active("MainPane"));
    }

    [Fact]
    public void MenuPanesGoForwardAndBackAndEscapeOnMainAsksToQuit()
    {
        StartGame();
        Tap("NextPain");
        Assert.Equal("Game Modes", Text("PaneName"));
        Tap("SelectNormal");
        Assert.Equal("Weapons", Text("PaneName"));
        Tap("NextPain");
        Assert.Equal("Choose your health points and armor", Text("PaneDescription"));
        Tap("NextPain");
        Assert.Equal("Stages", Text("PaneName"));
        // Back from Stages steps one pane back, to Genetic; the three Escapes then walk back
        // through the earlier panes to the main one, where the top bar is hidden.
        Tap("Back");
        Assert.True(Active("GeneticPane"));
        Commands.Key(KeyCode.Escape);
        Commands.Key(KeyCode.Escape);
        Commands.Key(KeyCode.Escape);
        Assert.True(Active("MainPane"));
        Assert.False(Active("TopBar"));

        // On the main pane Escape asks to quit instead of going back; RightButton only closes the
        // popup.
        Commands.Key(KeyCode.Escape);
        Assert.Equal("Are you sure you want to quit?", Text("PopupText"));
        Tap("RightButton");
        Assert.False(Active("TwoButtonsPopup"));
        Tap("Settings");
        Assert.Equal("Settings", Text("PaneName"));
        Commands.Key(KeyCode.Escape);
        Tap("Armory");
        Assert.True(Active("WeaponsPane"));
        Commands.Key(KeyCode.Escape);
        Commands.Key(KeyCode.Escape);
        Commands.Key(KeyCode.Escape);
        Tap("LeftButton");
        Assert.True(Host.quit);
    }

    [Fact]
    public void ModesHighlightTheChoiceAndSurvivalGoesFromGeneticIntoTheFirstScene()
    {
        StartGame();
        Tap("NextPain");
        // Back after choosing Survival returns to the modes pane, which keeps the Survival
        // highlight on.
        Tap("SelectSurvival");
        Tap("Back");
        GameModeController modes = Find<GameModeController>("ModesPane");
        Assert.True(modes.survivalSelected.activeSelf);
        Assert.False(modes.normalSelected.activeSelf);
        Tap("SelectSurvival");
        Tap("NextPain");
        Tap("NextPain");
        // Two NextPain taps after the mode choice start sc1 with Survival set, without any stage
        // pick.
        Assert.Equal("sc1", Application.loadedLevelName);
        Assert.True(Global.survival);
    }

    [Fact]
    public void SettingsSlidersSaveTheirValuesAndMusicAppliesAtOnce()
    {
        StartGame();
        Tap("Settings");
        Vector2 music = ScreenPoint("MusicHandle");
        // The drag ends at 0.9 of the screen width, beyond the slider's end, so the saved music
        // volume is its top, 1, while the menu's AudioSource plays at a quarter of that, 0.25.
        Commands.Drag(music.x, music.y, 0.9f, music.y, 0.5f);
        Assert.Equal(1f, PlayerPrefs.GetFloat(Global.PlayerPrefsName.musicVolume));
        Assert.Equal(0.25f, Find<AudioSource>("MenuController").volume);
        Vector2 look = ScreenPoint("LookHandle");
        Commands.Drag(look.x, look.y, look.x - 1.5f / 17.78f, look.y, 0.5f);
        Assert.Equal(2.5f, PlayerPrefs.GetFloat(Global.PlayerPrefsName.lookSensitive), 2);

        // The menu is reloaded so the slider must take its position from the saved pref, not from
        // the drag.
        Application.LoadLevelAsync("menu");
        Commands.Wait(0.1f);
        Tap("Settings");
        Assert.Equal(-1.5f, Find<Transform>("LookHandle").localPosition.x, 2);
        Tap("RestorePurchases");
        Assert.Contains("[Billing] restore: no purchases to restore", printed);
    }

    [Fact]
    public void ShopShowsPricesBuysOnlyWhenPaidAndGrantsVideoRewardsForAWhile()
    {
        StartGame();
        Tap("Armory");
        // Watch gives only a popup while no rewarded video is ready; after 2.5 s more, the buy
        // button holds a price.
        Tap("WatchLeft");
        Assert.Equal("No video available", Text("PopupText"));
        Tap("ButtonPressed");
        Commands.Wait(2.5f);
        ActiveButton buy = Find<ActiveButton>("BuyLeft");
        Assert.Equal("$1.99", buy.text.text);

        Tap("BuyLeft");
        Assert.Contains("[Billing] purchase of gun requested: not paid", printed);
        Assert.Equal(0, PlayerPrefs.GetInt(Global.PlayerPrefsName.gun));
        Unibiller.onPurchaseComplete("gun");
        Assert.Equal(1, PlayerPrefs.GetInt(Global.PlayerPrefsName.gun));
        // Once the weapon is owned, its buy button and the button's price text are turned off.
        Assert.False(buy.IsActive());
        Assert.False(buy.text.gameObject.activeSelf);
        BoughtPopup popup = Find<BoughtPopup>("BoughtPopup");
        Assert.Equal("You receive Weapon III", popup.popupTopText.text);
        Tap("ButtonPressed");

        // Watching the grenade video saves a non-empty timestamp string as the grant, and the
        // popup names its length.
        Tap("WatchRight");
        Assert.NotEqual("", PlayerPrefs.GetString(Global.PlayerPrefsName.grenadeTime));
        Assert.Equal("for 60 minutes", popup.popupBottomText.text);
        Tap("ButtonPressed");
        Commands.Wait(1);
        // A second later the watch button shows a countdown between 09:50 and 09:59 instead of its
        // label.
        Assert.Matches("^09:5[0-9]$", Find<ActiveButton>("WatchRight").text.text);
        // Restore must leave the shop unlocked, or later buys would be refused.
        Tap("Restore");
        Assert.False(ShopManager.buyLock);

        // With the network off, a buy shows the no-connection popup.
        Commands.Net(false);
        Tap("BuyRight");
        Assert.Equal("No internet connection", Text("PopupText"));
    }

    [Fact]
    public void PurchaseBarOffersTheFirstVideoRewardAndReturnsWithTheNext()
    {
        // Starts at 4.5 s so that a rewarded video is ready and the purchase bar offers it.
        StartGame(4.5f);
        Tap("NextPain");
        Commands.Wait(1);
        Tap("SelectNormal");
        Commands.Wait(1);
        Tap("Back");
        Commands.Wait(1);
        PurchaseBar bar = Find<PurchaseBar>("PurchaseBar");
        // The bar shows at local x −6; during the reward popup it moves to −12 and comes back to
        // −6 with the next offer, Grenade II.
        Assert.Equal(-6f, bar.transform.localPosition.x, 2);
        Assert.Equal("WEAPON II", bar.bottomText.text);
        Tap("PurchaseBar");
        Commands.Wait(1);
        Assert.NotEqual("", PlayerPrefs.GetString(Global.PlayerPrefsName.gunTime));
        Assert.Equal("You receive Weapon II", Find<BoughtPopup>("BoughtPopup").popupTopText.text);
        Assert.Equal(-12f, bar.transform.localPosition.x, 2);
        Tap("ButtonPressed");
        Commands.Wait(1);
        Assert.Equal(-6f, bar.transform.localPosition.x, 2);
        Assert.Equal("GRENADE II", bar.bottomText.text);
        Tap("Back");
        Tap("Armory");
        // The weapon video just used now shows a countdown in the Armory as well.
        Assert.Matches("^09:5[0-9]$", Find<ActiveButton>("WatchLeft").text.text);
    }

    [Fact]
    public void StagesShowTiersStagesMissionsAndOffersAndPlayTheChosenStage()
    {
        // With saved level index 12, the pane opens on tier 2 (indices 10 to 19) at Mission XIII
        // (12 + 1). Stage3 (12 % 10 + 1) is active, Stage2 is done and Stage4 is locked.
        PlayerPrefs.SetInt(Global.PlayerPrefsName.level, 12);
        StartGame();
        ToStages();
        Assert.Equal("TIER 2", Text("TierText"));
        Assert.Equal("Mission XIII", Text("MissionText"));
        Assert.True(Find<StageButton>("Stage3").active.activeSelf);
        Assert.True(Find<StageButton>("Stage2").done.activeSelf);
        Assert.True(Find<StageButton>("Stage4").locked.activeSelf);
        // The two offers beside the stages show their store prices in this order.
        Assert.Equal(new[] { "$1.99", "$0.99" }, new[] { "BuyTop", "BuyBottom" }.Select(b => Find<PurchaseButton>(b).topText.text));

        // Tier 3 stays locked while tier 2 is unfinished, and no mission is named.
        Tap("Tier3");
        Assert.Equal("Complete TIER 2\nto unlock these stages", Text("TierLockedText"));
        Assert.Equal("", Text("MissionText"));
        // Finished tier 1 shows Mission X, its tenth stage.
        Tap("Tier1");
        Assert.Equal("Mission X", Text("MissionText"));
        // The first tap on a stage only selects it and shows its mission and description; a second
        // tap on the same stage plays it, here sc4 with index 3.
        Tap("Stage4");
        Assert.Equal("Mission IV", Text("MissionText"));
        Assert.Equal(LanguageData.GetText("Description 4"), Text("DescriptionText"));
        Tap("Stage4");
        Assert.Equal("sc4", Application.loadedLevelName);
        Assert.Equal(3, Global.currentLevelIndex);
    }

    [Fact]
    public void TutorialStepsThroughFiveCaptionsByTapOrTimeThenStartsTheWaves()
    {
        StartGame();
        ToStages();
        // Empty prefs mean the tutorial was never seen, so the first stage opens it.
        Tap("Stage1");
        Assert.Equal("STAMINA: if you waste it,\nyou will lose", Text("TutorialText"));
        Assert.True(Active("Step1"));
        Tap("Tutorial");
        Assert.Equal("RADAR: it shows\nyour enemies", Text("TutorialText"));
        Assert.False(Active("Step1"));
        // A caption also moves on by itself: 4 s without a tap goes from the radar caption to the
        // swipe caption.
        Commands.Wait(4);
        Assert.Equal("Swipe to look around", Text("TutorialText"));
        Tap("Tutorial");
        Assert.Equal("Tap to shoot,\nhold to autofire", Text("TutorialText"));
        Tap("Tutorial");
        Assert.Equal("Tap to use grenade", Text("TutorialText"));
        // The waves do not exist while the tutorial runs.
        Assert.Null(WavesController.instance);
        Tap("Tutorial");
        Tap("Tutorial");
        // Two more taps and 1.1 s close the tutorial, start the waves and save the tutorial as
        // seen; level 0 has 7 enemies.
        Commands.Wait(1.1f);
        Assert.False(Active("Tutorial"));
        Assert.NotNull(WavesController.instance);
        Assert.Equal(1, PlayerPrefs.GetInt(Global.PlayerPrefsName.tutorial));
        Assert.Equal("Enemies left: 7", Text("EnemyLeft"));
    }

    [Fact]
    public void NormalLevelSpawnsWavesThatWalkInAndAreShotDownUntilTheWin()
    {
        PlayLevel();
        Commands.Wait(1);
        // The first enemy appears 22 to 26 units down z and walks toward the player, to 10–20
        // after 5 s, with a radar dot shown for the enemies.
        GameObject first = (GameObject)WavesController.instance.enemyList[0];
        Assert.InRange(first.transform.position.z, 22, 26);
        Assert.Contains(Navigator.dots, dot => dot != null);
        Commands.Wait(5);
        Assert.InRange(first.transform.position.z, 10, 20);

        // One shot hurts the enemy in its way once.
        EnemyController[] enemies = Enemies().ToArray();
        float hp = enemies.Sum(e => e.hp);
        Commands.Hold(0.9f, 0.5f, 0);
        Commands.Wait(0.1f);
        Assert.Equal(hp - GunController.instance.damage, enemies.Sum(e => e.hp));

        // An enemy that falls below the ground dies once and fades out.
        first.transform.position = new Vector3(first.transform.position.x, -1, first.transform.position.z);
        Commands.Wait(1.9f);
        // After 1.9 s the dissolve shader value is partway, between 0.25 and 0.5.
        Assert.InRange((float)first.GetComponent<EnemyController>().render.material.GetProperty("_DissolvePower"), 0.25f, 0.5f);

        // Starts at 60 and keeps the lowest clip count seen, which shows that the clip emptied to
        // 0 under autofire.
        int lowest = 60;
        for (int i = 0; i < 60 * 60 && !GameInterface.instance.winWindow.activeSelf; i++)
        {
            // The touch list is rebuilt each frame so exactly one finger holds the firing point
            // for at most 3600 frames, 60 s.
            Host.touches.Clear();
            Host.touches.Add(new Touch { position = new Vector2(0.9f * Screen.width, 0.5f * Screen.height) });
            Host.Step(1f / 60f);
            lowest = Math.Min(lowest, int.Parse(Text("ClipSize")));
        }
        Assert.Equal(0, lowest);
        Assert.True(GameInterface.instance.winWindow.activeSelf);
        Assert.Equal("Enemies left: 0", Text("EnemyLeft"));
        // A win saves the next level index, 1.
        Assert.Equal(1, PlayerPrefs.GetInt(Global.PlayerPrefsName.level));
    }

    [Fact]
    public void GrenadeBlastsTheEnemiesInReachAndCoolsDown()
    {
        PlayLevel();
        Commands.Wait(10);
        // After 10 s, the enemies within z 15 are the ones the grenade must reach.
        EnemyController[] near = Enemies().Where(e => e.transform.position.z < 15).ToArray();
        Assert.NotEmpty(near);
        Tap("ThrowGrenade");
        Assert.True(Active("GrenadeBlast"));
        Assert.True(Active("Flash"));
        // Every enemy in reach goes inactive at once and leaves one explosion object of its own.
        Assert.All(near, e => Assert.False(e.gameObject.activeSelf));
        Assert.Equal(near.Length, Host.Roots().Count(r => r.name == "ZombieExplo(Clone)"));
        // The cooldown shows 20 s and counts down by one each second.
        Assert.Equal("20 s.", Text("GrenadeTime"));
        Commands.Wait(1);
        Assert.Equal("19 s.", Text("GrenadeTime"));
        Commands.Wait(3);
        // The enemies-left counter drops by the grenade's kills only a few seconds later.
        Assert.Equal("Enemies left: " + (7 - near.Length), Text("EnemyLeft"));
    }

    [Fact]
    public void BlowsTakeArmorThenHealthWithBloodAndTheLossClearsTheEnemies()
    {
        PlayLevel();
        Transform armor = Find<BarController>("ArmorBar").bar;
        Transform health = Find<BarController>("HealthBar").bar;
        // Steps up to 30 s until the first blow lands; it lowers armor while health stays full.
        for (int i = 0; i < 60 * 30 && armor.localScale.x == 1; i++) Host.Step(1f / 60f);
        Assert.True(armor.localScale.x < 1);
        Assert.Equal(1f, health.localScale.x);
        Assert.True(Active("LeftBlood") || Active("RightBlood"));
        Commands.Wait(60);
        Assert.Equal(0f, health.localScale.x);
        Assert.True(GameInterface.instance.looseWindowNormal.activeSelf);
        // Each list entry is cast to GameObject so that Unity's overloaded == reports destroyed
        // objects as null; == on object compares references only.
        Assert.All(WavesController.instance.enemyList.ToArray(), e => Assert.True((GameObject)e == null));
    }

    [Fact]
    public void SurvivalScoresKillsAndSavesTheScoreOrReportsItWhenSignedIn()
    {
        PlayerPrefs.SetInt(Global.PlayerPrefsName.tutorial, 1);
        StartGame();
        ToStages("SelectSurvival");
        Assert.IsType<SurvivalWavesController>(WavesController.instance);
        Commands.Wait(90);
        Assert.True(Active("LoseWindowSurvival"));
        Assert.Equal("Your score: 0", Text("Score"));
        // The default −1 makes the check prove that a 0 score was actually saved.
        Assert.Equal(0, PlayerPrefs.GetInt(Global.PlayerPrefsName.score, -1));

        // Each killed enemy's points count once; the enemies cleared at the loss add nothing.
        GPSAndroid.SignIn();
        Tap("Restart");
        // The set counts an enemy once even if it is collected in more than one frame.
        HashSet<EnemyController> killed = new HashSet<EnemyController>();
        KillUntil(() => PlayerController.instance.points >= 50, 120f, killed);
        Commands.Wait(90);
        Assert.True(Active("LoseWindowSurvival"));
        int points = killed.Sum(enemy => enemy.points);
        Assert.Equal("Your score: " + points, Text("Score"));
        // When signed in, the score goes to the leaderboard and the saved score stays 0.
        Assert.Equal(0, PlayerPrefs.GetInt(Global.PlayerPrefsName.score));
        GPSAndroid.ShowLeaderboards();
        Assert.Equal("  survival: " + points, printed.Last());
    }

    [Fact]
    public void PauseTogglesTheWindowAndFreezesEnemiesGunAndAudio()
    {
        PlayLevel();
        Commands.Wait(3);
        EnemyController enemy = Enemies().First();
        // Escape pauses: the enemy animators and every gun animation state stop at speed 0, and an
        // enemy keeps its z over a second.
        Commands.Key(KeyCode.Escape);
        Assert.True(Global.pause && AudioListener.pause && Active("PauseWindow"));
        Assert.Equal(0f, enemy.GetComponent<Animator>().speed);
        Assert.All(GunController.instance.animation.Cast<AnimationState>(), s => Assert.Equal(0f, s.speed));
        Vector3 position = enemy.transform.position;
        Commands.Wait(1);
        Assert.Equal(position.z, enemy.transform.position.z);
        Tap("Pause");
        Assert.False(Global.pause || AudioListener.pause || Active("PauseWindow"));
        Commands.Wait(1);
        // After resuming, the enemy walks on toward the player, so its z drops.
        Assert.True(enemy.transform.position.z < position.z);
    }

    [Fact]
    public void OneTimeOfferComesFirstOnTheFourthGameAndItsCloseOpensTheMap()
    {
        PlayerPrefs.SetInt(Global.PlayerPrefsName.level, 1);
        // The win raises the count to 4, and the fourth game puts the one-time offer before the
        // result.
        Global.gameCount = 3;
        PlayLevel(1);
        KillUntil(() => Active("WinWindow"));
        Assert.Equal(4, Global.gameCount);
        Tap("OpenMap");
        Assert.True(Active("OneTimeOffer"));
        Assert.False(Active("WinWindow"));
        Assert.Equal("$4.99", Text("Price"));
        Tap("CloseOneTimeOffer");
        // Closing the offer loads the menu on the stages pane.
        Commands.Wait(0.1f);
        Assert.Equal("menu", Application.loadedLevelName);
        Assert.True(Active("StagesPane"));

        // On the 10th game, after the offer and the board, Back goes to the map.
        Global.gameCount = 9;
        // Select and then play Stage1, as the stage pane needs two taps.
        Tap("Stage1");
        Tap("Stage1");
        KillUntil(() => Active("WinWindow"));
        Tap("Leaderboards");
        Tap("CloseOneTimeOffer");
        // The board's header is second-last because one score line follows it.
        Assert.Equal("[Play Games] leaderboards:", printed[printed.Count - 2]);
        Commands.Key(KeyCode.Escape);
        Commands.Wait(0.1f);
        Assert.Equal("menu", Application.loadedLevelName);
        Assert.True(Active("StagesPane"));
    }

    [Fact]
    public void ResultOffersOneItemRestartsAndBackGoesToMapOrMenu()
    {
        // Starts at 3 s so that a rewarded video is ready for the result screen's offer.
        StartGame(3);
        PlayLevelFromMenu();
        KillUntil(() => Active("WinWindow"));
        Commands.Wait(0.1f);
        Assert.Equal("WEAPON II", Find<PurchaseButton>("Buy").bottomText.text);
        Tap("Buy");
        Assert.NotEqual("", PlayerPrefs.GetString(Global.PlayerPrefsName.gunTime));
        // After the weapon video is granted, the same button offers the grenade video.
        Assert.Equal(ShopManager.PurchaseType.grenadeVideo, Find<PurchaseButton>("Buy").GetPurchaseType());
        Commands.Key(KeyCode.Escape);
        // Escape after a win returns to the stages pane; after the restarted game is lost, it goes
        // to the menu.
        Assert.True(Active("StagesPane"));

        Tap("Stage1");
        Tap("Stage1");
        Commands.Wait(60);
        Assert.True(Active("LoseWindowNormal"));
        Tap("Restart");
        // Restart reloads the same scene and level index.
        Assert.Equal("sc1", Application.loadedLevelName);
        Assert.Equal(0, Global.currentLevelIndex);
        Assert.Equal(3, Global.gameCount);
        Commands.Wait(60);
        Commands.Key(KeyCode.Escape);
        Assert.Equal("menu", Application.loadedLevelName);
    }

    /// <summary>
    /// Needs the menu open on its main pane; the tutorial is marked seen so Stage1 goes straight
    /// into play, and the caller does the waiting.
    /// </summary>
    static void PlayLevelFromMenu()
    {
        PlayerPrefs.SetInt(Global.PlayerPrefsName.tutorial, 1);
        ToStages();
        Tap("Stage1");
    }

    [Fact]
    public void AdsRetryWhenTheNetworkReturnsShowInGameOnOddGamesAndStopWithNoAds()
    {
        // The network is off before start, so the entry ad is still wanted (showEntry) but cannot
        // load.
        Application.internetReachability = NetworkReachability.NotReachable;
        StartGame(7);
        Assert.True(AdManager.instance.showEntry);
        Assert.False(AdManager.instance.IsInterstitialAdReady());
        Commands.Net(true);
        // The ad loads as soon as the network returns, yet the late entry ad is never shown.
        Assert.True(AdManager.instance.IsInterstitialAdReady());
        Assert.DoesNotContain(printed, l => l.StartsWith("[MoPub] interstitial"));
        Commands.Wait(10);

        PlayLevelFromMenu();
        Tap("Pause");
        Tap("MenuWithAd");
        Commands.Wait(1);
        // Assert.Single counts the whole log, so the later checks prove that the second game and
        // the game after noAds add no interstitial.
        Assert.Single(printed, l => l.StartsWith("[MoPub] interstitial"));
        Tap("Stage1");
        Tap("Pause");
        Tap("MenuWithAd");
        Commands.Wait(1);
        Assert.Single(printed, l => l.StartsWith("[MoPub] interstitial"));
        PlayerPrefs.SetInt(Global.PlayerPrefsName.noAds, 1);
        Tap("Stage1");
        Tap("Pause");
        Tap("MenuWithAd");
        Commands.Wait(1);
        Assert.Single(printed, l => l.StartsWith("[MoPub] interstitial"));
    }

    [Fact]
    public void LeaderboardsSignInThenShowTheSavedScoreOrSayThereIsNoInternet()
    {
        PlayerPrefs.SetInt(Global.PlayerPrefsName.score, 120);
        StartGame();
        Tap("Leaderboards");
        // Tapping Leaderboards signs in first and then posts the saved score, 120.
        Assert.True(GPSAndroid.IsSignedIn());
        Assert.Equal("  survival: 120", printed.Last());
        Commands.Net(false);
        Tap("Leaderboards");
        Assert.Equal("No internet connection", Text("PopupText"));
    }

    [Fact]
    public void RatingIsAskedAfterAGameUntilAnAnswerOtherThanRemind()
    {
        StartGame();
        Assert.DoesNotContain(printed, l => l.StartsWith("[Rating]"));
        // No prompt on the first menu; with gameCount 1, the reloaded menu asks for a rating.
        Global.gameCount = 1;
        Application.LoadLevelAsync("menu");
        Commands.Wait(0.1f);
        Assert.Single(printed, l => l.StartsWith("[Rating]"));
        // Remind leaves rated at 0 and Rate sets it to 1; after that, a reload adds no new prompt.
        Commands.Rate("Remind");
        Assert.Equal(0, PlayerPrefs.GetInt(Global.PlayerPrefsName.rated));
        Commands.Rate("Rate");
        Assert.Equal(1, PlayerPrefs.GetInt(Global.PlayerPrefsName.rated));
        Application.LoadLevelAsync("menu");
        Commands.Wait(0.1f);
        Assert.Single(printed, l => l.StartsWith("[Rating]"));
    }

    [Fact]
    public void LabelsAreTranslatedOnceAndAnUnknownKeyIsUndefined()
    {
        StartGame();
        ToStages();
        TextMesh label = GameObject.Find("Tier1").GetComponentsInChildren<TextMesh>()[0];
        Assert.Equal("TIER 1", label.text);
        // The label keeps the translated text, and its LangText component is gone after the one
        // translation.
        Assert.Null(label.GetComponent<LangText>());
        // An unknown key gives the text UNDEFINED.
        Assert.Equal("UNDEFINED", LanguageData.GetText("no such key"));
    }

    [Theory]
    [InlineData(5, false, 147, "day lightmap", 255, false)]
    [InlineData(15, false, 7, "sunset lightmap", 101, false)]
    [InlineData(25, false, 22, "fog lightmap", 109, true)]
    [InlineData(25, true, 147, "day lightmap", 255, false)]
    public void LookAndFeelFollowsTheLevelRange(int level, bool survival, int fogRed, string lightmap, int sandbagsRed, bool rain)
    {
        StartGame();
        // Sets the level and mode statics, then loads sc1 straight away without the menu.
        Global.currentLevelIndex = level;
        Global.survival = survival;
        Application.LoadLevelAsync("sc1");
        Commands.Wait(0.1f);
        Assert.Equal(fogRed / 255f, RenderSettings.fogColor.r, 3);
        // Levels 5, 15 and 25 get the day, sunset and fog looks, with rain only at 25; Survival at
        // 25 keeps the day look. Colors are byte values over 255, checked to 3 decimals.
        Assert.Equal(lightmap, LightmapSettings.lightmaps[0].lightmapFar.name);
        Assert.Equal(sandbagsRed / 255f, Find<Renderer>("Sandbags").material.color.r, 3);
        Assert.Equal(rain, Active("Rain"));
        Assert.Equal(!rain, Find<mset.SkyManager>("City").ShowSkybox);
        // The Pause button moves right with the aspect beyond 4:3: at 1280×720 it sits at 5.8 +
        // (1.7778 − 1.3333) × 5 ≈ 8.02.
        Assert.Equal(5.8f + (1.7778f - 1.3333f) * 5, GameObject.Find("Pause").transform.localPosition.x, 2);
    }

    [Fact]
    public void CursorKeysShineAndButtonBounce()
    {
        StartGame();
        // After H and L, the cursor is hidden and locked.
        Commands.Key(KeyCode.H);
        Commands.Key(KeyCode.L);
        Assert.False(Screen.showCursor);
        Assert.True(Screen.lockCursor);
        Material shine = Find<Renderer>("Logo").material;
        // The logo shine starts at −0.4 and passes 0 within 2.4 s.
        Assert.Equal(-0.4f, shine.GetProperty("_Progress"));
        Commands.Wait(2.4f);
        Assert.True((float)shine.GetProperty("_Progress") > 0);

        Tap("NextPain");
        Commands.Wait(1);
        Transform bar = GameObject.Find("PurchaseBar").transform;
        // This tap is not checked; the bar shrinks while pressed and is back at full scale 0.5 s
        // later.
        Commands.Tap("PurchaseBar");
        Assert.True(bar.localScale.x < 1);
        Commands.Wait(0.5f);
        Assert.Equal(1f, bar.localScale.x);
    }
}
