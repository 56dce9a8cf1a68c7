/*
 * Awards its amount as gold or health when DropLoot is called.
 */
using UnityEngine;

public class Loot : MonoBehaviour {
	public enum LootType { gold, hp };
	
	public int amount = 50; //how much gold should be awarded or health should
	//be restored
	
	public LootType type;
	
	public void DropLoot(){
		if (type == LootType.gold)
		{
			int gold = amount;
			// Gold compounds once per BigLootLevel with rounding at each step: 50 with LootStep
			// 0.2 at level 2 becomes 60, then 72.
			for (int i = 0; i < MonoSingleton<PersistentDataManager>.Instance.BigLootLevel; i++) {
				gold += Mathf.RoundToInt( gold * MonoSingleton<GameManager>.Instance.LootStep);
			}
			// The gold is banked into the level total and also counted for quests, shown as a
			// message and played as a sound.
			MonoSingleton<PersistentDataManager>.Instance.LevelGold += gold;
			MonoSingleton<QuestManager>.Instance.GotGold(gold);
			MonoSingleton<GuiManager>.Instance.ShowGoldLootMessage(gold);
			MonoSingleton<SoundManager>.Instance.Play("Gold");
		}else if (type == LootType.hp){
			// Health goes to the player whatever mob dropped it, and it stays subject to the
			// player's health cap.
			MonoSingleton<MovementManager>.Instance.PlayerMob.IncreaseHealth(amount);
			MonoSingleton<GuiManager>.Instance.ShowHealthLootMessage(LootMessage.LootMessageType.Health, amount);			
		}
	}
}
