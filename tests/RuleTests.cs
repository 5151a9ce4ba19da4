/*
 * Exercises the game's rules through its public entry points. The table parser turns tab-separated
 * rows into waves and enemies, waves spawn enemies, normal and survival wave controllers run, and
 * the shop offers and grants items. The tests drive a simulated host: StartGame, Tap,
 * Commands.Wait and Host.Step from GameTest advance frames and press buttons, and PlayerPrefs is
 * seeded before the game starts so the rules read the seeded values. Several tests kill enemies by
 * giving every enemy still alive before a frame 100000 damage after that frame, which keeps the
 * waves moving.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

// The rules and branches the jobs rest on.
public class RuleTests : GameTest
{
    // A reward watched that many minutes ago, stored as ShopManager stores it.
    static string Ago(double minutes)
    {
        // Ago(11) gives a timestamp eleven minutes back, which later assertions expect
        // GetDeltaTime to read as about 11 minutes.
        return DateTime.Now.AddMinutes(-minutes).Ticks.ToString();
    }

    // id, probability, periods, max in scene, then two enemy runs of ten columns and two spare ones.
    static string Row(string first, string second)
    {
        // The trailing two tabs supply the two empty spare columns, so a row always has five wave
        // fields, two runs of ten enemy fields and two blanks.
        return "7\t2\t1.5\t3\t5\t" + first + "\t" + second + "\t\t";
    }

    /// <summary>
    /// Level 0 has two waves, so index 2 and level 30 are expected to return null rather than
    /// throw. The survival table is expected to hold six waves with weights 3, 3, 2, 2, 1, 1.
    /// </summary>
    [Fact]
    public void TablesParseIntoLevelsOfWavesAndEnemiesSkippingEmptyRuns()
    {
        ContentData.Initialize();
        LevelData first = ContentData.GetLevelData(0);
        Assert.Equal(2, first.GetWaveCount());
        Assert.Null(first.GetWave(2));
        Assert.Null(ContentData.GetLevelData(30));
        Assert.Equal(1, first.GetWave(0).GetEnemiesCount());
        EnemyData walker = first.GetWave(0).GetEnemy(0);
        Assert.Equal(new object[] { 1, 3, 3, 100, 8f, 1.5f, 2f, 2f, 3, 10 }, new object[] { walker.GetEnemyID(), walker.GetEnemyCount(), walker.GetSpawnProbability(), walker.GetHP(), walker.GetDamage(), walker.GetSpeed(), walker.GetAttackPeriod(), walker.GetAttackDistance(), walker.GetSpawnCount(), walker.GetPoints() });
        Assert.Equal(new[] { 3f, 3f, 2f, 2f, 1f, 1f }, Enumerable.Range(0, ContentData.GetSurvivalWavesCount()).Select(i => ContentData.GetSurvivalWave(i).GetProbability()));

        WaveData wave = new WaveData();
        // The first run has a count of 0 and is expected to be dropped, so the enemy count is 1
        // and enemy 0 is the second run. Its empty spawn field yields one spawn point, index 0.
        wave.Initialize(Row("1\t0\t1\t100\t5\t1\t2\t2\t0\t10", "2\t4\t1\t50\t3.5\t2\t1\t2\t\t5"));
        Assert.Equal(new object[] { 2f, 1.5f, 3f, 5, 1 }, new object[] { wave.GetProbability(), wave.GetSpawnPeriod(), wave.GetNewWavePeriod(), wave.GetMaxEnemyInScene(), wave.GetEnemiesCount() });
        EnemyData runner = wave.GetEnemy(0);
        Assert.Equal(3.5f, runner.GetDamage());
        Assert.Equal(1, runner.GetSpawnCount());
        Assert.Equal(0, runner.GetSpawnID(0));
        // The ninth enemy field is a ';'-separated list of spawn points, so "1;3;4" gives index 2
        // the value 4.
        Assert.Equal(4, new EnemyData("1", "1", "1", "1", "1", "1", "1", "1", "1;3;4", "1").GetSpawnID(2));
    }

    [Fact]
    public void WaveSpawnsEachTypeItsCountByWeightAtItsSpawnPointsWithTheBonus()
    {
        Scenes.Register();
        // The wave-manager prefab is placed in the scene before any Wave spawns.
        UnityEngine.Object.Instantiate(Resources.Load<GameObject>("Prefabs/WaveManagers/WaveManager1"));
        WaveData data = new WaveData();
        data.Initialize(Row("1\t3\t3\t100\t5\t1\t2\t2\t0\t10", "2\t1\t1\t50\t3\t2\t1\t2\t2\t5"));
        Wave wave = new Wave(data);
        // The two runs total 3 + 1 enemies, so four calls use them all, and the fifth returns null
        // with nothing left to add. The bonus arguments 5 and 1 raise the runner from 50 HP and 3
        // damage to 55 and 4.
        GameObject[] spawned = Enumerable.Range(0, 4).Select(i => wave.SpawnEnemy(5, 1)).ToArray();
        Assert.Null(wave.SpawnEnemy());
        Assert.Equal(0, wave.GetTotalEnemyToAddCount());
        Assert.Equal(3, spawned.Count(e => e.name == "Zombie1(Clone)"));
        GameObject runner = spawned.Single(e => e.name == "Zombie2(Clone)");
        Assert.InRange(runner.transform.position.x, 1, 2);
        Assert.InRange(runner.transform.position.z, 24.5f, 25.5f);
        Assert.Equal(55f, runner.GetComponent<EnemyController>().hp);
        Assert.Equal(4f, runner.GetComponent<EnemyController>().damage);

        data = new WaveData();
        // The only run names spawn point 3. The test expects no enemy and both enemies still
        // counted as left to add.
        data.Initialize(Row("1\t2\t1\t100\t5\t1\t2\t2\t3\t10", "\t\t\t\t\t\t\t\t\t"));
        wave = new Wave(data);
        Assert.Null(wave.SpawnEnemy());
        Assert.Equal(2, wave.GetTotalEnemyToAddCount());
    }

    [Fact]
    public void NormalWavesComeInOrderAfterTheirDelayAndAWinNeverLowersTheSavedLevel()
    {
        PlayerPrefs.SetInt(Global.PlayerPrefsName.tutorial, 1);
        PlayerPrefs.SetInt(Global.PlayerPrefsName.level, 5);
        StartGame();
        ToStages();
        Tap("Stage1");
        Tap("Stage1");
        int index = 0;
        float waveEnd = -1;
        // The loop runs at most 120 simulated seconds of 60 steps each and stops once the win
        // window shows.
        for (int i = 0; i < 120 * 60 && !GameInterface.instance.winWindow.activeSelf; i++)
        {
            List<EnemyController> shot = Enemies().Where(e => e.hp > 0).ToList();
            Host.Step(1f / 60f);
            // Once the next wave's enemies appear, more than about 4 seconds must have passed
            // since the index advanced. The 3.98 threshold allows for frame granularity.
            if (waveEnd >= 0 && WavesController.instance.enemyList.Count > 0)
            {
                Assert.True(Time.time - waveEnd > 3.98f);
                waveEnd = -1;
            }
            foreach (EnemyController enemy in shot) enemy.SetDamage(100000);
            if (WavesController.instance.GetWaveIndex() == index + 1)
            {
                index++;
                waveEnd = Time.time;
            }
        }
        // Level 0's two waves move the index twice. The win moves currentLevelIndex to 1 but keeps
        // the saved level at 5, because 5 is already higher.
        Assert.Equal(2, index);
        Assert.Equal(0, WavesController.instance.GetEnemyLeftCount());
        Assert.Equal(1, Global.currentLevelIndex);
        Assert.Equal(5, PlayerPrefs.GetInt(Global.PlayerPrefsName.level));
    }

    [Fact]
    public void SurvivalDrawsEveryWaveOnceBeforeRefillingAndGrowsStrongerEveryThirdWave()
    {
        PlayerPrefs.SetInt(Global.PlayerPrefsName.tutorial, 1);
        StartGame();
        ToStages("SelectSurvival");
        Commands.Wait(0.1f);
        // Both fields are private, so reflection reads the controller's ArrayList of Wave objects
        // and each Wave's WaveData.
        FieldInfo wavesField = typeof(SurvivalWavesController).GetField("waves", BindingFlags.NonPublic | BindingFlags.Instance);
        FieldInfo dataField = typeof(Wave).GetField("waveData", BindingFlags.NonPublic | BindingFlags.Instance);
        List<int> drawn = new List<int>();
        HashSet<EnemyController> seen = new HashSet<EnemyController>();
        for (int i = 0; i < 300 * 60 && drawn.Count < 8; i++)
        {
            object data = dataField.GetValue(((ArrayList)wavesField.GetValue(WavesController.instance))[WavesController.instance.GetWaveIndex()]);
            // A new entry is recorded only when the current wave's data differs by reference from
            // the last recorded one, and it is mapped back to its survival table index.
            if (drawn.Count == 0 || !ReferenceEquals(data, ContentData.GetSurvivalWave(drawn.Last()))) drawn.Add(Enumerable.Range(0, 6).First(w => ContentData.GetSurvivalWave(w) == data));
            List<EnemyController> shot = Enemies().Where(e => e.hp > 0).ToList();
            Host.Step(1f / 60f);
            // HashSet.Add returns false for enemies already checked, so each enemy's HP is checked
            // only on the first frame it exists.
            foreach (EnemyController enemy in Enemies().Where(seen.Add))
            {
                WaveData wave = ContentData.GetSurvivalWave(drawn.Last());
                // Integer division makes the bonus 0 for the first two waves, 25 from the third
                // and 50 from the sixth. For example, drawn.Count 4 gives 4 / 3 * 25 = 25.
                float bonus = drawn.Count / 3 * 25;
                Assert.Contains(enemy.hp - bonus, Enumerable.Range(0, wave.GetEnemiesCount()).Select(e => (float)wave.GetEnemy(e).GetHP()));
            }
            foreach (EnemyController enemy in shot) enemy.SetDamage(100000);
        }
        // The first six draws must be a permutation of 0..5, with no wave repeated before all have
        // come.
        Assert.Equal(Enumerable.Range(0, 6), drawn.Take(6).OrderBy(w => w));
    }

    [Fact]
    public void StagesOfferVideosNotOwnedNorCoolingThenPaidItemsInTwoSlots()
    {
        StartGame();
        ToStages();
        StagesController stages = Find<StagesController>("StagesPane");
        Func<string> offers = () => string.Join(" ", stages.purchaseButton.Select(b => b.gameObject.activeSelf ? b.GetPurchaseType().ToString() : "-"));
        // At first both slots show paid items. After the wait and a refresh they show video
        // offers.
        Assert.Equal("gun grenade", offers());
        Commands.Wait(2.5f);
        stages.SetPurchaseButtons();
        Assert.Equal("gunVideo grenadeVideo", offers());
        PlayerPrefs.SetInt(Global.PlayerPrefsName.gun, 1);
        PlayerPrefs.SetString(Global.PlayerPrefsName.grenadeTime, Ago(3));
        PlayerPrefs.SetString(Global.PlayerPrefsName.armorTime, Ago(11));
        stages.SetPurchaseButtons();
        // Gun is owned, grenade was watched 3 minutes ago and is still cooling, and armor was
        // watched 11 minutes ago and is free again, so the slots move on to armor and health
        // videos.
        Assert.Equal("armorVideo hpVideo", offers());
        PlayerPrefs.SetInt(Global.PlayerPrefsName.grenade, 1);
        PlayerPrefs.SetInt(Global.PlayerPrefsName.armor, 1);
        PlayerPrefs.SetString(Global.PlayerPrefsName.healthTime, Ago(3));
        stages.SetPurchaseButtons();
        // With health cooling and the rest owned, only paid health remains, and the second slot
        // hides.
        Assert.Equal("hp -", offers());
        PlayerPrefs.SetInt(Global.PlayerPrefsName.buyAll, 1);
        stages.SetPurchaseButtons();
        Assert.Equal("- -", offers());
    }

    [Fact]
    public void ResultOffersTheFirstVideoElseAPaidItemAndHidesWhenAllIsOwned()
    {
        StartGame(3);
        PlayLevel();
        ResultWindow result = GameInterface.instance.winWindow.GetComponent<ResultWindow>();
        Func<string> offer = () => result.purchaseButton.gameObject.activeSelf ? result.purchaseButton.GetPurchaseType().ToString() : "-";
        result.SetPurchaseButtons();
        // The result window has one slot. It takes the first available video, and it falls back to
        // a paid item only when every video is owned or cooling.
        Assert.Equal("gunVideo", offer());
        PlayerPrefs.SetInt(Global.PlayerPrefsName.gun, 1);
        PlayerPrefs.SetString(Global.PlayerPrefsName.grenadeTime, Ago(3));
        result.SetPurchaseButtons();
        Assert.Equal("armorVideo", offer());
        PlayerPrefs.SetString(Global.PlayerPrefsName.armorTime, Ago(3));
        PlayerPrefs.SetString(Global.PlayerPrefsName.healthTime, Ago(3));
        result.SetPurchaseButtons();
        Assert.Equal("grenade", offer());
        foreach (string item in new[] { Global.PlayerPrefsName.grenade, Global.PlayerPrefsName.armor, Global.PlayerPrefsName.health }) PlayerPrefs.SetInt(item, 1);
        result.SetPurchaseButtons();
        Assert.Equal("-", offer());
        // When everything is owned, the accompanying text hides along with the button.
        Assert.False(result.purchaseText.activeSelf);
    }

    [Fact]
    public void PurchaseBarSkipsOwnedAndCoolingItemsAndStaysOutWhenNothingIsLeft()
    {
        PlayerPrefs.SetInt(Global.PlayerPrefsName.gun, 1);
        PlayerPrefs.SetString(Global.PlayerPrefsName.grenadeTime, Ago(3));
        StartGame(4.5f);
        Tap("NextPain");
        PurchaseBar bar = Find<PurchaseBar>("PurchaseBar");
        // With gun owned and grenade cooling, the bar is expected to advertise armor.
        Assert.Equal("ARMOR II", bar.bottomText.text);
        Commands.Wait(1);
        Tap("SelectNormal");
        PlayerPrefs.SetString(Global.PlayerPrefsName.grenadeTime, Ago(11));
        Commands.Wait(1);
        Tap("Back");
        // Grenade's timestamp moves past its cooldown while the bar is off screen, so the bar
        // shows grenade on return.
        Assert.Equal("GRENADE II", bar.bottomText.text);
        Commands.Wait(1);
        Tap("SelectNormal");
        PlayerPrefs.SetInt(Global.PlayerPrefsName.buyAll, 1);
        Commands.Wait(1);
        Tap("Back");
        Commands.Wait(1);
        // With buyAll set, nothing is left to offer, and the bar is expected to rest at x = -12.
        Assert.Equal(-12f, bar.transform.localPosition.x, 2);
    }

    [Fact]
    public void ShopButtonsShowOwnedCoolingAndFreeStatesAndTheCooldownEnds()
    {
        PlayerPrefs.SetInt(Global.PlayerPrefsName.health, 1);
        PlayerPrefs.SetString(Global.PlayerPrefsName.armorTime, Ago(3));
        PlayerPrefs.SetString(Global.PlayerPrefsName.gunTime, Ago(11));
        StartGame();
        Tap("Armory");
        Assert.True(Find<ActiveButton>("WatchLeft").IsActive());
        Tap("NextPain");
        ActiveButton health = Find<ActiveButton>("WatchLeft");
        ActiveButton armor = Find<ActiveButton>("WatchRight");
        // Health is owned, so both its watch and buy buttons are inactive, and the second
        // inactive-state object is the one shown.
        Assert.False(health.IsActive() || Find<ActiveButton>("BuyLeft").IsActive());
        Assert.True(health.noActiveObjects[1].activeSelf && !health.noActiveObjects[0].activeSelf);
        // Armor watched 3 minutes ago shows its remaining time as 06 or 07 minutes.
        Assert.Matches("^0[67]:[0-5][0-9]$", armor.text.text);
        PlayerPrefs.SetString(Global.PlayerPrefsName.armorTime, Ago(11));
        Commands.Wait(0.1f);
        // Only a 0.1 s wait follows the new timestamp, so the button is expected to refresh itself
        // without the pane reopening.
        Assert.True(armor.IsActive());
    }

    [Theory]
    [InlineData(13, "sc4")]
    [InlineData(21, "sc2")]
    [InlineData(22, "sc1")]
    [InlineData(25, "sc6")]
    [InlineData(26, "sc5")]
    public void StagesAndRestartPlayTheLevelInItsScene(int level, string scene)
    {
        PlayLevel(level);
        // Restart must reload the level's own scene, not a fixed one.
        Assert.Equal(scene, Application.loadedLevelName);
        Assert.Equal(level, Global.currentLevelIndex);
        GameInterface.instance.looseWindowNormal.SetActive(true);
        Tap("Restart");
        Assert.Equal(scene, Application.loadedLevelName);
    }

    [Fact]
    public void ShopManagerIgnoresNoneAndBusyBuysAndGrantsOnlyWhatIsPaidOrWatched()
    {
        StartGame(4.5f);
        ShopManager shop = ShopManager.instace;
        List<ShopManager.PurchaseType> granted = new List<ShopManager.PurchaseType>();
        shop.purchaseAction = granted.Add;
        shop.Buy(ShopManager.PurchaseType.none);
        ShopManager.buyLock = true;
        shop.Buy(ShopManager.PurchaseType.gun);
        // While buyLock is set, Buy returns before any "[Billing]" line is logged.
        Assert.DoesNotContain(printed, l => l.StartsWith("[Billing]"));
        ShopManager.buyLock = false;
        shop.Buy(ShopManager.PurchaseType.gun);
        Assert.False(ShopManager.buyLock);
        // The gun purchase never completes, so the lock is released and purchaseAction is not
        // called.
        Assert.Empty(granted);

        shop.Buy(ShopManager.PurchaseType.all);
        // Completing "all" is expected to set every item flag and noAds to 1.
        Unibiller.onPurchaseComplete("all");
        string[] keys = { Global.PlayerPrefsName.buyAll, Global.PlayerPrefsName.gun, Global.PlayerPrefsName.grenade, Global.PlayerPrefsName.health, Global.PlayerPrefsName.armor, Global.PlayerPrefsName.noAds };
        Assert.All(keys, key => Assert.Equal(1, PlayerPrefs.GetInt(key)));

        // A video grant is immediate: it stamps armorTime with the current time and reports
        // armorVideo to purchaseAction.
        shop.Buy(ShopManager.PurchaseType.armorVideo);
        Assert.InRange(shop.GetDeltaTime(PlayerPrefs.GetString(Global.PlayerPrefsName.armorTime)).TotalSeconds, 0, 5);
        Assert.Equal(new[] { ShopManager.PurchaseType.all, ShopManager.PurchaseType.armorVideo }, granted);
        Assert.InRange(shop.GetDeltaTime(Ago(11)).TotalMinutes, 10.9, 11.1);
    }

    [Fact]
    public void PlayerTiersFollowTheShopAndArmorTakesBlowsBeforeHealthUntilOneLoss()
    {
        PlayerPrefs.SetInt(Global.PlayerPrefsName.gun, 1);
        PlayerPrefs.SetString(Global.PlayerPrefsName.armorTime, Ago(30));
        PlayerPrefs.SetString(Global.PlayerPrefsName.healthTime, Ago(120));
        PlayerPrefs.SetString(Global.PlayerPrefsName.grenadeTime, Ago(59));
        PlayLevel();
        // Owning the gun makes Gun3 the active gun, and the lower tiers stay hidden.
        Assert.Equal("Gun3", GunController.instance.gameObject.name);
        Assert.False(Active("Gun1") || Active("Gun2"));
        Commands.Wait(9);
        Tap("ThrowGrenade");
        Assert.Equal("15 s.", Text("GrenadeTime"));

        Transform armor = Find<BarController>("ArmorBar").bar;
        Transform health = Find<BarController>("HealthBar").bar;
        // Armor absorbs first. 60 damage leaves armor at 40 of 100 (0.4) and health untouched. The
        // hit comes from x = -5, so the left blood overlay shows.
        PlayerController.instance.SetDamage(60, new Vector3(-5, 0, 5));
        Assert.Equal(new[] { 0.4f, 1f }, new[] { armor.localScale.x, health.localScale.x });
        Assert.True(Active("LeftBlood") && !Active("RightBlood"));
        // The second 60 spends the remaining 40 armor, and the other 20 lowers health to 80 of 100
        // (0.8).
        PlayerController.instance.SetDamage(60, new Vector3(5, 0, 5));
        Assert.Equal(new[] { 0f, 0.8f }, new[] { armor.localScale.x, health.localScale.x });
        Assert.True(Active("RightBlood"));
        // 80 damage brings health to 0 and sets gameOver. A further hit keeps the health bar at 0.
        PlayerController.instance.SetDamage(80, new Vector3(5, 0, 5));
        Assert.True(Global.gameOver);
        PlayerController.instance.SetDamage(80, new Vector3(5, 0, 5));
        Assert.Equal(0f, health.localScale.x);
        Commands.Wait(2.1f);
        // The lose window is expected about two seconds after the fatal hit.
        Assert.True(Active("LoseWindowNormal"));
    }
}
