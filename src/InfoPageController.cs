/*
 * Handles the info page buttons and opening and closing the info panel. Each link button plays a
 * click animation on the pressed button, opens an escaped URL and logs a GameAnalytics design
 * event. Opening and closing set AndroidPageNavigation.screenType to -1 during the fade. When the
 * fade ends, the value is 3 for the info page, or 2 or 0 depending on whether the more panel is
 * open.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.SceneManagement;
using GameAnalyticsSDK;

using UnityEngine.EventSystems;

public class InfoPageController : MonoBehaviour 
{
	public Transform closeBut;
	string[] twitterNames = new string[]{"team_member_one","team_member_two","team_member_three","team_member_four"};

	public void ourTwitterPageOpen()
	{
		// The pressed button is taken from the event system's current selection, so these handlers
		// expect to be called from a UI click.
		Transform child  = EventSystem.current.currentSelectedGameObject.transform;

		DataManager.buttonClickAnimation(child.GetComponent<RectTransform>());

		// The button's position among its siblings picks the name, so the buttons must keep the
		// same order as twitterNames; index 4 or higher throws.
		string name = twitterNames[child.GetSiblingIndex()];

		string url = "https://twitter.com/"+name;
		openUrl(url);

		GameAnalytics.NewDesignEvent("Web "+name);
	}	

	public void sfxFbPageOpen()
	{
		DataManager.buttonClickAnimation(EventSystem.current.currentSelectedGameObject.transform.GetComponent<RectTransform>());

		string url = "https://facebook.com/sound.artist";
		openUrl(url);

		GameAnalytics.NewDesignEvent("Web Sound Artist");
	}		

	public void twitterButtonClicked()
	{
		DataManager.buttonClickAnimation(EventSystem.current.currentSelectedGameObject.transform.GetComponent<RectTransform>());

		string url = "https://twitter.com/jambavgames";
		openUrl(url);

		GameAnalytics.NewDesignEvent("Twitter");
	}

	public void fbButtonClicked()
	{
		DataManager.buttonClickAnimation(EventSystem.current.currentSelectedGameObject.transform.GetComponent<RectTransform>());

		string url = "https://facebook.com/jambavgames";
		openUrl(url);

		GameAnalytics.NewDesignEvent("FaceBook");

	}

	public void talmeraButtonClicked()
	{

		DataManager.buttonClickAnimation(EventSystem.current.currentSelectedGameObject.transform.GetComponent<RectTransform>());

		string url = "http://talmera.example";
		openUrl(url);

		GameAnalytics.NewDesignEvent("Talmera");
	}

	public void moreGamesClicked()
	{
		GameAnalytics.NewDesignEvent("More Games");
		DataManager.buttonClickAnimation(EventSystem.current.currentSelectedGameObject.transform.GetComponent<RectTransform>());


		string url = "https://play.google.com/store/apps/dev?id=YOUR_DEVELOPER_ID&hl=en";
		openUrl(url);

	}

	public void rateUsClicked()
	{

		GameAnalytics.NewDesignEvent("Rate Us");
		DataManager.buttonClickAnimation(EventSystem.current.currentSelectedGameObject.transform.GetComponent<RectTransform>());


		string url = "https://play.google.com/store/apps/details?id=YOUR_APP_ID&hl=en";
		openUrl(url);
	}

	public void closeButton()
	{
		AndroidPageNavigation.instance.screenType = -1;
		DataManager.buttonClickAnimation(closeBut);
		// When transitionToHomeType is 4, closing resets it to 0 and clears HomeManager's
		// animationStart before the fade starts.
		if(DataManager.transitionToHomeType == 4)
		{
			DataManager.transitionToHomeType = 0;
			HomeManager.instance.animationStart = false;
		}
		HomeManager.instance.infoPanel.GetComponent<CanvasGroup>().DOFade(0,0.5f).OnComplete(()=>{
			// The screen type to return to depends on whether the more panel is still open under
			// the info panel.
			if(HomeManager.instance.morePanel.gameObject.activeSelf)
			{
				AndroidPageNavigation.instance.screenType = 2;
			}
			else
			{
				AndroidPageNavigation.instance.screenType = 0;
			}
			HomeManager.instance.infoPanel.gameObject.SetActive(false);
		});
	}

	public void infoButtonClicked()
	{
		AndroidPageNavigation.instance.screenType = -1;
		GameAnalytics.NewDesignEvent("Info Page Open");
		CanvasGroup group = HomeManager.instance.infoPanel.GetComponent<CanvasGroup>();
		DataManager.buttonClickAnimation(HomeManager.instance.infoButton);

		// The panel starts transparent and ignores taps, and only accepts input once the 0.5s
		// fade-in completes.
		group.alpha = 0;
		group.blocksRaycasts = false;
		HomeManager.instance.infoPanel.gameObject.SetActive(true);
		HomeManager.instance.infoPanel.GetComponent<CanvasGroup>().DOFade(1.0f,0.5f).OnComplete(()=>{
			AndroidPageNavigation.instance.screenType = 3;
			group.blocksRaycasts = true;
		});
	}

	private void openUrl(string url)
	{
		// EscapeUriString percent-encodes characters that are not allowed in a URI, such as spaces
		// in a name, before the URL goes to the platform.
		url = System.Uri.EscapeUriString(url);

		Application.OpenURL(url);
	}	

}
