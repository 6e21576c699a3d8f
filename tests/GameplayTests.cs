/*
 * Drives the booted game through the host's text commands and reads the result from the scene dump
 * that show returns, from the shared G state, or from the captured log. Each test starts from the
 * fresh boot and private save folder the base class sets up, then sets stats or resources directly
 * to reach a situation quickly before issuing commands. Waits advance game time, so their numbers
 * bracket when a timed effect must and must not have happened.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Rendering.Universal;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>
/// One test for each thing the game does, driven through the host's commands.
/// </summary>
public class GameplayTests : GameTest
{
    [Fact]
    public void Start_CreatesTheServicesOpensTheGardenAndTheLanguagePanel()
    {
        // Expects ten registered services and a single analytics object, so a duplicate created on
        // boot fails here; the language label and audio line are checked only after a second of
        // game time.
        Assert.Equal(10, G.Services.Count);
        Assert.Equal(1, Count<GameAnalyticsObj>());
        Assert.Contains("GameAnalytics: initialized", Logs);
        Assert.Contains("Creating new game", Logs);
        Assert.Equal(RealGameState.inGarden, G.GameState.RealGameState);
        Assert.Same(CMS.GetConfig<ConfigCursorSprites>().justPoint, Cursor.texture);
        Run("wait 1");
        Assert.Contains("EnglishLabel (-2.0, 0.0) English", Show());
        Assert.Contains("AudioManager (0.0, 0.0) music MainGarden 0.50, sound 0.50", Show());
    }

    [Fact]
    public void Language_ButtonSetsItAndThePanelStaysClosedNextTime()
    {
        // After the language button is clicked and a second passes, labels read in Russian and the
        // button is gone from the dump.
        Run("click Russian");
        Run("wait 1");
        Assert.Contains("SoundLabel (5.5, 4.5) Звук", Show());
        Assert.DoesNotContain("Russian", Show());

        // The restart brings back the chosen language: labels stay Russian, the language button is
        // not shown again, and a key looked up outside the UI uses the same language.
        Restart();
        Assert.Contains("MusicLabel (5.5, 4.0) Музыка", Show());
        Assert.DoesNotContain("Russian", Show());
        Assert.Equal("Время прохождения игры: ", "textTimeToWinGame".ConvertKeyToLocString());
    }

    [Fact]
    public void SaveAndLoad_AutosaveQuitSaveLoadAndReset()
    {
        G.GameState.resState.Juice = 50;
        // Ten seconds of game time is enough for an autosave to write the juice value as JSON into
        // the game_save entry.
        Run("wait 10");
        Assert.Contains("\"Juice\":50", PlayerPrefs.GetString("game_save"));

        G.GameState.metaData.Meat = 3;
        G.Stats.ClickDamage = 4;
        // Meat and click damage get no save of their own, so their values after the restart come
        // from the save made by quit.
        Restart();
        Assert.Contains(Logs, l => l.StartsWith("Game loaded"));
        Assert.Equal((50, 3, 4f), (G.GameState.resState.Juice, G.GameState.metaData.Meat, G.Stats.ClickDamage));

        G.Stats.levelIncremental = 2;
        // ResetToDefault brings resources, meta data and stats back to their start values,
        // levelIncremental included, from 2 back to 1.15.
        G.GameDataService.ResetToDefault();
        Assert.Equal((0, 0, 1f, 1.15f), (G.GameState.resState.Juice, G.GameState.metaData.Meat, G.Stats.ClickDamage, G.Stats.levelIncremental));
    }

    [Fact]
    public void Plants_SpawnEveryFourSecondsAndGrowThroughTheirStages()
    {
        OnlyCarrots();
        // At 3.85 s there is no carrot and at 4.05 s there is one in its first stage, which pins
        // the spawn at four seconds.
        Run("wait 3.85");
        Assert.Equal(0, Count<Carrot>());

        Run("wait 0.2");
        var plant = Object.FindObjectOfType<Carrot>();
        Assert.Equal((PlantState.Growing, "carrot_0"), (plant.State, SpriteOf(plant)));

        // Another 3.7 s, 7.75 s in total, reaches the last sprite and the Ready state.
        Run("wait 3.7");
        Assert.Equal((PlantState.Ready, "carrot_3"), (plant.State, SpriteOf(plant)));
    }

    [Fact]
    public void Watering_ClickOnAGrowingPlantAdvancesItsGrowth()
    {
        OnlyCarrots();
        // With ClickAccelerator 2, one click on a newly spawned plant moves it one sprite stage,
        // from carrot_0 to carrot_1.
        G.Stats.ClickAccelerator = 2;
        var plant = Spawn(0);
        Run("click breakableObject(Clone)");
        Assert.Equal("carrot_1", SpriteOf(plant));
    }

    [Fact]
    public void Harvest_ReadyPlantDiesGivesBallsAndReplants()
    {
        // With instant replant certain, the cell gets a new carrot after the harvest; at default
        // damage two clicks leave the plant Ready and the third starts it dying.
        G.Stats.ChanceToInstantReplant = 1;
        var plant = ReadyCarrot(0);
        Run("click breakableObject(Clone)");
        Run("click breakableObject(Clone)");
        Assert.Equal(PlantState.Ready, plant.State);

        Run("click breakableObject(Clone)");
        Assert.Equal(PlantState.Dying, plant.State);
        // After 0.8 s the old plant is gone and the only carrot is its replacement on the same
        // cell; a further second brings two plinko balls.
        Run("wait 0.8");
        Assert.True(plant == null);
        Assert.Equal(new Vector2Int(0, 0), Object.FindObjectOfType<Carrot>().gridPos);

        Run("wait 1");
        Assert.Equal(2, Count<PlinkoBall>());
    }

    [Fact]
    public void Autoclick_HoveringAReadyPlantClicksItEachTick()
    {
        var plant = ReadyCarrot(0);
        // At ten autoclicks a second, half a second of hovering is enough for the three clicks the
        // harvest test needs.
        G.Stats.AutoClicksPerSecond = 10;
        Run("enter breakableObject(Clone)");
        Run("wait 0.5");
        Assert.Equal(PlantState.Dying, plant.State);
    }

    [Fact]
    public void Cells_PlusButtonBuysACellThatComesBackAfterARestart()
    {
        Assert.DoesNotContain("plusButton", Show());
        // Twelve juice is exactly the first cell's price, so the plus button appears; buying
        // spends all of it and raises the next price to 18, which hides the button.
        G.GameState.resState.Juice = 12;
        Run("wait 0.1");
        Assert.Contains("plusButton(Clone) (-1.5, 0.5)", Show());

        Run("click plusButton(Clone)");
        Assert.Equal(0, G.GameState.resState.Juice);
        Assert.Equal(18, G.Main.GetTileCost().juiceCost);
        Assert.DoesNotContain("plusButton", Show());

        // The bought cell left of the start is read back from the save.
        Restart();
        Assert.Contains(new Vector2Int(-2, 0), G.Main.Garden.Grid.BuyedCells);
    }

    [Fact]
    public void Plinko_PileDropsBallsAndAHolePaysJuice()
    {
        // Turns the plinko off and on, then adds a carrot ball; after 1.1 s it is at its drop
        // point, and a second later it is at y 4.
        G.Main.Plinko.gameObject.SetActive(false);
        G.Main.Plinko.gameObject.SetActive(true);
        G.Main.Plinko.Inventory.AddPlant(CMS.Get<CMSEntity>(nameof(PlantCarrot)).Get<TagPlinkoBall>().prefab);
        Run("wait 1.1");
        Assert.Contains("carrotBall(Clone) (-10.0, -3.0) carrot_ball", Show());

        Run("wait 1");
        Assert.Equal(4, Host.Find("carrotBall(Clone)").transform.position.y);

        // Hole1 pays 8 juice and shows +$8 within 0.15 s; 0.2 s later no ball remains.
        Run("touch Hole1 carrotBall(Clone)");
        Run("wait 0.15");
        Assert.Equal(8, G.GameState.resState.Juice);
        Assert.Contains("+$8", Show());
        Run("wait 0.2");
        Assert.Equal(0, Count<PlinkoBall>());
    }

    [Fact]
    public void Plinko_PegsShakeAndKeepAtMostAHundredBlobs()
    {
        // A peg touch changes its sprite's scale, which is back to 1 within 0.2 s; fifty more
        // touches leave blobs.
        Ball();
        Run("touch Peg1 carrotBall(Clone)");
        Assert.NotEqual(1, Host.Find("Peg1Sprite").transform.localScale.x);
        Run("wait 0.2");
        Assert.Equal(1, Host.Find("Peg1Sprite").transform.localScale.x);

        for (int i = 0; i < 50; i++)
            Run("touch Peg1 carrotBall(Clone)");
        Assert.Contains("blob(Clone)", Show());

        // Even after 150 more blobs are asked for, 99 remain 0.1 s later, so the count is capped
        // rather than growing with each request.
        for (int i = 0; i < 150; i++)
            BlobManager.instance.CreateBlob(Vector3.zero);
        Run("wait 0.1");
        Assert.Equal(99, Object.FindObjectsOfType<SpriteRenderer>().Count(r => r.name == "blob(Clone)"));
    }

    [Fact]
    public void UpgradeTree_HoverShowsTheOfferAndAClickBuysAndRevealsTheNextSlots()
    {
        // Ten juice makes the DamageUp slot glow, and hovering it shows current and next damage
        // with the cost.
        G.GameState.resState.Juice = 10;
        Run("wait 0.1");
        Assert.Contains("Glow_DamageUp", Show());
        Run("enter Slot_DamageUp");
        Assert.Contains("1.0 -> 2.0 | Cost: 10", Show());

        // Buying takes damage from 1 to 2 and juice to 0; the next level costs 11, so the glow
        // goes, and the next icon and a third line appear.
        Run("click Slot_DamageUp");
        Run("wait 1");
        Assert.Equal((2f, 0), (G.Stats.ClickDamage, G.GameState.resState.Juice));
        Assert.Contains("2.0 -> 3.0 | Cost: 11", Show());
        Assert.DoesNotContain("Glow_DamageUp", Show());
        Assert.Contains("Icon_CritChanceUp (18.1, 1.0) CritChanceUp", Show());
        Assert.Equal(3, Count<LineRenderer>());

        // After the restart, the bought level and the revealed slots come back from the save.
        Restart();
        Assert.Contains("Icon_WateringUp (19.1, 0.0) WateringUp", Show());
        Assert.Equal(2f, G.Stats.ClickDamage);
    }

    [Fact]
    public void Bunny_FeedingUnlocksPrestigeWhichPaysMeatAndLoadsTheMetaScene()
    {
        G.GameState.resState.Juice = 10000;
        // Eight feeds on 10000 juice: the expected 9440 encodes four feeds at 40 and four at 100,
        // which bring the meat counter to 1.
        for (int i = 0; i < 8; i++)
            Run("click FeedButton");
        Assert.Equal(10000 - 4 * 40 - 4 * 100, G.GameState.resState.Juice);
        Assert.Contains("MeatCounter (-13.2, -9.0) 1", Show());

        // Two prestige clicks pay one meat; three seconds later GameMain is gone because another
        // scene has loaded.
        Run("click PrestigeButton");
        Run("click PrestigeButton");
        Assert.Equal(1, G.GameState.metaData.Meat);
        Run("wait 3");
        Assert.Null(Object.FindObjectOfType<GameMain>());
    }

    [Fact]
    public void Areas_ButtonsPanTheCameraAndChangeTheMusic()
    {
        // Each area button moves the camera within a second; upgrades and cave switch the music,
        // while plinko keeps the cave track.
        Run("click ToUpgrades");
        Run("wait 1");
        Assert.Contains("MainCamera (17.1, 0.0)", Show());
        Assert.Contains("music MusicUpgrade", Show());

        Run("click ToCave");
        Run("wait 1");
        Assert.Contains("MainCamera (-16.2, -8.1)", Show());
        Assert.Contains("music MusicCaveStart", Show());

        Run("click ToPlinko");
        Run("wait 1");
        Assert.Contains("MainCamera (-16.2, 0.0)", Show());
        Assert.Contains("music MusicCaveStart", Show());
    }

    [Fact]
    public void Settings_SlidersSetTheVolumes()
    {
        // Slider values go straight into the audio manager's volumes and its dump line.
        Run("slide SoundSlider 0.2");
        Run("slide MusicSlider 0.7");
        Assert.Equal((0.2f, 0.7f), (G.AudioManager.soundVolume, G.AudioManager.musicVolume));
        Assert.Contains("music MainGarden 0.70, sound 0.20", Show());
    }

    [Fact]
    public void Analytics_FunnelIdeaAndEndEventsReachTheSdk()
    {
        // Harvesting the first carrot sends the FirstCarrot funnel step; idea and end events are
        // pushed directly, and each appears as a logged design event.
        ReadyCarrot(0);
        G.Stats.ClickDamage = 3;
        Run("click breakableObject(Clone)");
        Run("wait 0.6");
        G.GAO.PushIdeaEvent("Idea");
        G.GAO.PushEndEvents();

        Assert.Contains(Logs, l => l.StartsWith("GameAnalytics: design event Funnel:FirstCarrot "));
        Assert.Contains("GameAnalytics: design event MyIdeas:Idea", Logs);
        Assert.Contains("GameAnalytics: design event MyIdeas:EndResults:TotalPrestigeCount 0", Logs);
    }

    [Fact]
    public void Interface_LinesButtonsTreeLightEffectsAndBunnyRespond()
    {
        // Hovering the plinko button shrinks its label to 0.8 scale, and the juice line shows the
        // current amount.
        G.GameState.resState.Juice = 42;
        Run("enter ToPlinko");
        Run("wait 0.4");
        Assert.Contains("JuiceLine (-7.0, 4.5) 42", Show());
        Assert.Contains("ToPlinkoLabel (3.0, -4.5) Plinko scale 0.80", Show());

        // A 216-pixel horizontal drag moves the upgrade tree by 2 local units, and one scroll step
        // zooms it to 1.5.
        Run("drag 960 540 1176 540");
        Run("scroll 1");
        var tree = Object.FindObjectOfType<CanvasDragger>().transform;
        Assert.Equal(2, tree.localPosition.x, 3);
        Assert.Equal(1.5f, tree.localScale.x);

        var light = Object.FindObjectOfType<LightController>();
        // SetLight eases the 2D light to 0.4 within 0.3 s.
        light.SetLight(0.4f);
        Run("wait 0.3");
        Assert.Equal(0.4f, Object.FindObjectOfType<Light2D>().intensity, 3);

        // ShowUp starts the bunny at scale 0; 0.8 s later its line has no scale suffix.
        Extensions.ShowUp(Host.Find("Bunny"));
        Assert.Contains("Bunny (-16.2, -7.0) bunny scale 0.00", Show());
        Run("wait 0.8");
        Assert.Contains("Bunny (-16.2, -7.0) bunny\n", Show());

        // A crit effect starts a particle system and sets a non-zero fish-eye amount on the
        // bunny's material.
        G.Main.gameObject.CreateCritHitEffect();
        Assert.True(Object.FindObjectOfType<ParticleSystem>().isPlaying);
        Assert.NotEqual(0, Host.Find("Bunny").GetComponent<SpriteRenderer>().material.GetFloat("_FishEyeUvAmount"));
    }
}
