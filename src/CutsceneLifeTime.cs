/*
 * Hides the HUD canvas and controls and shows the cutscene objects for Delay_time seconds, then
 * swaps them: the cutscene turns off while the canvas, controls and gameplay objects turn on.
 */
using UnityEngine;
using System.Collections;

public class CutsceneLifeTime : MonoBehaviour {
	public GameObject GamePlayStuff;
	public GameObject CutSceneStuff;
	public GameObject Canvas_stuff;
	public GameObject controls;
	public float Delay_time;
	public GameObject player_car;


	void Start()

	{
		Canvas_stuff.SetActive(false);
		controls.SetActive(false);
		StartCoroutine(Disable_cutsceneStuff());
	}

	IEnumerator Disable_cutsceneStuff ()
	{
		CutSceneStuff.SetActive(true);		
		yield return new WaitForSeconds (Delay_time);
		Canvas_stuff.SetActive(true);
		controls.SetActive(true);
		CutSceneStuff.SetActive(false);
		GamePlayStuff.SetActive(true);


		
	}
}
