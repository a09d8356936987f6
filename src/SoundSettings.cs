/*
 * Settings panel for sound effects and music: on Start it loads saved volumes from AppInfo into
 * the static MSound and MMusic volumes and the sliders. Toggle buttons switch a volume between 0
 * and 1, sliders set any value, and each change writes back to AppInfo, updates the on/off icons
 * and logs an analytics event; slider changes also raise UnityEvents for listeners.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;


public class SoundSettings : MonoBehaviour
{
  /// <summary>
  /// A concrete serializable subclass lets the float event be wired in the inspector.
  /// </summary>
  [System.Serializable]
  public class EventChangeSound : UnityEvent<float> {}

  public Slider musicVolume;
  public Slider soundVolume;

  public GameObject soundOn;
  public GameObject soundOff;
  public GameObject musicOn;
  public GameObject musicOff;

  public EventChangeSound onChangeSoundVolume;
  public EventChangeSound onChangeMusicVolume;

  void Start()
  {
    Init();
  }

  void Init()
  {
    MSound.volume = AppInfo.Instance.SoundVolume;
    MMusic.volume = AppInfo.Instance.MusicVolume;

    soundVolume.value = MSound.volume;
    musicVolume.value = MMusic.volume;

    // On icon above zero, off icon at exactly zero, so for non-negative volumes one of each pair
    // is active.
    soundOn.SetActive(MSound.volume > 0.0f ? true : false);
    soundOff.SetActive(MSound.volume == 0.0f ? true : false);
    musicOn.SetActive(MMusic.volume > 0.0f ? true : false);
    musicOff.SetActive(MMusic.volume == 0.0f ? true : false);
  }

  public void Sound()
  {
    MediatorUnityAnalytics.CustomEvent("sound_button");
    // Muted goes to full volume 1; any other level, e.g. 0.3, goes to 0.
    float v = MSound.volume == 0.0f ? 1 : 0; 
    AppInfo.Instance.SoundVolume = v;
    MSound.volume = v;

    // Moves the slider to the toggled value so both controls agree.
    soundVolume.value = MSound.volume;
    soundOn.SetActive(MSound.volume > 0.0f ? true : false);
    soundOff.SetActive(MSound.volume == 0.0f ? true : false);
  }

  public void Music()
  {
    MediatorUnityAnalytics.CustomEvent("music_button");
    float v = MMusic.volume == 0.0f ? 1 : 0;
    AppInfo.Instance.MusicVolume = v;
    MMusic.volume = v;

    musicVolume.value = MMusic.volume;
    musicOn.SetActive(MMusic.volume > 0.0f ? true : false);
    musicOff.SetActive(MMusic.volume == 0.0f ? true : false);
  }

  public void MusicSlider_OnUpdate()
  {
    float v = musicVolume.value;
    AppInfo.Instance.MusicVolume = v;
    MMusic.volume = v;

    musicOn.SetActive(MMusic.volume > 0.0f ? true : false);
    musicOff.SetActive(MMusic.volume == 0.0f ? true : false);
    // Listeners get the volume after it has been stored in AppInfo and MMusic.
    onChangeMusicVolume.Invoke(MMusic.volume);
    MediatorUnityAnalytics.CustomEvent("music_slider");
  }

  public void SoundSlider_OnUpdate()
  {
    float v = soundVolume.value;
    AppInfo.Instance.SoundVolume = v;
    MSound.volume = v;

    soundOn.SetActive(MSound.volume > 0.0f ? true : false);
    soundOff.SetActive(MSound.volume == 0.0f ? true : false);
    onChangeSoundVolume.Invoke(MSound.volume);
    MediatorUnityAnalytics.CustomEvent("sound_slider");
  }

  private static SoundSettings _soundSettings;

  /// <summary>
  /// Caches the first SoundSettings found; Unity's bool test treats a destroyed cached object as
  /// missing, so it searches again.
  /// </summary>
  public static SoundSettings GetSoundSettings()
  {
    if (_soundSettings)
    {
      return _soundSettings;
    } 
    else 
    {
      _soundSettings = FindObjectOfType<SoundSettings>();
      return _soundSettings;
    }
  }
}
