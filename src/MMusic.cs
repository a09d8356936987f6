/*
 * The music volume (0..1), set from the sound settings. As a component on the music object it keeps
 * that object's AudioSource at this volume.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class MMusic : MonoBehaviour
{
	public static float volume = 1f;

	private AudioSource audioSource;

	void Awake()
	{
		audioSource = GetComponent<AudioSource>();
	}

	void Update()
	{
		audioSource.volume = volume;
	}
}
