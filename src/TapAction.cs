/*
 * Drives a looping pulse animation on GameManagerScript's tapAnimationObject. After startTimer,
 * Update waits about one second and then calls tapAnimation. tapAnimation builds a DOTween
 * sequence that pulses two child sprites at one position, moves the object to a second position
 * and pulses again, pauses, and then calls itself to start the next cycle. animationStart keeps
 * Update from starting the loop more than once per timer, and stopAnimation kills the running
 * sequence and hides the object.
 */
using UnityEngine;
using DG.Tweening;
using System;

public class TapAction : MonoBehaviour
{
    public static TapAction instance;
    private DateTime startTime;

    private Sequence seq;

    private bool animationStart = true;

    void Start()
    {
        // Only the first TapAction to run Start becomes the shared instance; later ones leave it
        // unchanged.
        if(instance == null)
        {
            instance = this;
        }
    }

    void Update()
    {
        if(!animationStart)
        {
            // Seconds is the whole-seconds part of the elapsed time, so this fires once a full
            // second has passed after startTimer.
            if((DateTime.Now - startTime).Seconds >= 1f)
            {
                tapAnimation();
            }
        }
    }

    public void startTimer()
    {
        animationStart = false;
        startTime = DateTime.Now;
    }

    public void tapAnimation()
    {
        // Setting the flag first stops Update from calling this again every frame while the
        // sequence plays.
        animationStart = true;
        seq = DOTween.Sequence();

        GameManagerScript.instance.tapAnimationObject.gameObject.SetActive(true);
        GameManagerScript.instance.tapAnimationObject.localScale = new Vector3(0.93f,0.93f,0.93f);
        GameManagerScript.instance.tapAnimationObject.localPosition = new Vector3(2.263f,0.653f,-4.647f);
        SpriteRenderer sprite1 = GameManagerScript.instance.tapAnimationObject.GetChild(0).GetComponent<SpriteRenderer>();
        SpriteRenderer sprite2 = GameManagerScript.instance.tapAnimationObject.GetChild(1).GetComponent<SpriteRenderer>();

        Color c = sprite1.color;
        sprite1.color = new Color(0f,0f,0f,0f);
        sprite1.transform.localScale = new Vector3(0.3895139f,0.3895139f,0.3895139f);
        sprite2.transform.localScale = Vector3.zero;

        c = sprite2.color;
        c.a = 1f;
        sprite2.color = c;

        // On the empty sequence this Join starts at time 0, so the first pulse runs 0 to 0.65 s:
        // fade-in to 0.15, scale swap to 0.4, shrink and fade-out to 0.65.
        seq.Join(sprite1.DOFade(0.75f,0.15f));
        seq.Append(sprite1.transform.DOScale(0f,0.25f));
        seq.Join(sprite2.transform.DOScale(1f,0.25f));
        seq.Append(sprite2.transform.DOScale(0.98f,0.15f));
        seq.Join(sprite2.DOFade(0f,0.25f));
        // Moves the object to the second position and resets both sprites so the second pulse
        // starts from the same look as the first.
        seq.AppendCallback(() => 
        {
            GameManagerScript.instance.tapAnimationObject.localPosition = new Vector3(7.98f,0.3f,-4.647f);
            c = sprite1.color;
            sprite1.color = new Color(0f,0f,0f,0f);
            sprite1.transform.localScale = new Vector3(0.3895139f,0.3895139f,0.3895139f);
            sprite2.transform.localScale = Vector3.zero;

            c = sprite2.color;
            c.a = 1f;
            sprite2.color = c;
        });
        seq.AppendInterval(0.5f);

        seq.Append(sprite1.DOFade(0.75f,0.15f));
        seq.Append(sprite1.transform.DOScale(0f,0.25f));
        seq.Join(sprite2.transform.DOScale(1f,0.25f));
        seq.Append(sprite2.transform.DOScale(0.98f,0.15f));
        seq.Join(sprite2.DOFade(0f,0.25f));

        // Each cycle lasts about 3.8 s: first pulse 0.65, interval 0.5, second pulse 0.65 (fade
        // appended, not joined), then this 2 s pause.
        seq.AppendInterval(2f);

        seq.AppendCallback(() => 
        {
            tapAnimation();
        });
    }

    public void stopAnimation()
    {
        // Kills the sequence without completing it, so the trailing callback never restarts the
        // loop; a new cycle needs startTimer again.
        seq.Kill(false);
        GameManagerScript.instance.tapAnimationObject.gameObject.SetActive(false);
        animationStart = true;
    }
}
