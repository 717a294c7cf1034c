/*
 * Each time the object is enabled, it waits time seconds, then destroys the object or only
 * deactivates it, as destroy says.
 */
using UnityEngine;
using System.Collections;

public class DisableMe : MonoBehaviour {

	public bool destroy = true;
	public float time = 2.0f;
	void Start () 
	{

	}
	
	void OnEnable () 
	{
		StartCoroutine(Disable());
	}
	void Update()
	{

	}
	IEnumerator Disable()
	{ 	
	
		yield return new WaitForSeconds(time);
		if(destroy)Destroy(gameObject);
		else gameObject.SetActive(false);
	}
}
