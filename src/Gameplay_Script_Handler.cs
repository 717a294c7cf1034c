using UnityEngine;

public class Gameplay_Script_Handler : MonoBehaviour {

	public int selectedLevel_Prefs;
	// Enemies left, indexed by level minus one.
	public int[] TotalEnemies;
	public GameObject FiringControls;
	public GameObject FireRocket;
	public GameObject weaponsStuff;
}
