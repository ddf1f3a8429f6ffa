/*
 * Handles the Android back button (the Escape key) by running a close or navigation action chosen
 * by screenType, which other screens set, with -1 turning the button off. The first instance to
 * start becomes the shared static instance. When a GameManagerScript instance exists,
 * InputManager.clickAllow chooses between two groups of screen types. Otherwise the HomeManager
 * instance's handlers are used.
 */
using UnityEngine;

public class AndroidPageNavigation : MonoBehaviour
{
    public static AndroidPageNavigation instance;
    public int screenType = -1;

    void Start()
    {
        // Only the first instance is kept, and nothing here clears it when that object is
        // destroyed.
        if (instance == null)
        {
            instance = this;
        }
    }

    // Update is called once per frame
    void Update()
    {
        if(Input.GetKeyDown(KeyCode.Escape))
        {
            backButtonClicked();
        }
    }

    public void backButtonClicked()
    {
        print(InputManager.clickAllow);
        print(screenType);
        if(screenType==-1)
        {
            return;
        }
        // The game scene is checked before the home scene, so if both managers exist, only the
        // game handlers run.
        if(GameManagerScript.instance!=null)
        {
            // With clicks allowed, only types 0 and 1 act; with clicks blocked, only types 2 and 3
            // act. For example, type 0 while clickAllow is false does nothing.
            if(InputManager.clickAllow)
            {
                if(screenType==0)
                {
                    if (GameManagerScript.instance.mainPanel.GetComponent<CanvasGroup>().blocksRaycasts)
                    {
                        GameManagerScript.instance.moreAction();
                    }
                    return;
                }
                else if(screenType==1)
                {
                    if (GameManagerScript.instance.morePanel.gameObject.activeSelf)
                    {
                        GameManagerScript.instance.moreClose();
                    }
                    return;
                }
            }
            else
            {

                if(screenType==2)
                {
                    GameManagerScript.instance.buyHintCloseAction();
                    return;
                }
                else if(screenType==3)
                {
                    GameManagerScript.instance.levelStartScreentoHome();
                    return;
                }

            }
        }
        else if(HomeManager.instance!=null)
        {
            if (screenType == 0)
            {
                applicationQuit();
                return;
            }
            else if(screenType==1)
            {
                HomeManager.instance.backButtonAction();
                return;
            }
            else if(screenType==2)
            {
                HomeManager.instance.closeMorePanel();
                return;
            }
            else if(screenType==3)
            {
                HomeManager.instance.gameObject.GetComponent<InfoPageController>().closeButton();
            }
            else if (screenType == 4)
            {
                if(HomeManager.instance.languagePanel.GetComponent<CanvasGroup>().blocksRaycasts)
                {
                    HomeManager.instance.languagePanelClose();
                }
            }
        }
    }
    public void applicationQuit()
    {
        // Moves the current Android activity's task to the back, which sends the app to the
        // background instead of ending it.
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject activity = jc.GetStatic<AndroidJavaObject>("currentActivity");
        activity.Call<bool>("moveTaskToBack", true);
    }
}
