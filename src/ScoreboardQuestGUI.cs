/*
 * Shows up to two quests in two fixed slots: the quests completed this level on the Score scene,
 * otherwise QuestManager's active quests. Start picks the list, sets the title, and for each slot
 * shows or hides it and builds its icon and status text through GetQuestInfo. Start runs again on
 * enable and from GetNewQuests. CheckQuest1 and CheckQuest2 show a slot's check mark once, with
 * sound and particles. On the Score scene, SwapQuests animates the tab out, and GetNewQuests
 * refills it with newly drawn quests and animates it back in.
 */
using UnityEngine;

public class ScoreboardQuestGUI : MonoSingleton<ScoreboardQuestGUI>
{
    public TextMesh questsTitle;

    public string activeQuestsTitle    = "Active Quests";

    public string completedQuestsTitle = "Completed Quests";

    public GameObject quest1;
    public GameObject quest1GreenBorder;
    public GameObject quest1Check;
    public GameObject quest2;
    public GameObject quest2GreenBorder;
    public GameObject quest2Check;

	public Vector3 statusTextOffset = new Vector3(0, 0.4f, -0.6f);

    public float cancelCostFactor = 10;

    /// <summary>
    /// A slot already checked, or with no quest, ignores CheckQuest calls, so the check sound plays
    /// at most once per slot per Start.
    /// </summary>
    private bool quest1Checked;
    private bool quest2Checked;
    private bool useCompletedQuests = false;
    /// <summary>
    /// Records that the leave animation ran, so GetNewQuests plays the enter animation only after
    /// it.
    /// </summary>
    private bool swapAnimationPlayed = false;

    public string preStatus  = "LOC_QUEST_STATUS_PRE";
    public string postStatus = "LOC_QUEST_STATUS_POST";

    private void OnLevelWasLoaded(int level)
    {
        if (Application.loadedLevelName == "Score")
        {
            // The Score scene shows completed quests; every other scene shows active ones.
            useCompletedQuests = true;
        }
        else
        {
            useCompletedQuests = false;
        }
    }

    public void Start()
    {
		var quests = new System.Collections.Generic.List<Quest>();
        if (useCompletedQuests)
        {
            quests = PersistentDataManager.Instance.LevelCompletedQuests;
            questsTitle.text = completedQuestsTitle;
        }
        else
        {
            quests = QuestManager.Instance.ActiveQuests;
            
            if (questsTitle != null)
            {
                questsTitle.text = activeQuestsTitle;
            }
        }

        // -- Switching language transition

        if (questsTitle != null)
        {
            LocaliseText locText = questsTitle.GetComponent<LocaliseText>();
            if (locText != null)
            {
                // Calls LocaliseText.Start again so it processes the title text just assigned.
                locText.Start();
            }
        }

        // -- Displaying quests
        if (quests.Count >= 1)
        {
            quest1.SetActive(true);
            GetQuestInfo(quests[0], quest1);
            if (useCompletedQuests)
            {
                // On the Score scene the green border marks a completed slot; elsewhere it is
                // hidden if present.
                quest1GreenBorder.SetActive(true);
            }
            else
            {
                if (quest1GreenBorder != null)
                {
                    quest1GreenBorder.SetActive(false);
                }
            }

            if (quest1Check != null)
            {
                quest1Check.SetActive(false);
            }

            quest1Checked = false;
        }
        else
        {
            quest1.SetActive(false);
            // An empty slot is marked checked so CheckQuest1 does nothing for it.
            quest1Checked = true;
        }

        if (quests.Count >= 2)
        {
            quest2.SetActive(true);
            GetQuestInfo(quests[1], quest2);
            if (useCompletedQuests)
            {
                quest2GreenBorder.SetActive(true);
            }
            else
            {
                if (quest2GreenBorder != null)
                {
                    quest2GreenBorder.SetActive(false);
                }
            }

            if (quest2Check != null)
            {
                quest2Check.SetActive(false);
            }

            quest2Checked = false;
        }
        else
        {
            quest2.SetActive(false);
            quest2Checked = true;
        }
    }

    private void OnEnable()
    {
        if (Application.loadedLevelName == "Score")
        {
            useCompletedQuests = true;
        }
        else
        {
            useCompletedQuests = false;
        }
        // Unity also calls Start after the first enable, so the first showing builds the slots
        // twice.
        Start();
    }

    /// <summary>
    /// Fills one slot: swaps its Icon child for the quest's icon, sets the title, and for
    /// unfinished multi-run quests outside the Score view adds or updates a text with the amount
    /// still needed.
    /// </summary>
    private void GetQuestInfo(Quest q, GameObject go)
    {
        // Does this quest have an distance and a current amount? Then draw the amounts

        string statusTextMeshName = q.QuestID + "status";

        // Icon
        GameObject icon = null;
        // The quest's own Icon takes precedence over the type icon from QuestManager.
        if (q.Icon != null)
        {
            icon = Instantiate(q.Icon) as GameObject;
        }
        else if (q.Type == Quest.QuestType.Distance)
        {
            icon = Instantiate(QuestManager.Instance.DistanceIcon) as GameObject;
        }
        else if (q.Type == Quest.QuestType.GodMode)
        {
            icon = Instantiate(QuestManager.Instance.GodIcon) as GameObject;
        }
        else if (q.Type == Quest.QuestType.Gold)
        {
            icon = Instantiate(QuestManager.Instance.GoldIcon) as GameObject;
        }
        else if (q.Type == Quest.QuestType.Kill)
        {
            icon = Instantiate(QuestManager.Instance.KillIcon) as GameObject;
        }
        else if (q.Type == Quest.QuestType.RageLevel)
        {
            icon = Instantiate(QuestManager.Instance.RageIcon) as GameObject;
        }
        // Runs before the new icon is named and parented, so only earlier icons are destroyed.
        foreach (Transform child in go.transform)
        {
            if (child.name == "Icon")
            {
                Destroy(child.gameObject);
            }
        }
        Vector3 p = go.transform.position;
        // The icon sits 0.1 toward negative z from the slot.
        p.z -= 0.1f;
        icon.transform.position = p;
        icon.name = "Icon";
        icon.transform.parent = go.transform;

        TextMesh[] texts = go.GetComponentsInChildren<TextMesh>();
        foreach (TextMesh text in texts)
        {
            if (text.gameObject.name == "title")
            {
                text.text = q.Title;
                text.GetComponent<LocaliseText>().Start();
            }
			// Only original status needed
			if (text.gameObject.name.Length >= 6 && text.gameObject.name.Substring(text.gameObject.name.Length - 6) == "status" && text.gameObject.name != statusTextMeshName)
            {
                // The length check keeps Substring from throwing on short names. A status text for
                // another quest ID is destroyed, so a reused slot loses the old count; e.g. for
                // QuestID 7, "7status" stays and "3status" goes.
                Destroy(text.gameObject);
            }
        }

        // Only unfinished multi-run quests in the active view get a remaining-amount text.
        if (!useCompletedQuests &&
            q.MultiRun &&
            q.CurrentAmount < q.Amount)
        {
            // If the text already exists, it is updated in the Level scene and left as it is
            // elsewhere; either way no second one is made.
            foreach (Transform child in go.transform)
            {
                if (child.gameObject.name == statusTextMeshName)
                {
                    // already added quest number, if level just update
                    if (Application.loadedLevelName == "Level")
                    {
                        TextMesh distance = child.GetComponent<TextMesh>();
                        distance.text = (q.Amount - q.CurrentAmount).ToString();
                    }
                    return;
                }
            }

            GameObject status = VisibilityHelper.CreateEmptyTextMesh();
            status.name = statusTextMeshName;
            TextMesh text = status.GetComponent<TextMesh>();
            text.alignment = TextAlignment.Center;
            text.anchor = TextAnchor.MiddleCenter;
            text.text = string.Empty;

            // Add localisation prefix
            if (this.preStatus != string.Empty)
            {
                string pre = MonoSingleton<LocalisationManager>.Instance.LocalisedText(this.preStatus);
                // An empty or INVALID lookup adds no line, leaving just the number.
                if (pre != string.Empty && pre != "INVALID")
                {
                    text.text += pre;
                    text.text += "\n";
                }
            }
            // E.g. Amount 50 and CurrentAmount 20 show 30 between the prefix and suffix lines.
            text.text += (q.Amount - q.CurrentAmount).ToString();

            // Add localisation suffix
            if (this.postStatus != string.Empty)
            {
                string post = MonoSingleton<LocalisationManager>.Instance.LocalisedText(this.postStatus);
                if (post != string.Empty && post != "INVALID")
                {
                    text.text += "\n";
                    text.text += post;
                }
            }

            status.transform.parent = go.transform;

			Vector3 pos = go.transform.position;
			Vector3 effectivateOffset = this.statusTextOffset;
			// The offset is scaled per axis by the slot's local scale: the default (0, 0.4, -0.6)
			// on a slot scaled 2 gives (0, 0.8, -1.2).
			effectivateOffset.x *= go.transform.localScale.x;
			effectivateOffset.y *= go.transform.localScale.y;
			effectivateOffset.z *= go.transform.localScale.z;
			pos += effectivateOffset;
            status.transform.position = pos;
        }
    }

    public void CheckQuest1()
    {
        if (!quest1Checked)
        {
            SoundManager.Instance.Play("QuestCompleted");
            quest1Check.SetActive(true);
            quest1Checked = true;

            foreach (ParticleSystem p in quest1Check.GetComponentsInChildren<ParticleSystem>())
            {
                p.Play();
            }
        }
    }

    public void CheckQuest2()
    {
        if (!quest2Checked)
        {
            SoundManager.Instance.Play("QuestCompleted");
            quest2Check.SetActive(true);
            quest2Checked = true;

            foreach (ParticleSystem p in quest2Check.GetComponentsInChildren<ParticleSystem>())
            {
                p.Play();
            }
        }
    }

    public void SwapQuests()
    {
        // Acts only on the Score scene while completed quests are shown.
        if (Application.loadedLevelName == "Score" && useCompletedQuests)
        {
            swapAnimationPlayed = true;
            questsTitle.transform.parent.animation.Play("QuestsTabLeave");
        }
    }

    public void GetNewQuests()
    {
        // The order matters: the view switches to active quests and QuestManager draws new ones
        // before Start rebuilds the slots.
        useCompletedQuests = false;
        QuestManager.Instance.Start();
        Start();
        if (swapAnimationPlayed)
        {
            swapAnimationPlayed = false;
            questsTitle.transform.parent.animation.Play("QuestsTabEnter");
        }
    }

    public float CancelCostFactor
    {
        get { return cancelCostFactor; }
    }
}
