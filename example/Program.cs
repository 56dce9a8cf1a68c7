// Not game code: the start. It does the engine player's part: sets up the game, then reads one
// command a line from standard input, turns it into what a player would do, and prints a status
// line after each. Log lines (sounds, analytics, warnings) print as they come.
using System;
using System.Globalization;
using System.Text;
using UnityEngine;
using Object = UnityEngine.Object;

public static class Program
{
    /// <summary>
    /// One simulated frame lasts this many seconds. "wait 1" therefore runs Math.Round(1 / (1/30))
    /// = 30 frames, and "wait 0.1" runs 3.
    /// </summary>
    private const float FrameSeconds = 1 / 30f;

    /// <summary>
    /// The loop ends on end of input or on "quit". Both paths reach EngineHost.Quit before the
    /// final message.
    /// </summary>
    public static void Main()
    {
        Scenes.Setup();
        Console.WriteLine(Status());
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            // RemoveEmptyEntries makes repeated spaces harmless. A blank line gives no words and
            // is skipped without printing a status.
            string[] words = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0) continue;
            if (words[0] == "quit") break;
            // Run returns null on success, and the status line is printed in its place. An error
            // text is printed instead of the status.
            Console.WriteLine(Run(words) ?? Status());
        }
        EngineHost.Quit();
        Console.WriteLine("quit: progress saved");
    }

    /// <summary>Runs one command; gives an error text, or null when it ran.</summary>
    public static string Run(string[] words)
    {
        float x, y;
        switch (words[0])
        {
            case "load":
                // The scene name must match an entry of Scenes.Names exactly, including case.
                if (words.Length < 2 || Array.IndexOf(Scenes.Names, words[1]) < 0) return "usage: load " + string.Join("|", Scenes.Names);
                MonoSingleton<LoadingManager>.Instance.LoadLevelAsync(words[1]);
                // The load happens at the end of this frame; the scene's Starts run in the next.
                EngineHost.Frame(FrameSeconds);
                EngineHost.Frame(FrameSeconds);
                return null;
            case "wait":
                // Invariant culture makes "0.5" parse the same under any system locale. A zero or
                // negative time gives a count of 0, so no frame runs.
                if (words.Length < 2 || !float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out x)) return "usage: wait SECONDS";
                for (int i = 0; i < Math.Round(x / FrameSeconds); i++) EngineHost.Frame(FrameSeconds);
                return null;
            case "tap":
                if (words.Length < 3 || !float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out x)
                    || !float.TryParse(words[2], NumberStyles.Float, CultureInfo.InvariantCulture, out y)) return "usage: tap X Y (pixels, 0 0 is bottom left of " + Screen.width + "x" + Screen.height + ")";
                // The touch position is in screen pixels. One frame then runs so that the scripts
                // reading input see the touch in its Began phase.
                EngineHost.SetTouches(new Touch { position = new Vector2(x, y), phase = TouchPhase.Began });
                EngineHost.Frame(FrameSeconds);
                return null;
            case "click":
                // GameObject.Find matches the exact name and returns only active objects. Inactive
                // effects and popups cannot be clicked.
                GameObject target = words.Length < 2 ? null : GameObject.Find(words[1]);
                if (target == null) return "no active object named " + (words.Length < 2 ? "(none)" : words[1]);
                // When Click reports false, no frame is run and the error text is returned.
                if (!EngineHost.Click(target)) return words[1] + " takes no clicks";
                EngineHost.Frame(FrameSeconds);
                return null;
            case "texts":
                StringBuilder texts = new StringBuilder();
                // Empty texts and objects named "Shadow" are left out. Newlines become " / " so
                // that each text stays on one output line.
                foreach (TextMesh t in Object.FindObjectsOfType(typeof(TextMesh)))
                {
                    if (t.text.Length > 0 && t.name != "Shadow") texts.AppendLine(t.name + ": " + t.text.Replace("\n", " / "));
                }
                return texts.ToString() + Status();
            default:
                return "unknown command: " + words[0] + " (load, wait, tap, click, texts, quit)";
        }
    }

    /// <summary>
    /// Returns the first object that FindObjectsOfType reports, or null when none exists.
    /// </summary>
    private static T Find<T>() where T : Component
    {
        Object[] found = Object.FindObjectsOfType(typeof(T));
        return found.Length > 0 ? (T)found[0] : null;
    }

    /// <summary>
    /// Each part is appended only when the objects it reads exist. The scene name in brackets
    /// always comes first.
    /// </summary>
    public static string Status()
    {
        StringBuilder s = new StringBuilder("[" + Application.loadedLevelName + "]");
        GameManager game = Find<GameManager>();
        if (game != null) s.Append(" running=" + game.Running);
        if (Camera.main != null) s.Append(F(" camX={0:F2}", Camera.main.transform.position.x));
        PlayerMob mob = Find<PlayerMob>();
        if (mob != null) s.Append(F(" lane={0:F2} stance={1} health={2}", mob.transform.position.y, mob.Stance, mob.Health));
        MovementManager movement = Find<MovementManager>();
        RageBar rageBar = Find<RageBar>();
        if (movement != null && rageBar != null) s.Append(F(" rage={0:F2}/{1:F2} level={2}", movement.Rage, movement.MaxRage, rageBar.RageLevel));
        GodBar godBar = Find<GodBar>();
        if (godBar != null && mob != null) s.Append(F(" godbar={0:F2} god={1}", godBar.BarVal, mob.GodMode));
        PersistentDataManager data = Find<PersistentDataManager>();
        if (data != null) s.Append(F(" levelGold={0} gold={1} distance={2:F1} zones={3}", data.LevelGold, data.Gold, data.Distance, data.ZoneChanges));
        ThemeManager themes = Find<ThemeManager>();
        if (themes != null && themes.CurrentTheme != null) s.Append(" theme=" + themes.CurrentTheme.name);
        // What a player would see coming: fighters and items on screen, with stance, x and lane.
        foreach (Collidable c in Object.FindObjectsOfType(typeof(Collidable)))
        {
            Vector3 p = c.transform.position;
            // The PlayerMob root is created with no parent in Scenes.Level, so comparing roots
            // skips the Leader's own Collidable.
            bool own = mob != null && c.transform.root == mob.transform;
            // The half-width of an orthographic view is orthographicSize times aspect. At size 2
            // and aspect 1.5, a Collidable is listed when its x lies within 3 units of the
            // camera's x.
            if (!own && Mathf.Abs(p.x - Camera.main.transform.position.x) < Camera.main.orthographicSize * Camera.main.aspect)
            {
                s.Append(F(" {0}:{1}@{2:F2},{3:F2}", c.transform.root.name, c.Type, p.x, p.y));
            }
        }
        QuestManager quests = Find<QuestManager>();
        if (quests != null)
        {
            s.Append(" quests:");
            // Each active quest prints as id current/amount, for example "kill5 2/5".
            foreach (Quest q in quests.ActiveQuests) s.Append(F(" {0} {1}/{2}", q.QuestID, q.CurrentAmount, q.Amount));
        }
        return s.ToString();
    }

    /// <summary>
    /// Invariant culture keeps a point as the decimal separator in the status line.
    /// </summary>
    private static string F(string format, params object[] args)
    {
        return string.Format(CultureInfo.InvariantCulture, format, args);
    }
}
