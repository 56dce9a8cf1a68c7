/*
 * Runs the tutorial as a phase machine in Update: each phase shows a pooled info panel fixed to
 * the camera, then waits on a timer, on player movement or on a count of enemy kills. Move and
 * fight phases play the shared thumbs-up animation, created in the move phase, and advance only
 * when something outside sets AnimationPeaked true; Update clears it again. Spawned enemies carry
 * TutorialFightResult, which sets EnemyKilled.
 */
using UnityEngine;

public class InteractiveTutorial: MonoSingleton<InteractiveTutorial>
{	
	public enum Phases
	{
		Move,
		RedInfo,
		RedAttack,
		SwitchStance,
		BlueInfo,
		BlueAttack,
		AttackInfo,
		Attack,
		RageInfo
	}
	
	Phases phase = Phases.Move;
	
	public GameObject thumbsUp;
	GameObject thumbs;
	
	public GameObject moveInfo;
	GameObject movInfo;
	public float moveDistance = 1f;
	/// <summary>
	/// Total vertical travel in the move phase; set to float.MinValue once the goal is met so the
	/// thumbs-up starts only once.
	/// </summary>
	float distanceMoved;
	float oldYpos;
	
	public GameObject redInfo;
	GameObject rInfo;
	
	public float infoTimer = 2f;
	/// <summary>
	/// Seconds spent in the current info phase; zero for the first one and reset when each later
	/// info panel is created.
	/// </summary>
	float iTimer;
	
	public GameObject stanceAEnemy;
	public GameObject stanceBEnemy;
	public int victoriesToProgress = 3;
	int victoryCounter = 0;
	GameObject enemy;
	Collidable.StanceType stance;
	
	public GameObject stanceInfo;
	GameObject stInfo;
	
	public GameObject blueInfo;
	GameObject bInfo;
	
	public GameObject attackInfo;
	GameObject aInfo;
	
	public GameObject rageInfo;
	GameObject raInfo;
	
	public GameObject fightCounter;
	GameObject fCounter;
	
	public bool EnemyKilled
	{
		get;
		set;
	}
	
	public bool AnimationPeaked
	{
		get;
		set;
	}
	
	void Start()
	{
		AnimationPeaked = false;
		EnemyKilled = false;
	}
	
	/// <summary>
	/// Takes a pooled copy, puts it at the camera and parents it there so it follows the view.
	/// </summary>
	GameObject CreateAndPosition(GameObject g)
	{
		GameObject go = ObjectPool.Instance.Take(g);
		go.transform.position = Camera.main.transform.position; 
		go.transform.parent = Camera.main.transform;
		return go;
	}
	
	/// <summary>
	/// Places the pooled enemy just past the right screen edge at a random depth and adds
	/// TutorialFightResult so its death sets EnemyKilled.
	/// </summary>
	GameObject SpawnEnemy(GameObject e)
	{
		GameObject go = ObjectPool.Instance.Take(e);
		Vector3 pos = go.transform.position;
		pos.x = VisibilityHelper.StillInvisiblePos(go);
		pos.y = Random.Range(MovementManager.Instance.MinDepth, MovementManager.Instance.MaxDepth);
		go.transform.position = pos;
		go.AddComponent<TutorialFightResult>();
		return go;
	}
	
	GameObject SpawnTheOtherEnemy()
	{
		GameObject go;
		// Spawns the enemy of the stance the player is not in: the Attack stance gets
		// stanceBEnemy, any other stance gets stanceAEnemy.
		if ((MovementManager.Instance.PlayerMob as PlayerMob).Stance == Collidable.StanceType.Attack)
		{
			go = SpawnEnemy(stanceBEnemy);
		}
		else
		{
			go = SpawnEnemy(stanceAEnemy);
		}
		return go;
	}
	
	void Update()
	{
		// Holds the stored distance at zero while the tutorial runs.
		MonoSingleton<PersistentDataManager>.Instance.Distance = 0f;
		if (phase == Phases.Move)
		{
			if (movInfo==null)
			{
				MovementManager.Instance.PlayerMob.AllowStanceChange = false;
				movInfo = CreateAndPosition(moveInfo);
				oldYpos = MovementManager.Instance.PlayerMob.transform.position.y;
			}
			if (distanceMoved>=moveDistance)
			{
				// float.MinValue is so negative that added movement never brings it back to
				// moveDistance, so this branch runs once.
				distanceMoved = float.MinValue;
				thumbs = CreateAndPosition(thumbsUp);
				thumbs.animation.Play();
			}
			else if (!Mathf.Approximately(oldYpos, MovementManager.Instance.PlayerMob.transform.position.y))
			{
				distanceMoved += Mathf.Abs(MovementManager.Instance.PlayerMob.transform.position.y-oldYpos);
				oldYpos = MovementManager.Instance.PlayerMob.transform.position.y;
			}
			if (AnimationPeaked)
			{
				AnimationPeaked = false;
				phase = Phases.RedInfo;
			}
		}
		else if (phase == Phases.RedInfo)
		{
			if (rInfo==null)
			{
				Destroy(movInfo);
				rInfo = CreateAndPosition(redInfo);
				fCounter = CreateAndPosition(fightCounter);
				fCounter.GetComponentInChildren<TextMesh>().text = ""+victoryCounter+" / "+victoriesToProgress;
			}
			// With infoTimer 2 the phase changes on the first frame after more than two seconds
			// have been summed.
			if (iTimer>infoTimer)
			{
				phase = Phases.RedAttack;
			}
			else
			{
				iTimer+= Time.deltaTime;
			}
		}
		else if (phase == Phases.RedAttack)
		{
			if (victoryCounter>=victoriesToProgress)
			{
				// Called every frame once enough kills are counted; the phase ends when
				// AnimationPeaked is set.
				thumbs.animation.Play();
			}
			else
			{
				// A kill is counted only after the enemy object is gone, so one enemy adds one
				// victory; e.g. with 3 needed, the third kill stops spawning.
				if (enemy==null)
				{
					if (EnemyKilled)
					{
						EnemyKilled = false;
						victoryCounter++;
						fCounter.GetComponentInChildren<TextMesh>().text = ""+victoryCounter+" / "+victoriesToProgress;
					}
					if (victoryCounter<victoriesToProgress)
					{
						enemy = SpawnEnemy(stanceAEnemy);
					}
				}
			}
			if (AnimationPeaked)
			{
				AnimationPeaked = false;
				phase = Phases.SwitchStance;
				// Stance changes, locked since the move phase, are allowed again for the stance
				// lesson.
				MovementManager.Instance.PlayerMob.AllowStanceChange = true;
				fCounter.SetActive(false);
			}
		}
		else if (phase == Phases.SwitchStance)
		{
			if (stInfo==null)
			{
				Destroy(rInfo);
				stInfo = CreateAndPosition(stanceInfo);
				// Records the stance at entry; any later change counts as done.
				stance = (MovementManager.Instance.PlayerMob as PlayerMob).Stance;
			}
			// Checking isPlaying keeps Play from restarting the animation each frame; the stance
			// is then locked until the next phase.
			if (!thumbs.animation.isPlaying && stance!=(MovementManager.Instance.PlayerMob as PlayerMob).Stance)
			{
				thumbs.animation.Play();
				MovementManager.Instance.PlayerMob.AllowStanceChange = false;
			}
			if (AnimationPeaked)
			{
				AnimationPeaked = false;
				phase = Phases.BlueInfo;
			}
		}
		else if (phase == Phases.BlueInfo)
		{
			if (bInfo==null)
			{
				Destroy(stInfo);
				bInfo = CreateAndPosition(blueInfo);
				iTimer = 0f;
			}
			if (iTimer>infoTimer)
			{
				phase = Phases.BlueAttack;
				// Each fight phase starts its count from zero and shows the hidden counter again.
				victoryCounter = 0;
				fCounter.SetActive(true);
				fCounter.GetComponentInChildren<TextMesh>().text = ""+victoryCounter+" / "+victoriesToProgress;
			}
			else
			{
				iTimer+= Time.deltaTime;
			}
		}
		else if (phase == Phases.BlueAttack)
		{
			if (victoryCounter>=victoriesToProgress)
			{
				thumbs.animation.Play();
			}
			else
			{
				if (enemy==null)
				{
					if (EnemyKilled)
					{
						EnemyKilled = false;
						victoryCounter++;
						fCounter.GetComponentInChildren<TextMesh>().text = ""+victoryCounter+" / "+victoriesToProgress;
					}
					if (victoryCounter<victoriesToProgress)
					{
						enemy = SpawnEnemy(stanceBEnemy);
					}
				}
			}
			if (AnimationPeaked)
			{
				AnimationPeaked = false;
				phase = Phases.AttackInfo;
				MovementManager.Instance.PlayerMob.AllowStanceChange = true;
				fCounter.SetActive(false);
			}
		}
		else if (phase == Phases.AttackInfo)
		{
			if (aInfo==null)
			{
				Destroy(bInfo);
				aInfo = CreateAndPosition(attackInfo);
				iTimer = 0f;
			}
			if (iTimer>infoTimer)
			{
				phase = Phases.Attack;
				victoryCounter = 0;
				fCounter.SetActive(true);
				fCounter.GetComponentInChildren<TextMesh>().text = ""+victoryCounter+" / "+victoriesToProgress;
			}
			else
			{
				iTimer+= Time.deltaTime;
			}
		}
		else if (phase == Phases.Attack)
		{
			if (victoryCounter>=victoriesToProgress)
			{
				thumbs.animation.Play();
			}
			else
			{
				if (enemy==null)
				{
					if (EnemyKilled)
					{
						EnemyKilled = false;
						victoryCounter++;
						fCounter.GetComponentInChildren<TextMesh>().text = ""+victoryCounter+" / "+victoriesToProgress;
					}
					if (victoryCounter<victoriesToProgress)
					{
						enemy = SpawnTheOtherEnemy();
					}
				}
			}
			if (AnimationPeaked)
			{
				AnimationPeaked = false;
				phase = Phases.RageInfo;
				fCounter.SetActive(false);
			}
		}
		else if (phase == Phases.RageInfo)
		{
			// Last phase: the rage panel stays, with no exit condition here.
			if (raInfo==null)
			{
				Destroy(aInfo);
				raInfo = CreateAndPosition(rageInfo);
			}
		}
	}
}
