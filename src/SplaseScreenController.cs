/*
 * Shows or skips the splash overlay (this object's parent) depending on
 * DataManager.splashScreenShown. It also offers methods that hide the splash, apply the saved
 * music setting and switch the glitch effect on and off.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class SplaseScreenController : MonoBehaviour
{

    
    void Start()
    {
        // On the first showing, the overlay is activated and its Image fades in from black over
        // 0.4 s. Otherwise it is hidden at once, and the music button is grayed if music is off.
        if (!DataManager.splashScreenShown)
        {
            transform.parent.gameObject.SetActive(true);
            transform.parent.GetComponent<Image>().DOColor(Color.black, 0.4f).From();
        }
        else
        {
            if (!PlayerPrefManager.musicIsOn())
            {
                HomeManager.instance.disableButton(SoundManager.instance.musicButton.transform);
            }
            transform.parent.gameObject.SetActive(false);
        }
    }

    public void animationEnd()
    {
        transform.parent.gameObject.SetActive(false);
    }

   

    public void beforeEnd()
    {
        // Marks the splash as shown so later Start calls skip it, then starts or stops the
        // background music to match the saved setting.
        DataManager.splashScreenShown = true;

        if (!PlayerPrefManager.musicIsOn())
        {
            HomeManager.instance.disableButton(SoundManager.instance.musicButton.transform);
            SoundManager.instance.backgroundMusicStateChange(false);

        }
        else
        {
            SoundManager.instance.backgroundMusicStateChange(true);
        }
    }
   public void glitchStart()
    {
        HomeManager.instance.glitch.glitchOn = true;
        // UndoGlitch runs as a coroutine on this component.
        StartCoroutine(HomeManager.instance.UndoGlitch(1));
    }
    public void startGlitchAudio()
    {
        SoundManager.instance.playSplashGlitch();
    }

    public void glitchEnd()
    {
        HomeManager.instance.glitch.glitchOn = false;
    }

    
}
