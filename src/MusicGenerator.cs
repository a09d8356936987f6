/*
 * Crossfades two mixer volume parameters, ActionVolume and NoActionVolume, between -80 dB (silent)
 * and 0 dB depending on cur_temp, which the Space key toggles between 0 and 1. Both parameters
 * start silent. Each frame the wanted track is raised first, and only once it reaches 0 dB is the
 * other one lowered, so a switch is a fade-in followed by a fade-out.
 */
using UnityEngine;
using UnityEngine.Audio;

public class MusicGenerator : MonoBehaviour {
    public AudioMixerGroup action, no_action;
    private float cur_temp;
    private float target_temp;
    private float speed_change = 0.1f;

    // Use this for initialization
    void Start () {
        action.audioMixer.SetFloat("ActionVolume", -80);
        action.audioMixer.SetFloat("NoActionVolume", -80);
    }

    // Update is called once per frame
    void Update () {

        float other_volume,wanted_volume;
        // Below 0.2 the calm track is wanted. With speed_change at 0.1, each fade moves 8 dB per
        // second, so a full 80 dB fade takes about 10 seconds.
        if (cur_temp<0.2)
        {
            action.audioMixer.GetFloat("ActionVolume", out other_volume);
            action.audioMixer.GetFloat("NoActionVolume", out wanted_volume);
            if (wanted_volume < 0)
            {
                action.audioMixer.SetFloat("NoActionVolume", wanted_volume + 80 * Time.deltaTime*speed_change);
            }
            else if (other_volume > -80)
            {
                action.audioMixer.SetFloat("ActionVolume", other_volume - 80 * Time.deltaTime * speed_change);
            }
            }
        else
        {
            action.audioMixer.GetFloat("NoActionVolume", out other_volume);
            action.audioMixer.GetFloat("ActionVolume", out wanted_volume);
            if (wanted_volume < 0)
            {
                action.audioMixer.SetFloat("ActionVolume", wanted_volume + 80 * Time.deltaTime * speed_change);
            }
            else if (other_volume > -80)
            {
                action.audioMixer.SetFloat("NoActionVolume", other_volume - 80 * Time.deltaTime * speed_change);
            }
        }

        if (Input.GetKeyDown(KeyCode.Space))
        {
            if (cur_temp==0)
            {
                cur_temp = 1;
            }
            else
            {
                cur_temp = 0;
            }
        }
    }

    public void Set(float temp)
    {
        target_temp = temp;
    }
}
