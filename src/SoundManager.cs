/*
 * Plays effects on one AudioSource and music on another, picking clips by array index; PlayMusic
 * replaces the current track.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour {

	public AudioClip[] sounds;
	public AudioClip[] music;
	public AudioSource soundSource;
	public AudioSource musicSource;

	public void PlaySound (int index)
	{
		soundSource.PlayOneShot(sounds[index]);
	}

	public void PlayMusic (int index)
	{
		musicSource.clip = music[index];
		musicSource.Play();
	}
}
