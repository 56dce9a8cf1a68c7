/*
 * Serializable data record for one quest: ID, title, type, target amount, gold reward, achievement
 * IDs, icon and behaviour flags, each behind a plain get/set property. CurrentAmount and Timer
 * hold progress. The quest GUI shows Amount minus CurrentAmount as the count still needed.
 * CancelQuestButton prices a cancel from GoldOnComplete. accumulateDistance and timerStarted are
 * private and lack SerializeField, so Unity does not save them and they start at zero and false in
 * every loaded instance.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class Quest
{
	/// <summary>
	/// questID and title are public, so Unity serializes them without SerializeField;
	/// HideInInspector only hides them from the editor.
	/// </summary>
	[HideInInspector] public string questID = string.Empty;
	[HideInInspector] public string title = string.Empty;

	public string Title
	{
		set { title = value; }
		get { return title; }
	}
	
	[HideInInspector] [SerializeField] QuestType type;
	public enum QuestType
	{
		Kill,
		Distance,
		Gold,
		RageLevel,
		GodMode
	};
	
	public QuestType Type
	{
		set { type = value; }
		get { return type; }
	}
	
	[SerializeField]
	[HideInInspector]
	int amount = 1;
	
	public int Amount
	{
		set {amount = value;}
		get {return amount;}
	}
		
	[HideInInspector][SerializeField] bool multiRun = false;
	[SerializeField]
	[HideInInspector]
	private float duration;
	

	public bool MultiRun
	{
		get { return multiRun; }
		set { multiRun = value; }
	}


	public float Duration
	{
		get { return duration; }
		set { duration = value; }
	}
	
	[HideInInspector] [SerializeField] bool resetOnHit = false;
	
	public bool ResetOnHit
	{
		set { resetOnHit = value; }
		get { return resetOnHit; }
	}
	
	/// <summary>
	/// Left at 0, the cancel price for this quest is also 0.
	/// </summary>
	[HideInInspector][SerializeField] int goldOnComplete;
	
	public int GoldOnComplete
	{
		set { goldOnComplete = value; }
		get { return goldOnComplete; }
	}
	
	[SerializeField][HideInInspector] int requiredZoneChanges = 0;
	[SerializeField][HideInInspector] int currentAmount = 0;
	[SerializeField][HideInInspector] float timer = 0;
	/// <summary>
	/// Target objects are kept as a list, so a quest can name several.
	/// </summary>
	[HideInInspector] [SerializeField] List<GameObject> target = new List<GameObject>();

	public List<GameObject> Target
	{
		set { target = value; }
		get { return target; }
	}
	
	public int CurrentAmount
	{
		get { return currentAmount; }
		set { currentAmount = value; }
	}
	
	public float Timer
	{
		get { return timer; }
		set { timer = value; }
	}
	
	public int RequiredZoneChanges{
		get { return requiredZoneChanges; }
		set {requiredZoneChanges = value; }
	}
	
	float accumulateDistance = 0;
	
	public float AccumulateDistance{
		get { return accumulateDistance; }
		set { accumulateDistance = value; }
	}
	
	bool timerStarted = false;
	
	public bool TimerStarted{
		get { return timerStarted; }
		set { timerStarted = value; }
	}
	
	[SerializeField][HideInInspector] bool holdLevel = false;
	public bool HoldLevel{
		get {return holdLevel;}
		set {holdLevel = value;}
	}
	
	[SerializeField][HideInInspector] string achievement = string.Empty;
	
	public string Achievement{
		set{ achievement = value;}
		get{return achievement;}
	}
	
	public string QuestID
	{
		get {return questID;}
		set {questID = value;}
	}
	
	
	[HideInInspector] [SerializeField] GameObject icon;
	
	public GameObject Icon
	{
		set { icon = value; }
		get { return icon; }
	}

	/// <summary>
	/// Kept apart from achievement; CancelQuestButton reports only Achievement.
	/// </summary>
	[SerializeField] [HideInInspector] string androidAchievement = string.Empty;
	public string AndroidAchievement {
		get {
			return androidAchievement;
		}
		set {
			androidAchievement = value;
		}
	}

}
