/*
 * Pins the numeric rules and guards of the booted game by setting state directly and comparing
 * exact values, so a changed formula or a dropped guard fails on a specific number. Most tests
 * call game methods themselves; a few go through host commands and the scene dump where a rule
 * only shows in the UI.
 */
using Febucci.CMS;
using UnityEngine;
using Xunit;

/// <summary>
/// The rules that the gameplay rests on and that can break silently.
/// </summary>
public class RuleTests : GameTest
{
    [Fact]
    public void TileCost_GrowsByHalfPerBoughtCellRoundedDown()
    {
        // Each bought cell multiplies the price by 1.5 and drops the fraction: 12, 18, 27, then 27
        // × 1.5 = 40.5 becomes 40.
        var costs = new int[4];
        for (int i = 0; i < 4; i++)
        {
            costs[i] = G.Main.GetTileCost().juiceCost;
            G.GameState.resState.gardenBuyedCells.Add(new Vector2Int(10 + i, 0));
        }
        Assert.Equal(new[] { 12, 18, 27, 40 }, costs);
    }

    [Fact]
    public void Bunny_SurplusCarriesIntoTheNextStageAndMeatGrowsWithTheStage()
    {
        G.GameState.resState.Juice = 10000;
        // Feeding with 150 juice already in the bunny completes the stage and carries the surplus
        // over, shown as 30 of the next stage's 400.
        G.GameState.resState.juiceInBunny = 150;
        Run("click FeedButton");
        Assert.Contains("FeedNeed (-16.2, -9.5) 30 / 400 (До престижа: 1)", Show());

        // Stage 3 with 2000 juice moves to stage 4 on one feed, and prestige then pays meat equal
        // to the stage, 4.
        G.GameState.resState.hungryStage = 3;
        G.GameState.resState.juiceInBunny = 2000;
        Run("click FeedButton");
        Assert.Equal(4, G.GameState.resState.hungryStage);
        Run("click PrestigeButton");
        Assert.Equal(4, G.GameState.metaData.Meat);
    }

    [Fact]
    public void Cost_PaysJuiceAndMeatOnlyWhenPayableAndInstaBuyIsFree()
    {
        G.GameState.resState.Juice = 10;
        G.GameState.metaData.Meat = 2;
        // With juice 10 and meat 2, one unit more of either is unpayable; the exact amounts are
        // payable and paying leaves both at 0.
        Assert.False(new Cost { juiceCost = 11 }.PayableCost());
        Assert.False(new Cost { meatCost = 3 }.PayableCost());

        var cost = new Cost { juiceCost = 10, meatCost = 2 };
        Assert.True(cost.PayableCost());
        cost.PayCost();
        Assert.Equal((0, 0), (G.GameState.resState.Juice, G.GameState.metaData.Meat));

        // With instaBuy, a cost is payable and paying takes nothing, so both stay at 0.
        CMS.GetConfig<ConfigGameStates>().instaBuy = true;
        Assert.True(cost.PayableCost());
        cost.PayCost();
        Assert.Equal((0, 0), (G.GameState.resState.Juice, G.GameState.metaData.Meat));
    }

    [Fact]
    public void Holes_TruncatePlantMultipliersAndTheCentreBonusNeedsARestart()
    {
        // With a 1.5 carrot multiplier, Hole3 pays a whole 4 juice.
        G.Stats.CarrotMultiplier = 1.5f;
        Ball();
        Run("touch Hole3 carrotBall(Clone)");
        Run("wait 0.15");
        Assert.Equal(4, G.GameState.resState.Juice);

        // Raising plusCenterPlinko leaves the centre label at x1 until a restart shows x3, while
        // Hole4 keeps x2.
        G.GameState.artefactsData.plusCenterPlinko = 2;
        Assert.Contains("Hole6Text (-16.2, -4.9) x1", Show());
        Restart();
        Assert.Contains("Hole6Text (-16.2, -4.9) x3", Show());
        Assert.Contains("Hole4Text (-18.2, -4.9) x2", Show());
    }

    [Fact]
    public void Damage_CritAndKingMultiply()
    {
        // Two carrots grown at once, one on a freshly bought cell, with the king watching; a plain
        // click takes a third of the bar, from 1 to 2/3.
        G.Stats.ChanceToInstaGrow = 1;
        OnlyCarrots();
        G.Main.Garden.PurchaseSystem.InstaPurchase(new Vector2Int(5, 0));
        var plain = Spawn(5);
        var king = Spawn(0);
        Run("wait 0.6");
        G.GameState.artefactsData.kingIsWatching = true;

        Run("click breakableObject(Clone)");
        Assert.Equal(2 / 3f, plain.Visual.bar.value, 3);
        // A certain crit takes 0.5, 1.5 times the plain third; the carrot on the starting cell
        // drops from 1 to -0.5, a loss of 1.5, the crit's 1.5 times a further factor of 3.
        G.Stats.ClickCritChance = 1;
        Run("click breakableObject(Clone)");
        Assert.Equal(2 / 3f - 0.5f, plain.Visual.bar.value, 3);
        Run("click breakableObject(Clone)#2");
        Assert.Equal(-0.5f, king.Visual.bar.value, 3);
    }

    [Fact]
    public void Growth_AStageATickWhenGrowTimeIsCutAndInstaGrowSkipsToReady()
    {
        OnlyCarrots();
        // With grow time cut by 100 ticks, the sprite is at stage 2 after 0.2 s and the plant is
        // Ready by 0.3 s.
        G.Stats.MinusGrowTimeInTicks = 100;
        var fast = Spawn(0);
        Run("wait 0.2");
        Assert.Equal("carrot_2", SpriteOf(fast));
        Run("wait 0.1");
        Assert.Equal(PlantState.Ready, fast.State);

        G.Stats.MinusGrowTimeInTicks = 0;
        // Insta grow is still Growing at 0.45 s and is Ready with the last sprite by 0.55 s.
        G.Stats.ChanceToInstaGrow = 1;
        var insta = Spawn(1);
        Run("wait 0.45");
        Assert.Equal(PlantState.Growing, insta.State);
        Run("wait 0.1");
        Assert.Equal((PlantState.Ready, "carrot_3"), (insta.State, SpriteOf(insta)));
    }

    [Fact]
    public void Save_SkippedWhenNothingChangedAndABrokenSaveStartsANewGame()
    {
        // A second save with nothing changed is skipped; changing juice makes the next one write.
        G.GameDataService.Save();
        G.GameDataService.Save();
        Assert.Equal("Save skipped - no changes detected", Logs[^1]);

        G.GameState.resState.Juice = 5;
        G.GameDataService.Save();
        Assert.StartsWith("Game saved", Logs[^1]);

        // A corrupt save logs the JSON exception, keeps the raw text under game_save_broken and
        // starts a new game with 0 juice; logs are cleared first so these messages come from this
        // boot.
        PlayerPrefs.SetString("game_save", "{broken");
        PlayerPrefs.Save();
        Logs.Clear();
        Host.Boot();
        Assert.Contains("Creating new game", Logs);
        Assert.Contains(Logs, l => l.StartsWith("System.Text.Json.JsonException"));
        Assert.Equal("{broken", PlayerPrefs.GetString("game_save_broken"));
        Assert.Equal(0, G.GameState.resState.Juice);
    }

    [Fact]
    public void Localisation_BothLanguagesTimesAndMissingKeys()
    {
        var text = new LocString("Cost", "Цена");
        Assert.Equal("Cost", text.ToString());
        var dict = CMS.GetConfig<ConfigLanguageDictionary>();
        // 3725 s is 1 h, 2 min and 5 s; with false the hours fold into minutes, giving 62 minutes
        // and 5 seconds.
        Assert.Equal("1 hours, 2 minutes and 5 seconds", dict.ConvertNumberToTime(3725, true));

        // Switching the language changes what the same LocString returns; an unknown key comes
        // back unchanged and is logged.
        G.LocSystem.language = "ru";
        Assert.Equal("Цена", text.ToString());
        Assert.Equal("62 минут и 5 секунд", dict.ConvertNumberToTime(3725, false));
        Assert.Equal("noSuchKey", "noSuchKey".ConvertKeyToLocString());
        Assert.Contains("Key 'noSuchKey' not found in localization dictionary!", Logs);
    }

    [Fact]
    public void Analytics_AFunnelStepIsSentOnce()
    {
        // Pushing the same funnel step twice logs one design event.
        G.GAO.PushFunnelEvent("Step");
        G.GAO.PushFunnelEvent("Step");
        Assert.Single(Logs, l => l.StartsWith("GameAnalytics: design event Funnel:Step "));
    }

    [Fact]
    public void Rewards_RedFlowersStopAtTheRunCap()
    {
        // Seven red flower rewards stop at 5.
        PlantReward flower = new AddRedFlower();
        for (int i = 0; i < 7; i++)
            flower.PlayReward();
        Assert.Equal(5, G.GameState.GetResource(ResourceType.RedFlower));
    }

    [Fact]
    public void Upgrades_RealCostGrowsByLevelAndAMaxedSlotBuysNothing()
    {
        var slot = CMS.Get<CMSEntity>(nameof(UpgradeDamageUp)).Get<UpgradeSlotEntity>();
        // At level 3 the DamageUp slot costs 15 juice; a slot at max level takes no juice and adds
        // no damage when clicked.
        Assert.Equal(15, slot.GetRealCost(3).juiceCost);

        G.GameState.resState.Juice = 1000;
        G.GameState.resState.upgradeSlots.Find(s => s.slotId == nameof(UpgradeDamageUp)).currentLevel = slot.maxLevel;
        Run("click Slot_DamageUp");
        Assert.Equal((1000, 1f), (G.GameState.resState.Juice, G.Stats.ClickDamage));
    }
}
