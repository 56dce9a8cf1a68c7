/*
 * Plays through the game's main features as a player would and checks the results after each step.
 * Each fact starts from GameTest's fresh save and the MainMenu. It loads scenes, taps and clicks
 * through the host's commands, and places prefabs in front of the player mob with Spawn. Time
 * moves forward only through "wait" or WaitUntil, so every check is tied to the time that has
 * passed. Results are read from the manager singletons, from named scene objects found with
 * GameObject.Find or Count, and from the lines the host writes into Log.
 */
using System.Globalization;
using UnityEngine;
using Xunit;

/// <summary>One test a job of the design, driven as a player would through the example host.</summary>
public class JobTests : GameTest
{
    [Fact]
    public void RunLevel_MobComesInCameraScrollsAndTouchesSteerAndSwitchStance()
    {
        // Right after the load the mob is still off to the left (x below -4.5) and has not yet
        // come in.
        Do("load Level");
        PlayerMob mob = Player;
        Assert.True(mob.transform.position.x < -4.5f);
        Do("wait 3");
        // After 3 s the camera has scrolled past x 5 and leads the mob by 2 units, checked to two
        // decimals.
        float cameraX = Camera.main.transform.position.x;
        Assert.True(cameraX > 5);
        Assert.Equal(2, cameraX - mob.transform.position.x, 2);
        Assert.True(Data.Distance > 4);

        // On the 1136-wide screen, x 200 is left of the middle (568), so the tap steers. Screen y
        // counts up from the bottom, so y 528 is near the top and the mob ends at MaxDepth. Each
        // tap gets 2 s to reach its lane.
        Do("tap 200 528");
        Do("wait 2");
        Assert.Equal(MovementManager.Instance.MaxDepth, mob.transform.position.y, 3);
        Do("tap 200 100");
        Do("wait 2");
        Assert.Equal(MovementManager.Instance.MinDepth, mob.transform.position.y, 3);

        // x 900 is right of the middle, so each tap switches stance at once, with no wait: A to B,
        // then back to A.
        Do("tap 900 300");
        Assert.Equal(Collidable.StanceType.B, mob.Stance);
        Do("tap 900 300");
        Assert.Equal(Collidable.StanceType.A, mob.Stance);
    }

    [Fact]
    public void Fight_SameStanceWinsOtherStanceHurtsBothThenRecoveryWindow()
    {
        PlayerMob mob = StartLevel();
        // This is the baseline for the rage gain. Stance A beats the red warrior, so after the win
        // rage should be 0.5 higher (0.25 * 2), health should stay at 3, and the stub's
        // PlayOneShot should have logged "Sound: Grunt" into Log.
        float rage = MovementManager.Instance.Rage;
        GameObject red = Spawn(Prefabs.RedWarrior, 0.8f);
        Do("wait 0.5");
        Assert.True(red == null);
        Assert.Equal(rage + 0.25f * 2, MovementManager.Instance.Rage, 3);
        Assert.Equal(3, mob.Health);
        Assert.Contains("Sound: Grunt", Log);

        // Both sides hit: the camera shakes, and comes to rest where the shake found it.
        Camera.main.GetComponent<CameraShake>().shakeOnEnemyHit = true;
        // The y before the clash; the last assert compares against it once the shake has had 5 s
        // to end.
        float cameraY = Camera.main.transform.position.y;
        // Stance A loses to blue, so both sides are hurt: the mob drops from 3 to 2 and the
        // warrior is left on 1.
        EnemyMob blue = Spawn(Prefabs.BlueWarrior, 0.8f).GetComponent<EnemyMob>();
        Do("wait 0.5");
        Assert.Equal(2, mob.Health);
        Assert.Equal(1, blue.Health);
        Assert.True(mob.IsHurt);

        // Within the mob's recovery window a second defeat costs nothing.
        Spawn(Prefabs.BlueWarrior, 0.6f);
        // 0.3 s after the hurt, the mob is still in its recovery window, so this defeat leaves
        // health at 2.
        Do("wait 0.3");
        Assert.Equal(2, mob.Health);
        // A further second takes the mob out of the window, so the next blue defeat costs a point
        // (2 to 1).
        Do("wait 1");
        Spawn(Prefabs.BlueWarrior, 0.6f);
        Do("wait 0.5");
        Assert.Equal(1, mob.Health);
        Do("wait 5");
        Assert.Equal(cameraY, Camera.main.transform.position.y);
    }

    [Fact]
    public void Rage_LevelsBarsGateIndicatorAndDecayBurstsSlowedByUpgrade()
    {
        // With MaxRageLevel 3, rage 5.5 falls in level 1. With RageDecayLevel 2, each burst grows
        // by 1.025. StartLevel(true) leaves decay on, so rage can fall.
        Data.MaxRageLevel = 3;
        Data.RageDecayLevel = 2;
        StartLevel(true);
        RageBar bar = RageBar.Instance;
        MovementManager.Instance.Rage = 5.5f;
        Do("wait 0.1");
        Assert.Equal(1, bar.RageLevel);
        // At level 1 the green bar is scaled to 0.65 of its width, the gate light is on and the
        // rage-up animation is playing.
        Assert.Equal(0.65f, bar.green.transform.localScale.x, 3);
        Assert.True(bar.gateIndicator.transform.FindChild("GateLight").gameObject.activeSelf);
        Assert.True(bar.rageUp.animation.isPlaying);

        // Bursts every 5 s take 2% a second of the level's span; each burst makes the next one
        // grow by the decay factor, slowed by the RageDecay upgrade: 0.1 * 0.5 * 0.5.
        Do("wait 2");
        // 2.1 s have passed since rage was set, which is enough for one burst: 1.5 * 0.02 * 5 =
        // 0.15, so rage falls from 5.5 to 5.35.
        Assert.Equal(5.5f - 1.5f * 0.02f * 5, MovementManager.Instance.Rage, 3);
        // The burst raises the rate from 0.02 to 0.0205 (0.02 * 1.025), checked to five decimals.
        Assert.Equal(0.02f * 1.025f, MovementManager.Instance.rage.decreasePercentagePerSecond, 5);
    }

    [Fact]
    public void GodMode_FillsAtFullRageSlowsTimeBoostsRageAndExpires()
    {
        // GodBarInfoShown is set so that the god-bar hint, which pauses the game as InfoAndPause
        // shows, does not stop time here. Completing the three quests lets god1 take a slot.
        // MultiRun and Amount 2 make god1 save its progress after the first god mode.
        Data.MaxRageLevel = 1;
        Data.AttackLevel = 5;
        Data.GodBarInfoShown = true;
        Complete("kill5", "distance60", "gold100");
        Quest god = QuestManager.Instance.ActiveQuests.Find(q => q.QuestID == "god1");
        god.MultiRun = true;
        god.Amount = 2;
        PlayerMob mob = StartLevel();
        // Rage 4 counts as full at MaxRageLevel 1, as the god-bar hint in InfoAndPause shows. Each
        // win at full rage then fills the god bar by half.
        MovementManager.Instance.Rage = 4;
        Spawn(Prefabs.RedWarrior, 0.8f);
        Do("wait 0.5");
        Assert.Equal(0.5f, GodBar.Instance.BarVal, 3);
        Spawn(Prefabs.RedWarrior, 0.8f);
        Do("wait 0.5");
        Assert.True(mob.GodMode);
        // A god-mode quest of two god modes over several runs saves the first.
        Assert.Equal("1", Data.QuestAlreadyActive("god1"));
        // God mode halves the time scale and lifts rage to 5, above the normal ceiling of 4 (see
        // Rage_Clamps in RuleTests).
        Assert.Equal(0.5f, Time.timeScale);
        Assert.Equal(5, MovementManager.Instance.Rage, 3);
        Assert.True(mob.godFlash.activeSelf);

        // In god mode a losing stance still wins.
        GameObject blue = Spawn(Prefabs.BlueWarrior, 0.8f);
        Do("wait 0.5");
        // The blue warrior would win against stance A, yet it is destroyed and health stays at 3.
        Assert.True(blue == null);
        Assert.Equal(3, mob.Health);

        // After 2 more s the slow motion and the flash are over, but the god stance visuals are
        // still on. After 4 more s god mode has ended, rage is back at 4 and the bar is empty.
        Do("wait 2");
        Assert.Equal(1, Time.timeScale);
        Assert.False(mob.godFlash.activeSelf);
        Assert.True(mob.GetComponent<MobVisuals>().godStance[0].activeSelf);
        Do("wait 4");
        Assert.False(mob.GodMode);
        Assert.Equal(4, MovementManager.Instance.Rage, 3);
        Assert.Equal(0, GodBar.Instance.BarVal);
    }

    [Fact]
    public void Loot_GoldAndHealthItemsWithMessagesCounterAndHealthBar()
    {
        PlayerMob mob = StartLevel();
        // With BigLootLevel at 0, a barrel gives 25 gold. The counter named Gold shows it, and a
        // "+25" LootMessage appears under the counter and is gone 1 s later.
        Spawn(Prefabs.GoldBarrel, 0.8f);
        Do("wait 0.5");
        Assert.Equal(25, Data.LevelGold);
        Assert.Equal("25", GameObject.Find("Gold").GetComponent<TextMesh>().text);
        LootMessage message = Object.FindObjectsOfType(typeof(LootMessage))[0] as LootMessage;
        Assert.Equal("+25", message.GetComponentInChildren<TextMesh>().text);
        Assert.Equal("Gold", message.transform.parent.name);
        Do("wait 1");
        Assert.True(message == null);

        // Drops health to 2 so that the potion can bring it back to 3, light the HP3 icon and show
        // the heal effect. A second potion at full health leaves it at 3.
        mob.DecreaseHealth(1);
        Spawn(Prefabs.HealthPotion, 0.8f);
        Do("wait 0.5");
        Assert.Equal(3, mob.Health);
        Assert.True(GameObject.Find("HP3") != null);
        Assert.True(mob.healEffect.activeSelf);
        Spawn(Prefabs.HealthPotion, 0.8f);
        Do("wait 0.5");
        Assert.Equal(3, mob.Health);
    }

    [Fact]
    public void Gates_BashedWithEnoughRageChangeZoneAndUnlockBoss_OtherwiseEndTheRun()
    {
        StartLevel();
        // Rage 3 meets the first gate's requirement (3 at difficulty 1, as GateRage shows).
        // WaitUntil allows up to 12 s for the bash to bring in the Cave. The bash counts a zone
        // change, shows CaveInfo and unlocks the Berserker as the first unlocked enemy.
        MovementManager.Instance.Rage = 3;
        WaitUntil(() => ThemeManager.Instance.CurrentTheme.name == "Cave", 12);
        Assert.Equal(1, Data.ZoneChanges);
        Assert.True(GameObject.Find("CaveInfo") != null);
        Assert.True(Data.BossAlreadyUnlocked("Berserker"));
        Assert.Equal("Berserker", Data.UnlockedEnemies[0].name);
        Assert.True(GameManager.Instance.Running);

        // The Cave's gate, at 60, with too little rage.
        ThemeManager.Instance.CurrentTheme.GetComponent<SpawnManager>().enabled = false;
        // 2.4 is below what the gate asks for, so 20 s of running reach the gate and end the run.
        // No second zone change is counted, the followers are let move, and one NoGateBashInfo is
        // shown.
        MovementManager.Instance.Rage = 2.4f;
        Do("wait 20");
        Assert.False(GameManager.Instance.Running);
        Assert.Equal(1, Data.ZoneChanges);
        Assert.True(MovementManager.Instance.LetFollowersMove);
        Assert.Equal(1, Count("NoGateBashInfo"));
    }

    [Theory]
    [InlineData("RageReachedZero")]
    [InlineData("MobReachedZero")]
    public void GameOver_EndsTheRunShowsUnlockedEnemiesAndMovesToScore(string cause)
    {
        // Each cause is set up so that the loss to the blue warrior, which stance A loses to, ends
        // the run: rage is put at 0.6, or health is brought down to 1 by DecreaseHealth(2).
        PlayerMob mob = StartLevel(true);
        Data.LevelGold = 40;
        Data.UnlockedEnemies.Add(Prefabs.Berserker);
        if (cause == "RageReachedZero") MovementManager.Instance.Rage = 0.6f;
        else mob.DecreaseHealth(2);
        Spawn(Prefabs.BlueWarrior, 0.8f);
        Do("wait 0.5");
        Assert.False(GameManager.Instance.Running);
        // The leader is let move on only when rage ran out. The mob is destroyed only when its
        // health ran out.
        Assert.Equal(cause == "RageReachedZero", MovementManager.Instance.LetLeaderMove);
        Assert.Equal(cause == "MobReachedZero", mob == null);

        // After 3 s, one UnlockedEnemyInfo shows the Berserker added above. After 5 s more the
        // scene is still Level, because it waits for OK. After OK and 3.2 s, Score is loaded, and
        // the 40 gold from the run has been banked.
        Do("wait 3");
        Assert.Equal(1, Count("UnlockedEnemyInfo(Clone)"));
        Do("wait 5");
        Assert.Equal("Level", Application.loadedLevelName);
        Do("click OK");
        Do("wait 3.2");
        Assert.Equal("Score", Application.loadedLevelName);
        Assert.Equal(40, Data.Gold);
    }

    [Fact]
    public void Quests_CountKillsResetOnHitCountDistanceAndCompleteWithIcons()
    {
        // A fresh save starts with kill5 and distance60 active, and each shows one icon.
        StartLevel();
        Quest kill = QuestManager.Instance.ActiveQuests.Find(q => q.QuestID == "kill5");
        Quest distance = QuestManager.Instance.ActiveQuests.Find(q => q.QuestID == "distance60");
        Assert.Equal(1, Count("KillIcon(Clone)"));
        Assert.Equal(1, Count("DistanceIcon(Clone)"));

        // A red win in stance A counts one kill. The tap switches to B before the blue one comes,
        // so it counts a second kill.
        Spawn(Prefabs.RedWarrior, 0.8f);
        Do("wait 0.5");
        Spawn(Prefabs.BlueWarrior, 0.8f);
        Do("tap 900 300");
        Do("wait 0.5");
        Assert.Equal(2, kill.CurrentAmount);
        // The mob is now in stance B, so it loses to red, and the loss sets the kill count back to
        // 0.
        Spawn(Prefabs.RedWarrior, 0.8f);
        Do("wait 0.5");
        Assert.Equal(0, kill.CurrentAmount);

        // Distance counts whole units of the leader's way, and a multi-run quest saves its progress.
        int walked = distance.CurrentAmount;
        // About 4 s of running give at least 5 whole units. The same number is saved as the
        // quest's stored progress.
        Assert.True(walked >= 5);
        Assert.Equal(walked.ToString(), Data.QuestAlreadyActive("distance60"));
        // One unit short of 60, so a further second completes the quest. It leaves the active
        // list, joins the run's completed quests, is saved as completed, shows one CheckIcon, and
        // logs the sound and the analytics line.
        distance.CurrentAmount = 59;
        Do("wait 1");
        Assert.DoesNotContain(distance, QuestManager.Instance.ActiveQuests);
        Assert.Contains(distance, Data.LevelCompletedQuests);
        Assert.True(Data.QuestAlreadyCompleted("distance60"));
        Assert.Equal(1, Count("CheckIcon"));
        Assert.Contains("Sound: QuestCompleted", Log);
        Assert.Contains("Analytics: Quest distance60 completed", Log);
    }

    [Fact]
    public void Score_ShowsCompletedQuestsTicksThemSwapsToNewQuestsAndCancelsOneForGold()
    {
        StartLevel();
        // One more kill completes kill5. UserCancel then ends the run, and Score is loaded within
        // 0.2 s.
        QuestManager.Instance.ActiveQuests.Find(q => q.QuestID == "kill5").CurrentAmount = 4;
        Spawn(Prefabs.RedWarrior, 0.8f);
        Do("wait 0.5");
        Data.Gold = 1000;
        GameManager.Instance.GameOver(GameManager.GameOverType.UserCancel);
        Do("wait 0.2");
        Assert.Equal("Score", Application.loadedLevelName);
        Do("wait 0.1");
        ScoreboardQuestGUI board = ScoreboardQuestGUI.Instance;
        Assert.Equal("Completed Quests", board.questsTitle.text);
        Assert.Equal("Defeat 5 warriors", board.quest1.transform.FindChild("title").GetComponent<TextMesh>().text);
        Assert.True(board.quest1GreenBorder.activeSelf);
        Assert.False(board.quest2.activeSelf);
        // The extra 50 over the 1000 set above is what the run banked when it ended.
        Assert.Equal(1050, Data.Gold);

        // The tick appears after 1 s. About 2.5 s later the board swaps to the two active quests.
        Do("wait 1");
        Assert.True(board.quest1Check.activeSelf);
        Do("wait 2.5");
        Assert.Equal("Active Quests", board.questsTitle.text);
        Assert.Equal(2, QuestManager.Instance.ActiveQuests.Count);
        Assert.True(board.quest2.activeSelf);

        // The first slot holds distance60 (worth 30), so cancelling it costs 300.
        Assert.Equal("300", GameObject.Find("CancelQuest1").transform.FindChild("Value").GetComponent<TextMesh>().text);
        Do("click CancelQuest1");
        Do("wait 1.1");
        // 1050 - 300 = 750. The cancelled quest is stored as completed, its slot is refilled, and
        // both the analytics line and the achievement line are logged.
        Assert.Equal(750, Data.Gold);
        Assert.True(Data.QuestAlreadyCompleted("distance60"));
        Assert.DoesNotContain(QuestManager.Instance.ActiveQuests, q => q.QuestID == "distance60");
        Assert.Equal(2, QuestManager.Instance.ActiveQuests.Count);
        Assert.Contains("Analytics: Quest distance60 canceled", Log);
        Assert.Contains("Achievement: achievement_distance60", Log);

        // With no quest left to draw, the emptied second slot's button charges nothing.
        Complete(QuestManager.Instance.Quests.ConvertAll(q => q.QuestID).ToArray());
        Data.Gold = 10000;
        Do("load Score");
        Do("wait 4");
        Do("click CancelQuest1");
        Do("wait 1.1");
        Assert.Single(QuestManager.Instance.ActiveQuests);
        // The gold just before the second click, used to show that the click costs nothing.
        int gold = Data.Gold;
        Do("click CancelQuest2");
        Do("wait 1.1");
        Assert.Equal(gold, Data.Gold);
    }

    [Fact]
    public void Save_ProgressOutlivesTheRunAndResetGameClearsIt()
    {
        Data.Gold = 123;
        Data.MaxRageLevel = 2;
        Data.QuestCompleted("kill5");
        Do("load Level");
        Data.PrepareBossUnlock("Berserker");
        Data.BossUnlocked();
        EngineHost.Quit();

        Start();
        Assert.Equal(123, Data.Gold);
        Assert.Equal(2, Data.MaxRageLevel);
        Assert.True(Data.QuestAlreadyCompleted("kill5"));
        Assert.True(Data.BossAlreadyUnlocked("Berserker"));
        Assert.DoesNotContain(QuestManager.Instance.ActiveQuests, q => q.QuestID == "kill5");

        Data.ResetGame();
        Assert.Equal(0, Data.Gold);
        Assert.Equal(0, Data.MaxRageLevel);
        Assert.False(Data.QuestAlreadyCompleted("kill5"));
    }

    [Fact]
    public void Texts_FollowTheSystemLanguageWithShadowColourAndWrap()
    {
        // The culture is kept and restored in finally so that later tests run in the usual
        // language. Start comes after the switch so that the run's texts are looked up in German.
        CultureInfo culture = CultureInfo.CurrentUICulture;
        try
        {
            CultureInfo.CurrentUICulture = new CultureInfo("de-DE");
            Start();
            Do("load Tutorial");
            Do("wait 0.1");
            Assert.Equal("Berühre die linke Bildschirmhälfte, um die Spur zu wechseln", GameObject.Find("MoveInfo").GetComponentInChildren<TextMesh>().text);
        }
        finally
        {
            CultureInfo.CurrentUICulture = culture;
        }
        // A new run in the restored culture. The "amount" label is split over three lines, and its
        // Shadow child copies the text and carries SetTextColor but no TextShadow.
        Start();
        Do("load Level");
        Do("wait 0.1");
        TextMesh amount = GameObject.Find("amount").GetComponent<TextMesh>();
        Assert.Equal("still\n5\nto go", amount.text);
        TextMesh shadow = amount.transform.FindChild("Shadow").GetComponent<TextMesh>();
        Assert.Equal(amount.text, shadow.text);
        Assert.NotNull(shadow.GetComponent<SetTextColor>());
        Assert.Null(shadow.GetComponent<TextShadow>());

        // The text wraps after the fifth word, and the second line keeps its leading space.
        GuiManager.Instance.PauseInfo("one two three four five six seven eight");
        Do("wait 0.1");
        Assert.Equal("one two three four five\n six seven eight", GameObject.Find("PauseInfo").GetComponentInChildren<TextMesh>().text);

        // A label without a localisation keeps its own text.
        TextMesh plain = Make.Text("Plain", null, "Ragnar", 0, 0, true);
        // The label was made with no localisation key, so its text stays "Ragnar".
        Do("wait 0.1");
        Assert.Equal("Ragnar", plain.text);
    }

    [Fact]
    public void Tutorial_WalksItsPhasesThenEndsOnScoreAndShopWithTheirMasks()
    {
        Do("load Tutorial");
        PlayerMob mob = Player;
        // An upward tap and then a tap at y 272 take the mob up and back. The red phase then
        // begins, with stance change locked.
        Do("tap 200 528");
        Do("wait 1");
        Do("tap 200 272");
        WaitUntil(() => GameObject.Find("RedInfo") != null, 3);
        Assert.False(mob.AllowStanceChange);
        for (int i = 0; i < 3; i++) Beat("RedWarrior");
        WaitUntil(() => GameObject.Find("StanceInfo") != null, 2);
        // Stance change is allowed again only after StanceInfo. This tap moves to the stance that
        // beats blue, before the blue phase locks stance again.
        Do("tap 900 300");
        WaitUntil(() => GameObject.Find("BlueInfo") != null, 2);
        Assert.False(mob.AllowStanceChange);
        for (int i = 0; i < 3; i++) Beat("BlueWarrior");
        WaitUntil(() => GameObject.Find("AttackInfo") != null, 2);

        // Each warrior of the last phase is the one the current stance loses to.
        foreach (string warrior in new[] { "RedWarrior", "BlueWarrior", "RedWarrior" })
        {
            WaitUntil(() => GameObject.Find(warrior) != null, 4);
            // Each tap switches to the stance that wins, before Beat brings the warrior into the
            // lane.
            Do("tap 900 300");
            Beat(warrior);
        }
        WaitUntil(() => GameObject.Find("RageInfo") != null, 2);
        // Distance stays at 0 throughout the tutorial.
        Assert.Equal(0, Data.Distance);

        Data.LevelGold = 25; // left over from an earlier run, already banked
        Do("click EndTutorial");
        Do("wait 0.2");
        Assert.Equal("Score", Application.loadedLevelName);
        // Ending the tutorial does not bank LevelGold again, so Gold stays 0. Score shows its
        // tutorial mask, and Shop offers BuyUpgrade without StartGame.
        Assert.Equal(0, Data.Gold);
        Assert.True(GameObject.Find("ScoreboardTutorialMask") != null);
        Do("load Shop");
        Assert.True(GameObject.Find("BuyUpgrade") != null);
        Assert.True(GameObject.Find("StartGame") == null);
    }

    /// <summary>Brings the tutorial's warrior into the mob's lane and waits for the fight.</summary>
    private static void Beat(string warrior)
    {
        WaitUntil(() => GameObject.Find(warrior) != null, 4);
        GameObject enemy = GameObject.Find(warrior);
        Vector3 p = enemy.transform.position;
        // The warrior keeps its x but takes the mob's y, so that it meets the mob in its own lane.
        p.y = Player.transform.position.y;
        enemy.transform.position = p;
        // The warrior object being destroyed marks the end of the fight. Up to 6 s are allowed for
        // it.
        WaitUntil(() => enemy == null, 6);
    }

    [Fact]
    public void Shop_ShowsUpgradeLevelsAndRestoresNoPurchase()
    {
        Data.MaxRageLevel = 2;
        Data.RageRatioLevel = 1;
        Do("load Shop");
        // Outside the tutorial the shop has no mask. In each upgrade's visuals, only the child
        // named after the saved level is active.
        Assert.True(GameObject.Find("ShopTutorialMask") == null);
        foreach (Transform level in GameObject.Find("MaxRageUpgradeVisuals").transform) Assert.Equal(level.name == "Level2", level.gameObject.activeSelf);
        foreach (Transform level in GameObject.Find("RageRatioUpgradeVisuals").transform) Assert.Equal(level.name == "Level1", level.gameObject.activeSelf);
        // With no purchases, Restore logs that fact and leaves both purchase flags false.
        Do("click Restore");
        Assert.Contains("Store: no purchases to restore", Log);
        Assert.False(Data.DoubleGold);
        Assert.False(Data.BoughtStuff);
    }

    [Fact]
    public void EnemiesAndProps_MoveShootHatchPeekAndSleep()
    {
        PlayerMob mob = StartLevel();
        GameObject bat = Spawn(Prefabs.Bat, 30);
        GameObject archer = Spawn(Prefabs.Archer, 20);
        GameObject egg = Spawn(Prefabs.Egg, 25);
        // With probability 1 the bush always lets its Sneaker peek out. The Sneaker comes in
        // behind the camera, more than 3.55 left of its x.
        Spawn(Prefabs.Bush, 22).GetComponent<SpawnPeekMob>().probability = 1;
        GameObject troll = Spawn(Prefabs.Troll, 28);
        Do("wait 0.1");
        GameObject sneaker = GameObject.Find("Sneaker");
        Assert.True(sneaker.transform.position.x < Camera.main.transform.position.x - 3.55f);
        // Out of the mob's lane, so that nothing but the arrow at the end meets it.
        foreach (GameObject go in new[] { archer, egg, sneaker, troll }) go.transform.position += new Vector3(0, 0.8f, 0);
        // Within 1 s the archer moves 0.3 left and fires an arrow ahead of itself, to the left.
        float archerX = archer.transform.position.x;

        Do("wait 1");
        Assert.Equal(archerX - 0.3f, archer.transform.position.x, 2);
        GameObject arrow = GameObject.Find("Arrow");
        Assert.True(arrow.transform.position.x < archer.transform.position.x);
        Do("wait 1");
        // By 2 s the egg has hatched into one blue warrior, the Sneaker has passed the mob, and
        // the troll is still asleep. The troll is then given up to 2.1 s to wake.
        Assert.True(egg == null);
        Assert.Equal(1, Count("BlueWarrior"));
        Assert.False(troll.animation.isPlaying);
        Assert.True(sneaker.transform.position.x > mob.transform.position.x);
        WaitUntil(() => troll.animation.isPlaying, 2.1f);

        // The bat turns at the lanes' edges.
        float low = bat.transform.position.y, high = low;
        // 120 steps of 0.0333 s, about 4 s. Clamp(y, -10, low) acts as min(y, low): with low 1, a
        // y of 0.5 gives 0.5 and a y of 2 keeps 1. The high line works the other way round.
        for (int i = 0; i < 120; i++)
        {
            Do("wait 0.0333");
            low = Mathf.Clamp(bat.transform.position.y, -10, low);
            high = Mathf.Clamp(bat.transform.position.y, high, 10);
        }
        Assert.Equal(MovementManager.Instance.MinDepth, low, 1);
        Assert.Equal(MovementManager.Instance.MaxDepth, high, 1);

        // Arrows cannot be blocked.
        mob.Stance = Collidable.StanceType.B;
        // Even in stance B the arrow costs a point (3 to 2).
        Spawn(Prefabs.Arrow, 0.8f);
        Do("wait 0.3");
        Assert.Equal(2, mob.Health);
    }

    [Fact]
    public void InfoAndPause_ShowInfoGodBarHintWithOkAndPauseButton()
    {
        Data.MaxRageLevel = 1;
        PlayerMob mob = StartLevel();
        // The info text appears 0.3 above the mob's lane at z -2 and is gone after 4 s.
        GuiManager.Instance.ShowInfo("Hello");
        GameObject info = GameObject.Find("InfoText");
        Assert.Equal(mob.transform.position.y + 0.3f, info.transform.position.y, 3);
        Assert.Equal(-2, info.transform.position.z);
        Do("wait 4");
        Assert.True(info == null);

        // The save is fresh, so GodBarInfoShown starts false. The first win at full rage therefore
        // pauses the game at time scale 0 and marks the hint as shown. Line breaks are removed
        // before comparing because the hint wraps.
        MovementManager.Instance.Rage = 4;
        Spawn(Prefabs.RedWarrior, 0.8f);
        Do("wait 0.5");
        Assert.Equal(0, Time.timeScale);
        Assert.True(Data.GodBarInfoShown);
        Assert.Equal("Keep winning at full rage to fill the god bar", GameObject.Find("PauseInfo").GetComponentInChildren<TextMesh>().text.Replace("\n", ""));
        Do("click OK");
        Assert.Equal(1, Time.timeScale);
        Assert.True(GameObject.Find("PauseInfo") == null);

        // While paused, an upward tap leaves the mob in its lane. Once the game resumes, the same
        // tap moves it up.
        float lane = mob.transform.position.y;
        Do("click PauseMenu");
        Assert.True(PauseMenu.Instance.GamePaused);
        Assert.Equal(0, Time.timeScale);
        Do("tap 200 528");
        Do("wait 1");
        Assert.Equal(lane, mob.transform.position.y);
        Do("click PauseMenu");
        Assert.False(PauseMenu.Instance.GamePaused);
        Assert.Equal(1, Time.timeScale);
        Do("tap 200 528");
        Do("wait 1");
        Assert.True(mob.transform.position.y > lane);
    }

    [Fact]
    public void Loading_MenuButtonsLoadScenesKeepingTheKeptObjectsAndScoreReturnsToMenu()
    {
        // The data manager and the QuestManager object outlive the scene loads. Score goes back to
        // the MainMenu by itself within 20 s.
        PersistentDataManager kept = Data;
        Do("load Shop");
        Assert.Equal("Shop", Application.loadedLevelName);
        Do("load Score");
        Assert.Equal("Score", Application.loadedLevelName);
        Assert.Same(kept, Data);
        Assert.True(GameObject.Find("QuestManager") != null);
        Do("wait 20");
        Assert.Equal("MainMenu", Application.loadedLevelName);
    }
}
