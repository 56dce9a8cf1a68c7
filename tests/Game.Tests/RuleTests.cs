/*
 * Checks the rules that the job tests rely on, such as fight outcomes, rage limits, quest storage
 * and selection, theme order, loot and banking, at their edges. Many facts call manager methods
 * directly instead of only tapping and waiting, so that each rule is tested on its own. Setup and
 * time still go through GameTest's StartLevel, Complete and "wait". The fixed seed that
 * GameTest.Start passes to EngineHost.Reset keeps random theme picks the same from run to run.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The rules, branches and error paths that the jobs rest on.</summary>
public class RuleTests : GameTest
{
    [Theory]
    [InlineData(Collidable.StanceType.A, "RedWarrior", 3, true)]
    [InlineData(Collidable.StanceType.B, "BlueWarrior", 3, true)]
    [InlineData(Collidable.StanceType.A, "BlueWarrior", 2, false)]
    [InlineData(Collidable.StanceType.B, "GoldBarrel", 3, true)]
    [InlineData(Collidable.StanceType.A, "Arrow", 2, false)]
    public void Fight_OutcomeFollowsStances(Collidable.StanceType stance, string opponent, int health, bool opponentGone)
    {
        PlayerMob mob = StartLevel();
        mob.Stance = stance;
        // The prefab is read by name from a static field of Prefabs. It is placed 20 ahead so that
        // only the direct Collide call brings it to the mob. The expected rows are: A beats red, B
        // beats blue, A loses to blue, and the gold barrel is taken in either stance, while the
        // arrow hurts regardless.
        GameObject other = Spawn((GameObject)typeof(Prefabs).GetField(opponent).GetValue(null), 20);
        CollisionManager.Instance.Collide(mob.GetComponentInChildren<Collidable>().gameObject, other.GetComponentInChildren<Collidable>().gameObject);
        Do("wait 0.1");
        Assert.Equal(health, mob.Health);
        Assert.Equal(opponentGone, other == null);
    }

    [Fact]
    public void Fight_OnlyThePlayersSideOfARunningGameFights()
    {
        PlayerMob mob = StartLevel();
        GameObject leader = mob.GetComponentInChildren<Collidable>().gameObject;
        GameObject blue = Spawn(Prefabs.BlueWarrior, 20).transform.FindChild("Body").gameObject;
        // The expected result is that neither call costs health: the first has the enemy as its
        // first argument, and the second comes after the run has ended.
        CollisionManager.Instance.Collide(blue, leader);
        GameManager.Instance.GameOver(GameManager.GameOverType.UserCancel);
        CollisionManager.Instance.Collide(leader, blue);
        Assert.Equal(3, mob.Health);
    }

    [Theory]
    [InlineData(3, 5, false, 1)]
    [InlineData(1, 1, true, 1)]
    public void LastStand_ALethalHitLeavesOneUnlessTakenAtOne(int health, int damage, bool dontDie, int left)
    {
        PlayerMob mob = StartLevel();
        Cheats.Instance.dontDie = dontDie;
        // Row one keeps health at 3 and takes a lethal 5, which leaves 1. Row two goes down to 1
        // and takes 1 with dontDie set, which also leaves 1. A second defeat right away returns
        // false inside the recovery window.
        mob.DecreaseHealth(3 - health);
        Assert.True(mob.HandleDefeat(damage));
        Assert.Equal(left, mob.Health);
        Assert.True(GameManager.Instance.Running);
        Assert.False(mob.HandleDefeat(damage));

        // The wait of 1.1 s passes the window. With dontDie off, a hit at 1 ends the run, removes
        // the mob and leaves one LeaderDeath.
        Do("wait 1.1");
        Cheats.Instance.dontDie = false;
        mob.HandleDefeat(1);
        Assert.False(GameManager.Instance.Running);
        Do("wait 0.1");
        Assert.True(mob == null);
        Assert.Equal(1, Count("LeaderDeath(Clone)"));
    }

    [Fact]
    public void Rage_ClampsBetweenMinAndMaxAndBoostsOnlyInGodMode()
    {
        StartLevel();
        MovementManager movement = MovementManager.Instance;
        // Rage is clamped to the range 0.5 to 4. Assigning 9 directly gives 0.5, not 4.
        movement.AddToRage(100);
        Assert.Equal(4, movement.Rage);
        movement.AddToRage(-100);
        Assert.Equal(0.5f, movement.Rage);
        movement.Rage = 9;
        Assert.Equal(0.5f, movement.Rage);

        // The boost lifts rage to 4 and the ceiling to 5. Turning it off brings rage back to 4.
        movement.RageBoost(true);
        Assert.Equal(4, movement.Rage);
        movement.AddToRage(100);
        Assert.Equal(5, movement.Rage);
        movement.RageBoost(false);
        Assert.Equal(4, movement.Rage);
    }

    [Fact]
    public void RageLevel_ABoundaryIsTheLowerLevelButTheGateSitsAtTheHigher()
    {
        Data.MaxRageLevel = 3;
        StartLevel();
        // A single gate needing 4. Rage of exactly 4 is still level 0, yet the indicator sits at
        // gatePositions[1] and is lit. Rage 4.01 moves to level 1.
        GameManager.Instance.requiredRageForGate = new[] { 4f };
        MovementManager.Instance.Rage = 4;
        Do("wait 0.1");
        RageBar bar = RageBar.Instance;
        Assert.Equal(0, bar.RageLevel);
        Assert.Equal(bar.gatePositions[1], bar.gateIndicator.transform.localPosition.x);
        Assert.True(bar.gateIndicator.transform.FindChild("GateLight").gameObject.activeSelf);
        MovementManager.Instance.Rage = 4.01f;
        Do("wait 0.1");
        Assert.Equal(1, bar.RageLevel);
    }

    [Fact]
    public void QuestStore_KeepsActiveAmountsInOrderAndCompletedOnce()
    {
        Data.ResetGame();
        Data.QuestActive("a", 1);
        Data.QuestActive("b", 2);
        // Expected stored result: the second "a" and the removal of the missing "zzz" do not add
        // entries, "b" is gone, "a" holds 5, and "x" completed twice is stored once. Quit comes
        // before reading the raw strings under "aq" and "cq".
        Data.QuestActive("a", 9);
        Data.QuestActive("c", 3);
        Data.QuestInactive("b");
        Data.QuestInactive("zzz");
        Data.UpdateActiveQuest("a", 5);
        Assert.Equal("5", Data.QuestAlreadyActive("a"));
        Assert.Equal(string.Empty, Data.QuestAlreadyActive("b"));
        Data.QuestCompleted("x");
        Data.QuestCompleted("x");
        Assert.True(Data.QuestAlreadyCompleted("x"));
        Assert.False(Data.QuestAlreadyCompleted("y"));
        EngineHost.Quit();
        Assert.Equal("c-3|a-5|", EncryptedPlayerPrefs.GetString("aq", null));
        Assert.Equal("x|", EncryptedPlayerPrefs.GetString("cq", null));
    }

    [Fact]
    public void QuestSelection_TakesTheLowestZoneLevelLeft()
    {
        Complete("kill5", "distance60");
        Assert.Equal(1, Data.LowestQuestLevel);
        // The IDs are sorted so that slot order does not matter. After kill5 and distance60 the
        // lowest level left is 1, and gold100 then gives way to god1.
        Assert.Equal(new[] { "gold100", "rage1" }, QuestManager.Instance.ActiveQuests.Select(q => q.QuestID).OrderBy(id => id));
        Complete("gold100");
        Assert.Equal(new[] { "god1", "rage1" }, QuestManager.Instance.ActiveQuests.Select(q => q.QuestID).OrderBy(id => id));
    }

    [Fact]
    public void TimedQuests_HoldLevelNeedsTheExactLevelAndAWindowRunningOutClearsProgress()
    {
        Data.MaxRageLevel = 3;
        Complete("kill5", "distance60");
        StartLevel();
        Quest rage = QuestManager.Instance.ActiveQuests.Find(q => q.QuestID == "rage1");
        Quest gold = QuestManager.Instance.ActiveQuests.Find(q => q.QuestID == "gold100");
        // At MaxRageLevel 3, rage 4.5 starts rage1's timer. Moving to 6 stops the timer and zeroes
        // it. Back at 4.5 for 2.2 s, the quest completes.
        MovementManager.Instance.Rage = 4.5f;
        Do("wait 1");
        Assert.True(rage.TimerStarted);
        MovementManager.Instance.Rage = 6;
        Do("wait 0.1");
        Assert.False(rage.TimerStarted);
        Assert.Equal(0, rage.Timer);
        MovementManager.Instance.Rage = 4.5f;
        Do("wait 2.2");
        Assert.Contains(rage, Data.LevelCompletedQuests);

        // A 1 s window. The barrel's 25 starts the timer, and 0.6 s later the window has run out,
        // so progress drops to 0.
        gold.Duration = 1;
        Spawn(Prefabs.GoldBarrel, 0.8f);
        Do("wait 0.5");
        Assert.Equal(25, gold.CurrentAmount);
        Assert.True(gold.Timer > 0);
        Do("wait 0.6");
        Assert.Equal(0, gold.CurrentAmount);
    }

    [Fact]
    public void ThemeSequence_NextZoneThenTheListThenRandomThemesWithoutASpawnedFinalOne()
    {
        StartLevel();
        ThemeManager themes = ThemeManager.Instance;
        // Cave is the next zone and is placed 30 further on. Mountain follows as the list's last,
        // spawned once, which marks the final theme as spawned.
        themes.ChangeTheme();
        Do("wait 0.1");
        Assert.Equal("Cave", themes.CurrentTheme.name);
        Assert.Equal(30, themes.LastChangeOffset);
        themes.ChangeTheme();
        Do("wait 0.1");
        Assert.Equal("Mountain", themes.CurrentTheme.name);
        Assert.True(Data.FinalThemeSpawned);
        Assert.Equal(1, Count("Mountain"));
        // Past the list's end a random theme comes, never the spawned final one; each random pick
        // raises the difficulty, a NextZone does not.
        foreach (string theme in new[] { "Forest", "Cave", "Forest" })
        {
            themes.ChangeTheme();
            Do("wait 0.1");
            Assert.Equal(theme, themes.CurrentTheme.name);
        }
        Assert.Equal(2, GameManager.Instance.DifficultyLevel);
        Assert.True(Data.VallhallaReached);

        // A start theme in the save is the first zone.
        Data.StartTheme = 2;
        // A saved StartTheme of 2 makes Mountain the first zone of the next Level.
        Do("load Level");
        Assert.Equal("Mountain", ThemeManager.Instance.CurrentTheme.name);
    }

    [Fact]
    public void Loot_GoldCompoundsPerBigLootLevelRoundingEachStep()
    {
        // Two levels of BigLoot mean two compounding steps on the barrel's 25.
        Data.BigLootLevel = 2;
        StartLevel();
        Spawn(Prefabs.GoldBarrel, 0.8f);
        Do("wait 0.5");
        // 25, + round(12.5) = 37, + round(18.5) = 55: halves go to the even neighbour.
        Assert.Equal(55, Data.LevelGold);
    }

    [Theory]
    [InlineData(1, 3f)]
    [InlineData(7, 3.8f)]
    public void GateRage_ReadsTheTableAndItsLastEntryPastTheEnd(int difficulty, float rage)
    {
        // Difficulty 1 reads 3 from the table. Difficulty 7 is past the table's end and reads its
        // last entry, 3.8.
        StartLevel();
        GameManager.Instance.DifficultyLevel = difficulty;
        Assert.Equal(rage, ThemeManager.Instance.CurrentTheme.MinRageToComplete);
    }

    [Fact]
    public void LevelEnded_BanksDoubledGoldAndQuestGoldAndKeepsTheBestDistance()
    {
        Do("load Level");
        Data.Gold = 10;
        Data.LevelGold = 30;
        Data.DoubleGold = true;
        Data.LevelCompletedQuests.Add(QuestManager.Instance.ActiveQuests[0]);
        Data.Distance = 42.7f;
        Data.LevelEnded();
        // 10 + 30 doubled to 60 + the quest's GoldOnComplete. The highscore keeps the whole part
        // of 42.7, which is 42, and a later 5 does not replace it.
        Assert.Equal(10 + 60 + QuestManager.Instance.ActiveQuests[0].GoldOnComplete, Data.Gold);
        Assert.Equal(42, Data.Highscore);
        Data.Distance = 5;
        Data.LevelEnded();
        Assert.Equal(42, Data.Highscore);
    }
}
