/*
 * Runs the home scene's menus. Awake connects the music and sound buttons to one shared
 * SoundManager. Start restores saved progress, language and toggle states, then picks an opening
 * animation from DataManager.transitionToHomeType. Moving between the home, level selection, more
 * and language panels follows one pattern: stop raycasts on the panel being left, set
 * AndroidPageNavigation.instance.screenType to -1 while tweens run, and set the destination's
 * screen number and raycasts only in the last tween callback. Level starts go through
 * startLevelLoadAnimation, which tints and fades in the loading panel before LoadGameScene loads
 * the "Game" scene.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;



public class HomeManager : MonoBehaviour {
public RectTransform homeScreenPanel;
public RectTransform levelSelectionPanel;
public RectTransform morePanel;

public RectTransform languagePanel;
public RectTransform container;
public Transform mainTitle;
public RectTransform moreButton;
public RectTransform achievementButton;
public RectTransform levelSelectionButton;
public RectTransform headPhoneText;

public RectTransform infoPanel;
public Image levelSelectionAlphaPanel;
public Button musicButton;
public Button soundButton;
public RectTransform infoButton;
public RectTransform powerSaveButton;
public RectTransform hapticButton;
public RectTransform iCloudButton;
public RectTransform restoreButton;

public RectTransform moreClose;
public RectTransform levelSelectionBack;
public RectTransform chapterTitle;
public RectTransform chapterTitleTemp;
public RectTransform transitionPanel;
public RectTransform languageButton;
public RectTransform languagePanelCloseButton;

public Sprite border;
public Text settingsLanguageText;
/// <summary>
/// Read from PlayerPrefManager in Start. levelSelectedAction compares currentBookInt with the
/// chosen book to decide whether to call DataManager.setCurrentTheme.
/// </summary>
[HideInInspector] public int currentBookInt;
[HideInInspector] public int unlockedBookInt;
[HideInInspector] public int currentLevelInt;
[HideInInspector] public int unlockedLevelInt;
[HideInInspector] public int distance;
[HideInInspector] public Vector2 canvasSize;
/// <summary>
/// Static. Awake assigns it only while it is still null, so the first HomeManager to wake keeps it.
/// </summary>
[HideInInspector] public static HomeManager instance;
[HideInInspector] public Vector3 particlePosition;
/// <summary>
/// Set to DateTime.Now in Start and again by resetGlitchTimer.
/// </summary>
DateTime startTimeForGlitch;
public Transform particle;
public Transform particleOne;
public GlitchEffect glitch;
public GameObject soundManager;
public Transform LoadingPanel;
public Image gredeint;
public Text removeAdsText;
public Transform titleAnimation;
/// <summary>
/// Set true when level selection or the more panel returns to home, and false when home is left for
/// either.
/// </summary>
[HideInInspector] public bool homeScreenShown = false;
/// <summary>
/// Latch for Update. Once true, the title animation is not started again. Start sets it for opening
/// type 4, so the title animation never plays in that case.
/// </summary>
[HideInInspector] public bool animationStart = false;

	// Use this for initialization
	void Awake () {
		// Runs before Start reads the book and level progress.
		PlayerPrefManager.checkAllBookUnlocked ();
		Application.targetFrameRate = 60;
		// GetComponent returns the HomeManager on this GameObject, which becomes the shared
		// instance.
		if (instance == null) 
		{
			instance = GetComponent<HomeManager>();
		}


		// Reuses the existing SoundManager's GameObject, or instantiates the prefab if none
		// exists. The click lambdas capture soundMan, so button presses reach whichever object was
		// chosen here.
		GameObject soundMan;
		if (SoundManager.instance == null) {
			soundMan = Instantiate (soundManager);
		} else {
			soundMan = SoundManager.instance.gameObject;
		}

		musicButton.onClick.AddListener (() => { 
			soundMan.GetComponent<SoundManager> ().musicButtonClicked (); 
		});
		soundButton.onClick.AddListener (() => {
			soundMan.GetComponent<SoundManager>().soundButtonClicked ();
		});
		soundMan.GetComponent<SoundManager> ().musicButton = musicButton;
		soundMan.GetComponent<SoundManager> ().soundButton = soundButton;
		// The canvas size comes from the parent of homeScreenPanel, not from the panel itself.
		canvasSize = homeScreenPanel.transform.parent.GetComponent<RectTransform>().rect.size;
		// Replaces any GlitchEffect assigned in the Inspector with the one on the main camera.
		glitch = Camera.main.GetComponent<GlitchEffect> ();
		// With sound off, the sound button starts in the dimmed look made by disableButton.
		if (!PlayerPrefManager.soundIsOn ()) {
			instance.disableButton (soundButton.transform);
		}
	}
	// Use this for initialization
	void Start () {
		IAPManager.instance.setRate();
		// Once the "AdRemoved" key exists, hapticButton is dimmed to 0.3 alpha and ignores input.
		// removeAdsButtonClicked also animates hapticButton, so both actions use this one button.
		if (PlayerPrefs.HasKey ("AdRemoved")) {
			hapticButton.GetComponent<CanvasGroup> ().alpha = 0.3f;
			hapticButton.GetComponent<CanvasGroup> ().blocksRaycasts = false;
		}

		// The cloud button starts dimmed when the saved cloud setting is off, the same way as the
		// sound button.
		if (!PlayerPrefManager.isiCloudOn ()) {
			disableButton (iCloudButton.transform);
		}
		currentBookInt = PlayerPrefManager.getCurrentBookInt ();
		unlockedBookInt = PlayerPrefManager.getUnlockedBookInt ();
		currentLevelInt = PlayerPrefManager.getCurrentLevelInt ();
		unlockedLevelInt = PlayerPrefManager.getUnlockedLevelInt ();
		// Marks the saved language's entry in the language panel before the language table is
		// loaded.
		highlightButton (PlayerPrefManager.getLanguage ());
		// languageDict is indexed by the saved language key. currentLanguage then maps text keys
		// such as "Name" to display strings.
		LanguageManager.currentLanguage = LanguageManager.languageDict [PlayerPrefManager.getLanguage ()];
		settingsLanguageText.text = LanguageManager.currentLanguage ["Name"];

		setThemeColor ();

		// transitionToHomeType selects how the scene opens. Value 2 (a new book unlocked) shows
		// "New Book Unlocked" and asks for a review, 3 (a finished book replayed) does neither,
		// 4 shows infoPanel, 5 goes straight to level selection, and any other value hides the
		// home buttons to wait for the title animation.
		if (DataManager.transitionToHomeType == 2) { // init from book completion
			// The callback is appended to the returned transition sequence, so it runs only after
			// the transition ends.
			ScreenTransition.instance.gameToLevelSelectionForNextBook (true).AppendCallback (delegate {
				Debug.Log ("new book");
				levelSelectionBack.GetComponent<CanvasGroup> ().DOFade (1, 0.2f).OnComplete (delegate {
					// Level selection uses screen number 1. It is set only after the back button
					// has faded in.
					AndroidPageNavigation.instance.screenType = 1;
					NPBinding.Utility.RateMyApp.AskForReviewNow();
				});
				levelSelectionPanel.GetComponent<CanvasGroup> ().blocksRaycasts = true;
				homeScreenPanel.gameObject.SetActive (false);
				transitionPanel.gameObject.SetActive (false);
			});

		} else if (DataManager.transitionToHomeType == 3) {
			ScreenTransition.instance.gameToLevelSelectionForNextBook (false).AppendCallback (delegate {
				
				levelSelectionBack.GetComponent<CanvasGroup> ().DOFade (1, 0.2f).OnComplete (delegate {
					AndroidPageNavigation.instance.screenType = 1;
				});
				levelSelectionPanel.GetComponent<CanvasGroup> ().blocksRaycasts = true;
				homeScreenPanel.gameObject.SetActive (false);
				transitionPanel.gameObject.SetActive (false);
			});
		} else if (DataManager.transitionToHomeType == 4) {
			// Setting animationStart here stops Update from starting the title animation. The
			// zero-duration fades hide both buttons at once.
			animationStart = true;
			instance.moreButton.GetComponent<CanvasGroup> ().DOFade (0, 0);
			instance.levelSelectionButton.GetComponent<CanvasGroup> ().DOFade (0, 0);
			infoPanel.gameObject.SetActive (true);
			CanvasGroup infoPanelCanvasGroup = infoPanel.GetComponent<CanvasGroup> ();
			// Alpha is forced to 0 first, so the one-second fade always starts from invisible.
			infoPanelCanvasGroup.alpha = 0;
			infoPanelCanvasGroup.DOFade (1, 1).OnComplete (delegate {
				AndroidPageNavigation.instance.screenType = 3;
			});

		} else if (DataManager.transitionToHomeType == 5) {
			ScreenTransition.instance.gameToLevelSelection ().OnComplete (delegate {
				levelSelectionBack.GetComponent<CanvasGroup> ().DOFade (1, 0.2f);
				chapterTitle.GetComponent<Text> ().DOFade (1, 0.2f);
				// From() slides the chapter title in from 100 units to the right of its current x.
				chapterTitle.DOLocalMoveX (chapterTitle.localPosition.x + 100, 0.2f).From ().OnComplete (delegate {
					AndroidPageNavigation.instance.screenType = 1;
				});
				homeScreenPanel.gameObject.SetActive (false);
				transitionPanel.gameObject.SetActive (false);
			});
		} else {
			instance.moreButton.GetComponent<CanvasGroup> ().DOFade (0, 0);
			instance.levelSelectionButton.GetComponent<CanvasGroup> ().DOFade (0, 0);
		}
		// Restore is dimmed only when both the "HintPurchase" and "AdRemoved" keys exist.
		if (PlayerPrefs.HasKey ("HintPurchase") && PlayerPrefs.HasKey ("AdRemoved")) {
			restoreButton.GetComponent<CanvasGroup> ().blocksRaycasts = false;
			restoreButton.GetComponent<CanvasGroup> ().alpha = 0.3f;
		}


		startTimeForGlitch = DateTime.Now;
	}

	private void Update()
	{
		// Checked every frame until DataManager.splashScreenShown turns true. The title animation
		// then starts once, with home input blocked.
		if (!animationStart && DataManager.splashScreenShown) {
			animationStart = true;
			homeScreenPanel.GetComponent<CanvasGroup> ().blocksRaycasts = false;
			HomeTweenAnimations.instance.titleAnimation ();
		}
	}


	/// <summary>
	/// Saves the chosen book and level before setCurrentTheme runs. The loading panel expects child
	/// 0 to be the title and child 1 the count. For example, level 3 of a book with levelsCount 20
	/// shows "3/20".
	/// </summary>
	public void levelSelectedAction(int bookIndex, int levelIndex, Vector3 buttonPosition) {
		AndroidPageNavigation.instance.screenType = -1;
		PlayerPrefManager.setCurrentBookIndex (bookIndex);
		PlayerPrefManager.setCurrentLevelIndex (levelIndex);
		if (currentBookInt != bookIndex) {
			DataManager.setCurrentTheme ();
		}
		Transform countLabel = LoadingPanel.GetChild (1);
		Transform title = LoadingPanel.GetChild (0);
		countLabel.GetComponent<Text>().text = levelIndex + "/" + DataManager.levelsCount [bookIndex];
		title.GetComponent<Text>().text = LanguageManager.currentLanguage[DataManager.chapterName [bookIndex]];
		LoadingPanel.gameObject.SetActive (true);
		StartCoroutine (startLevelLoadAnimation(bookIndex , title, countLabel));

	}
	/// <summary>
	/// Polls the async load once per frame until it completes. Nothing runs after the loop.
	/// </summary>
	IEnumerator LoadGameScene()
	{
		AsyncOperation async = UnityEngine.SceneManagement.SceneManager.LoadSceneAsync("Game");
		while (!async.isDone)
		{
			yield return null;
		}
	}
	/// <summary>
	/// Waits until the end of the frame, so the panel is already active, before applying the
	/// current theme's loading colors. The From() fades start at alpha 0 and end at the colors just
	/// set. The scene load begins only when the 0.5-second count-label fade completes.
	/// </summary>
	IEnumerator startLevelLoadAnimation(int bookIndex, Transform title, Transform countLabel){
		yield return new WaitForEndOfFrame ();
		Color loadingBGColor = DataManager.getCurrentThemeColorWithName("loadingBG");
		Color loadingTitleColor = DataManager.getCurrentThemeColorWithName("loadingText1");
		Color loadingCountColor = DataManager.getCurrentThemeColorWithName("loadingText2");
	
		LoadingPanel.GetComponent<Image> ().color = loadingBGColor;
		title.GetComponent<Text> ().color = loadingTitleColor;
		countLabel.GetComponent<Text> ().color = loadingCountColor;
		LoadingPanel.GetComponent<Image> ().DOFade (0, 0.2f).From ();
		title.GetComponent<Text> ().DOFade (0, 0.5f).From ();
		gredeint.DOFade (0, 0.5f);
		countLabel.GetComponent<Text> ().DOFade (0, 0.5f).From ().OnComplete (delegate {
			StartCoroutine(LoadGameScene());
		});
	}

	#region homePage

	/// <summary>
	/// Refreshes the cloud values first. If the "isFirstTime" key exists, level selection opens. If
	/// it is absent, the saved current level loads directly and the key is written, so later
	/// presses open level selection.
	/// </summary>
	public void levelSelectionButtonAction() {
		AndroidPageNavigation.instance.screenType = -1;
		iCloudManager.instance.checkValue ();
		iCloudManager.instance.checkHintValue ();
		homeScreenShown = false;
		homeScreenPanel.GetComponent<CanvasGroup> ().blocksRaycasts = false;
		DataManager.buttonClickAnimation (levelSelectionButton);
	
		if (PlayerPrefs.HasKey ("isFirstTime")) {
			// The 0.2-second delay lets the button click animation play before the transition
			// starts.
			DOTween.Sequence ()
				.AppendInterval (0.2f)
				.AppendCallback (delegate {
					ScreenTransition.instance.homeTolevelSelection ()
						.AppendCallback (delegate {
							levelSelectionBack.GetComponent<CanvasGroup> ().DOFade (1, 0.2f);
							chapterTitle.GetComponent<Text> ().DOFade (1, 0.2f);
							chapterTitle.DOLocalMoveX (chapterTitle.localPosition.x + 100, 0.2f).From ().OnComplete (delegate {
								AndroidPageNavigation.instance.screenType = 1;
							});
							levelSelectionPanel.GetComponent<CanvasGroup> ().blocksRaycasts = true;
							homeScreenPanel.gameObject.SetActive (false);
						});
				});
		} 
		else
		 {
			DOTween.Sequence ()
				.AppendInterval (0.4f)
				.AppendCallback (delegate {
					int bookIndex = PlayerPrefManager.getCurrentBookInt ();
					int levelIndex = PlayerPrefManager.getCurrentLevelInt ();
					Transform title = LoadingPanel.GetChild (0);
					Transform countLabel = LoadingPanel.GetChild (1);
					countLabel.GetComponent<Text> ().text = levelIndex + "/" + DataManager.levelsCount [bookIndex];
					title.GetComponent<Text> ().text = LanguageManager.currentLanguage [DataManager.chapterName [bookIndex]];
					LoadingPanel.gameObject.SetActive (true);
					StartCoroutine (startLevelLoadAnimation (bookIndex, title, countLabel));

					// Only HasKey is ever checked, so the stored value 0 does not matter.
					PlayerPrefs.SetInt ("isFirstTime", 0);

				});

		}
	}
	/// <summary>
	/// Input on level selection stops at once. After 0.2 seconds the scroll position is reset and
	/// the panel elements fade out. When levelSelectionToHome finishes, home input and the glitch
	/// timer are restored, the panel is deactivated and screen number 0 is set.
	/// </summary>
	public void backButtonAction() {
		AndroidPageNavigation.instance.screenType = -1;
		levelSelectionPanel.GetComponent<CanvasGroup> ().blocksRaycasts = false;
		DataManager.buttonClickAnimation (levelSelectionBack);
		DOTween.Sequence ()
			.AppendInterval (0.2f)
			.AppendCallback (delegate {
				levelSelectionPanel.transform.GetComponentInChildren<ScrollCont>().ResetScroll ();
				levelSelectionBack.GetComponent<CanvasGroup> ().DOFade (0, 0.2f);
				chapterTitle.GetComponent<Text> ().DOFade (0, 0.05f);
				levelSelectionPanel.transform.GetChild(0).GetComponent<Image>().DOFade (0, 0.2f);
				ScreenTransition.instance.levelSelectionToHome ().AppendCallback (delegate {
					homeScreenPanel.GetComponent<CanvasGroup> ().blocksRaycasts = true;
					homeScreenShown = true;
					resetGlitchTimer();
					levelSelectionPanel.gameObject.SetActive (false);
					AndroidPageNavigation.instance.screenType = 0;

				});
			});
		}
		/// <summary>
		/// Stops input on both panels. The more panel takes input again only after homeToMore
		/// finishes. Screen number 2 is set when the close button's fade ends.
		/// </summary>
		public void moreButtonAction() {
		AndroidPageNavigation.instance.screenType = -1;
		morePanel.GetComponent<CanvasGroup> ().blocksRaycasts = false;
		homeScreenPanel.GetComponent<CanvasGroup> ().blocksRaycasts = false;
		homeScreenShown = false;
		DataManager.buttonClickAnimation (moreButton);
		DOTween.Sequence ()
			.AppendInterval (0.2f)
			.AppendCallback (delegate {
			ScreenTransition.instance.homeToMore ().AppendCallback (delegate {
					settingsLanguageText.GetComponent<CanvasGroup> ().DOFade (1, 0.2f);
					morePanel.GetComponent<CanvasGroup> ().blocksRaycasts = true;
					moreClose.GetComponent<Image> ().DOFade (1, 0.2f).OnComplete (delegate {
							AndroidPageNavigation.instance.screenType = 2;
					});
					moreClose.DOScaleY (1, 0.2f).SetEase (Ease.InSine);
				});
			});
	}

	/// <summary>
	/// Blocks more-panel input during the 0.2-second click delay and the moreToHome transition.
	/// Home is marked shown, and the glitch timer reset, only after the transition.
	/// </summary>
	public void closeMorePanel() {
		AndroidPageNavigation.instance.screenType = -1;
		morePanel.GetComponent<CanvasGroup> ().blocksRaycasts = false;
		DataManager.buttonClickAnimation (moreClose);
		DOTween.Sequence ()
			.AppendInterval (0.2f)
			.AppendCallback (delegate {
				settingsLanguageText.GetComponent<CanvasGroup> ().DOFade (0, 0.2f);
				ScreenTransition.instance.moreToHome ().AppendCallback (delegate {
					AndroidPageNavigation.instance.screenType = 0;
					homeScreenShown = true;
					resetGlitchTimer();
				});
			});
	}
	#endregion
	#region settingsPage
	/// <summary>
	/// hapticOn is read before the tween, so the sound, the analytics event and the saved value all
	/// use the old state. The button shrinks to 0.9 in 0.1 seconds, then the callback flips its
	/// look and saves !hapticOn, then it scales back to 1.
	/// </summary>
	public void hapticButtonClicked() {
		bool hapticOn = PlayerPrefManager.isHapticOn ();

		if (hapticOn) {
			SoundManager.instance.playButtonOffSound ();
		} else {
			SoundManager.instance.playTapSound ();
		}

		DOTween.Sequence ()
			.Join (hapticButton.GetComponent<RectTransform> ().DOScale (0.9f, 0.1f))
			.AppendCallback (delegate {
				if(!hapticOn){
					GameAnalyticsSDK.GameAnalytics.NewDesignEvent("Haptic On");
					instance.enableButton (hapticButton.transform);
				}else{
					GameAnalyticsSDK.GameAnalytics.NewDesignEvent("Haptic Off");
					instance.disableButton (hapticButton.transform);
				}
				PlayerPrefManager.updateHaptic(!hapticOn);
			})
			.Append (hapticButton.GetComponent<RectTransform> ().DOScale (1f, 0.1f));
	}

	public void AchievmentButtonClicked() {
		DataManager.buttonClickAnimation (achievementButton);
		iCloudManager.instance.showAchievemnetUI ();
	}

	/// <summary>
	/// Same shrink, callback and grow pattern as the haptic toggle. When the user turns cloud on,
	/// an authenticated user gets a toast; otherwise checkInitialized runs and an analytics event
	/// is logged. The new value is saved before checkValue runs.
	/// </summary>
	public void iCloudButtonClicked() {
		bool iCloudOn = PlayerPrefManager.isiCloudOn ();
		if (iCloudOn) {
			SoundManager.instance.playButtonOffSound ();
		} else {
			SoundManager.instance.playTapSound ();
		}
		
		DOTween.Sequence ()
			.Join (iCloudButton.GetComponent<RectTransform> ().DOScale (0.9f, 0.1f))
			.AppendCallback (delegate {
				if(!iCloudOn){
					if(NPBinding.GameServices.LocalUser.IsAuthenticated)
					{
						instance.enableButton (iCloudButton.transform);
						ShowToast.instance.ShowToastWithString("Cloud Service Enabled!");
					}else{
						iCloudManager.instance.checkInitialized();
						GameAnalyticsSDK.GameAnalytics.NewDesignEvent("Cloud On");
						instance.enableButton (iCloudButton.transform);
					}
				}else{
					GameAnalyticsSDK.GameAnalytics.NewDesignEvent("Cloud Off");
					instance.disableButton (iCloudButton.transform);
					ShowToast.instance.ShowToastWithString("Cloud Service Disabled!");
				}
				PlayerPrefManager.updateiCloud(!iCloudOn);
				iCloudManager.instance.checkValue();
			})
			.Append (iCloudButton.GetComponent<RectTransform> ().DOScale (1f, 0.1f));
	}

	public void setThemeColor(){
	}

	/// <summary>
	/// Turns the glitch on for a fixed 2 seconds. resetGlitchTimer then switches it off and
	/// restarts the timer.
	/// </summary>
	public IEnumerator glitchOn(){
		glitch.glitchOn = true;
		yield return new WaitForSeconds (2);
		resetGlitchTimer ();
	}

	public void resetGlitchTimer(){
		glitch.glitchOn = false;
		startTimeForGlitch = DateTime.Now;
	}

	/// <summary>
	/// Same as glitchOn, but the caller chooses the duration in seconds.
	/// </summary>
	public IEnumerator UndoGlitch(float time){
		glitch.glitchOn = true;
		yield return new WaitForSeconds (time);
		resetGlitchTimer ();
	}


	/// <summary>
	/// Expects an Image on the button, on child 0, and on child 0's first child. The button and
	/// grandchild fade to 0.3 and child 0 fades fully out, all over 0.2 seconds.
	/// </summary>
	public void disableButton(Transform button){
		button.GetComponent<Image> ().DOFade (0.3f, 0.2f);
		button.transform.GetChild (0).GetComponent<Image> ().DOFade (0, 0.2f);
		button.transform.GetChild (0).GetChild(0).GetComponent<Image> ().DOFade (0.3f, 0.2f);
	}

	/// <summary>
	/// Fades all three Images to full opacity over 0.2 seconds, reversing disableButton.
	/// </summary>
	public void enableButton(Transform button){
		button.GetComponent<Image> ().DOFade (1f, 0.2f);
		button.transform.GetChild (0).GetComponent<Image> ().DOFade (1, 0.2f);
		button.transform.GetChild (0).GetChild(0).GetComponent<Image> ().DOFade (1f, 0.2f);
	}

	/// <summary>
	/// Same as disableButton, except the grandchild must hold a Text instead of an Image.
	/// </summary>
	public void disableButtonWithText(Transform button){
		button.GetComponent<Image> ().DOFade (0.3f, 0.2f);
		button.transform.GetChild (0).GetComponent<Image> ().DOFade (0, 0.2f);
		button.transform.GetChild (0).GetChild(0).GetComponent<Text>().DOFade (0.3f, 0.2f);
	}

	/// <summary>
	/// Reverses disableButtonWithText for the Text variant of the hierarchy.
	/// </summary>
	public void enableButtonWithText(Transform button){
		button.GetComponent<Image> ().DOFade (1f, 0.2f);
		button.transform.GetChild (0).GetComponent<Image> ().DOFade (1, 0.2f);
		button.transform.GetChild (0).GetChild(0).GetComponent<Text>().DOFade (1f, 0.2f);
	}

	public void reStoreButtonClicked() {
		DataManager.buttonClickAnimation (restoreButton);
		IAPManager.instance.RestoreCompletedTransactions ();
	}

	public void removeAdsButtonClicked(){
		DataManager.buttonClickAnimation (hapticButton);
		IAPManager.instance.BuyRemoveAds ();
	}

	public void powerSaveButtonClicked() {
		PowerSaveController.instance.powerSaveButtonClicked ();
	}

	/// <summary>
	/// Pressing the current language does nothing, not even a sound. Otherwise the old saved
	/// language is un-highlighted before the new one is saved, loaded and highlighted.
	/// </summary>
	public void languageButtonClicked(string language) {
		if (language != PlayerPrefManager.getLanguage ()) {
			SoundManager.instance.playTapSound ();
			dehighlightButton (PlayerPrefManager.getLanguage ());
			PlayerPrefManager.setLanguage (language);
			LanguageManager.currentLanguage = LanguageManager.languageDict [PlayerPrefManager.getLanguage ()];
			instance.settingsLanguageText.text = LanguageManager.currentLanguage ["Name"];
			highlightButton (language);
		}
	}

	/// <summary>
	/// Input on the language panel stops at once. After the 0.5-second fade the panel is
	/// deactivated, the more panel takes input again and screen number 2 is restored.
	/// </summary>
	public void languagePanelClose() {
		AndroidPageNavigation.instance.screenType = -1;
		DataManager.buttonClickAnimation (languagePanelCloseButton);
		languagePanel.GetComponent<CanvasGroup> ().blocksRaycasts = false;
		languagePanel.GetComponent<CanvasGroup> ().DOFade (0, 0.5f).OnComplete (delegate {
			languagePanel.gameObject.SetActive (false);
			morePanel.GetComponent<CanvasGroup> ().blocksRaycasts = true;
			AndroidPageNavigation.instance.screenType = 2;
		});
	}

	/// <summary>
	/// The language panel takes input only after its 0.5-second fade-in completes, and then screen
	/// number 4 is set.
	/// </summary>
	public void moreLanguageButtonClicked() {
		AndroidPageNavigation.instance.screenType = -1;
		DataManager.buttonClickAnimation (languageButton);
		morePanel.GetComponent<CanvasGroup> ().blocksRaycasts = false;
		languagePanel.gameObject.SetActive (true);
		languagePanel.GetComponent<CanvasGroup> ().DOFade (1, 0.5f).OnComplete (delegate {
			AndroidPageNavigation.instance.screenType = 4;
			languagePanel.GetComponent<CanvasGroup> ().blocksRaycasts = true;
		});
	}
	/// <summary>
	/// Finds the entry by language name under the language panel's first child. A null background
	/// sprite marks the highlighted state, so a repeated call does nothing. Un-highlighting adds
	/// the border sprite, gives the text the button's image color, and sets the background to dark
	/// gray, 50/255 or about 0.196 per channel.
	/// </summary>
	public void dehighlightButton(string language) {
		Transform button = languagePanel.GetChild (0).Find (language);
		Image backGround = button.GetChild (0).GetComponent<Image> ();
		if (backGround.sprite == null) {
			backGround.sprite = border;
			button.GetChild (0).GetChild (0).GetComponent<Text> ().color = button.GetComponent<Image> ().color;
			backGround.color = new Color (50.0f / 255,50.0f / 255,50.0f / 255, 1.0f);
		}
	}

	/// <summary>
	/// Reverses dehighlightButton. It runs only while a sprite is set, then removes the sprite,
	/// turns the text black and gives the background the button's own image color.
	/// </summary>
	public void highlightButton(string language) {
		Transform button = languagePanel.GetChild (0).Find (language);
		Image backGround = button.GetChild (0).GetComponent<Image> ();
		if (backGround.sprite != null) {
			backGround.sprite = null;
			button.GetChild (0).GetChild (0).GetComponent<Text> ().color = Color.black;
			backGround.color = button.GetComponent<Image> ().color;
		}
	}
	#endregion

}
