/*
 * Runs the game scene of a level-based puzzle. On start it applies theme colours, fades out a
 * title panel and builds the stored level through FileManager and LevelManager. goToLevel advances
 * the progress kept by PlayerPrefManager, then shows the transition panel and waits for the go
 * button, loads the next level, loads a final "GameEnd" level, or loads the Home scene with a
 * DataManager.transitionToHomeType code. It also drives the "more" menu, hints, the hint purchase
 * panel, restarts and the camera glitch flags. Most steps run inside DOTween callbacks, and
 * AndroidPageNavigation.screenType is set to -1 while an animation plays and to a screen code once
 * it settles.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using Kirnu;
using MK.Glow;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GameManagerScript : MonoBehaviour
{
    /// <summary>
    /// Level id handed to LoadLevel; filled from PlayerPrefManager.getCurrentLevelId, or set to
    /// "GameEnd" by setEndOfTheGameLevel.
    /// </summary>
    public string levelIdToLoad = null;
    public int loadlevelId = 1;
    public bool hintGenerate;
    /// <summary>
    /// Read from player prefs in Awake; Start then removes the bloom component, hides the particle
    /// object and lowers the book particle emission rates.
    /// </summary>
    public bool powerSaveModeOn;
    /// <summary>
    /// Set to true only by setEndOfTheGameLevel, once the last book is finished.
    /// </summary>
    public bool endLevel;

    public Button updateButton;

    public Transform gradientPlane;
    public Transform gradientUIPanel;
    public Transform backgroundPlane;

    public Transform tilePreFab;
    public Transform playerPrefab;
    public Transform textPrefab;
    public Transform brokenPrefab;

    public Transform glowPlanePrefab;
    public Transform bookEndParticlePrefab;
    public Transform finalTextPrefab;

    public Transform interchange;
    public Transform crossTrigger;
    public Transform trigger;
    public Transform directionTile;

    public Transform tileHolder;
    public Transform playerHolder;
    public Transform bookParticle;

    public Transform hintParticle;
    public Transform dustObject;

    public Transform gameHolder;
    public Transform spanParticle;
    public Transform soundManager;
    public Transform jumpDestination;
    public Transform tileSelected;
    public Transform swapParticle;
    public Transform godParticlePrefab;
    public Transform buyHintPanel;
    public Transform highlightObjectHolder;

    public Transform tapAnimationObject;

    public Transform hintBuyButton;
    public Transform hintBuyPageCloseButton;

    public GameObject particle;

    public RectTransform morePanel;
    public RectTransform moreCloseButton;
    public RectTransform undoButton;
    public RectTransform moreButton;
    public RectTransform homeButton;
    public RectTransform levelSelectionButton;
    public RectTransform reloadButton;
    public RectTransform hintButton;

    public RectTransform packOneButton;
    public RectTransform packTwoButton;
    public RectTransform packThreeButton;
    public RectTransform rewardVidoeButton;

    public RectTransform mainPanel;
    public RectTransform uiDust;
    public RectTransform uiGradient;

    public Camera mainCamera;
    
    /// <summary>
    /// Size of mainPanel's rect, captured once in Start.
    /// </summary>
    public Vector2 canvasSize;

    public Text buyText;
    public TapAction tapAction;

    public Material mkGlow;
    /// <summary>
    /// Shared singleton; Awake fills it only while it is null, so the first manager to wake keeps
    /// the slot, and most methods reach other members through it.
    /// </summary>
    public static GameManagerScript instance = null;

    /// <summary>
    /// Level data most recently fetched by LoadLevel and passed to LevelManager.createLevel.
    /// </summary>
    [HideInInspector] public LevelData currentLevel;

    public float addHeightForMoreTranstion = 0;
    /// <summary>
    /// True from moreAction until moreCloseAnimation or reload clears it.
    /// </summary>
    public bool moreScreenShown;
    GlitchEffect glitch;
    AchievementManagerScript achievementManager;

    /// <summary>
    /// Cleared by Start, goToLevel and moreAction; in this class it is set back to true only when
    /// the more menu finishes closing.
    /// </summary>
    public bool gameOn;

    /// <summary>
    /// If no SoundManager singleton exists yet, loading of the Home scene starts at once, but the
    /// rest of Awake still runs for this frame.
    /// </summary>
    void Awake()
    {
        if (SoundManager.instance == null)
        {
            StartCoroutine(LoadHomeScene());
        }
        
        InputManager.clickAllow = true;
        if (instance == null)
        {
            instance = GetComponent<GameManagerScript>();
        }

        achievementManager = GetComponent<AchievementManagerScript>();
        glitch = Camera.main.GetComponent<GlitchEffect>();
        // adTimer starts at DateTime.Now only while it still holds DateTime.MinValue, so a value
        // already stored in this static is kept when the scene loads again.
        if (DataManager.adTimer==DateTime.MinValue)
        {
        DataManager.adTimer = DateTime.Now;

        }
        powerSaveModeOn = PlayerPrefManager.savePowerIsOn();
    }

    void Update()
    {
    }

    /// <summary>
    /// changeTheme must run before the power-save branch, because it writes bloomColor on the
    /// MarvelousBloom component that this branch destroys.
    /// </summary>
    void Start()
    {
        setBuyHintPanalText();
        IAPManager.instance.setRate();
        levelIdToLoad = PlayerPrefManager.getCurrentLevelId();
        canvasSize = mainPanel.rect.size;
        changeTheme();
        // The field is replaced by an instantiated copy, hidden until used; the power-save
        // emission changes below apply to this copy.
        bookParticle = Instantiate(bookParticle);
        bookParticle.gameObject.SetActive(false);
        if (powerSaveModeOn)
        {
            Destroy(mainCamera.GetComponent<MarvelousBloom>());
            instance.particle.SetActive(false);
            // The book particle needs children 0 and 1 and its root, each with a ParticleSystem;
            // in power-save mode their rates drop to 20, 10 and 1.3 per second.
            var emission = bookParticle.GetChild(1).GetComponent<ParticleSystem>().emission;
            emission.rateOverTime = 10;

            var bookParticleEmission = bookParticle.GetChild(0).GetComponent<ParticleSystem>().emission;
            bookParticleEmission.rateOverTime = 20;

            var emission2 = bookParticle.GetComponent<ParticleSystem>().emission;
            emission2.rateOverTime = 1.3f;
        }

        int chapter = PlayerPrefManager.getCurrentBookInt();
        int currentLevel = PlayerPrefManager.getCurrentLevelInt();
        // mainPanel children are used by index: 0 is the title, 1 the level text, 2 the in-game
        // title group, and 3 is read as the loading image here and as the go-button CanvasGroup in
        // showMain and hideMain.
        var transitionLevelText = mainPanel.GetChild(1).GetComponent<Text>();
        var transitionTitle = mainPanel.GetChild(0);
        var loadingImage = mainPanel.GetChild(3);

        // Shows progress as "level/count"; level 4 in a chapter whose levelsCount entry is 20
        // gives "4/20".
        transitionLevelText.text = currentLevel + "/" + DataManager.levelsCount[chapter];
        transitionTitle.GetComponent<Text>().text = LanguageManager.currentLanguage[DataManager.chapterName[chapter]];

        var loadingBgColor = DataManager.getCurrentThemeColorWithName("loadingBG");
        var loadingText1Color = DataManager.getCurrentThemeColorWithName("loadingText1");
        var loadingText2Color = DataManager.getCurrentThemeColorWithName("loadingText2");

        // A DOColor with duration 0 sets the loading background colour at once.
        mainPanel.GetComponent<Image>().DOColor(loadingBgColor, 0);
        transitionTitle.GetComponent<Text>().color = loadingText1Color;
        transitionLevelText.color = loadingText2Color;

        loadingImage.GetComponent<Image>().color = loadingText1Color;
        loadingImage.GetChild(1).GetChild(0).GetComponent<Image>().color = loadingText2Color;

        mainPanel.GetChild(2).GetChild(0).GetComponent<Text>().text = LanguageManager.currentLanguage[DataManager.chapterName[PlayerPrefManager.getCurrentBookInt()]];
        mainPanel.GetChild(2).GetChild(1).GetComponentInChildren<Text>().text = PlayerPrefManager.getCurrentLevelInt() + "/" + DataManager.levelsCount[PlayerPrefManager.getCurrentBookInt()];

        // The panel waits 0.2 s, then its image fades over 0.75 s while both texts fade over 0.5 s
        // together with it.
        Sequence startSequence= DOTween.Sequence();
        startSequence.AppendInterval(0.2f);
        startSequence.Append(mainPanel.GetComponent<Image>().DOFade(0, 0.75f));
        startSequence.Join(mainPanel.GetChild(0).GetComponent<Text>().DOFade(0, 0.5f));
        startSequence.Join(mainPanel.GetChild(1).GetComponent<Text>().DOFade(0, 0.5f));
        gameOn = false;
        // The tap tutorial is shown only on level 1 of book index 0.
        if (PlayerPrefManager.getCurrentLevelInt()==1 && PlayerPrefManager.getCurrentBookInt()==0){
            tapAction.gameObject.SetActive(true);
        }
        LoadLevel(levelIdToLoad,true);
      }

    /// <summary>
    /// Turns off MKGlowFree, fetches the level by id, builds it, drops the old line-animation
    /// objects and refreshes the hint image. On level 1 of book 0 the hint button is hidden and the
    /// undo highlight is left unchanged; on level 3 of book 0 undo is highlighted and the hint
    /// button is left as it was; on any other level the highlight is cleared and the hint button is
    /// shown.
    /// </summary>
    void LoadLevel(string levelId,bool animation)
    {
     
        if (Camera.main.GetComponent<MKGlowFree>().enabled)
        {
            Camera.main.GetComponent<MKGlowFree>().enabled = false;
        }
        currentLevel = FileManager.getLevelDetail(levelId);
        LevelManager.instance.createLevel(currentLevel,animation);
        AnimatingLineController.instance.lineAnimaitonObjects = null;
        HintManager.instance.hintImageUpdate();
        if (PlayerPrefManager.getCurrentLevelInt() == 1 && PlayerPrefManager.getCurrentBookInt() == 0)
        {
            hintButton.gameObject.SetActive(false);
        }else if (PlayerPrefManager.getCurrentLevelInt()==3 && PlayerPrefManager.getCurrentBookInt()==0)
        {
            UndoManager.instance.highlightUndoThisLevel = true;
        }
        else
        {
            UndoManager.instance.highlightUndoThisLevel = false;
            hintButton.gameObject.SetActive(true);
        }
    
      
    }

    /// <summary>
    /// Writes the chapter name and "level/count" onto the transition panel from stored progress, so
    /// after updateCurrentLevel it names the new level.
    /// </summary>
    void setTitle()
    {

        int chapter = PlayerPrefManager.getCurrentBookInt();
        int currentLevel = PlayerPrefManager.getCurrentLevelInt();

        var levelText = mainPanel.GetChild(1);
        var transitionTitle = mainPanel.GetChild(0);

        levelText.GetComponent<Text>().text = currentLevel + "/" + DataManager.levelsCount[chapter];
        transitionTitle.GetComponent<Text>().text = LanguageManager.currentLanguage[DataManager.chapterName[chapter]];
    }

    /// <summary>
    /// Runs after progress has moved into the next book, which is why the message names book index
    /// getCurrentBookInt() - 1. It swaps the colours of the two texts, enlarges their fonts, and
    /// sets transitionToHomeType to 3 when newBook is true, else 2.
    /// </summary>
    void setTransitionScreenForLevelSelection(bool newBook)
    {

        var transitionLevelText = mainPanel.GetChild(1).GetComponent<Text>();
        var transitionTitle = mainPanel.GetChild(0).GetComponent<Text>();
        var titleColor = transitionTitle.color;
            transitionTitle.color = transitionLevelText.color;
        transitionLevelText.color = titleColor;

        transitionLevelText.text = "'" + LanguageManager.currentLanguage[DataManager.chapterName[PlayerPrefManager.getCurrentBookInt() - 1]] + "' " + LanguageManager.currentLanguage["Completed"] + ".";
        transitionTitle.text = LanguageManager.currentLanguage["CONGRATULATIONS!"];

        transitionLevelText.fontSize=200 ;
        transitionTitle.fontSize=300;
        if (newBook)
        {
        DataManager.transitionToHomeType = 3;

        }
        else
        {
        DataManager.transitionToHomeType = 2;

        }
    }

    /// <summary>
    /// Fades the in-game title out, then fades the panel and texts in. With the go button, the
    /// texts move to y 326 and 6, the button fades in, and the end callback enables input and sets
    /// screenType 3. The callback also refreshes the in-game title for the current progress, ready
    /// for when the panel hides.
    /// </summary>
    void showMain(bool isGobuttonEnable)
    {
        print(isGobuttonEnable);
     
        var transitionTitle = mainPanel.GetChild(0);
        var transitionLevelText = mainPanel.GetChild(1);
        var gameTitle = mainPanel.GetChild(2);
        var goButton = mainPanel.GetChild(3).GetComponent<CanvasGroup>();
        if (isGobuttonEnable)
        {
        goButton.gameObject.SetActive(true);
        transitionTitle.localPosition = new Vector3(0, 326, 0);
        transitionLevelText.localPosition = new Vector3(0, 6, 0);
        }
           Sequence onSequence = DOTween.Sequence();
        onSequence.Join(gameTitle.GetComponent<CanvasGroup>().DOFade(0, 0.5f));
        onSequence.AppendInterval(0.4f);
        // This fade is not part of onSequence; its own 0.4 s delay lines it up with the sequence's
        // 0.4 s interval.
        mainPanel.GetComponent<Image>().DOFade(1, 0.3f).SetDelay(0.4f);
        onSequence.Append(transitionTitle.GetComponent<Text>().DOFade(1, 0.5f));
        onSequence.Join(transitionLevelText.GetComponent<Text>().DOFade(1, 0.5f));
        if (isGobuttonEnable)
        {
            onSequence.Join(goButton.GetComponent<CanvasGroup>().DOFade(1, 0.5f));
        }
        onSequence.AppendCallback(() =>
        {
            if (isGobuttonEnable)
            {
                goButton.blocksRaycasts = true;
                mainPanel.GetComponent<CanvasGroup>().blocksRaycasts = true;
                AndroidPageNavigation.instance.screenType = 3;
            }
           
            gameTitle.GetChild(0).GetComponent<Text>().text = LanguageManager.currentLanguage[DataManager.chapterName[PlayerPrefManager.getCurrentBookInt()]];
            gameTitle.GetChild(1).GetComponentInChildren<Text>().text = PlayerPrefManager.getCurrentLevelInt() + "/" + DataManager.levelsCount[PlayerPrefManager.getCurrentBookInt()];
        });

    }

    /// <summary>
    /// Reverses showMain: after 0.3 s the panel and texts fade out. On a go-button press, the
    /// button stops taking input, fades, and its callback moves the texts back to y 160 and -160
    /// and deactivates the button, undoing the layout showMain set.
    /// </summary>
    void hideMain(bool isGoButtonAction = false)
    {
       
        CanvasGroup goButton = null;
        if (isGoButtonAction)
        {
            goButton = mainPanel.GetChild(3).GetComponent<CanvasGroup>();
            DataManager.buttonClickAnimation(goButton.GetComponent<RectTransform>());
            DataManager.buttonClickAnimation(hintButton);
        }
        Sequence sequence = DOTween.Sequence();
        sequence.AppendInterval(0.3f);
        sequence.Append(mainPanel.GetComponent<Image>().DOFade(0, 0.75f));
        sequence.Join(mainPanel.GetChild(0).GetComponent<Text>().DOFade(0, 0.5f));
        sequence.Join(mainPanel.GetChild(1).GetComponent<Text>().DOFade(0, 0.5f));
        if (isGoButtonAction)
        {
            
            goButton.blocksRaycasts = false;
            sequence.Join(goButton.GetComponent<CanvasGroup>().DOFade(0, 0.5f));
            sequence.AppendCallback(() =>
            {
            mainPanel.GetChild(0).localPosition = new Vector3(0, 160, 0);
            mainPanel.GetChild(1).localPosition = new Vector3(0, -160, 0);
            goButton.gameObject.SetActive(false);

            });
        }

    }

   
    /// <summary>
    /// Calls undo until undoList is empty, so it relies on each undo call removing an entry, or the
    /// loop never ends.
    /// </summary>
    public void resetTheLevel()
    {
        while (UndoManager.instance.undoList.Count > 0)
        {
            UndoManager.instance.undo();
        }
    }

    /// <summary>
    /// Clears the animated and generated lines before moving to the next level.
    /// </summary>
    public void levelDone(bool withHint = false)
    {
        AnimatingLineController.instance.clearAllLines();
        instance.GetComponent<lineGentrator>().clearLine();

        goToLevel(true);
    }

    /// <summary>
    /// isNext true advances progress; false replays the current level. The level teardown animation
    /// always starts, and the side buttons collapse with it. What follows depends on whether
    /// progress crossed into a new book.
    /// </summary>
    public void goToLevel(bool isNext)
    {
        AndroidPageNavigation.instance.screenType = -1;
        gameOn = false;
        bool goingNextBook = false;
        bool newBookUnlocked = false;
        if (isNext)
        {
            // updateCurrentLevel advances the stored level and reports whether that crossed into
            // the next book. It must run before setTitle and the analytics calls below, because
            // they read the updated book and level.
            goingNextBook = PlayerPrefManager.updateCurrentLevel();
            // Both values are computed before the branch so the delayed callback below can still
            // read them.
            newBookUnlocked=  PlayerPrefManager.checkUnlockedLevelsInt();
            if (goingNextBook & newBookUnlocked)
            {
                setTransitionScreenForLevelSelection(true);
                // Book indexes in event names: finishing book index 1 logs "Book1" complete and
                // "Book2" start. No start event is sent when the new index equals
                // levelsCount.Length, since no book exists there.
                GameAnalyticsSDK.GameAnalytics.NewProgressionEvent(GameAnalyticsSDK.GAProgressionStatus.Complete,"Book"+(PlayerPrefManager.getCurrentBookInt()-1));
                if (DataManager.levelsCount.Length != PlayerPrefManager.getCurrentBookInt())
                {
                GameAnalyticsSDK.GameAnalytics.NewProgressionEvent(GameAnalyticsSDK.GAProgressionStatus.Start,"Book"+PlayerPrefManager.getCurrentBookInt());
                }
                // Opens the achievement for the book just completed.
                achievementManager.openAchievement(PlayerPrefManager.getCurrentBookInt() - 1);
            }
            else if(goingNextBook)
            {
                setTransitionScreenForLevelSelection(true);
            }
            else
            {
                setTitle();
            }
            
        }
        else
        {
            // On a restart, a running tap tutorial animation is stopped before the level is torn
            // down.
            if (instance.tapAction!=null)
            {
            if (instance.tapAction.gameObject.activeSelf){
                instance.tapAction.stopAnimation();
            }

            }
        }
       
        Sequence onSequence = TweenAnimations.instance.LevelCreateAnimation(false);
     
        // The more, undo and hint buttons fade and collapse with the teardown only when
        // moreButton's rect has a non-zero height.
        if (instance.moreButton.rect.size.y!=0)
        {
        onSequence.Join(instance.moreButton.GetComponent<CanvasGroup>().DOFade(0, 0.2f));
        onSequence.Join(instance.moreButton.DOScaleY(0, 0.2f).SetEase(Ease.OutSine));

        onSequence.Join(instance.undoButton.GetComponent<CanvasGroup>().DOFade(0, 0.2f));
        onSequence.Join(instance.undoButton.DOScaleY(0, 0.2f).SetEase(Ease.OutSine));

        onSequence.Join(instance.hintButton.GetComponent<CanvasGroup>().DOFade(0, 0.2f));
        onSequence.Join(instance.hintButton.DOScaleY(0, 0.2f).SetEase(Ease.OutSine));

        }
        
        // For a normal next level in the same book, the transition panel shows with the go button
        // and the method stops here; the level loads only when goButtonAciion runs. Restarts and
        // book changes show the panel without the button and continue 1.2 s later.
        showMain(isNext&&!goingNextBook);
        if (isNext&&!goingNextBook)
        {
            return;
        }

        onSequence.AppendInterval(1.2f);
        onSequence.AppendCallback(() =>
            {
                instance.GetComponent<BoxPariticle>().clear();
                // If the new book index equals levelsCount.Length, every book is done: progress is
                // set to the last book, the "GameEnd" level loads, and the GameFinished event is
                // sent once. Otherwise Home loads with type 3 when no new book was unlocked, or 2
                // when one was, replacing the type set earlier.
                if (goingNextBook)
                {
                    if (DataManager.levelsCount.Length == PlayerPrefManager.getCurrentBookInt())
                    {
                        PlayerPrefManager.setCurrentBookIndex(DataManager.levelsCount.Length - 1);
                        // With 3 books, a finish leaves book index 3; this stores book index 2 and
                        // level index levelsCount[2].
                        PlayerPrefManager.setCurrentLevelIndex(DataManager.levelsCount[DataManager.levelsCount.Length - 1]);
                        hideMain(false);

                        setEndOfTheGameLevel();

                        // Only the presence of the GameFinished key matters; the stored 0 is never
                        // read here.
                        if (!PlayerPrefs.HasKey("GameFinished"))
                        {
                            GameAnalyticsSDK.GameAnalytics.NewDesignEvent("GameFinished");
                            PlayerPrefs.SetInt("GameFinished", 0);
                            PlayerPrefs.Save();
                        }


                    }
                    else
                    {
                        if (!newBookUnlocked)
                        {
                            DataManager.transitionToHomeType=3; 
                        }
                        else
                        {
                            DataManager.transitionToHomeType=2;
                        }
                        StartCoroutine(LoadHomeScene());
                    }


                }
                else
                {
                    // Restart path: progress was not advanced, so the same level id is loaded
                    // again.
                    iCloudManager.instance.checkValue();
                    levelIdToLoad = PlayerPrefManager.getCurrentLevelId();

                    LoadLevel(levelIdToLoad,true);


                    hideMain(false);
                }



            });
    }

    /// <summary>
    /// Go-button handler: loads the level for the stored progress and hides the panel with the
    /// button's press animation.
    /// </summary>
    public void goButtonAciion()
    {
        AndroidPageNavigation.instance.screenType = -1;
        instance.GetComponent<BoxPariticle>().clear();
        iCloudManager.instance.checkValue();
        levelIdToLoad = PlayerPrefManager.getCurrentLevelId();

        LoadLevel(levelIdToLoad,true);

     

        hideMain(true);
    }
    /// <summary>
    /// Shows morePanel with a clear image and its content hidden and not blocking input. After 1 s
    /// it tears down the level, then fades the image to opaque and loads Home with type 4.
    /// </summary>
    public void gameFinished()
    {
        AndroidPageNavigation.instance.screenType = -1;
        instance.morePanel.GetComponent<Image>().color = Color.clear;
        instance.morePanel.GetChild(1).GetComponent<CanvasGroup>().alpha = 0;
        instance.morePanel.GetComponent<CanvasGroup>().blocksRaycasts = false;
        instance.morePanel.gameObject.SetActive(true);
        Sequence onSequence = DOTween.Sequence();
        onSequence.AppendInterval(1f);
        onSequence.AppendCallback(() =>
        {
            TweenAnimations.instance.LevelCreateAnimation(false);
        });
        onSequence.AppendCallback(() =>
        {
            instance.morePanel.GetComponent<Image>().DOFade(1, 0.5f).OnComplete(() =>
            {
                DataManager.transitionToHomeType=4;
                StartCoroutine(LoadHomeScene());

            });

        });
    }

    /// <summary>
    /// Starts the async load and yields each frame until it reports done.
    /// </summary>
    IEnumerator LoadHomeScene()
    {
        AndroidPageNavigation.instance.screenType = -1;
        var ao = SceneManager.LoadSceneAsync("Home");
        while (!ao.isDone)
        {
            yield return null;
        }
    }

    /// <summary>
    /// With animation, LoadLevel waits until the teardown sequence ends; without it, the level
    /// loads at once.
    /// </summary>
    public void reloadThisLevel(bool animation)
    {
        AndroidPageNavigation.instance.screenType = -1;
        if (animation)
        {
        TweenAnimations.instance.LevelCreateAnimation(false).AppendCallback(() =>
        {
            levelIdToLoad = PlayerPrefManager.getCurrentLevelId();
            LoadLevel(levelIdToLoad, animation);
        });

        }
        else
        {
            levelIdToLoad = PlayerPrefManager.getCurrentLevelId();
            LoadLevel(levelIdToLoad, animation);
        }
    }
    /// <summary>
    /// Ignored while hint mode runs, undo is off or clicks are blocked. isHintAvailable codes: -1
    /// opens the purchase panel and stops; 0 updates the hint count, syncs through iCloudManager
    /// and refreshes the hint image; 1 and 2 only log events. Any other code still starts the hint,
    /// with no event.
    /// </summary>
    public void hintAction()
    {
        instance.resetGlitchTimer();
        if (HintManager.instance.hintMode||UndoManager.instance.undoOff||!InputManager.clickAllow)
            return;
        int hintOrNot = PlayerPrefManager.isHintAvailable();
        DataManager.buttonClickAnimation(hintButton);
        if (hintOrNot==-1)
        {

            openHintBuy();
            return;
        }else if (hintOrNot == 0)
        {
            GameAnalyticsSDK.GameAnalytics.NewDesignEvent("Hint_Used_" + PlayerPrefManager.getCurrentBookInt(), PlayerPrefManager.getCurrentLevelInt());
            PlayerPrefManager.UpdateHintCount();
            iCloudManager.instance.checkHintValue();
            HintManager.instance.hintImageUpdate();
        }
        else if (hintOrNot == 1)
        {
            GameAnalyticsSDK.GameAnalytics.NewDesignEvent("Hint_Reused_" + PlayerPrefManager.getCurrentBookInt(), PlayerPrefManager.getCurrentLevelInt());

        } else if (hintOrNot == 2)
        {
            GameAnalyticsSDK.GameAnalytics.NewDesignEvent("Hint_Used_By_UnlimitedHints_" + PlayerPrefManager.getCurrentBookInt(), PlayerPrefManager.getCurrentLevelInt());
        }
        // startHint is queued as a DOTween callback, so it runs from DOTween's update rather than
        // inside this call.
        Sequence sequence =DOTween.Sequence();
        sequence.AppendCallback(() => {
            HintManager.instance.startHint();
        });

    }

    /// <summary>
    /// Restarts from the more menu. If a hint is showing, it restores the hint button, clears the
    /// path of the player standing on the hint's first tile, hides child 2's renderer on its second
    /// tile, and stops the hint animation. It then collapses the close button, returns from the
    /// menu, and calls goToLevel(false) to rebuild the level.
    /// </summary>
    public void reload()
    {

        AndroidPageNavigation.instance.screenType = -1;
        UndoManager.instance.stopHighlightButton();
        swapParticle.gameObject.SetActive(false);

        morePanel.GetComponent<CanvasGroup>().blocksRaycasts = false;
        

        if (HintManager.instance.hintMode)
        {

            HintManager.instance.hintMode = false;
            CanvasGroup hintButtonCg = instance.hintButton.GetComponent<CanvasGroup>();
            hintButtonCg.blocksRaycasts = true;
            hintButtonCg.DOFade(1, 0.5f);
            PathManager.clearPlayerPath(PlayerUtility.instance.getPlayer(TileUtility.getTileForGridPosition(DataManager.intArrayToVector2(HintManager.instance.currentHintMove[0])).standingPlayerType));

            TileUtility.getTileForGridPosition(DataManager.intArrayToVector2(HintManager.instance.currentHintMove[1])).transform.GetChild(2).GetComponent<MeshRenderer>().enabled = false;
            HintManager.instance.stopAnimation();
            TweenAnimations.instance.tileDeselect();
            GameAnalyticsSDK.GameAnalytics.NewDesignEvent("Restart Level With Hint");


        }
        else
        {
            GameAnalyticsSDK.GameAnalytics.NewDesignEvent("Restart Level");
        }
        moreScreenShown = false;
        mainPanel.GetComponent<CanvasGroup>().blocksRaycasts = false;

        DataManager.buttonClickAnimation(reloadButton);
        DOTween.Sequence().AppendCallback(() =>
        {

            instance.moreCloseButton.GetComponent<Image>().DOFade(0, 0.2f);
            instance.moreCloseButton.DOScaleY(0, 0.2f).SetEase(Ease.OutSine).OnComplete(() =>
            {
                instance.morePanel.GetComponent<CanvasGroup>().blocksRaycasts = false;

                TweenAnimations.instance.moreToGame(false).AppendCallback(() =>
                {
                    instance.morePanel.gameObject.SetActive(false);

                    HintManager.instance.clearHintMode();
                    goToLevel(false);
                });

            });

        });


    }
    /// <summary>
    /// Blocks menu input, fades morePanel to opaque while its content fades out, then loads Home
    /// with type 1.
    /// </summary>
    public void home()
    {
        instance.morePanel.GetComponent<CanvasGroup>().blocksRaycasts = false;
        DataManager.buttonClickAnimation(homeButton);

        DOTween.Sequence().AppendCallback(() =>
        {
            instance.morePanel.GetComponent<Image>().DOFade(1, 0.5f);
            instance.morePanel.GetChild(1).GetComponent<CanvasGroup>().DOFade(0, 0.5f).OnComplete(() =>
            {
                    DataManager.transitionToHomeType = 1;

                    StartCoroutine(LoadHomeScene());
            });

        });
    }

    /// <summary>
    /// Same fade as home, but loads Home with type 5.
    /// </summary>
    public void levelSelection()
    {
        instance.morePanel.GetComponent<CanvasGroup>().blocksRaycasts = false;
        DataManager.buttonClickAnimation(levelSelectionButton);

        DOTween.Sequence().AppendCallback(() =>
        {
            instance.morePanel.GetComponent<Image>().DOFade(1, 0.5f);
            instance.morePanel.GetChild(1).GetComponent<CanvasGroup>().DOFade(0, 0.5f).OnComplete(() =>
            {
                    DataManager.transitionToHomeType = 5;

                    StartCoroutine(LoadHomeScene());

            });

        });
    }

    /// <summary>
    /// Ignored while clicks are blocked. It stops play, blocks the transition panel's input, clears
    /// the lines and plays gameToMore; then the menu takes input, the close button appears, the
    /// backdrop dims to 0.7 alpha and screenType becomes 1.
    /// </summary>
    public void moreAction()
    {
        if (!InputManager.clickAllow)
            return;
        AndroidPageNavigation.instance.screenType = -1;
        gameOn = false;
        moreScreenShown = true;
        instance.mainPanel.GetComponent<CanvasGroup>().blocksRaycasts = false;
        DataManager.buttonClickAnimation(instance.moreButton);
        DOTween.Sequence().AppendCallback(() =>
        {
            AnimatingLineController.instance.clearAllLines();
            instance.GetComponent<lineGentrator>().clearLine();
            TweenAnimations.instance.gameToMore().AppendCallback(() =>
            {
                instance.morePanel.GetComponent<CanvasGroup>().blocksRaycasts = true;

                instance.moreCloseButton.GetComponent<Image>().DOFade(1, 0.2f);
                instance.moreCloseButton.DOScaleY(1, 0.2f).SetEase(Ease.InSine);
                instance.morePanel.GetComponent<Image>().DOFade(0.7f, 0.2f).OnComplete(() =>
                {
                    AndroidPageNavigation.instance.screenType = 1;


                });

            });
        });


    }

    /// <summary>
    /// Plays the close button's press animation, then runs the shared closing animation.
    /// </summary>
    public void moreClose()
    {
        AndroidPageNavigation.instance.screenType = -1;
        DataManager.buttonClickAnimation(instance.moreCloseButton);
        moreCloseAnimation();

    }

    /// <summary>
    /// Input, gameOn, line animations and screenType 0 come back only after moreToGame(true)
    /// finishes, so no move can start while the menu is still animating out.
    /// </summary>
    public void moreCloseAnimation()
    {
        moreScreenShown = false;
        instance.morePanel.GetComponent<CanvasGroup>().blocksRaycasts = false;
        instance.moreCloseButton.GetComponent<Image>().DOFade(0, 0.2f);
        instance.moreCloseButton.DOScaleY(0, 0.2f).SetEase(Ease.OutSine).OnComplete(() =>
        {
            instance.GetComponent<lineGentrator>().clearLine();


            TweenAnimations.instance.moreToGame(true).AppendCallback(() =>
            {


                instance.mainPanel.GetComponent<CanvasGroup>().blocksRaycasts = true;
                instance.gameOn = true;
                instance.resetGlitchTimer();
                instance.morePanel.gameObject.SetActive(false);
                AnimatingLineController.instance.startAllLines();
                AndroidPageNavigation.instance.screenType = 0;

            });
        });
    }

    /// <summary>
    /// Applies theme colours to the background plane, camera, bloom and gradient plane. The more
    /// panel and its first child get the gradient colour with alpha 0, so they start transparent
    /// and are faded in later by moreAction or home.
    /// </summary>
    public void changeTheme()
    {
        backgroundPlane.GetComponent<MeshRenderer>().material.color = DataManager.getCurrentThemeColorWithName("game_placeholder");
        mainCamera.backgroundColor = DataManager.getCurrentThemeColorWithName("game_bg");
        mainCamera.GetComponent<MarvelousBloom>().bloomColor = DataManager.getCurrentThemeColorWithName("gameGlow");
        Color gradientColor = DataManager.getCurrentThemeColorWithName("game_gredient");
        gradientColor = new Color(0, 0, 0, 0.71f);
        gradientPlane.GetComponent<MeshRenderer>().materials[0].DOColor(gradientColor, 0.5f);
        gradientColor.a = 0;
        morePanel.GetChild(0).GetComponent<Image>().color = gradientColor;
        morePanel.GetComponent<Image>().color = gradientColor;
    }

    /// <summary>
    /// Sets the glitch flag for the given seconds, then resetGlitchTimer clears it together with
    /// the undo glitch flag; it must run through StartCoroutine.
    /// </summary>
    IEnumerator glitchOn(float time)
    {
        glitch.glitchOn = true;
        yield return new WaitForSeconds(time);
        resetGlitchTimer();
    }

    /// <summary>
    /// Like glitchOn, but for the undo glitch; both flags end cleared.
    /// </summary>
    public IEnumerator UndoGlitch(float time)
    {
        glitch.undoGlitch = true;
        yield return new WaitForSeconds(time);
        resetGlitchTimer();
    }

    public void resetGlitchTimer()
    {
        glitch.glitchOn = false;
        glitch.undoGlitch = false;
    }

    /// <summary>
    /// Marks the game as ended and loads the special "GameEnd" level with animation.
    /// </summary>
    void setEndOfTheGameLevel()
    {

        endLevel = true;
        levelIdToLoad = "GameEnd";
        LoadLevel(levelIdToLoad,true);
    }

    /// <summary>
    /// Blocks clicks while the purchase panel opens; screenType becomes 2 only when the open
    /// animation ends.
    /// </summary>
    void openHintBuy()
    {
        AndroidPageNavigation.instance.screenType = -1;
        InputManager.clickAllow = false;
        TweenAnimations.instance.openBuyHint().OnComplete(() =>
        {
        AndroidPageNavigation.instance.screenType = 2;

        });
    }

    public void rewardVideoButtonClicked()
    {
        DataManager.buttonClickAnimation(rewardVidoeButton);
        AdManagerScript.instance.showRewardedVideo();
    }
    public void buyHintAction()
    {
        DataManager.buttonClickAnimation(hintBuyButton);
        IAPManager.instance.BuyHintItem();

    }

    /// <summary>
    /// The three pack buttons pass indexes 2, 3 and 4 to IAPManager.BuyPack.
    /// </summary>
    public void packOneButtonClicked()
    {
        DataManager.buttonClickAnimation(packOneButton);
        IAPManager.instance.BuyPack(2);

    }
    public void packTwoButtonClicked()
    {
        DataManager.buttonClickAnimation(packTwoButton);
        IAPManager.instance.BuyPack(3);

    }

    public void packThreeButtonClicked()
    {
        DataManager.buttonClickAnimation(packThreeButton);
        IAPManager.instance.BuyPack(4);

    }

    /// <summary>
    /// Plays the close animation and sets screenType to 0 when it ends.
    /// </summary>
    public void buyHintCloseAction()
    {
        AndroidPageNavigation.instance.screenType = -1;
        DataManager.buttonClickAnimation(hintBuyPageCloseButton);
        TweenAnimations.instance.closeBuyHint().OnComplete(() =>
        {
            AndroidPageNavigation.instance.screenType = 0;

            });
    }

    /// <summary>
    /// Leaves the go-button screen: the button stops taking input, the panel turns black and the
    /// texts fade within 0.1 s, then Home loads with type 5.
    /// </summary>
    public void levelStartScreentoHome()
    {

        var goButton = mainPanel.GetChild(3).GetComponent<CanvasGroup>();
        goButton.blocksRaycasts = false;
        AndroidPageNavigation.instance.screenType = -1;
        Sequence sequence = DOTween.Sequence();
        sequence.Join(mainPanel.GetComponent<Image>().DOColor(Color.black, 0.1f));
        sequence.Join(mainPanel.GetChild(0).GetComponent<Text>().DOFade(0, 0.1f));
        sequence.Join(mainPanel.GetChild(1).GetComponent<Text>().DOFade(0, 0.1f));
        sequence.Join(goButton.DOFade(0, 0.1f));

        sequence.AppendCallback(() =>
        {

            DataManager.transitionToHomeType = 5;
            StartCoroutine(LoadHomeScene());
        });
    }

    /// <summary>
    /// Delegates to IAPManager.setRate and is called from Start.
    /// </summary>
    void setBuyHintPanalText()
    {

        IAPManager.instance.setRate();
    }
}
