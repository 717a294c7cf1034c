/*
 * Destroys its own game object two seconds after Start, through a coroutine that waits and then
 * calls Destroy.
 */
using UnityEngine;
using System.Collections;

public class HitParticles_Enabler : MonoBehaviour {

	// Use this for initialization
	void Start () {
        StartCoroutine(delayed_DestorySparks());
	}
    IEnumerator delayed_DestorySparks()
    {
        yield return new WaitForSeconds(2);
        Destroy(gameObject);
    }
}
