using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class AdManagerScript : MonoBehaviour
{
    public static AdManagerScript instance;
    string rewardTag = "rewarded";
    string interstitialTag = "interstitial";

    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
    }

    private void Start()
    {
#if UNITY_ANDROID
        Tapdaq.AdManager.Init();
#elif UNITY_IPHONE
        Tapdaq.AdManager.Init();
#endif
    }

    private void OnEnable()
    {
        Tapdaq.TDCallbacks.RewardVideoValidated += OnRewardVideoValidated;
        Tapdaq.TDCallbacks.TapdaqConfigLoaded += OnTapdaqConfigLoaded;
        Tapdaq.TDCallbacks.AdNotAvailable += OnAdNotAvailable;
        Tapdaq.TDCallbacks.AdClosed += OnAdClosed;
    }

    private void OnDisable()
    {
        Tapdaq.TDCallbacks.RewardVideoValidated -= OnRewardVideoValidated;
        Tapdaq.TDCallbacks.TapdaqConfigLoaded -= OnTapdaqConfigLoaded;
        Tapdaq.TDCallbacks.AdNotAvailable -= OnAdNotAvailable;
        Tapdaq.TDCallbacks.AdClosed -= OnAdClosed;
    }

    private void OnAdNotAvailable(Tapdaq.TDAdEvent e)
    {
    }

    private void OnAdClosed(Tapdaq.TDAdEvent e)
    {

    }
    void OnTapdaqConfigLoaded()
    {
        print("is OnTapdaqConfigLoaded");
        loadRewardVideo();
        loadInterstitial();
    }
    
    public IEnumerator checkInterstitial()
    {
      

        print("Ad removed  : "+ PlayerPrefs.HasKey("AdRemoved"));
        if (!PlayerPrefs.HasKey("AdRemoved")) {
            DataManager.playedLevelCountThisSession++;
            TimeSpan adTimerPassedTime = DateTime.Now - DataManager.adTimer;
            print(adTimerPassedTime.TotalSeconds);
            if (DataManager.playedLevelCountThisSession == 3 || adTimerPassedTime.TotalSeconds >= 3 * 60)
            {
                DataManager.adTimer = DateTime.Now;
                DataManager.playedLevelCountThisSession = 0;
                yield return new WaitForSeconds(0.5f);
                showInterstitial();
            }
        }
        yield return null;

    }
    public void loadInterstitial()
    {
        if (PlayerPrefs.HasKey("AdRemoved"))
        {
            return;
        }
#if UNITY_ANDROID
        Tapdaq.AdManager.LoadInterstitial();
#elif UNITY_IPHONE
        Tapdaq.AdManager.LoadInterstitial();
#endif
    }

    public void loadRewardVideo()
    {
#if UNITY_ANDROID
        Tapdaq.AdManager.LoadRewardedVideo();

#elif UNITY_IPHONE
        Tapdaq.AdManager.LoadRewardedVideo();
#endif
    }
    void showInterstitial()
    {
        if (PlayerPrefs.HasKey("AdRemoved"))
        {
            return;
        }
#if UNITY_ANDROID
        if (Tapdaq.AdManager.IsInterstitialReady())
        {
            Tapdaq.AdManager.ShowInterstitial();
        }
        else
        {
            loadInterstitial();
        }
#elif UNITY_IPHONE
        if (Tapdaq.AdManager.IsInterstitialReady())
        {
            Tapdaq.AdManager.ShowInterstitial();
        }
        else
        {
            loadInterstitial();
        }
#endif
    }

    public void showRewardedVideo()
    {


#if UNITY_ANDROID
        if (Tapdaq.AdManager.IsRewardedVideoReady())
        {
            Tapdaq.AdManager.ShowRewardVideo();
        }
        else
        {
            ShowToast.instance.ShowToastWithString("Ad unavailable!");       
            loadRewardVideo();
        }
#elif UNITY_IPHONE
        if (Tapdaq.AdManager.IsRewardedVideoReady())
        {
            Tapdaq.AdManager.ShowRewardVideo();
        }
        else
        {
            ShowToast.instance.ShowToastWithString("Ad unavailable!");
            loadRewardVideo();
        }
#endif
    }

    private void OnRewardVideoValidated(Tapdaq.TDVideoReward videoReward)
    {
        if (videoReward.RewardValid)
        {
            if (GameManagerScript.instance.buyHintPanel.gameObject.activeSelf)
            {
                TweenAnimations.instance.closeBuyHint().OnComplete(() =>
                {
                    HintManager.instance.startHint();
                });
            }
            else
            {
                HintManager.instance.startHint();
            }
        }
    }
    public void removeAdsDone()
    {
        if (HomeManager.instance != null)
        {
            HomeManager.instance.hapticButton.GetComponent<CanvasGroup>().alpha = 0.3f;
            HomeManager.instance.hapticButton.GetComponent<CanvasGroup>().blocksRaycasts = false;
        }
        if (!PlayerPrefs.HasKey("AdRemoved")) {
            PlayerPrefs.SetInt("AdRemoved", 1);
            PlayerPrefs.Save();
        }
        ShowToast.instance.ShowToastWithString("Ad unavailable!");

    }
}
