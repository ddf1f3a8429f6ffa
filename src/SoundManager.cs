/*
 * Central audio player for the game: a static instance holds the effect clips, the music and sound
 * toggle buttons, and a background source found on its first child. Each short effect plays at the
 * main camera's position only when the stored sound preference is on, and each has its own volume.
 * Background music is only faded between silent and full volume, and is briefly ducked when the
 * end portal clip plays. The two toggle handlers read the stored preference, play feedback, run a
 * shrink-and-restore tween and, at its midpoint, flip the preference, button state, toast and
 * analytics event.
 */
using DG.Tweening;
using GameAnalyticsSDK;
using UnityEngine;
using UnityEngine.UI;

public class SoundManager : MonoBehaviour
{
    public AudioClip buttonTapSound;
    public AudioClip buttonOffSound;
    public AudioClip endPortalSound;
    public AudioClip flipSound;
    public AudioClip godSound;
    public AudioClip interChangeSound;
    public AudioClip jumpSound;
    public AudioClip pathShowSound;
    public AudioClip pillarSound;
    public AudioClip playerMovementSound;
    public AudioClip playerSelectSound;
    public AudioClip playerPlaceSound;
    public AudioClip levelSelectionSound;
    public AudioClip stackSound;
    public AudioClip swapSound;
    public AudioClip triggerSound;
    public AudioClip triggerOnSound;
    public AudioClip undoSound;
    public AudioClip onePlayerInPillar;
    public AudioClip brokenTileSound;
    public AudioClip splaceAudioGlitch;
    public AudioClip titleAudioGlitch;
    public Button musicButton;
    public Button soundButton;

    public AudioSource backgroundAudioSource;
    /// <summary>
    /// Set by the first SoundManager to wake; later ones leave it pointing at the first.
    /// </summary>
    public static SoundManager instance;

    private void Awake()
    {

        if (instance == null)
        {
            instance = this;
        }
    }

    private void Start()
    {
        // Overwrites any value assigned in the inspector with the AudioSource on the first child,
        // so that child must stay first in the hierarchy.
        backgroundAudioSource = transform.GetChild(0).GetComponent<AudioSource>();
        // Keeps this object, and with it the background source, alive across scene loads.
        DontDestroyOnLoad(this);
    }

    public void backgroundMusicStateChange(bool On)
    {
        // A source that is not yet playing is started at volume zero so the fade below begins from
        // silence instead of jumping to full; once it is playing, only the volume changes.
        if (!backgroundAudioSource.isPlaying)
        {
            backgroundAudioSource.Play();
            backgroundAudioSource.volume = 0.0f;
        }

        if (On)
        {
            // Fades to full volume over 0.3 s; the off branch fades to 0 but leaves the clip
            // playing silently.
            backgroundAudioSource.DOFade(1.0f, 0.3f);
        }
        else
        {
            backgroundAudioSource.DOFade(0.0f, 0.3f);
        }
    }

    public void musicButtonClicked()
    {
        // Read once before the toggle; the callback stores and applies its inverse, so musicOn =
        // true ends with music off.
        var musicOn = PlayerPrefManager.musicIsOn();
        if (musicOn)
        {
            playButtonOffSound();
        }
        else
        {
            playTapSound();
        }
        // The button shrinks to 0.9 over 0.1 s, the callback toggles state at that point, then it
        // scales back to 1.0 over another 0.1 s, 0.2 s in all.
        Sequence seq = DOTween.Sequence();
        seq.Join(musicButton.GetComponent<RectTransform>().DOScale(0.9f, 0.1f));
        seq.AppendCallback(() =>
        {
            if (!musicOn)
            {
                HomeManager.instance.enableButton(musicButton.transform);
                ShowToast.instance.ShowToastWithString("Music On");
                GameAnalytics.NewDesignEvent("Music On");
            }
            else
            {
                HomeManager.instance.disableButton(musicButton.transform);
                ShowToast.instance.ShowToastWithString("Music Off");
                GameAnalytics.NewDesignEvent("Music Off");
            }
            PlayerPrefManager.updateMusic(!musicOn);
            // Passes the new value, so turning music on starts or fades in the background source.
            backgroundMusicStateChange(!musicOn);
        });
        seq.Append(musicButton.GetComponent<RectTransform>().DOScale(1.0f, 0.1f));
    }

    public void soundButtonClicked()
    {
        // Same flow as the music toggle, but only the stored preference changes; no audio source
        // is faded.
        var soundOn = PlayerPrefManager.soundIsOn();
        if (soundOn)
        {
            playButtonOffSound();
        }
        else
        {
            playTapSound();
        }

        Sequence seq = DOTween.Sequence();
        seq.Join(soundButton.GetComponent<RectTransform>().DOScale(0.9f, 0.1f));
        seq.AppendCallback(() =>
        {
            if (!soundOn)
            {
                HomeManager.instance.enableButton(soundButton.transform);
                ShowToast.instance.ShowToastWithString("Sound On");
                GameAnalytics.NewDesignEvent("Sound On");
            }
            else
            {
                HomeManager.instance.disableButton(soundButton.transform);
                ShowToast.instance.ShowToastWithString("Sound Off");
                GameAnalytics.NewDesignEvent("Sound Off");
            }
            PlayerPrefManager.updateSound(!soundOn);
        });
        seq.Append(soundButton.GetComponent<RectTransform>().DOScale(1.0f, 0.1f));
    }

    /// <summary>
    /// Each effect helper plays its clip as a one-shot at the main camera's position; the third
    /// argument is that clip's volume, here 0.4.
    /// </summary>
    public void playTapSound()
    {
        if (PlayerPrefManager.soundIsOn())
            AudioSource.PlayClipAtPoint(buttonTapSound, Camera.main.transform.position,0.4f);
    }

    public void playButtonOffSound()
    {
        if (PlayerPrefManager.soundIsOn())
            AudioSource.PlayClipAtPoint(buttonOffSound, Camera.main.transform.position, 0.4f);
    }
    public void playUndoSound()
    {
        if (PlayerPrefManager.soundIsOn())
            AudioSource.PlayClipAtPoint(undoSound, Camera.main.transform.position, 0.7f);
    }
    public void playEndPortalSound()
    {
        Sequence seq = DOTween.Sequence();

        // Ducks music to 0.2 over 0.3 s, holds 2.5 s, then restores full volume over 0.5 s, 3.3 s
        // in all; skipped when music is off so a muted track is not faded back up.
        if (PlayerPrefManager.musicIsOn())
        {
            seq.Append(backgroundAudioSource.DOFade(0.2f, 0.3f));
            seq.AppendInterval(2.5f);
            seq.Append(backgroundAudioSource.DOFade(1.0f, 0.5f)); 
        }

        // The portal clip depends only on the sound preference, separate from the music duck
        // above.
        if (PlayerPrefManager.soundIsOn())
            AudioSource.PlayClipAtPoint(endPortalSound, Camera.main.transform.position, 0.5f);

    }

    public void playFlipSound()
    {
        if (PlayerPrefManager.soundIsOn())
            AudioSource.PlayClipAtPoint(flipSound, Camera.main.transform.position, 0.7f);
    }

    public void playGodTileSound()
    {
        if (PlayerPrefManager.soundIsOn())
            AudioSource.PlayClipAtPoint(godSound, Camera.main.transform.position, 1.0f);
    }

    public void playInterchangeSound()
    {
        if (PlayerPrefManager.soundIsOn())
            AudioSource.PlayClipAtPoint(interChangeSound, Camera.main.transform.position, 0.8f);
    }

    public void playShowPathSound()
    {
        if (PlayerPrefManager.soundIsOn())
            AudioSource.PlayClipAtPoint(pathShowSound, Camera.main.transform.position, 0.2f);
    }

    public void playJumpSound()
    {
        if (PlayerPrefManager.soundIsOn())
            AudioSource.PlayClipAtPoint(jumpSound, Camera.main.transform.position, 0.4f);
    }
    public void playPillarSound()
    {
        if (PlayerPrefManager.soundIsOn())
            AudioSource.PlayClipAtPoint(pillarSound, Camera.main.transform.position, 0.5f);
    }

    public void playPlayerMovementSound()
    {
        if (PlayerPrefManager.soundIsOn())
            AudioSource.PlayClipAtPoint(playerMovementSound, Camera.main.transform.position,0.4f);
    }
    public void playPlayerPlaceSound()
    {
        if (PlayerPrefManager.soundIsOn())
            AudioSource.PlayClipAtPoint(playerPlaceSound, Camera.main.transform.position, 1.0f);
    }
    public void playPlayerSelectionSound()
    {
        if (PlayerPrefManager.soundIsOn())
            AudioSource.PlayClipAtPoint(playerSelectSound, Camera.main.transform.position, 1.0f);
    }
    public void playLevelSelectionSound()
    {
        if (PlayerPrefManager.soundIsOn())
            AudioSource.PlayClipAtPoint(levelSelectionSound, Camera.main.transform.position, 0.3f);
    }
    public void playStackSound()
    {
        if (PlayerPrefManager.soundIsOn())
            AudioSource.PlayClipAtPoint(stackSound, Camera.main.transform.position,0.4f);
    }
    public void playSwapSound()
    {
        if (PlayerPrefManager.soundIsOn())
            AudioSource.PlayClipAtPoint(swapSound, Camera.main.transform.position, 0.5f);
    }
    public void playTriggerSound()
    {
        if (PlayerPrefManager.soundIsOn())
            AudioSource.PlayClipAtPoint(triggerSound, Camera.main.transform.position, 0.2f);
    }
    public void playTriggerOnSound()
    {
        if (PlayerPrefManager.soundIsOn())
            AudioSource.PlayClipAtPoint(triggerOnSound, Camera.main.transform.position, 0.3f);
    }

    public void playOnePlayerInPillarSound()
    {
        if (PlayerPrefManager.soundIsOn())
            AudioSource.PlayClipAtPoint(onePlayerInPillar, Camera.main.transform.position, 0.5f);
    }

    public void playBrokenSound()
    {
        if (PlayerPrefManager.soundIsOn())
            AudioSource.PlayClipAtPoint(brokenTileSound, Camera.main.transform.position, 0.5f);
    }
    public void playSplashGlitch()
    {
        // Plays at 0.2, the lowest volume used here, shared with the path and trigger clips; god,
        // place and select clips use 1.0.
        if (PlayerPrefManager.soundIsOn())
            AudioSource.PlayClipAtPoint(splaceAudioGlitch, Camera.main.transform.position, 0.2f);
    }
}
