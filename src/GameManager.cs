/*
 * Holds the run's game-over state and the tuning values that other managers read. Start clamps
 * several tuning fields to 0..1 and computes the god-mode duration. GameOver stops the run once
 * and parks the timer at float.MaxValue. StartGameOverTimer and PlayerSawUnlockedEnemy then
 * alternate until the PersistentDataManager's unlocked list is empty, and only then set the timer
 * to gameOverWaitTime. Update counts that timer down and, once it is negative, ends the level and
 * loads the Score scene.
 */
using System;
using UnityEngine;

public class GameManager : MonoSingleton<GameManager>
{
	[Serializable]
	public class GodModeGroup
	{
        public float neededVictoriesMod = 5;
        public float length = 5;
	}

	[Serializable]
	public class DifficultyGroup
	{
		public int max = 5;
        public float tintReductionPerDifficultyLevel = 0.15f;
    }
	
	[Serializable]
	public class UpgradeGroup
	{
        public int attackStep = 1;
        public float agilityStep = 0.5f;
        public float lootStep = 0.5f;
		public float rageDecayStep = 0.5f;
        public float rageRatioStep = 0.01f;
		public float godLengthStep = 0.5f;
    }

	public enum GameOverType
	{
        RageReachedZero,
        MobReachedZero,
        NotEnoughRage,
        UserCancel
	}

    public GodModeGroup godMode;

	private float gameoverTimer;

	public DifficultyGroup difficulty;
	public int difficultyLevel;
	public UpgradeGroup upgrades;
    public float[] requiredRageForGate;
    public GameObjectStringPair[] newZoneInfo;

	public GameObject noRageInfo;
	public GameObject noGateBashInfo;

	bool running = true;

	float duration = 5;

	public float gameOverWaitTime = 3;

	void Start()
	{
		upgrades.agilityStep = Mathf.Clamp01(upgrades.agilityStep);
		upgrades.lootStep = Mathf.Clamp01(upgrades.lootStep);
		upgrades.rageDecayStep = Mathf.Clamp01(upgrades.rageDecayStep);
		difficulty.tintReductionPerDifficultyLevel = Mathf.Clamp01(difficulty.tintReductionPerDifficultyLevel);

      	// Duration grows with the big-loot level, e.g. length 5, step 0.5 and level 2 give 6
      	// seconds.
      	duration = godMode.length + upgrades.godLengthStep * MonoSingleton<PersistentDataManager>.Instance.BigLootLevel;
        // neededVictoriesMod is clamped to 0..1, so its default of 5 becomes 1.
        godMode.neededVictoriesMod = Mathf.Clamp01(godMode.neededVictoriesMod);
	}

	void Update()
	{
        // While the run is going nothing happens; after GameOver the countdown only reaches zero
        // once the timer has been lowered from float.MaxValue to the wait time.
        if (!running) {
			if(gameoverTimer < 0)
			{
				MonoSingleton<PersistentDataManager>.Instance.LevelEnded();
				MonoSingleton<LoadingManager>.Instance.LoadLevelAsync("Score");
			}

			gameoverTimer -= Time.deltaTime;
        }
	}

	public void GameOver(GameOverType type)
	{
		// Only the first call takes effect, since running is cleared here and never set back in
		// this class.
		if(running)
		{
			running = false;
			// float.MaxValue keeps Update from loading the Score scene until
			// PlayerSawUnlockedEnemy sets a real wait time.
			gameoverTimer = float.MaxValue;

			switch(type)
			{
				case GameOverType.RageReachedZero:
                    MonoSingleton<MovementManager>.Instance.LetLeaderMove = true;
                    GameObject noRage = MonoSingleton<ObjectPool>.Instance.Take(noRageInfo);
                    noRage.transform.position = Camera.main.transform.position;
                    noRage.transform.parent = Camera.main.transform;
                    break;
                case GameOverType.NotEnoughRage:
                    MonoSingleton<MovementManager>.Instance.LetFollowersMove = true;
                    GameObject noBash = MonoSingleton<ObjectPool>.Instance.Take(noGateBashInfo);
                    noBash.transform.position = Camera.main.transform.position;
                    noBash.transform.parent = Camera.main.transform;
					break;
                case GameOverType.UserCancel:
					// A zero wait time makes the scene change follow right after the last unlocked
					// enemy has been seen.
					gameOverWaitTime = 0;
					StartGameOverTimer();
					break;
			}
        }
	}
    /// <summary>
    /// Levels past the end of the table reuse the last entry, e.g. three entries and level 5 read
    /// index 2; the table needs at least one entry.
    /// </summary>
    public float GetRequiredRageForGate()
    {
        if(difficultyLevel < requiredRageForGate.Length)
        {
            return requiredRageForGate[difficultyLevel];
        }
        return requiredRageForGate[requiredRageForGate.Length - 1];
    }

	public void StartGameOverTimer() 
	{
		// Shows and removes the first unlocked enemy; with none left it goes straight on to
		// setting the timer.
		if(MonoSingleton<PersistentDataManager>.Instance.UnlockedEnemies.Count > 0) 
		{
			MonoSingleton<GuiManager>.Instance.ShowUnlockedEnemy(MonoSingleton<PersistentDataManager>.Instance.UnlockedEnemies[0]);
			MonoSingleton<PersistentDataManager>.Instance.UnlockedEnemies.RemoveAt(0);
		}
		else
			PlayerSawUnlockedEnemy();
	}

	public void PlayerSawUnlockedEnemy()
	{
		// If more enemies remain, the next one is shown instead of setting the timer.
		if(MonoSingleton<PersistentDataManager>.Instance.UnlockedEnemies.Count > 0)
		{
			StartGameOverTimer();
			return;
		}

		gameoverTimer = gameOverWaitTime;
	}

	public bool Running
	{
		get
		{
			return running;
		}
	}

    public void ShowNewZoneInfo(string themeName)
    {
        foreach(GameObjectStringPair p in newZoneInfo)
        {
            if(themeName == p.stringValue)
            {
                GameObject i = MonoSingleton<ObjectPool>.Instance.Take(p.gameObject);
                i.transform.position = Camera.main.transform.position;
				i.transform.parent = Camera.main.transform;
                break;
            }
        }
    }

	public float GodModeAfter
	{
		get
		{
			return godMode.neededVictoriesMod;
		}
	}

	public float GodModeDuration
	{
		get
		{
			return duration;
		}
	}

	public int DifficultyLevel
	{
		get
		{
			return difficultyLevel;
		}

		// Only the upper bound is enforced, e.g. max 5 and value 7 store 4; negative values pass
		// through unchanged.
		set
		{
			difficultyLevel = value;

			if(difficultyLevel >= difficulty.max)
				difficultyLevel = difficulty.max - 1;
		}
	}

	public int MaxDifficulty
	{
		get
		{
			return difficulty.max;
		}
	}

	public float AgilityStep
	{
		get
		{
            return upgrades.agilityStep;
		}
	}

	public int AttackStep
	{
		get
		{
			return upgrades.attackStep;
		}
	}

	public float LootStep
	{
		get
		{
			return upgrades.lootStep;
		}
	}
    
    public float RageDecayStep
    {
        get
        {
			return upgrades.rageDecayStep;
		}
	}
    
	public float RageRatioStep
	{
		get
		{
            return upgrades.rageRatioStep;
		}
	}
    
    public float TintReductionPerDifficultyLevel
    {
        get
        {
            return difficulty.tintReductionPerDifficultyLevel;
        }
    }
}
