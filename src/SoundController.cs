/*
 * Speaker button that mutes and unmutes all audio through AudioListener.volume and keeps the
 * choice in the "volume" preference. Start restores the state and hooks SwitchSound to the
 * button's click. mute is static, so every instance shares it.
 */
using UnityEngine;
using UnityEngine.UI;

public class SoundController : MonoBehaviour {
    Button btn;
    Image img;
    public Sprite spriteSpeakerOff, spriteSpeakerOn;
    public static bool mute;
    public static float volume;
	// Use this for initialization
	void Start () {
        btn = GetComponent<Button>();
        btn.onClick.AddListener(SwitchSound);

        img = GetComponent<Image>();
        
        // A stored 0 means muted; any other stored value, or none, turns sound on at full volume.
        if (PlayerPrefs.HasKey("volume"))
        {
            if (PlayerPrefs.GetInt("volume") == 0)
            {
                mute = true;
                img.sprite = spriteSpeakerOff;
                AudioListener.volume = 0;
            }
            else
            {
                mute = false;
                img.sprite = spriteSpeakerOn;
                AudioListener.volume = 1;
            }
        }
        else
        {
            mute = false;
            img.sprite = spriteSpeakerOn;
            AudioListener.volume = 1;
        }

    }

    public void SwitchSound()
    {
        if (mute)
        {
            // Toggling takes the speaker sprites from GameController.main, not from this
            // component's own fields, and saves the new state right away.
            img.sprite = GameController.main.spriteSpeakerOn;
            AudioListener.volume = 1;
            mute = false;
            PlayerPrefs.SetInt("volume", 1);
        }
        else
        {
            img.sprite = GameController.main.spriteSpeakerOff;
            AudioListener.volume = 0;
            mute = true;
            PlayerPrefs.SetInt("volume", 0);
        }
    }
}
