/*
 * Keeps each quest in one of three lists (pool, active, completed) and moves quests between them
 * using progress saved in PersistentDataManager. Start runs on loading the Level, Shop and
 * LevelSelect scenes. It first returns unsaved progress to the pool, then reloads saved completed
 * and active quests, records the lowest RequiredZoneChanges, and tops the active list up to two
 * quests drawn at random from the lowest eligible level. In the Level scene, the event methods for
 * hits, kills, gold, distance and god mode advance matching active quests. CheckForCompletedQuests
 * then moves finished quests to the completed list and saves them, while Update runs timers and
 * tracks rage level.
 */
using System.Collections.Generic;
using UnityEngine;

public class QuestManager : MonoSingleton<QuestManager>
{
    public GameObject killIcon;
    public GameObject distanceIcon;
    public GameObject goldIcon;
    public GameObject rageIcon;
    public GameObject godIcon;
    public GameObject checkIcon;
    /// <summary>
    /// True only while the scene named Level is loaded; Update and every progress method check it,
    /// so quests advance only there.
    /// </summary>
    private bool ingame;

    /// <summary>
    /// Start and ResetQuests move quests between these three lists, and NumQuests sums them.
    /// </summary>
    public List<Quest> quests      = new List<Quest>();
    public List<Quest> activeQuests    = new List<Quest>();
    public List<Quest> completedQuests = new List<Quest>();

    public List<Quest> ActiveQuests
    {
        get { return activeQuests; }
    }

    public int NumCompletedQuests()
    {
        return completedQuests.Count;
    }

    public int NumQuests()
    {
        return completedQuests.Count + activeQuests.Count + quests.Count;
    }

    public GameObject DistanceIcon
    {
        get { return distanceIcon; }
    }

    public GameObject GodIcon
    {
        get { return godIcon; }
    }

    public GameObject GoldIcon
    {
        get { return goldIcon; }
    }

    public GameObject KillIcon
    {
        get { return killIcon; }
    }

    public GameObject RageIcon
    {
        get { return rageIcon; }
    }

    public GameObject CheckIcon
    {
        get { return checkIcon; }
    }

    public List<Quest> Quests
    {
        get { return quests; }
    }

    public override void Init()
    {
        // Survives scene loads, so the lists and their in-memory progress carry over between
        // scenes.
        DontDestroyOnLoad(gameObject);
    }

    private void OnLevelWasLoaded()
    {
        enabled = true;
        if (Application.loadedLevelName == "Level")
        {
            ingame = true;
            // Start is called by hand because Unity runs Start only once for this persistent
            // object.
            Start();
        }
        else if (Application.loadedLevelName == "Tutorial")
        {
            // Disabling stops Update in the Tutorial scene; ingame keeps whatever value it had.
            enabled = false;
        }
        else
        {
            ingame = false;
            if (Application.loadedLevelName == "Shop" ||
                Application.loadedLevelName == "LevelSelect")
            {
                // Shop and LevelSelect also rebuild the lists; other scenes leave them as they
                // are.
                Start();
            }
        }
    }

    private void ResetQuests()
    {
        // Removals are gathered and applied after each loop because a List can't change while
        // foreach enumerates it.
        var removals = new List<Quest>();

        // Completed quests that weren't super-complete need to go back into the mix
        foreach (Quest q in completedQuests)
        {
            if (!PersistentDataManager.Instance.QuestAlreadyCompleted(q.QuestID))
            {
                quests.Add(q);
                removals.Add(q);
            }
        }

        foreach (Quest r in removals)
        {
            completedQuests.Remove(r);
        }

        // Active quests that weren't active when the game started need to go back into the mix (unless they were set inactive via the Level Up - because they happened as a set event it doesn't make sense to get rid of them)
        removals = new List<Quest>();

        foreach (Quest q in activeQuests)
        {
            // An empty string from QuestAlreadyActive means no saved active entry; Start parses a
            // non-empty one as the current amount.
            if (PersistentDataManager.Instance.QuestAlreadyActive(q.QuestID) == string.Empty)
            {
                quests.Add(q);
                removals.Add(q);
            }
            else
            {
                // Reset any of the helper variables that don't stay active over a level up
                if (!q.MultiRun)
                {
                    // Multi-run quests keep their amount across runs; others restart from zero.
                    q.CurrentAmount = 0;
                }
                q.Timer = 0;
                q.TimerStarted = false;
            }
        }

        foreach (Quest r in removals)
        {
            activeQuests.Remove(r);
        }
    }

    public void Start()
    {
        if (Application.loadedLevelName == "Level")
        {
            ingame = true;
        }
        else
        {
            ingame = false;
        }

        // Runs first so quests held in memory from the last run are judged again against saved
        // data below.
        ResetQuests();

        var completedRemove = new List<Quest>();
        for (int i = 0; i < quests.Count; i++)
        {
            string currentAmount = PersistentDataManager.Instance.QuestAlreadyActive(quests[i].QuestID);

            // A saved completion takes precedence over a saved active entry.
            if (PersistentDataManager.Instance.QuestAlreadyCompleted(quests[i].QuestID))
            {
                this.completedQuests.Add(quests[i]);
                completedRemove.Add(quests[i]);
            }
            else if (currentAmount != string.Empty)
            {
                // int.Parse throws FormatException if the saved amount isn't numeric.
                quests[i].CurrentAmount = int.Parse(currentAmount);
                activeQuests.Add(quests[i]);
                completedRemove.Add(quests[i]);
            }
        }
        foreach (Quest q in completedRemove)
        {
            quests.Remove(q);
        }

        //Find the lowest quest level
        PersistentDataManager.Instance.LowestQuestLevel = int.MaxValue;
        // LowestQuestLevel ends as the smallest RequiredZoneChanges across pool and active quests;
        // with both lists empty it stays int.MaxValue.
        foreach (Quest q in quests)
        {
            if (q.RequiredZoneChanges < PersistentDataManager.Instance.LowestQuestLevel)
            {
                PersistentDataManager.Instance.LowestQuestLevel = q.RequiredZoneChanges;
            }
        }
        foreach (Quest q in activeQuests)
        {
            if (q.RequiredZoneChanges < PersistentDataManager.Instance.LowestQuestLevel)
            {
                PersistentDataManager.Instance.LowestQuestLevel = q.RequiredZoneChanges;
            }
        }

        // Free active slots are filled only after the lists are rebuilt.
        GetActiveQuests();
    }

    private void Update()
    {
        if (ingame)
        {
            foreach (Quest q in activeQuests)
            {
                // The timer counts down until it passes below zero, then stops.
                if (q.Timer >= 0)
                {
                    q.Timer -= Time.deltaTime;
                }

                if (q.Type == Quest.QuestType.RageLevel)
                {
                    q.CurrentAmount = RageBar.Instance.RageLevel;

                    // Without HoldLevel the amount is capped at the target, so any rage at or
                    // above it counts; with HoldLevel only the exact target counts. E.g. Amount 3
                    // and rage 4: it is capped to 3 and counts, but under HoldLevel it doesn't.
                    if (!q.HoldLevel && q.CurrentAmount > q.Amount)
                    {
                        q.CurrentAmount = q.Amount;
                    }
                    if ((!q.HoldLevel && q.CurrentAmount >= q.Amount) || (q.HoldLevel && q.CurrentAmount == q.Amount))
                    {
                        // A timed rage quest starts its timer once on reaching the level;
                        // CheckForCompletedQuests then needs TimerStarted and a timer at or below
                        // zero.
                        if (q.Duration > 0 && q.Timer <= 0 && !q.TimerStarted)
                        {
                            q.Timer = q.Duration;
                            q.TimerStarted = true;
                        }
                        if (CheckForCompletedQuests())
                        {
                            // Completion removes items from activeQuests, so the foreach must stop
                            // before it enumerates the changed list.
                            break;
                        }
                        if (q.TimerStarted && q.Timer <= 0)
                        {
                            q.TimerStarted = false;
                        }
                    }
                    else
                    {
                        // Leaving the target level cancels the countdown.
                        q.Timer        = 0;
                        q.TimerStarted = false;
                    }
                }

                // A timed quest whose timer isn't running loses its progress. E.g. with Duration
                // 10, the first kill starts a 10-second timer, and every kill needed must land
                // before it runs out.
                if (q.Duration > 0 && q.Timer <= 0)
                {
                    q.CurrentAmount = 0;
                }
            }
        }
    }

    /// <summary>
    /// Find quests
    /// </summary>
    private void GetActiveQuests()
    {
        int level = PersistentDataManager.Instance.LowestQuestLevel;

        // Repeats until two quests are active or the pool is empty; level isn't reset between
        // passes.
        while (quests.Count > 0 && activeQuests.Count < 2)
        {
            List<Quest> availableQuests = new List<Quest>();
            List<Quest> remainingQuests = new List<Quest>();

            foreach (Quest q in quests)
            {
                remainingQuests.Add(q);
            }

            // Raises level one step at a time until some pool quest has RequiredZoneChanges at or
            // below it. E.g. starting at level 2 with pool levels 4 and 5, levels 2, 3 and 4 are
            // tried, only the level-4 quest becomes available, and level ends at 5.
            while (availableQuests.Count < 1 && remainingQuests.Count > 0)
            {
                for (int i = 0; i < remainingQuests.Count; i++)
                {
                    if (remainingQuests[i].RequiredZoneChanges <= level)
                    {
                        availableQuests.Add(remainingQuests[i]);
                        remainingQuests.RemoveAt(i);
                        // Steps back after RemoveAt so the element shifted into slot i is still
                        // checked.
                        i--;
                    }
                }

                level++;
            }

            while (availableQuests.Count > 0 && activeQuests.Count < 2)
            {
                // The integer Random.Range excludes its upper bound, so the index is always valid.
                int quest = Random.Range(0, availableQuests.Count);
                availableQuests[quest].CurrentAmount = 0;
                // Saves the quest as active with amount zero, which Start and ResetQuests read
                // back later.
                PersistentDataManager.Instance.QuestActive(availableQuests[quest].QuestID, availableQuests[quest].CurrentAmount);
                activeQuests.Add(availableQuests[quest]);

                // Removes the drawn quest from the pool by QuestID, first match only.
                for (int i = 0; i < quests.Count; i++)
                {
                    if (quests[i].QuestID == availableQuests[quest].QuestID)
                    {
                        quests.RemoveAt(i);
                        break;
                    }
                }

                availableQuests.RemoveAt(quest);
            }
        }
    }

    public void PlayerWasHit()
    {
        if (ingame)
        {
            foreach (Quest q in activeQuests)
            {
                if (q.ResetOnHit)
                {
                    // ResetOnHit quests lose all progress and their timer on any player hit.
                    q.CurrentAmount = 0;
                    q.Timer = 0;
                }
            }
        }
    }

    public void EnemyKilled(string enemyName)
    {
        if (ingame)
        {
            foreach (Quest q in activeQuests)
            {
                if (q.Type == Quest.QuestType.Kill)
                {
                    foreach (GameObject g in q.Target)
                    {
                        // A kill counts when the enemy's name equals a target object's name; the
                        // break stops one kill from counting twice for the same quest.
                        if (g.name == enemyName)
                        {
                            q.CurrentAmount++;
                            if (q.MultiRun)
                            {
                                // Only multi-run quests save their amount per event, since
                                // ResetQuests zeroes other quests' amounts at the next Start
                                // anyway.
                                PersistentDataManager.Instance.UpdateActiveQuest(q.QuestID, q.CurrentAmount);
                            }
                            // The first counted event of a timed quest starts its timer; Update
                            // wipes the amount when it runs out.
                            if (q.Duration > 0 && q.Timer <= 0)
                            {
                                q.Timer = q.Duration;
                            }
                            break;
                        }
                    }
                }
            }

            CheckForCompletedQuests();
        }
    }

    /// <summary>
    /// Moves every active quest whose amount reached its target into the completed list and records
    /// it as completed and no longer active. Timed rage quests also need their started timer to
    /// have run out. Returns true if any quest moved.
    /// </summary>
    private bool CheckForCompletedQuests()
    {
        if (ingame)
        {
            var indexes = new List<int>();

            foreach (Quest q in activeQuests)
            {
                bool completed = true;

                if (q.Type == Quest.QuestType.RageLevel && q.Duration > 0)
                {
                    if (q.Timer > 0 || !q.TimerStarted)
                    {
                        completed = false;
                    }
                }

                if (completed && q.CurrentAmount >= q.Amount)
                {
                    indexes.Add(activeQuests.IndexOf(q));
                    FLManager.Instance.LogEvent("Quest " + activeQuests[activeQuests.IndexOf(q)].QuestID + " completed");
                }
            }

            // Indexes are removed highest first so earlier removals don't shift later ones; e.g. 0
            // and 1 become 1 then 0.
            indexes.Reverse();

            foreach (int i in indexes)
            {
                completedQuests.Add(activeQuests[i]);
                PersistentDataManager.Instance.LevelCompletedQuests.Add(activeQuests[i]);
                PersistentDataManager.Instance.QuestCompleted(activeQuests[i].QuestID);
                PersistentDataManager.Instance.QuestInactive(activeQuests[i].QuestID);
                activeQuests.RemoveAt(i);
            }

            if (indexes.Count > 0)
            {
                return true;
            }

            return false;
        }

        return false;
    }

    public void GotGold(int amount)
    {
        if (ingame)
        {
            foreach (Quest q in activeQuests)
            {
                if (q.Type == Quest.QuestType.Gold)
                {
                    q.CurrentAmount += amount;
                    if (q.Duration > 0 && q.Timer <= 0)
                    {
                        q.Timer = q.Duration;
                    }
                    if (q.MultiRun)
                    {
                        PersistentDataManager.Instance.UpdateActiveQuest(q.QuestID, q.CurrentAmount);
                    }
                }
            }

            CheckForCompletedQuests();
        }
    }

    public void GotDistance(float amount)
    {
        if (ingame)
        {
            foreach (Quest q in activeQuests)
            {
                if (q.Type == Quest.QuestType.Distance)
                {
                    // Fractions build up until at least 1, then the whole part is added and the
                    // remainder dropped: 0.6 + 0.7 = 1.3 adds 1 and discards 0.3.
                    q.AccumulateDistance += amount;
                    if (q.AccumulateDistance >= 1)
                    {
                        q.CurrentAmount += (int)q.AccumulateDistance;
                        q.AccumulateDistance = 0;

                        if (q.Duration > 0 && q.Timer <= 0)
                        {
                            q.Timer = q.Duration;
                        }
                    }
                    // Saved on every call, even when no whole unit was added.
                    if (q.MultiRun)
                    {
                        PersistentDataManager.Instance.UpdateActiveQuest(q.QuestID, q.CurrentAmount);
                    }
                }
            }

            CheckForCompletedQuests();
        }
    }

    public void GotGodMode()
    {
        if (ingame)
        {
            foreach (Quest q in activeQuests)
            {
                if (q.Type == Quest.QuestType.GodMode)
                {
                    // Each call counts as one god mode for every matching quest.
                    q.CurrentAmount++;
                    if (q.Duration > 0 && q.Timer <= 0)
                    {
                        q.Timer = q.Duration;
                    }
                    if (q.MultiRun)
                    {
                        PersistentDataManager.Instance.UpdateActiveQuest(q.QuestID, q.CurrentAmount);
                    }
                }
            }

            CheckForCompletedQuests();
        }
    }
}
