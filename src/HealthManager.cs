using UnityEngine;

public class HealthManager : MonoBehaviour {

	public int health = 100;

	// At 0 the enemy is destroyed and counted for the HUD's kill counter.
	public void applyDamage (int damage)
	{
		health -= damage;
		if (health <= 0)
		{
			GameConstants.EnemyPoliceDiedCounter++;
			Destroy(gameObject);
		}
	}
}
