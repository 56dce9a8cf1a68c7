/*
 * Shows and handles a paid cancel button for one of the first two active quests. Start prices the
 * cancel from that quest's gold reward times the scoreboard's cancel cost factor. It turns the
 * "Active" child on only when the player's gold covers the price, and writes the price into the
 * "Value" child. OnMouseDown charges the gold, plays the "CancelEffect" particles and waits a
 * second. It then moves the quest to the completed list, removes it from the active list and
 * re-runs Start on the managers and on both cancel buttons, so prices and displays match the
 * shorter list.
 */
using UnityEngine;
using System.Collections;

public class CancelQuestButton : MonoBehaviour {
	
	/// <summary>
	/// int.MaxValue marks an empty slot: gold can never reach it, so the button stays inactive.
	/// </summary>
	int moneyNeeded = int.MaxValue;
	public enum CancelType
	{
		Quest1,
		Quest2
	}
	public CancelType quest;
	
	bool allowCancel = false;
	// Use this for initialization
	public void Start () {
		moneyNeeded = int.MaxValue;
		allowCancel = false;
		System.Collections.Generic.List<Quest> aQuests = new System.Collections.Generic.List<Quest>();
		aQuests = MonoSingleton<QuestManager>.Instance.ActiveQuests;
		// Example: GoldOnComplete 200 and factor 0.5 give a price of 100; the int cast drops any
		// fraction.
		if(quest == CancelType.Quest1 && aQuests.Count>0)
			moneyNeeded = (int)(aQuests[0].GoldOnComplete * MonoSingleton<ScoreboardQuestGUI>.Instance.CancelCostFactor);
		else if(quest == CancelType.Quest2 && aQuests.Count>1)
			moneyNeeded = (int)(aQuests[1].GoldOnComplete * MonoSingleton<ScoreboardQuestGUI>.Instance.CancelCostFactor);
		
		foreach(Transform child in transform){
			if(child.name == "Active"){
				if(MonoSingleton<PersistentDataManager>.Instance.Gold>=moneyNeeded){
					child.gameObject.SetActive(true);
					allowCancel = true;
				}
				else{
					child.gameObject.SetActive(false);
				}
			}
			if(child.name == "Value"){
				child.GetComponent<TextMesh>().text = moneyNeeded.ToString();
			}
		}
		
	}
	
	IEnumerator OnMouseDown(){
		MonoSingleton<SoundManager>.Instance.Play ("Button");
		// Gold is checked again because it may have changed since Start set allowCancel.
		if(allowCancel && MonoSingleton<PersistentDataManager>.Instance.Gold>=moneyNeeded){
			allowCancel = false;
			MonoSingleton<PersistentDataManager>.Instance.Gold -= moneyNeeded;
			
			foreach(Transform child in transform){
				if(child.name == "CancelEffect"){
					child.particleSystem.Play();
				}
			}
			
			// The one-second wait lets the cancel particles play before the quest is removed.
			yield return new WaitForSeconds(1.0f);
			int questIdx = 0;
			
			if(quest == CancelType.Quest1)
				questIdx = (int)0;
			else 
				questIdx = (int)1;
			
			MonoSingleton<FLManager>.Instance.LogEvent("Quest " + MonoSingleton<QuestManager>.Instance.activeQuests[questIdx].QuestID 
				+ " canceled");
			
			MonoSingleton<SocialManager>.Instance.ReportAchievement(MonoSingleton<QuestManager>.Instance.activeQuests[questIdx].Achievement);
			MonoSingleton<QuestManager>.Instance.completedQuests.Add(MonoSingleton<QuestManager>.Instance.activeQuests[questIdx]);
			MonoSingleton<PersistentDataManager>.Instance.QuestCompleted(MonoSingleton<QuestManager>.Instance.activeQuests[questIdx].QuestID);
			MonoSingleton<PersistentDataManager>.Instance.QuestInactive(MonoSingleton<QuestManager>.Instance.activeQuests[questIdx].QuestID);
			// Removal comes after every read of activeQuests[questIdx]; once Quest1 is removed,
			// the former second quest moves to index 0.
			MonoSingleton<QuestManager>.Instance.activeQuests.RemoveAt((int)questIdx);
			MonoSingleton<QuestManager>.Instance.Start();
			MonoSingleton<ScoreboardQuestGUI>.Instance.Start();
			
			// Both buttons are refreshed because the removal shifts which quest each slot points
			// at.
			GameObject q1 = GameObject.Find("CancelQuest1");
			if(q1 != null){
				CancelQuestButton c1 = q1.GetComponent<CancelQuestButton>();
				if(c1 != null){
					c1.Start();
				}
			}
			
			GameObject q2 = GameObject.Find("CancelQuest2");
			if(q2 != null){
				CancelQuestButton c2 = q2.GetComponent<CancelQuestButton>();
				if(c2 != null){
					c2.Start();
				}
			}			
		}
	}
}
