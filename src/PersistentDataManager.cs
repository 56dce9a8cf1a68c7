/*
 * Holds progress that outlives scenes: gold, upgrade levels, unlocked bosses, quest lists and
 * settings, read from EncryptedPlayerPrefs in Init and written back on quit, pause and loading the
 * Score scene. Per-run values (level gold, distance, quests completed this run, unlocked enemies)
 * are reset when the Level scene loads and banked by LevelEnded. Bosses and completed quests are
 * kept as names each followed by '|', active quests as 'name-amount|' entries, and all are
 * searched by splitting. Booleans are saved as 1 or 0.
 */
using UnityEngine;
using System.Collections.Generic;

public class PersistentDataManager : MonoSingleton<PersistentDataManager>{



	/// <summary>
	/// Each boss name is followed by '|'; BossUnlocked appends, BossAlreadyUnlocked searches.
	/// </summary>
	private string unlockedBosses = string.Empty;
	/// <summary>
	/// Entries take the form name-amount followed by '|'; QuestInactive removes one by its
	/// character offset.
	/// </summary>
	private string activeQuests = string.Empty;
	private string completedQuests = string.Empty;
	
	/// <summary>
	/// Quests finished during the current run; LevelEnded adds each one's GoldOnComplete.
	/// </summary>
	private List<Quest> levelCompletedQuests = new List<Quest>();
	
	public int gold;
	/// <summary>
	/// Gold earned this run, banked into gold by LevelEnded.
	/// </summary>
	private int levelGold;
	
	private float distance;
	
	private List<GameObject> unlockedEnemies = new List<GameObject>();
	
	
	private int attackLevel;
	private int healthLevel;
	private int agilityLevel;
	private int rageRatioLevel;
	private int rageDecayLevel;
	private int maxRageLevel;
	private int bigLootLevel;
	private int moreLootLevel;
	
	/// <summary>
	/// The setter ignores values not above the current one.
	/// </summary>
	private int zoneChanges;
	
	
	private bool comingFromMenu = false;
	
	//score
	private bool godBarInfoShown = false;
	/// <summary>
	/// Starts at 0 in each Init instead of being read back; the setter only raises it, and
	/// OnApplicationQuit submits it to SocialManager.
	/// </summary>
	private int highscore;
	
	private bool finalThemeSpawned;
	
	private bool music = true;
	private bool sounds = true;
	
	private int startTheme;
	
	private int lowestQuestLevel;
	
	public bool doubleGold = false;
	
	
	/// <summary>
	/// Boss name staged by PrepareBossUnlock for BossUnlocked; empty means nothing is staged.
	/// </summary>
	private string unlockBoss = string.Empty;
	
	private bool vallhallaReached = false;
	
	private int menuMusicPos;
	
	
	private bool boughtStuff = false;
	
	
	private bool comingFromTutorial = false;
	
	
	
	
	
	/// <summary>
	/// Keys are set before any read; each value falls back to its default when absent, with music
	/// and sounds defaulting to on.
	/// </summary>
	public override void Init(){
		DontDestroyOnLoad( gameObject );
		
		EncryptedPlayerPrefs.keys = new string[5];
		EncryptedPlayerPrefs.keys[0] = "KEY_PLACEHOLDER_1";
		EncryptedPlayerPrefs.keys[1] = "KEY_PLACEHOLDER_2";
		EncryptedPlayerPrefs.keys[2] = "KEY_PLACEHOLDER_3";
		EncryptedPlayerPrefs.keys[3] = "KEY_PLACEHOLDER_4";
		EncryptedPlayerPrefs.keys[4] = "KEY_PLACEHOLDER_5";
		
		gold = EncryptedPlayerPrefs.GetInt("g", 0);
		attackLevel = EncryptedPlayerPrefs.GetInt("a", 0);
		healthLevel = EncryptedPlayerPrefs.GetInt("h", 0);
		agilityLevel = EncryptedPlayerPrefs.GetInt("ag", 0);
		rageRatioLevel = EncryptedPlayerPrefs.GetInt("rr", 0);
		rageDecayLevel = EncryptedPlayerPrefs.GetInt("r", 0);
		maxRageLevel = EncryptedPlayerPrefs.GetInt("m", 0);
		bigLootLevel = EncryptedPlayerPrefs.GetInt("b", 0);
		moreLootLevel = EncryptedPlayerPrefs.GetInt("ml", 0);
		
		unlockedBosses = EncryptedPlayerPrefs.GetString("ub", string.Empty);
		
		zoneChanges = EncryptedPlayerPrefs.GetInt("zc", 0);
		
		activeQuests = EncryptedPlayerPrefs.GetString("aq", string.Empty);
		completedQuests = EncryptedPlayerPrefs.GetString("cq", string.Empty);
		
		
		
		//score
		int gbi = EncryptedPlayerPrefs.GetInt("gbi", 0);
		// Any nonzero stored value reads as true.
		if(gbi == 0){//0 = false | 1 = true
			godBarInfoShown = false;
		}
		else{
			godBarInfoShown = true;
		}

		int fts = EncryptedPlayerPrefs.GetInt("fts", 0);
		if(fts == 0){//0 = false | 1 = true
			finalThemeSpawned = false;
		}
		else{
			finalThemeSpawned = true;
		}

		
		int m = EncryptedPlayerPrefs.GetInt("mu", 1);
		if(m == 0){//0 = false | 1 = true
			music = false;
		}
		else{
			music = true;
		}
		
		int s = EncryptedPlayerPrefs.GetInt("s", 1);
		if(s == 0){//0 = false | 1 = true
			sounds = false;
		}
		else{
			sounds = true;
		}
		
		highscore = 0;
		
		startTheme = EncryptedPlayerPrefs.GetInt("st", 0);
		
		lowestQuestLevel = EncryptedPlayerPrefs.GetInt("lql", 0);
		
		int doub = EncryptedPlayerPrefs.GetInt("dg", 0);
		if(doub == 0){//0 = false | 1 = true
			doubleGold = false;
		}
		else{
			doubleGold = true;
		}
		
		
		int stu = EncryptedPlayerPrefs.GetInt("bs", 0);
		if(stu == 0){//0 = false | 1 = true
			boughtStuff = false;
		}
		else{
			boughtStuff = true;
		}
		
		SocialManager.Instance.GetHighscore();
		
		
	}
	
	/// <summary>
	/// Deletes all PlayerPrefs, clears per-run state, then reruns Init so every saved field returns
	/// to its default.
	/// </summary>
	public void ResetGame(){
		PlayerPrefs.DeleteAll();
		
		
		levelGold = 0;
		distance = 0;
		levelCompletedQuests = new List<Quest>();
		
		unlockedEnemies = new List<GameObject>();
		
		comingFromMenu = false;
		
		vallhallaReached = false;
		
		menuMusicPos = 0;
		
		
		Init();
	}
	
	
	/// <summary>
	/// Writes the same keys Init reads, booleans as 1 or 0, then calls PlayerPrefs.Save and submits
	/// the highscore.
	/// </summary>
	void OnApplicationQuit(){
		EncryptedPlayerPrefs.SetInt("g", gold);
		EncryptedPlayerPrefs.SetInt("a", attackLevel);
		EncryptedPlayerPrefs.SetInt("h", healthLevel);
		EncryptedPlayerPrefs.SetInt("ag", agilityLevel);
		EncryptedPlayerPrefs.SetInt("rr", rageRatioLevel);
		EncryptedPlayerPrefs.SetInt("r", rageDecayLevel);
		EncryptedPlayerPrefs.SetInt("m", maxRageLevel);
		EncryptedPlayerPrefs.SetInt("b", bigLootLevel);
		EncryptedPlayerPrefs.SetInt("ml", moreLootLevel);
		
		EncryptedPlayerPrefs.SetString("ub", unlockedBosses);
		
		EncryptedPlayerPrefs.SetInt("zc", zoneChanges);
		
		EncryptedPlayerPrefs.SetString("aq", activeQuests);
		EncryptedPlayerPrefs.SetString("cq", completedQuests);
		
		int god;
		if(godBarInfoShown){
			god = 1;
		}
		else{
			god = 0;
		}
		EncryptedPlayerPrefs.SetInt("gbi", god);
		
		int best;
		if(finalThemeSpawned){
			best = 1;
		}
		else{
			best = 0;
		}
		EncryptedPlayerPrefs.SetInt("fts", best);
		
		int now;
		if(music){
			now = 1;
		}
		else{
			now = 0;
		}
		EncryptedPlayerPrefs.SetInt("mu", now);
		
		int s;
		if(sounds){
			s = 1;
		}
		else{
			s = 0;
		}
		EncryptedPlayerPrefs.SetInt("s", s);
		
		EncryptedPlayerPrefs.SetInt("st", startTheme);
		
		EncryptedPlayerPrefs.SetInt("lql", lowestQuestLevel);
		
		
		int doub;
		if(doubleGold){
			doub = 1;
		}
		else{
			doub = 0;
		}
		EncryptedPlayerPrefs.SetInt("dg", doub);
		
		
		int stu;
		if(boughtStuff){
			stu = 1;
		}
		else{
			stu = 0;
		}
		EncryptedPlayerPrefs.SetInt("bs", stu);
		
		
		PlayerPrefs.Save();
		
		
		SocialManager.Instance.SetHighscore(highscore);
	}
	
	void OnApplicationPause(){
		OnApplicationQuit();
	}
	
	
	/// <summary>
	/// Loading Level clears the run's state; loading Score saves everything.
	/// </summary>
	void OnLevelWasLoaded(int lvl){
		vallhallaReached = false;
		
		if(Application.loadedLevelName == "Level"){
			
			levelGold = 0;
			distance = 0;
			levelCompletedQuests = new List<Quest>();
			
			unlockedEnemies = new List<GameObject>();
			
		}
		else if(Application.loadedLevelName == "Score"){
			OnApplicationQuit();
		}
	}
	
	public void PrepareBossUnlock(string boss){
		unlockBoss = boss;
	}
	
	/// <summary>
	/// Appends the staged boss once, clears the stage and adds the current theme's unlockable enemy
	/// to this run's list; a staged boss that is already unlocked stays staged.
	/// </summary>
	public void BossUnlocked(){
		if(unlockBoss != string.Empty){
			if(!BossAlreadyUnlocked(unlockBoss)){
				unlockedBosses += unlockBoss + "|";
				unlockBoss = string.Empty;
				
				GameObject o = ThemeManager.Instance.CurrentTheme.GetComponent<SpawnManager>().GetUnlockableEnemy();
				if(o != null){
					unlockedEnemies.Add(o);
				}
				
			}
		}
	}
	
	public bool BossAlreadyUnlocked(string boss){
		// Exact, case-sensitive match against each '|'-separated name.
		string[] strs = unlockedBosses.Split("|"[0]);
		
		foreach(string str in strs){
			if(str.Equals(boss)){
				return true;
			}
		}
		return false;
	}
	
	public bool QuestAlreadyCompleted(string quest){		
		string[] strs = completedQuests.Split("|"[0]);
		foreach(string str in strs){
			if(str.Equals(quest)){
				return true;
			}
		}
		return false;
	}
	
	public void QuestCompleted(string quest){		
		if(!QuestAlreadyCompleted(quest)){
			completedQuests += quest + "|";		
		}
		
	}
	
	/// <summary>
	/// Returns the amount text after '-', or empty if the quest is not active; e.g.
	/// "kill-3|run-10|" with "run" gives "10".
	/// </summary>
	public string QuestAlreadyActive(string quest){		
		string  foundQuestAmout = string.Empty;

		
		string[] strs = activeQuests.Split("|"[0]);
		foreach(string str in strs){
			string[] quests = str.Split("-"[0]);
			
			
			if(quests[0].Equals(quest)){
				foundQuestAmout = quests[1];
				break;
			}
		}
		return foundQuestAmout;
	}
	
	public void QuestActive(string quest, int amount){		
		if( QuestAlreadyActive(quest) == string.Empty){
			activeQuests += quest + "-" + amount + "|";		
		}
		
	}
	
	
	/// <summary>
	/// The entry is removed and appended again, so the quest moves to the end of the string.
	/// </summary>
	public void UpdateActiveQuest(string quest, int amount){
		QuestInactive(quest);
		QuestActive(quest, amount);
	}
	
	
	
	
	/// <summary>
	/// Sums earlier entries' lengths plus one per '|' to find the entry's offset, then removes it
	/// with its separator: "kill-3|run-10|" and "run" give del 7 and temp 7, leaving "kill-3|".
	/// </summary>
	public void QuestInactive(string quest){		
		
		int del = 0;
		int temp = 0;
		string[] strs = activeQuests.Split("|"[0]);
		foreach(string str in strs){
			
			
			
			
			string[] quests = str.Split("-"[0]);
			
			if(quests[0].Equals(quest)){
				
				temp = str.Length + 1;
				break;
				
			}
			del += str.Length + 1; 
		}

		// When nothing matches, del ends at least at the string's length, so nothing is removed.
		if( del < activeQuests.Length ){
			activeQuests = activeQuests.Remove(del, temp);
		}
		
	}

	
	/// <summary>
	/// Banks a run of the Level scene: its gold, doubled with DoubleGold, plus the gold of the quests it completed.
	/// </summary>
	public void LevelEnded(){
		// Has no effect outside the Level scene.
		if(Application.loadedLevelName != "Level") return;
		// Example: levelGold 30 with DoubleGold on banks 60.
		gold += doubleGold ? levelGold * 2 : levelGold;
		foreach(Quest q in levelCompletedQuests){
			gold += q.GoldOnComplete;
		}
		// Highscore only rises, so a shorter run leaves it unchanged; the fraction of distance is
		// dropped.
		Highscore = (int)distance;
	}
	
	public int Gold{
		get{ return gold; }
		set{ gold = value; }
	}
	
	public int AgilityLevel{
		get{ return agilityLevel; }
		set{ agilityLevel = value; }
	}
	
	public int RageRatioLevel{
		get{ return rageRatioLevel; }
		set{ rageRatioLevel = value; }
	}
	
	public int AttackLevel{
		get{ return attackLevel; }
		set{ attackLevel = value; }
	}
	
	public int HealthLevel{
		get{ return healthLevel; }
		set{ healthLevel = value; }
	}
	
	public int BigLootLevel{
		get{ return bigLootLevel; }
		set{ bigLootLevel = value; }
	}
	
	public int MaxRageLevel{
		get{ return maxRageLevel; }
		set{ maxRageLevel = value; }
	}
	
	public int MoreLootLevel{
		get{ return moreLootLevel; }
		set{ moreLootLevel = value; }
	}
	
	public int RageDecayLevel{
		get{ return rageDecayLevel; }
		set{ rageDecayLevel = value; }
	}
	
	
	public float Distance{
		get{ return distance; }
		set{ distance = value; }
	}
	
	public int LevelGold{
		get{ return levelGold; }
		set{ levelGold = value; }
	}
	
	public int ZoneChanges{
		get{ return zoneChanges; }
		// Only increases; smaller values are ignored.
		set{ if(value > zoneChanges){ zoneChanges = value; } }
	}
	
	
	
	public bool ComingFromMenu{
		get{ return comingFromMenu; }
		set{ comingFromMenu = value; }
	}
	
	
	
	public List<Quest> LevelCompletedQuests{
		get{ return levelCompletedQuests; }
		set{ levelCompletedQuests = value; }
	}
	
	
	public bool GodBarInfoShown{
		get{ return godBarInfoShown; }
		set{ godBarInfoShown = value; }
	}
	
	
	/// <summary>
	/// Returns the live list; loading Level replaces it with a new one rather than clearing it.
	/// </summary>
	public List<GameObject> UnlockedEnemies{
		get{ return unlockedEnemies; }
	}
	
	
	public int Highscore{
		get{ return highscore; }
		// Only raised: values not above the current highscore are ignored.
		set{ if(value > highscore){ highscore = value; } }
	}
	
	
	
	public bool FinalThemeSpawned{
		get{ return finalThemeSpawned; }
		set{ finalThemeSpawned = value; }
	}
	 
	
	
	public bool Music{
		get{ return music; }
		set{ music = value; }
	}
	
	public bool Sounds{
		get{ return sounds; }
		set{ sounds = value; }
	}
	
	
	public int StartTheme{
		get{ return startTheme; }
		set{ startTheme = value; }
	}
	
	
	public int LowestQuestLevel{
		get{ return lowestQuestLevel; }
		set{ lowestQuestLevel = value; }
	}
	
	public bool DoubleGold{
		get{ return doubleGold; }
		set{ doubleGold = value; }
	}
	
	public bool VallhallaReached{
		get{ return vallhallaReached; }
		set{ vallhallaReached = value; }
	}
	
	
	public int MenuMusicPos{
		get{ return menuMusicPos; }
		set{ menuMusicPos = value; }
	}
	
	
	public bool BoughtStuff{
		get{ return boughtStuff; }
		set{ boughtStuff = value; }
	}
	
	
	public bool ComingFromTutorial{
		get{ return comingFromTutorial; }
		set{ comingFromTutorial = value; }
	}
}
