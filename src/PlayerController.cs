using UnityEngine;

public class PlayerController : MonoBehaviour {

	public int currentHealth = 100;
	public bool isWeaponExist;
	public GameObject[] weapons;

	private Animation ani;
	private bool isDefending;
	private int weaponIndex = -1;

	void Awake ()
	{
		ani = GetComponent<Animation>();
	}

	public void Jumping () { ani.CrossFade("Jump"); }
	public void Attack () { ani.CrossFade("Attack"); }
	public void AttackWithArmed () { ani.CrossFade("ArmedAttack"); }
	public void SuperAttack01 () { ani.CrossFade("SuperAttack01"); }
	public void SuperAttack02 () { ani.CrossFade("SuperAttack02"); }

	public void Defend ()
	{
		isDefending = true;
		ani.CrossFade("Defend");
	}

	public void DefendReleased ()
	{
		isDefending = false;
		ani.CrossFade("Idle");
	}

	// While defending a hit takes no health; at 0 the player dies.
	public void GotHit (int damage)
	{
		if (isDefending) return;
		ani.CrossFade("Hit");
		currentHealth -= damage;
		if (currentHealth <= 0)
		{
			currentHealth = 0;
			Died();
		}
	}

	// HUD.Update turns the failed state into the level-failed screen.
	public void Died ()
	{
		ani.CrossFade("Die");
		GameConstants.currentGameState = GameConstants.GameState.LevelFailed;
	}

	// Puts away the weapon in hand and, when show is true, takes up the next one.
	public void ShowNextWeapon (bool show)
	{
		if (isWeaponExist) weapons[weaponIndex].SetActive(false);
		isWeaponExist = show;
		if (show)
		{
			weaponIndex = (weaponIndex + 1) % weapons.Length;
			weapons[weaponIndex].SetActive(true);
		}
	}
}
