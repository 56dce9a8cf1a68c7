using UnityEngine;

public class EnemyMob : Mob {
	
	/// <summary>
	/// A hit taken outside the recovery window feeds the player's rage; at zero health the kill is
	/// reported and the enemy goes back to the pool.
	/// </summary>
	public override bool HandleDefeat(int damage)
	{
		if (base.HandleDefeat(damage))
		{
			PlayerMob player = MonoSingleton<MovementManager>.Instance.PlayerMob as PlayerMob;
			player.EnemyDefeated(damage);
			
			if (Camera.main.GetComponent<CameraShake>().ShakeOnEnemyHit)
			{
				Camera.main.GetComponent<CameraShake>().Shake();
			}
			
			if (health <= 0)
			{
				player.EnemyKilled(name);
				MonoSingleton<ObjectPool>.Instance.Return(gameObject);
			}
			return true;
		}
		return false;
	}
}
