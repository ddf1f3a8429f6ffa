/*
 * Switches a power-save mode that is stored through PlayerPrefManager. On Start the saved flag
 * sets the button's look and, if on, applies the mode. A button press toggles the mode at once,
 * pulses the button, then updates the button, shows a toast, sends an analytics event and stores
 * the new flag. Saving power hides both particle objects and turns anti-aliasing off, and stopping
 * restores them with 8x anti-aliasing.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using GameAnalyticsSDK;

public class PowerSaveController : MonoBehaviour
{
    // Start is called before the first frame update
    public static PowerSaveController instance;
    void Start()
    {
        bool savePowerOn = PlayerPrefManager.savePowerIsOn();
        if (savePowerOn)
        {
            print(savePowerOn);
            HomeManager.instance.enableButton(HomeManager.instance.powerSaveButton.transform);
            savePower();
        }
        else
        {
            HomeManager.instance.disableButton(HomeManager.instance.powerSaveButton.transform);
        }
        // The first instance persists across scene loads; any later one removes only this
        // component, after it has already applied the saved mode.
        if (instance == null)
        {
            instance = GetComponent<PowerSaveController>();
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            Destroy(this);
        }
    }

    public void powerSaveButtonClicked()
    {
        // The state read here is the one before the toggle; the callback picks the new button look
        // from it and stores its negation.
        bool savePowerOn = PlayerPrefManager.savePowerIsOn();

        print(savePowerOn);
        if (savePowerOn)
        {
            stopSavePower();
        }
        else

        {
            savePower();
        }

        Sequence buttonClicked = DOTween.Sequence();
        buttonClicked.Join(HomeManager.instance.powerSaveButton.GetComponent<RectTransform>().DOScale(.9f, .1f));
        buttonClicked.AppendCallback(() =>
        {
            if (!savePowerOn)
            {
                HomeManager.instance.enableButton(HomeManager.instance.powerSaveButton.transform);
                GameAnalytics.NewDesignEvent(Constants.analytics_power_save_on);
                ShowToast.instance.ShowToastWithString(Constants.string_power_save_on);
            }
            else
            {
                HomeManager.instance.disableButton(HomeManager.instance.powerSaveButton.transform);
                ShowToast.instance.ShowToastWithString(Constants.string_power_save_off);
                GameAnalytics.NewDesignEvent(Constants.analytics_power_save_off);
            }
            PlayerPrefManager.updateSavePower(!savePowerOn);
        });
        buttonClicked.Append(HomeManager.instance.powerSaveButton.GetComponent<RectTransform>().DOScale(1f, .1f));
    }

    public void savePower()
    {
        // Skipped when no HomeManager exists.
        if (HomeManager.instance != null)
        {
            HomeManager.instance.particle.gameObject.SetActive(false);
            HomeManager.instance.particleOne.gameObject.SetActive(false);
            QualitySettings.antiAliasing = 0;
        }
    }

    public void stopSavePower()
    {
        HomeManager.instance.particle.gameObject.SetActive(true);
        HomeManager.instance.particleOne.gameObject.SetActive(true);
        QualitySettings.antiAliasing = 8;
    }
}
