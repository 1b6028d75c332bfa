/*
 * Puts the clip with the given name from the scene's SoundManager on a source, then plays it
 * looping.
 */
using UnityEngine;

public class SoundManager : Singleton<SoundManager>
{
	public AudioClip[] clips;

	public static void PlaySFXLoop(AudioSource source, string clipName)
	{
		source.clip = System.Array.Find(Instance.clips, clip => clip.name == clipName);
		source.loop = true;
		source.Play();
	}
}
