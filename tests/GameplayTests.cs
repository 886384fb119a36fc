/*
 * Drives the game scene through EngineHost and checks the run's rules: movement limits, eating and
 * damage, experience and level-ups, hazards, enemy waves, item pickups and timed buffs. Most tests
 * start from PlayStill so that no wave spawns and the player stays put, then place an enemy, item
 * or trigger on the player and advance the engine. Step advances one frame and Run a span of
 * seconds, so a timed rule is usually bracketed by a Run just short of its delay and a Run just
 * past it. Private fields of the game scripts are read and set through EngineHost.GetField and
 * SetField, and popups are reached by their field name on PopupManager.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// A run in the game scene: the player, hazards, enemy waves, items and buffs.
/// </summary>
public class GameplayTests : GameTest
{
    /// <summary>
    /// Passing true also finds the spawner while it is inactive, which tests need after PlayStill
    /// has switched it off.
    /// </summary>
    private static EnemySpawner Spawner => Object.FindObjectOfType<EnemySpawner>(true);

    /// <summary>
    /// The game scene with no enemy waves and the player standing still at the origin.
    /// </summary>
    private void PlayStill()
    {
        Play();
        // Deactivating the spawner's object is what stops the waves; tests that want spawns switch
        // it back on with SetActive(true).
        Spawner.gameObject.SetActive(false);
        Player.isPlaying = false;
        Player.transform.position = Vector3.zero;
    }

    /// <summary>
    /// Popups are private fields of PopupManager, so each one is looked up by its field name.
    /// </summary>
    private static GameObject Popup(string name) => Field(PopupManager.Instance, name);

    [Fact]
    public void PlayerRunsAtTheDinoSpeedInsideTheStageBounds()
    {
        Play();
        float x = Player.transform.position.x;
        EngineHost.Run(0.5f);
        // Moving 1 unit in 0.5 s means 2 units per second; the last argument compares to one
        // decimal place.
        Assert.Equal(x + 1f, Player.transform.position.x, 1);
        Player.transform.position = new Vector3(20f, 10f, 0f);
        EngineHost.Step();
        // A single step pulls (20, 10) back to (9, 4), and the steps below pull (-20, -8) to (-9,
        // -4), so the stage spans x from -9 to 9 and y from -4 to 4.
        Assert.Equal(new Vector3(9f, 4f, 0f), Player.transform.position);
        Player.transform.position = new Vector3(-20f, -8f, 0f);
        EngineHost.Step();
        Assert.Equal(-4f, Player.transform.position.y);
        Assert.Equal(-9f, Player.transform.position.x, 1);
    }

    [Fact]
    public void EatingAnEnemyAddsItsExpRefillsHpAndBites()
    {
        PlayStill();
        // Starting at hp 0 makes the refill to Stats.health visible.
        Player.hp = 0;
        EnemyAtPlayer(3);
        EngineHost.Step();
        Assert.Equal(8, Stats.playerExp);
        // The slider is read only after a second step, which gives the UI a frame to pick up the
        // new exp of 8.
        EngineHost.Step();
        Assert.Equal(8f, GameObject.Find("ExpSlider").GetComponent<UnityEngine.UI.Slider>().value);
        Assert.Equal(Stats.health, Player.hp);
        Assert.Equal("food_consumed", AudioController.Instance.GetComponent<AudioSource>().oneShots.Last().name);
        Assert.Equal(0, Stats.currentPlayerLevel);
    }

    [Fact]
    public void ReachingTheStageRequiredExpLevelsUpThroughOnLevelUp()
    {
        PlayStill();
        UpdateExp.Instance.currentExp = Stats.playerExp = 18;
        EnemyAtPlayer(0);
        // currentPlayerLevel changes in the same frame as the meal, while playerLevel, isLevelUp
        // and the next requirement of 40 follow only after 0.6 s more.
        EngineHost.Step();
        Assert.Equal(1, Stats.currentPlayerLevel);
        Assert.Equal(0, Stats.playerLevel);
        EngineHost.Run(0.6f);
        Assert.Equal(1, Stats.playerLevel);
        Assert.True(Player.isLevelUp);
        Assert.Equal(40, UpdateExp.Instance.requiredExp);
    }

    [Fact]
    public void AHitInTheDamageStateHurtsExpiresTheStackAndStartsInvulnerableFrames()
    {
        PlayStill();
        // With isGetDamage already true the hit hurts instead of feeding the player, so hp drops
        // from 3 to 0 and the exp and stack are cleared.
        Player.isGetDamage = true;
        Player.hp = 3;
        EnemyAtPlayer(0);
        EngineHost.Step();
        Assert.Equal(0f, Player.hp);
        Assert.Equal(0, Stats.playerExp);
        Assert.Equal(0, Stats.stackExp);
        Assert.Equal(PlayerState.NotHaveStackExp, Stats.playerState);
        Assert.True(Player.isGetDamage);
        // After 1.6 s hp is back to full but isGetDamage still holds, and it is cleared by 2.6 s,
        // which bounds the invulnerable frames.
        EngineHost.Run(1.6f);
        Assert.Equal(Stats.health, Player.hp);
        Assert.True(Player.isGetDamage);
        EngineHost.Run(1f);
        Assert.False(Player.isGetDamage);
    }

    [Fact]
    public void StackExpGrowsWhilePlayingThenExpiresAndPaysDoubleAtAStackExpTrigger()
    {
        Play();
        Spawner.gameObject.SetActive(false);
        Assert.True(Stats.HasExpStack);
        int stack = Stats.stackExp;
        EngineHost.Run(0.15f);
        // Only the full Play keeps the player running, and the stack must grow within 0.15 s of
        // it.
        Assert.True(Stats.stackExp > stack);

        Player.isLevelUp = true;
        EngineHost.Step();
        // The holder is read after one step with isLevelUp set, and the StackExp trigger must pay
        // exactly twice that amount into baseExp.
        int holder = EngineHost.GetField<int>(Player, "stackExpHolder");
        // A bare object with the StackExp tag and a trigger box at the player's position fires the
        // player's trigger on the next step; no prefab is needed.
        GameObject bonus = new GameObject("Bonus") { tag = "StackExp" };
        bonus.transform.position = Player.transform.position;
        bonus.AddComponent<BoxCollider2D>().isTrigger = true;
        EngineHost.Step();
        Assert.Equal(holder * 2, Stats.baseExp);

        // Two more seconds let the stack expire, leaving it at 0 with HasExpStack false.
        EngineHost.Run(2f);
        Assert.Equal(0, Stats.stackExp);
        Assert.False(Stats.HasExpStack);
    }

    [Fact]
    public void FinishPointFinishesTheStageOnlyWithALevelUpPending()
    {
        PlayStill();
        // x 8.5 reaches the finish point; without a pending level-up the stage must not finish.
        Player.transform.position = new Vector3(8.5f, 0f, 0f);
        EngineHost.Step();
        Assert.False(StageController.Instance.isFinish);
        // Leaving and stepping once ends the contact, so the second visit is reported as an enter
        // again rather than a stay.
        Player.transform.position = Vector3.zero;
        EngineHost.Step();
        Player.isLevelUp = true;
        Player.transform.position = new Vector3(8.5f, 0f, 0f);
        EngineHost.Step();
        Assert.True(StageController.Instance.isFinish);
        Assert.False(Player.GetComponent<Animator>().GetBool("FObj_IdleFrontToRun"));
    }

    [Fact]
    public void FallingBelowTheGameOverHeightFinishesTheGame()
    {
        PlayStill();
        // y -11 is below the game-over height, and the fall is caught in the same step.
        Player.transform.position = new Vector3(0f, -11f, 0f);
        EngineHost.Step();
        Assert.True(Player.isFalse);
        Assert.True(Popup("popupGameOver").activeSelf);
        Assert.False(GameManager.Instance.shootingAble);
        // It finishes once, not on every frame below the height.
        Popup("popupGameOver").SetActive(false);
        EngineHost.Step();
        Assert.False(Popup("popupGameOver").activeSelf);
    }

    [Fact]
    public void PauseTimeCountdownSlowsTimeForThreeCountedSeconds()
    {
        PlayStill();
        // The button is pressed through its onClick so that the same path as a tap is used.
        Find<UnityEngine.UI.Button>("Canvas/HUD/PauseTimeButton").onClick.Invoke();
        Assert.Equal(0.3f, Time.timeScale);
        // Eating an enemy meanwhile leaves the countdown running.
        EnemyAtPlayer(3);
        EngineHost.Step();
        // If Run counts real time, 9.8 s at scale 0.3 is 2.94 scaled seconds and 10.2 s is 3.06,
        // which brackets the three counted seconds.
        EngineHost.Run(9.8f);
        Assert.Equal(0.3f, Time.timeScale);
        Assert.True(Field(Player, "popupPauseTime").activeSelf);
        EngineHost.Run(0.4f);
        Assert.Equal(1f, Time.timeScale);
        Assert.False(Field(Player, "clockPauseTimeFX").activeSelf);
    }

    [Fact]
    public void GettingOutOfHidingShowsTheOutPopupThenTheReviveButton()
    {
        PlayStill();
        // Entering the hiding place and leaving it on the next step gives the out popup at once
        // and the revive popup within 1.1 s.
        Player.transform.position = GameObject.Find("HidePlace").transform.position;
        EngineHost.Step();
        Player.transform.position = Vector3.zero;
        EngineHost.Step();
        Assert.True(Popup("popupOut").activeSelf);
        Assert.False(Popup("popupReviveOut").activeSelf);
        EngineHost.Run(1.1f);
        Assert.True(Popup("popupReviveOut").activeSelf);
    }

    [Fact]
    public void HazardPulsesMovesAtGameSpeedAndHidesWhenTheGameStops()
    {
        Play();
        GameObject hazard = GameObject.Find("Hazard");
        float x = hazard.transform.position.x;
        EngineHost.Run(0.5f);
        // 0.5 units in 0.5 s is 1 unit per second at the starting game speed.
        Assert.Equal(x + 0.5f, hazard.transform.position.x, 1);
        // The alpha is read mid-pulse, so it is only required to lie between 0.5 and 0.95.
        Assert.InRange(hazard.GetComponent<SpriteRenderer>().color.a, 0.5f, 0.95f);
        GameManager.Instance.gameSpeed = GameConstants.GameSpeed0;
        EngineHost.Step();
        Assert.False(hazard.activeSelf);
    }

    [Fact]
    public void HazardTouchingThePlayerEndsTheRunThenOffersToContinue()
    {
        PlayStill();
        int ads = Events("ad_opportunity").Length;
        // The 7 coins on hand must end up saved under Money in PlayerPrefs while the in-game money
        // drops to 0.
        GameManager.Instance.money = 7;
        GameObject.Find("Hazard").transform.position = Vector3.zero;
        EngineHost.Step();
        Assert.Equal(GameConstants.GameSpeed0, GameManager.Instance.gameSpeed);
        Assert.NotNull(GameObject.Find("TearAnimation(Clone)"));
        Assert.NotNull(GameObject.Find("BoomEffect(Clone)"));
        // Life stays 3 through 1.9 s and is 2 by 2.1 s, so the life is taken about 2 s after the
        // hit.
        EngineHost.Run(1.9f);
        Assert.Equal(3, GameManager.Instance.Life);
        EngineHost.Run(0.2f);
        Assert.Equal(2, GameManager.Instance.Life);
        Assert.False(GameManager.Instance.shootingAble);
        Assert.Equal(7, PlayerPrefs.GetInt("Money"));
        Assert.Equal(0, GameManager.Instance.money);
        Assert.True(Popup("popupContinue").activeSelf);
        // Exactly one ad_opportunity event is logged for the death, counted against those logged
        // before it.
        Assert.Equal(ads + 1, Events("ad_opportunity").Length);
    }

    [Fact]
    public void PremiumDeathGoesToTheLeaderboardAndOnlyLevelsFourToSevenCanMakeIt()
    {
        PlayStill();
        GameObject hazard = GameObject.Find("Hazard");
        GameManager.Instance.optionPremium = true;
        // SendMessage calls the hazard's Restart directly, without any contact, so one death can
        // be replayed many times.
        hazard.SendMessage("Restart");
        Assert.True(Popup("popupLeaderboard").activeSelf);
        Assert.False(Popup("popupContinue").activeSelf);

        int Premiums(int level)
        {
            Stats.playerLevel = level;
            int count = 0;
            for (int i = 0; i < 500; i++)
            {
                // optionPremium is cleared before each Restart so that every round counts at most
                // one premium.
                GameManager.Instance.optionPremium = false;
                hazard.SendMessage("Restart");
                count += GameManager.Instance.optionPremium ? 1 : 0;
            }
            return count;
        }
        Assert.Equal(0, Premiums(3));
        // Between 60 and 140 of 500 tries, 12% to 28%, leaves room for chance; levels 3 and 8 must
        // never give one.
        Assert.InRange(Premiums(5), 60, 140);
        Assert.Equal(0, Premiums(8));
    }

    [Fact]
    public void EnemyBandsSpawnThePlayerLevelMovedByTheirOffsetAtSpawnPoints()
    {
        PlayStill();
        Stats.playerLevel = 2;
        // All bands but UpTo_3_4 and DownTo_5_7 are turned off, and with player level 2 the upward
        // band gives levels 5 or 6.
        foreach (string rate in new[] { "DownTo_3_4_Rate", "DownTo_1_2_Rate", "sameLevelRate", "UpTo_1_2_Rate", "UpTo_5_7_Rate" })
            EngineHost.SetField(Spawner, rate, 0f);
        EngineHost.SetField(Spawner, "UpTo_3_4_Rate", 1f);
        EngineHost.SetField(Spawner, "UpTo_3_4_Repeat", 0.5f);
        // DownTo_5_7 is on too, but 2 minus 5 to 7 falls below zero, and the name check shows it
        // adds no enemy.
        EngineHost.SetField(Spawner, "DownTo_5_7_Rate", 1f);
        Spawner.gameObject.SetActive(true);
        // Two spawns within 1.05 s fit the repeat of 0.5 s.
        EngineHost.Run(1.05f);
        GetEnemyStats[] spawned = Object.FindObjectsOfType<GetEnemyStats>();
        Assert.Equal(2, spawned.Length);
        Assert.All(spawned, e => Assert.Contains(e.name, new[] { "Enemy_5(Clone)", "Enemy_6(Clone)" }));
        Vector3[] points = EngineHost.GetField<GameObject[]>(Spawner, "listSpawnPoint").Select(p => p.transform.position).ToArray();
        Assert.All(spawned, e => Assert.Contains(e.transform.position, points));

        // Enemies hide once shooting is no longer allowed.
        GameManager.Instance.shootingAble = false;
        EngineHost.Step();
        Assert.Empty(Object.FindObjectsOfType<GetEnemyStats>());
    }

    [Fact]
    public void EventWavesShowTheWarningSignSpawnAndHideIt()
    {
        PlayStill();
        Stats.playerLevel = 2;
        GameObject sign = Field(Spawner, "PopupWarning");
        foreach (string rate in new[] { "DownTo_5_7_Rate", "DownTo_3_4_Rate", "DownTo_1_2_Rate", "sameLevelRate", "UpTo_1_2_Rate", "UpTo_3_4_Rate", "UpTo_5_7_Rate" })
            EngineHost.SetField(Spawner, rate, 0f);
        Spawner.gameObject.SetActive(true);
        // Starting the event twice must still give one sequence: a second run would leave more
        // than four enemies.
        Spawner.StartEventCoroutine();
        Spawner.StartEventCoroutine();
        Assert.True(sign.activeSelf);
        // The first enemy appears between 1.9 and 2.1 s after the sign shows.
        EngineHost.Run(1.9f);
        Assert.Empty(Object.FindObjectsOfType<GetEnemyStats>());
        EngineHost.Run(0.2f);
        Assert.Single(Object.FindObjectsOfType<GetEnemyStats>());
        // The four waves follow one another, each behind the sign.
        EngineHost.Run(6f);
        Assert.Equal(4, Object.FindObjectsOfType<GetEnemyStats>().Length);
        Assert.False(sign.activeSelf);
    }

    [Fact]
    public void ItemsSpawnDriftPulseStartAtTheirCheckpointSizeAndHideAtLevelZero()
    {
        PlayStill();
        ItemController items = Object.FindObjectOfType<ItemController>();
        List<GameObject> prefabs = EngineHost.GetField<List<GameObject>>(items, "itemPrefabs");
        // Only the last prefab is left in the list, so every spawn is a CheckpointExpTree.
        EngineHost.SetField(items, "itemPrefabs", new List<GameObject> { prefabs.Last() });
        GameManager.Instance.CheckpointExpTreeCount = 3;
        Stats.playerLevel = 1;
        // The first item appears between 0.95 and 1.05 s, and it starts at scale one.
        EngineHost.Run(0.95f);
        Assert.Null(GameObject.Find("CheckpointExpTree(Clone)"));
        EngineHost.Run(0.1f);
        GameObject item = GameObject.Find("CheckpointExpTree(Clone)");
        Assert.Equal(Vector3.one, item.transform.localScale);
        EngineHost.Run(2.5f);
        Assert.NotEqual(1f, item.transform.localScale.x);
        // After 3.5 s the item's first target is still (11, 11); later targets must fall in the
        // random area.
        Assert.Equal(new Vector2(11f, 11f), EngineHost.GetField<Vector2>(item.GetComponent<ItemMovement>(), "movePos"));
        EngineHost.Run(8f);
        // One every spawnTimeRepeat: at 1, 6 and 11 s.
        Assert.Equal(3, Object.FindObjectsOfType<ItemMovement>().Length);
        Vector2 target = EngineHost.GetField<Vector2>(item.GetComponent<ItemMovement>(), "movePos");
        Assert.InRange(target.x, Constants.RandomPointX1, Constants.RandomPointX2);
        Assert.InRange(target.y, Constants.RandomPointY1, Constants.RandomPointY2);

        int shown = Object.FindObjectsOfType<ItemMovement>().Length;
        // At level 0 the items already shown stay, and the one spawned meanwhile counts only with
        // inactive objects, so new spawns are hidden, not skipped.
        Stats.playerLevel = 0;
        EngineHost.Run(5f);
        Assert.Equal(shown, Object.FindObjectsOfType<ItemMovement>().Length);
        Assert.Equal(shown + 1, Object.FindObjectsOfType<ItemMovement>(true).Length);
    }

    private static GameObject ItemAtPlayer(string name)
    {
        List<GameObject> prefabs = EngineHost.GetField<List<GameObject>>(Object.FindObjectOfType<ItemController>(), "itemPrefabs");
        // Placing the prefab copy on the player makes the pickup overlap on the next step.
        return Object.Instantiate(prefabs.Find(p => p.name == name), Player.transform.position, Quaternion.identity);
    }

    [Fact]
    public void StackExpPickupCountsAndShowsItsTimerThreeSecondsLaterAndTheTimerUncountsIt()
    {
        PlayStill();
        Stats.playerLevel = 1;
        GameObject item = ItemAtPlayer("StackExpItem");
        EngineHost.Step();
        // The pickup is hidden in the step it is touched, but its effect starts only after about 3
        // s.
        Assert.False(item.activeSelf);
        EngineHost.Run(2.9f);
        Assert.Equal(0, GameManager.Instance.stackExpBuffCount);
        EngineHost.Run(0.2f);
        Assert.Equal(1, GameManager.Instance.stackExpBuffCount);
        Assert.True(Popup("popupStackExpBuff").activeSelf);
        // The timer takes the count back to 0 and hides its popup 3.1 s later.
        EngineHost.Run(3.1f);
        Assert.Equal(0, GameManager.Instance.stackExpBuffCount);
        Assert.False(Popup("popupStackExpBuff").activeSelf);
    }

    [Fact]
    public void DoubleAndBombPickupsWorkTheSameWayWithTheirTimerAndCounter()
    {
        PlayStill();
        Stats.playerLevel = 1;
        GameObject item = ItemAtPlayer("DoubleItem");
        EngineHost.Step();
        Assert.False(item.activeSelf);
        EngineHost.Run(3.1f);
        Assert.True(GameManager.Instance.isDouble);
        Assert.True(Popup("popupDoubleBuff").activeSelf);
        EngineHost.Run(3.1f);
        Assert.False(GameManager.Instance.isDouble);
        Assert.False(Popup("popupDoubleBuff").activeSelf);

        ItemAtPlayer("BomBoostItem");
        EngineHost.Run(3.2f);
        // The bomb boost shows as a counter whose text follows bomBoostText.
        Assert.Equal(1, GameManager.Instance.bomBoostText);
        Assert.Equal("1", Popup("popupBomBoost").GetComponent<TMPro.TMP_Text>().text);

        // The counter that shows doesn't block later pickups; a popup that stops play does.
        ItemAtPlayer("DoubleItem");
        EngineHost.Run(3.2f);
        Assert.True(GameManager.Instance.isDouble);
        // The continue popup stops play, and the item placed afterwards must stay active, untaken.
        PopupManager.Instance.ActivePopupContinue();
        GameObject refused = ItemAtPlayer("BomBoostItem");
        EngineHost.Step();
        Assert.True(refused.activeSelf);
    }

    [Fact]
    public void DoubleEffectHidesThreeSecondsAfterEnableInDoubleMode()
    {
        PlayStill();
        GameObject slider = GameObject.Find("Canvas/ExpSliderFX");
        GameObject fx = Field(slider.GetComponent<ExpSliderFX>(), "doubleFX");
        // The slider is switched off and on so that its enable runs with isDouble already true.
        slider.SetActive(false);
        fx.SetActive(true);
        GameManager.Instance.isDouble = true;
        slider.SetActive(true);
        // The effect still shows at 2.9 s and is hidden by 3.1 s after the enable.
        EngineHost.Run(2.9f);
        Assert.True(fx.activeSelf);
        EngineHost.Run(0.2f);
        Assert.False(fx.activeSelf);
    }
}
