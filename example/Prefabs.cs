// Not game code: the host builds the prefabs that the scenes' inspector fields point at, as the
// engine would load them, with placeholder art. Sizes are the objects' scales.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Each field holds one built prefab or theme and stays null until Build runs. Scenes and the
/// prefabs built later copy these values when they are assigned, not when they are used.
/// </summary>
public static class Prefabs
{
    public static GameObject RedWarrior, BlueWarrior, Archer, Arrow, Bat, Troll, Berserker, Sneaker;
    public static GameObject Egg, Bush, GoldBarrel, HealthPotion, Gate;
    /// <summary>
    /// Themes are kept as their Theme component rather than the GameObject, so one theme can name
    /// the next through nextZone.
    /// </summary>
    public static Theme Forest, Cave, Mountain, TutorialGrounds;
    public static GameObject KillIcon, DistanceIcon, GoldIcon, RageIcon, GodIcon, CheckIcon;
    public static GameObject LootPopup, PauseInfo, UnlockedEnemyInfo, NoRageInfo, NoGateBashInfo;
    public static GameObject ForestInfo, CaveInfo, MountainInfo;
    public static GameObject MoveInfo, RedInfo, StanceInfo, BlueInfo, AttackInfo, RageInfo, FightCounter, ThumbsUp;

    /// <summary>
    /// The order of steps matters because an assignment such as peek.peekMob = Sneaker copies the
    /// field's current value. Arrow must come before Archer, BlueWarrior before Egg, Sneaker before
    /// Bush, Gate before any NewTheme call, and Cave and Berserker before Forest. Moved later, any
    /// of these would leave a null reference in the prefab that points at it.
    /// </summary>
    public static void Build()
    {
        // RedWarrior has stance A, health 2 and speed 0.5. Its hurtSound "Grunt" is one of the
        // clip names that Scenes.Kept registers with the SoundManager.
        RedWarrior = NewEnemy("RedWarrior", Collidable.StanceType.A, 2, 0.5f);
        RedWarrior.AddComponent<PlaySound>().hurtSound = "Grunt";
        BlueWarrior = NewEnemy("BlueWarrior", Collidable.StanceType.B, 2, 0.5f);

        // Unblockable: an AlwaysWin opponent hurts any stance and takes no damage.
        Arrow = Make.Prefab("Arrow", 0.3f, 0.1f);
        // Unlike an enemy, the arrow carries its collider, Collidable and damage on the root
        // object itself, not on a Body child.
        Arrow.AddComponent<ProjectileMovement>();
        Arrow.AddComponent<HorizontalMovement>().speed = 3;
        Arrow.AddComponent<SelfDestruct>();
        Arrow.AddComponent<AdjustDepth>();
        Arrow.AddComponent<BoxCollider>();
        Arrow.AddComponent<Collidable>().type = Collidable.StanceType.AlwaysWin;
        Arrow.AddComponent<InflictedDamage>().damage = 1;

        // Built after Arrow, so RangeAttack.projectile receives the finished arrow prefab.
        Archer = NewEnemy("Archer", Collidable.StanceType.B, 2, 0.3f);
        Archer.AddComponent<RangeAttack>().projectile = Arrow;
        // FindChild gets the Body child made by NewEnemy, so the animation and its AnimationEvents
        // sit on that child. The clip loops every 2 seconds and fires ShootProjectile at second 1,
        // once per loop.
        GameObject bow = Archer.transform.FindChild("Body").gameObject;
        Make.Anim(bow, true, Make.Clip("ArcherShoot", 2, WrapMode.Loop, Make.Event(1, "ShootProjectile")));
        bow.AddComponent<AnimationEvents>();

        Bat = NewEnemy("Bat", Collidable.StanceType.A, 2, 0.5f);
        // The bat has horizontal speed 0.5 from NewEnemy and, on top of that, a VerticalMovement
        // with speed 0.6.
        Bat.AddComponent<VerticalMovement>().speed = 0.6f;

        // The troll has health 4 and speed 0. The Snore clip plays once for 1.5 s and fires
        // SleepRandom at its very end. Because the Animation is on the root, the event goes to the
        // root's components, where Sleeper is added.
        Troll = NewEnemy("Troll", Collidable.StanceType.A, 4, 0);
        Make.Anim(Troll, true, Make.Clip("Snore", 1.5f, WrapMode.Once, Make.Event(1.5f, "SleepRandom")));
        Troll.AddComponent<Sleeper>();
        Make.Obj("Zzz", Troll.transform).AddComponent<ParticleSystem>();

        // The Berserker is in no theme's spawnables list. It is used only as Forest's
        // unlockableEnemy here and in GuiManager's unlockedEnemyInfos in Scenes.Level.
        Berserker = NewEnemy("Berserker", Collidable.StanceType.B, 4, 1);
        // Comes from behind, so it has no SelfDestruct: it starts out of sight on the left.
        Sneaker = NewEnemy("Sneaker", Collidable.StanceType.A, 2, -3.5f, false);

        // The egg's Shell child holds the SpawnMob, whose spawn is BlueWarrior. Its Hatch clip
        // plays once and fires Spawn at 2 s, the clip's end.
        Egg = Make.Prefab("Egg", 0.4f, 0.5f);
        Egg.AddComponent<SelfDestruct>();
        GameObject shell = Make.Sprite("Shell", Egg.transform, 0, 0, 1, 1);
        shell.AddComponent<SpawnMob>().spawn = BlueWarrior;
        Make.Anim(shell, true, Make.Clip("Hatch", 2, WrapMode.Once, Make.Event(2, "Spawn")));

        Bush = Make.Prefab("Bush", 0.8f, 0.5f);
        Bush.AddComponent<SelfDestruct>();
        // The bush has Sneaker as its peekMob, with probability 0.5.
        SpawnPeekMob peek = Bush.AddComponent<SpawnPeekMob>();
        peek.peekMob = Sneaker;
        peek.probability = 0.5f;

        // The gold barrel is an obstacle whose Loot gives 25 gold. The health potion's Loot gives
        // 1 hp.
        GoldBarrel = NewItem("GoldBarrel", Item.ItemType.obstacle, Loot.LootType.gold, 25);
        HealthPotion = NewItem("HealthPotion", Item.ItemType.hp, Loot.LootType.hp, 1);

        // The gate has only its renderer and a 0.5 s GateBash clip that does not play by itself.
        // Every theme takes it as endTile.
        Gate = Make.Prefab("Gate", 1, 2.5f);
        Make.Anim(Gate, false, Make.Clip("GateBash", 0.5f, WrapMode.Once));

        // Cave is referenced only through Forest.nextZone. The Level scene lists Forest and
        // Mountain, and Cave is in no ThemeManager list.
        Mountain = NewTheme("Mountain", 40, null, RedWarrior, BlueWarrior, Archer, Bat, Berserker, GoldBarrel, HealthPotion);
        Mountain.finalTheme = true;
        Cave = NewTheme("Cave", 30, null, RedWarrior, BlueWarrior, Archer, Troll, Bush, GoldBarrel);
        Forest = NewTheme("Forest", 30, Cave, RedWarrior, BlueWarrior, Bat, Egg, GoldBarrel, HealthPotion);
        // NewTheme already added this SpawnManager, so GetComponent finds it instead of returning
        // null.
        Forest.GetComponent<SpawnManager>().unlockableEnemy = Berserker;
        // TutorialGrounds gets no spawnables, so its SpawnManager list is empty. It has length
        // 100000 and no next zone.
        TutorialGrounds = NewTheme("TutorialGrounds", 100000, null);

        // These icons are handed to the QuestManager in Scenes.Kept. CheckIcon is the only one at
        // 0.3 rather than 0.4.
        KillIcon = Make.Prefab("KillIcon", 0.4f, 0.4f);
        DistanceIcon = Make.Prefab("DistanceIcon", 0.4f, 0.4f);
        GoldIcon = Make.Prefab("GoldIcon", 0.4f, 0.4f);
        RageIcon = Make.Prefab("RageIcon", 0.4f, 0.4f);
        GodIcon = Make.Prefab("GodIcon", 0.4f, 0.4f);
        CheckIcon = Make.Prefab("CheckIcon", 0.3f, 0.3f);

        // The text flies up and hands the message back to the pool at its end.
        LootPopup = Make.Prefab("LootMessage", 0.5f, 0.3f);
        // The LootFly clip on the text child lasts 1 s and fires Destroy at its end. That event is
        // received by the AnimationEvents on the same child.
        GameObject fly = Make.Text("Text", LootPopup.transform, "+0").gameObject;
        Make.Anim(fly, true, Make.Clip("LootFly", 1, WrapMode.Once, Make.Event(1, "Destroy")));
        fly.AddComponent<AnimationEvents>();
        // The messages are one entry per LootMessageType. NewLoot names each icon by the enum's
        // ToString plus "Icon", so the popup gets children GoldIcon, HealthIcon and
        // PlayerDamageIcon.
        LootMessage message = LootPopup.AddComponent<LootMessage>();
        message.messages = new[] {
            NewLoot(LootPopup, "+0", LootMessage.LootMessageType.Gold, Color.yellow),
            NewLoot(LootPopup, "+0", LootMessage.LootMessageType.Health, new Color(0, 1, 0)),
            NewLoot(LootPopup, "-0", LootMessage.LootMessageType.PlayerDamage, new Color(1, 0, 0))
        };

        // The text is null here, so NewPopup gives the Text child an empty string and no
        // LocaliseText. FindChild("Text") then returns that child, and its wrap and colour are
        // set.
        PauseInfo = NewPopup("PauseInfo", null);
        TextMesh info = PauseInfo.transform.FindChild("Text").GetComponent<TextMesh>();
        info.gameObject.AddComponent<SimpleTextMeshWrap>().charBeforeWrap = 24;
        info.gameObject.AddComponent<SetTextColor>().color = Color.yellow;
        UnlockedEnemyInfo = NewPopup("UnlockedEnemyInfo", "LOC_UNLOCKED_ENEMY");

        // NoRageInfo and NoGateBashInfo are handed to GameManager in Scenes.Level.
        NoRageInfo = NewInfo("NoRageInfo", "LOC_NO_RAGE");
        NoGateBashInfo = NewInfo("NoGateBashInfo", "LOC_NO_GATE_BASH");
        // The zone infos are paired with the zone names Forest, Cave and Mountain in
        // GameManager.newZoneInfo.
        ForestInfo = NewZoneInfo("ForestInfo", "LOC_ZONE_FOREST");
        CaveInfo = NewZoneInfo("CaveInfo", "LOC_ZONE_CAVE");
        MountainInfo = NewZoneInfo("MountainInfo", "LOC_ZONE_MOUNTAIN");

        // The overlays and FightCounter are assigned to InteractiveTutorial fields in the Tutorial
        // scene only.
        MoveInfo = NewOverlay("MoveInfo", "LOC_TUT_MOVE");
        RedInfo = NewOverlay("RedInfo", "LOC_TUT_RED");
        StanceInfo = NewOverlay("StanceInfo", "LOC_TUT_STANCE");
        BlueInfo = NewOverlay("BlueInfo", "LOC_TUT_BLUE");
        AttackInfo = NewOverlay("AttackInfo", "LOC_TUT_ATTACK");
        RageInfo = NewOverlay("RageInfo", "LOC_TUT_RAGE");
        FightCounter = Make.Prefab("FightCounter", 0.8f, 0.4f);
        Make.Text("Count", FightCounter.transform, "0 / 3", 0, 1.5f);
        // The ThumbsUp clip lasts 1 s and fires TutorialAnimationPeaked halfway, at 0.5 s.
        ThumbsUp = Make.Prefab("ThumbsUp", 0.6f, 0.6f);
        Make.Anim(ThumbsUp, true, Make.Clip("ThumbsUp", 1, WrapMode.Once, Make.Event(0.5f, "TutorialAnimationPeaked")));
        ThumbsUp.AddComponent<AnimationEvents>();
    }

    /// <summary>Root: the mob, its movement and placeholder body; child "Body": its stance and
    /// collider.</summary>
    private static GameObject NewEnemy(string name, Collidable.StanceType stance, int health, float speed, bool selfDestruct = true)
    {
        // Every enemy root is 0.6 by 0.6 at local y -0.7, the same height as the player root and
        // the camera set up in Scenes.
        GameObject e = Make.Prefab(name, 0.6f, 0.6f);
        e.transform.localPosition = new Vector3(0, -0.7f, 0);
        e.AddComponent<EnemyMob>().health = health;
        e.AddComponent<HorizontalMovement>().speed = speed;
        // The selfDestruct flag is false only for Sneaker among the calls in Build.
        if (selfDestruct) e.AddComponent<SelfDestruct>();
        GameObject body = Make.Obj("Body", e.transform);
        // The collider size is in Body's own space. Body has scale 1 but sits under the root's 0.6
        // scale, so the box spans 0.6 by 0.48 in world units.
        body.AddComponent<BoxCollider>().size = new Vector3(1, 0.8f, 1);
        body.AddComponent<Collidable>().type = stance;
        body.AddComponent<HandleDefeatEnemy>();
        body.AddComponent<InflictedDamage>().damage = 1;
        return e;
    }

    private static GameObject NewItem(string name, Item.ItemType type, Loot.LootType loot, int amount)
    {
        // Every item is 0.4 square and carries an AlwaysLose stance.
        GameObject i = Make.Prefab(name, 0.4f, 0.4f);
        i.AddComponent<Item>().type = type;
        i.AddComponent<SelfDestruct>();
        i.AddComponent<AdjustDepth>();
        i.AddComponent<BoxCollider>();
        i.AddComponent<Collidable>().type = Collidable.StanceType.AlwaysLose;
        i.AddComponent<HandleDefeatItem>();
        // Loot is looked up rather than added. This relies on a Loot already being on the object
        // after the AddComponent calls above; otherwise l is null and the next line throws.
        Loot l = i.GetComponent<Loot>();
        l.type = loot;
        l.amount = amount;
        return i;
    }

    private static Theme NewTheme(string name, float length, Theme next, params GameObject[] spawnables)
    {
        // The theme root is made with Make.Obj rather than Make.Prefab, so it has no renderer and
        // keeps scale 1. It still sits under the same prefab holder.
        GameObject t = Make.Obj(name, EngineHost.Prefabs);
        // The ground is a 20-wide strip at y -1.9 and the background is 20 by 2 at y 1. In
        // parallaxLayers they get the values 1 and 0.5.
        GameObject ground = Make.Sprite("Ground", t.transform, 0, -1.9f, 20, 0.5f);
        GameObject sky = Make.Sprite("Background", t.transform, 0, 1, 20, 2);
        Theme theme = t.AddComponent<Theme>();
        theme.themeLength = length;
        theme.nextZone = next;
        theme.endTile = Gate;
        theme.parallaxLayers = new[] {
            new GameObjectFloatPair { gameObject = ground, floatValue = 1 },
            new GameObjectFloatPair { gameObject = sky, floatValue = 0.5f }
        };
        SpawnManager spawner = t.AddComponent<SpawnManager>();
        // The spawnables are copied into a new List. With no arguments, as for TutorialGrounds,
        // the list is empty.
        spawner.spawnables = new List<GameObject>(spawnables);
        spawner.spawnDistance = 2.5f;
        return theme;
    }

    private static LootMessage.LootTextColorGameObject NewLoot(GameObject parent, string text, LootMessage.LootMessageType type, Color color)
    {
        // The icon sits 0.5 left of the popup's centre and is 0.3 square. Its name comes from the
        // enum, for example "Gold" gives "GoldIcon".
        GameObject icon = Make.Sprite(type + "Icon", parent.transform, -0.5f, 0, 0.3f, 0.3f);
        return new LootMessage.LootTextColorGameObject { text = text, type = type, color = color, icon = icon };
    }

    /// <summary>A popup with a text and an OK button that dismisses it (PauseInfoOK).</summary>
    private static GameObject NewPopup(string name, string text)
    {
        // A null text gives an empty, unlocalised Text. A key such as LOC_UNLOCKED_ENEMY is shown
        // through LocaliseText.
        GameObject p = Make.Prefab(name, 3, 2);
        Make.Text("Text", p.transform, text ?? string.Empty, 0, 0.2f, text != null);
        GameObject ok = Make.Sprite("OK", p.transform, 0, -0.3f, 0.2f, 0.15f);
        ok.AddComponent<PauseInfoOK>();
        // The OK sprite carries PauseInfoOK, and its Label child shows the localised LOC_OK.
        Make.Text("Label", ok.transform, "LOC_OK", 0, 0, true);
        return p;
    }

    /// <summary>A game-over popup whose animation ends in AnimationEvents.BeginGameOver.</summary>
    private static GameObject NewInfo(string name, string text)
    {
        // The show clip is named after the prefab, for example NoRageInfoShow. It fires
        // BeginGameOver at 2 s on the root, where AnimationEvents is added.
        GameObject i = Make.Prefab(name, 3, 1);
        Make.Text("Text", i.transform, text, 0, 0, true);
        Make.Anim(i, true, Make.Clip(name + "Show", 2, WrapMode.Once, Make.Event(2, "BeginGameOver")));
        i.AddComponent<AnimationEvents>();
        return i;
    }

    /// <summary>The text's own animation hands its parent back to the pool at its end.</summary>
    private static GameObject NewZoneInfo(string name, string text)
    {
        // All three zone infos share the clip name ZoneInfoShow. The clip and its AnimationEvents
        // are on the Text child, which fires DestroyParent at 2 s.
        GameObject i = Make.Prefab(name, 3, 1);
        GameObject t = Make.Text("Text", i.transform, text, 0, 0, true).gameObject;
        Make.Anim(t, true, Make.Clip("ZoneInfoShow", 2, WrapMode.Once, Make.Event(2, "DestroyParent")));
        t.AddComponent<AnimationEvents>();
        return i;
    }

    private static GameObject NewOverlay(string name, string text)
    {
        // An overlay is only a 3 by 0.6 frame with one localised text. It has no animation or
        // events.
        GameObject o = Make.Prefab(name, 3, 0.6f);
        Make.Text("Text", o.transform, text, 0, 0, true);
        return o;
    }
}
