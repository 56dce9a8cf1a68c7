/*
 * Turns a contact between the player and another object into damage. Collide stores the pair in
 * two fields, checks its preconditions and calls Fight, which reads those fields, so Fight only
 * sees a valid pair while Collide is running. AWinsVsB decides the outcome from the two stances.
 * Fight then sends damage through each side's IHandleDefeat, based on that outcome and the
 * player's god mode.
 */
using System;
using UnityEngine;

public class CollisionManager : MonoSingleton<CollisionManager>
{
	private enum BattleResult
	{
		Victory,
		Defeat,
		Stalemate
	}
	GameObject player;

	GameObject opponent;

    public float timeToRecover = 0.5f;

    public float ingvarsTimeToRecover = 1.0f;

	public bool blinkWhenHit = true;

	public int stalemateDamage = 1;

	/// <summary>
	/// Fight runs only when a's root carries a PlayerMob, b carries a Collidable and the game is
	/// still running; the fields are cleared afterwards in every case.
	/// </summary>
	public void Collide(GameObject a, GameObject b)
	{
		player = a;
		opponent = b;

		if(player.transform.root.GetComponent<PlayerMob>() && opponent.GetComponent<Collidable>() && GameManager.Instance.Running)
			CollisionManager.Instance.Fight();

		player = null;
		opponent = null;

	}
    //Hook for player animation 
	public void Fight()
	{
        //don't trigger anim if the obj is no mob - gate
        if(opponent.transform.root.GetComponentInChildren<Mob>())
        player.transform.root.GetComponent<MobVisuals>().AttackAnim();

		// On Victory the opponent must carry IHandleDefeat and takes the player's InflictedDamage,
		// except an AlwaysWin opponent, which takes none.
		if(AWinsVsB(player.GetComponent<Collidable>().Type, opponent.GetComponent<Collidable>().Type) == BattleResult.Victory)
		{
			if(opponent.GetComponent<Collidable>().Type != Collidable.StanceType.AlwaysWin)
			{
				((IHandleDefeat)opponent.GetComponent(typeof(IHandleDefeat))).TakeDamage(player.GetComponent<InflictedDamage>().Damage);
			}
		} else if(AWinsVsB(player.GetComponent<Collidable>().Type, opponent.GetComponent<Collidable>().Type) == BattleResult.Defeat)
		{
			// On Defeat without god mode, the player takes the opponent's damage and the opponent
			// still takes the stalemate damage; with god mode only the opponent is hurt, by the
			// player's damage.
			if(!(MonoSingleton<MovementManager>.Instance.PlayerMob as PlayerMob).GodMode)
			{
				if(player.GetComponent(typeof(IHandleDefeat)))
				{
					((IHandleDefeat)player.GetComponent(typeof(IHandleDefeat))).TakeDamage(opponent.GetComponent<InflictedDamage>().Damage);
				}
				if(opponent.GetComponent(typeof(IHandleDefeat)))
				{
					((IHandleDefeat)opponent.GetComponent(typeof(IHandleDefeat))).TakeDamage(CollisionManager.Instance.StalemateDamage);
				}
			}
			else
			{
				if(opponent.GetComponent(typeof(IHandleDefeat)))
				{
					((IHandleDefeat)opponent.GetComponent(typeof(IHandleDefeat))).TakeDamage(player.GetComponent<InflictedDamage>().Damage);
				}
			}
		}

	}

	/// <summary>
	/// Equal stances, an AlwaysLose b or an AlwaysWin a give Victory, checked in that order;
	/// anything else is Defeat, e.g. two different ordinary stances.
	/// </summary>
	private BattleResult AWinsVsB(Collidable.StanceType a, Collidable.StanceType b)
	{
		if(a == b)
			return BattleResult.Victory;
		if(b == Collidable.StanceType.AlwaysLose)
			return BattleResult.Victory;
		if(a == Collidable.StanceType.AlwaysWin)
			return BattleResult.Victory;

		return BattleResult.Defeat;
	}

	public float TimeToRecover
	{
		get
		{
			return timeToRecover;
		}
	}
	public int StalemateDamage
	{
		get
		{
			return stalemateDamage;
		}
		set
		{
			stalemateDamage = value;
		}
	}

    public float IngvarsTimeToRecover
    {
        get
        {
            return ingvarsTimeToRecover;
        }

    }
}
