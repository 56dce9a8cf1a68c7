// Not game code: the host's part that the engine player does from scene files. It builds the
// objects kept across scenes and, per scene, the objects with the inspector values a level can be
// played with, then loads MainMenu.
using System.Collections.Generic;
using UnityEngine;

public static class Scenes
{
    /// <summary>
    /// These are the scenes the load command accepts. Each must match a name registered in Setup.
    /// </summary>
    public static readonly string[] Names = { "MainMenu", "Level", "Tutorial", "Score", "Shop" };

    /// <summary>Prefabs and the objects kept across scenes, one frame of them (their Starts), then
    /// MainMenu.</summary>
    public static void Setup()
    {
        // The MainMenu builder creates only a camera; the lambda drops the Transform that
        // NewCamera returns.
        EngineHost.RegisterScene("MainMenu", () => NewCamera());
        EngineHost.RegisterScene("Level", () => Level(false));
        EngineHost.RegisterScene("Tutorial", () => Level(true));
        EngineHost.RegisterScene("Score", Score);
        EngineHost.RegisterScene("Shop", Shop);
        // Prefabs are built before Kept because Kept copies the icon and warrior prefab fields.
        // With the order swapped, the quest icons and the kill quest's targets would be null.
        Prefabs.Build();
        EngineHost.Build(Kept);
        // One frame lets the kept objects run their Starts before MainMenu is loaded.
        EngineHost.Frame(1 / 30f);
        EngineHost.LoadScene("MainMenu");
    }

    private static void Kept()
    {
        // Every kept object has no parent and is built through EngineHost.Build.
        Make.Obj("PersistentDataManager", null).AddComponent<PersistentDataManager>();
        Make.Obj("LocalisationManager", null).AddComponent<LocalisationManager>();
        QuestManager quests = Make.Obj("QuestManager", null).AddComponent<QuestManager>();
        quests.killIcon = Prefabs.KillIcon;
        quests.distanceIcon = Prefabs.DistanceIcon;
        quests.goldIcon = Prefabs.GoldIcon;
        quests.rageIcon = Prefabs.RageIcon;
        quests.godIcon = Prefabs.GodIcon;
        quests.checkIcon = Prefabs.CheckIcon;
        // The arguments are id, type, amount, gold reward, required zone changes and title key.
        // kill5 asks for 5 kills of red or blue warriors, pays 50 and needs no zone change.
        Quest kill = NewQuest("kill5", Quest.QuestType.Kill, 5, 50, 0, "LOC_QUEST_KILL");
        kill.Target = new List<GameObject> { Prefabs.RedWarrior, Prefabs.BlueWarrior };
        kill.ResetOnHit = true;
        // distance60 asks for 60 in distance, pays 30 and is flagged MultiRun.
        Quest distance = NewQuest("distance60", Quest.QuestType.Distance, 60, 30, 0, "LOC_QUEST_DISTANCE");
        distance.MultiRun = true;
        // gold100 asks for 100 gold, pays 40, needs 1 zone change and has Duration 20.
        Quest gold = NewQuest("gold100", Quest.QuestType.Gold, 100, 40, 1, "LOC_QUEST_GOLD");
        gold.Duration = 20;
        // rage1 asks for rage level 1 with Duration 2 and HoldLevel set. It pays 60 and needs 1
        // zone change.
        Quest rage = NewQuest("rage1", Quest.QuestType.RageLevel, 1, 60, 1, "LOC_QUEST_RAGE");
        rage.Duration = 2;
        rage.HoldLevel = true;
        // The list keeps this order: kill5, distance60, gold100, rage1, god1. The fifth quest,
        // god1, needs 2 zone changes and pays 100.
        quests.quests = new List<Quest> { kill, distance, gold, rage, NewQuest("god1", Quest.QuestType.GodMode, 1, 100, 2, "LOC_QUEST_GOD") };
        Make.Obj("LoadingManager", null).AddComponent<LoadingManager>();
        SoundManager sounds = Make.Obj("SoundManager", null).AddComponent<SoundManager>();
        // These are the clip names the SoundManager knows. RedWarrior's hurtSound "Grunt" is among
        // them.
        foreach (string clip in new[] { "Button", "Hurt", "Grunt", "Hammer", "Shield", "Gold", "QuestCompleted" })
        {
            sounds.clips.Add(new AudioClip { name = clip });
        }
    }

    private static Quest NewQuest(string id, Quest.QuestType type, int amount, int gold, int zoneChanges, string title)
    {
        // The achievement id is built from the quest id, so "kill5" gives "achievement_kill5".
        return new Quest { QuestID = id, Type = type, Amount = amount, GoldOnComplete = gold, RequiredZoneChanges = zoneChanges, Title = title, Achievement = "achievement_" + id };
    }

    private static Transform NewCamera()
    {
        // The camera sits at y -0.7, level with the player and enemy roots, and at z -10. It
        // starts with orthographicSize 2, which shows 4 world units of height.
        GameObject cam = Make.Obj("Main Camera", null, 0, -0.7f, -10);
        cam.AddComponent<Camera>().orthographicSize = 2;
        cam.AddComponent<SetCameraSize>();
        return cam.transform;
    }

    /// <summary>Level, or with tutorial the Tutorial scene: the same parts on a theme that spawns
    /// nothing, no rage decay, plus the interactive tutorial and its end button.</summary>
    private static void Level(bool tutorial)
    {
        // HUD items are parented to this camera, so their positions are local to it and move with
        // it.
        Transform hud = NewCamera();
        hud.gameObject.AddComponent<CameraShake>();

        // The player root starts 2 units left of the camera at y -0.7.
        GameObject mob = Make.Sprite("PlayerMob", null, -2, -0.7f, 1, 1);
        GameObject leader = Make.Sprite("Leader", mob.transform, 0, 0, 0.6f, 0.6f);
        leader.AddComponent<BoxCollider>();
        leader.AddComponent<Collidable>();
        leader.AddComponent<HandleDefeatPlayer>();
        leader.AddComponent<PlayerInflictedDamage>();
        // The Animation on the leader does not play by itself. LeaderHurt, as the first clip,
        // becomes its default.
        Make.Anim(leader, false, Make.Clip("LeaderHurt", 0.5f, WrapMode.Once), Make.Clip("LeaderNoRage", 1, WrapMode.Once), Make.Clip("LeaderNoGateBash", 1, WrapMode.Once));
        // The StanceA and StanceB sprites share the same spot, 0.6 ahead of the leader, and both
        // start active.
        GameObject stanceA = Make.Sprite("StanceA", leader.transform, 0.6f, 0, 0.5f, 0.5f);
        Make.Anim(stanceA, false, Make.Clip("LeaderStanceAAttack", 0.3f, WrapMode.Once));
        GameObject stanceB = Make.Sprite("StanceB", leader.transform, 0.6f, 0, 0.5f, 0.5f);
        Make.Anim(stanceB, false, Make.Clip("LeaderStanceBAttack", 0.3f, WrapMode.Once));
        GameObject godStance = Make.Sprite("GodStance", leader.transform, 0, 0, 1.5f, 1.5f);
        godStance.SetActive(false);
        GameObject followers = Make.Obj("Followers", mob.transform, -0.7f, 0);
        // The followers are placed at x 0, -0.3 and -0.6, with y alternating 0, 0.2, 0 by i % 2.
        // Their values in healthVisuals are i + 2, that is 2, 3 and 4.
        GameObjectFloatPair[] healthVisuals = new GameObjectFloatPair[3];
        for (int i = 0; i < 3; i++)
        {
            GameObject follower = Make.Sprite("Follower" + (i + 1), followers.transform, -0.3f * i, 0.2f * (i % 2), 0.3f, 0.3f);
            healthVisuals[i] = new GameObjectFloatPair { gameObject = follower, floatValue = i + 2 };
        }
        // GodFlash fires GodVisuals at 0.5 s and GodFlashAnimEnded at the end of its 1 s clip.
        GameObject godFlash = Effect("GodFlash", mob.transform, Make.Clip("GodFlash", 1, WrapMode.Once, Make.Event(0.5f, "GodVisuals"), Make.Event(1, "GodFlashAnimEnded")));
        GameObject godOutro = Effect("GodOutro", mob.transform, Make.Clip("GodOutro", 0.5f, WrapMode.Once));
        GameObject heal = Effect("HealEffect", mob.transform, Make.Clip("Heal", 0.5f, WrapMode.Once));
        // Death has two clips, each ending in Destroy. Death1, listed first, is the default.
        GameObject death = Effect("Death", mob.transform, Make.Clip("Death1", 0.6f, WrapMode.Once, Make.Event(0.6f, "Destroy")), Make.Clip("Death2", 0.8f, WrapMode.Once, Make.Event(0.8f, "Destroy")));
        // LeaderDeath fires BeginGameOver at the end of its 1.5 s clip.
        GameObject leaderDeath = Effect("LeaderDeath", mob.transform, Make.Clip("LeaderDeath", 1.5f, WrapMode.Once, Make.Event(1.5f, "BeginGameOver")));
        GameObject battle = Make.Obj("Battle", mob.transform);
        battle.AddComponent<ParticleSystem>();
        battle.SetActive(false);
        // Nothing in the scripts activates this effect or hands it a caller (see README).
        GameObject hurt = Effect("HurtLeader", mob.transform, Make.Clip("Hurting", 0.5f, WrapMode.Once));
        hurt.AddComponent<Hurting>();

        // The player starts with health 3. Every effect handed to it here is an inactive child
        // built by Effect.
        PlayerMob player = mob.AddComponent<PlayerMob>();
        player.startHealth = 3;
        player.godFlash = godFlash;
        player.healEffect = heal;
        player.ingvarDeath = leaderDeath;
        player.hurtIngvar = hurt;
        // MobVisuals is looked up rather than added, so this relies on one being on the root after
        // PlayerMob is added. Otherwise visuals is null and the assignments below throw.
        MobVisuals visuals = mob.GetComponent<MobVisuals>();
        visuals.battle = battle.GetComponent<ParticleSystem>();
        visuals.death = death;
        visuals.healthVisuals = healthVisuals;
        // Each stance field gets a one-element array holding the sprite built above.
        visuals.stanceA = new[] { stanceA };
        visuals.stanceB = new[] { stanceB };
        visuals.godStance = new[] { godStance };
        visuals.godOutro = godOutro;

        GameManager game = Make.Obj("GameManager", null).AddComponent<GameManager>();
        // The three groups are created with their default constructors, so their settings keep the
        // code's default values.
        game.godMode = new GameManager.GodModeGroup();
        game.difficulty = new GameManager.DifficultyGroup();
        game.upgrades = new GameManager.UpgradeGroup();
        // requiredRageForGate has four entries, rising from 2.5 to 3.8.
        game.requiredRageForGate = new[] { 2.5f, 3f, 3.5f, 3.8f };
        // The strings equal the names that Prefabs.NewTheme gives the theme objects.
        game.newZoneInfo = new[] {
            new GameObjectStringPair { stringValue = "Forest", gameObject = Prefabs.ForestInfo },
            new GameObjectStringPair { stringValue = "Cave", gameObject = Prefabs.CaveInfo },
            new GameObjectStringPair { stringValue = "Mountain", gameObject = Prefabs.MountainInfo }
        };
        game.noRageInfo = Prefabs.NoRageInfo;
        game.noGateBashInfo = Prefabs.NoGateBashInfo;

        // The code's default decay (0.2 a second over 20 s bursts) would empty the rage at once.
        MovementManager movement = Make.Obj("MovementManager", null).AddComponent<MovementManager>();
        movement.leader = leader;
        movement.followers = followers;
        // Decay is 0.02 in Level and 0 in Tutorial. Both scenes use decreaseAfter 5 and
        // healthToRageRatio 0.25.
        movement.rage = new MovementManager.RageGroup { decreasePercentagePerSecond = tutorial ? 0 : 0.02f, decreaseAfter = 5, healthToRageRatio = 0.25f };
        movement.movement = new MovementManager.MovementGroup();

        ThemeManager themes = Make.Obj("ThemeManager", null).AddComponent<ThemeManager>();
        // Tutorial plays only TutorialGrounds; Level lists Forest, then Mountain.
        themes.themes = tutorial ? new List<Theme> { Prefabs.TutorialGrounds } : new List<Theme> { Prefabs.Forest, Prefabs.Mountain };
        Make.Obj("CollisionManager", null).AddComponent<CollisionManager>();
        // The Tutorial object is added in both scenes, while InteractiveTutorial is added only in
        // the Tutorial scene.
        Make.Obj("Tutorial", null).AddComponent<Tutorial>();

        // Local z 9 under the camera at z -10 puts the rage bar at world z -1, in front of the
        // scene at z 0.
        GameObject rageBar = Make.Obj("RageBar", hud, -1.2f, 1.7f, 9);
        RageBar bar = rageBar.AddComponent<RageBar>();
        // The GodBar, Red, Green, Grey and Violet sprites start with x scale 0. RageGold starts 3
        // wide.
        Make.Sprite("GodBar", rageBar.transform, 0, -0.1f, 0, 0.05f).AddComponent<GodBar>();
        bar.gateIndicator = Make.Obj("GateIndicator", rageBar.transform);
        Make.Sprite("GateLight", bar.gateIndicator.transform, 0, 0.1f, 0.05f, 0.2f);
        bar.rageUp = Make.Sprite("RageUp", rageBar.transform, 0, 0.2f, 0.2f, 0.2f);
        Make.Anim(bar.rageUp, false, Make.Clip("RageUp", 0.5f, WrapMode.Once));
        bar.red = Make.Sprite("Red", rageBar.transform, 0, 0, 0, 0.1f);
        Make.Anim(bar.red, true, Make.Clip("RedBlink", 0.5f, WrapMode.Default));
        bar.gold = Make.Sprite("RageGold", rageBar.transform, 0, 0, 3, 0.02f);
        bar.green = Make.Sprite("Green", rageBar.transform, 0, 0, 0, 0.1f);
        bar.grey = Make.Sprite("Grey", rageBar.transform, 0, 0, 0, 0.1f);
        bar.violet = Make.Sprite("Violet", rageBar.transform, 0, 0, 0, 0.1f);

        // The health bar's scale is 0.2, so its five icons and five slots at local x 0 to 4 lie
        // 0.2 apart in world units.
        GameObject health = Make.Sprite("HealthBar", hud, -3, 1.7f, 0.2f, 0.2f);
        HealthBar healthBar = health.AddComponent<HealthBar>();
        healthBar.hpIcons = new List<GameObject>();
        healthBar.hpSilhouettes = new List<GameObject>();
        for (int i = 0; i < 5; i++)
        {
            healthBar.hpIcons.Add(Make.Sprite("HP" + (i + 1), health.transform, i, 0, 1, 1));
            healthBar.hpSilhouettes.Add(Make.Sprite("HPSlot" + (i + 1), health.transform, i, 0, 1, 1));
        }
        TextMesh gold = Make.Text("Gold", hud, "0", 3, 1.7f);
        gold.gameObject.AddComponent<Gold>();
        // Make.Text sets no scale, so the gold text's scale is set afterwards.
        gold.transform.localScale = new Vector3(0.5f, 0.2f, 1);
        Make.Obj("QuestGUI", hud).AddComponent<QuestGUI>();
        Make.Sprite("PauseMenu", hud, 3.3f, -1.7f, 0.3f, 0.3f).AddComponent<PauseMenu>();

        GuiManager gui = Make.Obj("GuiManager", null).AddComponent<GuiManager>();
        gui.lootMessage = Prefabs.LootPopup;
        gui.goldGui = gold.gameObject;
        gui.healthGui = health;
        gui.infoObject = Prefabs.PauseInfo;
        // The Berserker is paired with UnlockedEnemyInfo, matching Forest's unlockableEnemy in
        // Prefabs.
        gui.unlockedEnemyInfos = new[] { new GameObjectGameObjectPair { gameObject1 = Prefabs.Berserker, gameObject2 = Prefabs.UnlockedEnemyInfo } };

        if (tutorial)
        {
            InteractiveTutorial steps = Make.Obj("InteractiveTutorial", null).AddComponent<InteractiveTutorial>();
            steps.thumbsUp = Prefabs.ThumbsUp;
            steps.moveInfo = Prefabs.MoveInfo;
            steps.redInfo = Prefabs.RedInfo;
            steps.stanceInfo = Prefabs.StanceInfo;
            steps.blueInfo = Prefabs.BlueInfo;
            steps.attackInfo = Prefabs.AttackInfo;
            steps.rageInfo = Prefabs.RageInfo;
            steps.fightCounter = Prefabs.FightCounter;
            steps.stanceAEnemy = Prefabs.RedWarrior;
            steps.stanceBEnemy = Prefabs.BlueWarrior;
            // The EndTutorial button exists only in the Tutorial scene.
            Make.Sprite("EndTutorial", hud, 3.3f, 1.2f, 0.4f, 0.2f).AddComponent<EndTutorialButton>();
        }
    }

    /// <summary>An inactive child whose default clip plays when it is shown.</summary>
    private static GameObject Effect(string name, Transform parent, params AnimationClip[] clips)
    {
        // The Animation is added while the object is still active. The object is switched off
        // last, after its clips and AnimationEvents are in place.
        GameObject effect = Make.Sprite(name, parent, 0, 0, 0.4f, 0.4f);
        Make.Anim(effect, true, clips);
        effect.AddComponent<AnimationEvents>();
        effect.SetActive(false);
        return effect;
    }

    private static void Score()
    {
        Transform cam = NewCamera();
        GameObject board = Make.Obj("ScoreboardQuestGUI", null);
        // The ScoreShow events at 1, 1.5 and 3 s go to the board's own components, where
        // ScoreboardQuestGUI is added below. No AnimationEvents is added to the board.
        Make.Anim(board, true, Make.Clip("ScoreShow", 4, WrapMode.Once, Make.Event(1, "CheckQuest1"), Make.Event(1.5f, "CheckQuest2"), Make.Event(3, "SwapQuests")));
        // The tab's clips do not play by themselves. QuestsTabLeave fires GetNewQuests at its end,
        // at 0.5 s.
        GameObject tab = Make.Obj("QuestsTab", null, 0, 1);
        Make.Anim(tab, false, Make.Clip("QuestsTabLeave", 0.5f, WrapMode.Once, Make.Event(0.5f, "GetNewQuests")), Make.Clip("QuestsTabEnter", 0.5f, WrapMode.Once));
        tab.AddComponent<AnimationEvents>();
        ScoreboardQuestGUI scoreboard = board.AddComponent<ScoreboardQuestGUI>();
        scoreboard.questsTitle = Make.Text("QuestsTitle", tab.transform, "Active Quests", 0, 0, true);
        // The out parameters fill the scoreboard's border and check fields directly. Quest1 sits
        // at x -1.5 and Quest2 at x 1.5.
        scoreboard.quest1 = QuestPanel("Quest1", -1.5f, out scoreboard.quest1GreenBorder, out scoreboard.quest1Check);
        scoreboard.quest2 = QuestPanel("Quest2", 1.5f, out scoreboard.quest2GreenBorder, out scoreboard.quest2Check);
        // Each cancel button sits under its panel, at the same x and 1.2 lower.
        CancelButton("CancelQuest1", -1.5f, CancelQuestButton.CancelType.Quest1);
        CancelButton("CancelQuest2", 1.5f, CancelQuestButton.CancelType.Quest2);
        GameObject mask = Make.Sprite("ScoreboardTutorialMask", null, 0, -2, 6, 0.5f);
        mask.AddComponent<ScoreboardTutorialMask>();
        Make.Text("Hint", mask.transform, "LOC_SCORE_TUTORIAL", 0, 0, true);
        // The gold text is parented to the camera, at the same local spot as in Level.
        Make.Text("Gold", cam, "0", 3, 1.7f, false).gameObject.AddComponent<Gold>();
        // Back to the menu by itself once the score has been shown.
        GameObject timeout = Make.Obj("ScoreTimeout", null);
        // The timeout plays once and fires LoadMainMenu at 20 s, handled by the AnimationEvents on
        // the same object.
        Make.Anim(timeout, true, Make.Clip("ScoreTimeout", 20, WrapMode.Once, Make.Event(20, "LoadMainMenu")));
        timeout.AddComponent<AnimationEvents>();
    }

    private static GameObject QuestPanel(string name, float x, out GameObject greenBorder, out GameObject check)
    {
        GameObject panel = Make.Sprite(name, null, x, 0, 2.5f, 1);
        // The title child is named in lower case, starts empty and is localised.
        Make.Text("title", panel.transform, string.Empty, 0, 0.3f, true);
        // The border is 1.05 times the panel in each direction, so it shows just past the panel's
        // edges.
        greenBorder = Make.Sprite(name + "GreenBorder", panel.transform, 0, 0, 1.05f, 1.05f);
        check = Make.Sprite(name + "Check", panel.transform, 0.4f, 0, 0.2f, 0.4f);
        Make.Obj("Sparkle", check.transform).AddComponent<ParticleSystem>();
        // The check starts inactive, with its Sparkle child under it.
        check.SetActive(false);
        return panel;
    }

    private static void CancelButton(string name, float x, CancelQuestButton.CancelType quest)
    {
        // Each button is 1 by 0.4. Its children are Active, a Value text starting at "0" and a
        // CancelEffect particle system.
        GameObject button = Make.Sprite(name, null, x, -1.2f, 1, 0.4f);
        button.AddComponent<CancelQuestButton>().quest = quest;
        Make.Sprite("Active", button.transform, 0, 0, 1, 1);
        Make.Text("Value", button.transform, "0");
        Make.Obj("CancelEffect", button.transform).AddComponent<ParticleSystem>();
    }

    private static void Shop()
    {
        NewCamera();
        foreach (string upgrade in new[] { "MaxRageUpgradeVisuals", "RageRatioUpgradeVisuals" })
        {
            // MaxRageUpgradeVisuals goes to x -1.5 and RageRatioUpgradeVisuals to x 1.5. Each gets
            // six children, Level0 to Level5, since the loop runs while i <= 5.
            GameObject visuals = Make.Obj(upgrade, null, upgrade.StartsWith("Max") ? -1.5f : 1.5f, 0);
            for (int i = 0; i <= 5; i++) Make.Sprite("Level" + i, visuals.transform, 0, 0, 1, 1);
            if (upgrade.StartsWith("Max")) visuals.AddComponent<MaxRageUpgradeVisuals>();
            else visuals.AddComponent<RageRatioUpgradeVisuals>();
        }
        GameObject mask = Make.Sprite("ShopTutorialMask", null, 0, -2, 6, 0.5f);
        // The mask's two localised texts are handed to ShopTutorialMask as buyUpgrade and
        // startGame.
        ShopTutorialMask shopMask = mask.AddComponent<ShopTutorialMask>();
        shopMask.buyUpgrade = Make.Text("BuyUpgrade", mask.transform, "LOC_SHOP_BUY", 0, 0, true).gameObject;
        shopMask.startGame = Make.Text("StartGame", mask.transform, "LOC_SHOP_START", 0, 0, true).gameObject;
        // The Restore button sits at the lower right, 0.6 by 0.3.
        Make.Sprite("Restore", null, 3, -1.7f, 0.6f, 0.3f).AddComponent<RestoreButton>();
    }
}
