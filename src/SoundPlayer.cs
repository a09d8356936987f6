/*
 * Plays one-shot clips for the whole game: Awake publishes the instance, and each Play method
 * scales volume by the global MSound.volume, playing either through this object's AudioSource or
 * at a world position.
 */
using UnityEngine;
    
    [RequireComponent (typeof (AudioSource))]
    public class SoundPlayer : MonoBehaviour
    {
    	public static SoundPlayer Instance;

		private AudioSource au;

        void Awake()
    	{
    		Instance = this;
		}

		void Start ()
		{
			// au is assigned here rather than in Awake, so the Play overloads that use it need
			// Start to have run.
			au = GetComponent<AudioSource> ();
			au.playOnAwake = false;
		}

		void Update ()
		{
			
		}

		public void Play (AudioClip clip)
		{
			au.PlayOneShot (clip, MSound.volume);
		}

		public void Play (AudioClip clip, float volume)
		{
			// Example: volume 0.5 with MSound.volume 0.8 plays at 0.4.
			au.PlayOneShot (clip, volume * MSound.volume);
		}

		public void PlayAtPoint (AudioClip clip, Vector3 point)
		{
			// PlayClipAtPoint plays from a temporary source at the point, so au is not used.
			AudioSource.PlayClipAtPoint (clip, point, MSound.volume);
		}

		public void PlayAtPoint (AudioClip clip, float volume, Vector3 point)
		{
			AudioSource.PlayClipAtPoint (clip, point, volume * MSound.volume);
		}
    }
