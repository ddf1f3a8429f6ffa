/*
 * Builds DOTween sequences that animate the home menu between the home screen, the level selection
 * list, the "more" panel and the return from gameplay. Each method first sets the start state
 * straight away: it activates panels, places them off screen and sets colours and text. It then
 * returns a Sequence whose tweens are joined to start together, often with a nested delayed
 * sub-sequence joined in. All the objects it moves belong to HomeManager.instance. Particle moves
 * are skipped whenever PlayerPrefManager.savePowerIsOn() is true.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using DG.Tweening;
using UnityEngine.UI;
public class ScreenTransition : MonoBehaviour
{
	/// <summary>
	/// Shared access point, set only by the first Awake; a later ScreenTransition does not replace
	/// it.
	/// </summary>
	public static ScreenTransition instance;
	void Awake(){
		if (instance == null) {
			instance = GetComponent<ScreenTransition>();
		} 		
	}
	/// <summary>
	/// Places the level panel one canvas width to the right and scrolls its list to the current
	/// book. It then slides the home panel left by its parent's width, moves the title past the
	/// left camera edge and brings the level panel to x 0 over 0.8s.
	/// </summary>
	public Sequence homeTolevelSelection(){
		HomeManager.instance.levelSelectionPanel.gameObject.SetActive(true);
		HomeManager.instance.levelSelectionPanel.localPosition= new Vector3(HomeManager.instance.canvasSize.x,0f,0f);
		HomeManager.instance.levelSelectionPanel.GetComponentInChildren<ScrollCont>().targetIndex=HomeManager.instance.currentBookInt;
		HomeManager.instance.levelSelectionPanel.GetComponentInChildren<ScrollCont>().scrolltoIndex();

		Sequence sequence= DOTween.Sequence();
		// orthographicSize is half the view height, so this is the full view width in world units.
		// With size 5 and aspect 0.5625 it is 5.625, and the title goes to -(2.8125+4.5) =
		// -7.3125.
		float cameraOrthographicWidth= Camera.main.orthographicSize * 2 * Camera.main.aspect;
		sequence.Join(HomeManager.instance.homeScreenPanel.DOLocalMoveX(-HomeManager.instance.homeScreenPanel.parent.GetComponent<RectTransform>().sizeDelta.x,0.6f));
		sequence.Join(HomeManager.instance.mainTitle.DOLocalMoveX(-(cameraOrthographicWidth/2+4.5f),0.6f));
		sequence.Join(HomeManager.instance.levelSelectionPanel.DOLocalMoveX(0,0.8f));
		if (!PlayerPrefManager.savePowerIsOn()) {
			// This tween is not joined, so it is not part of the returned sequence and runs on its
			// own timing. For book 2 the particle goes to x -0.5.
			HomeManager.instance.particle.DOLocalMoveX (1.5f-HomeManager.instance.currentBookInt*1f, 1f);

		}
		return sequence;

	}
	/// <summary>
	/// Reverses homeTolevelSelection: the level panel slides right over 0.7s while the home panel
	/// and title return to x 0 from 0.2s to 0.8s.
	/// </summary>
	public Sequence levelSelectionToHome(){
		Sequence sequence= DOTween.Sequence();
		HomeManager.instance.homeScreenPanel.gameObject.SetActive(true);
		// A zero-duration fade sets the button's alpha to 1 at once.
		HomeManager.instance.levelSelectionButton.GetComponent<CanvasGroup>().DOFade(1, 0f);
		if (!PlayerPrefManager.savePowerIsOn()) {
			sequence.Join(HomeManager.instance.particle.DOLocalMoveX (4.5f, 1f));

		}
		sequence.Join(HomeManager.instance.levelSelectionPanel.DOLocalMoveX(HomeManager.instance.canvasSize.x,0.7f));
		Sequence b= DOTween.Sequence();
		b.AppendInterval(0.2f);
		// The interval has already been appended to b, so this slide starts 0.2s in; joining b
		// keeps that offset inside the outer sequence.
		b.Append(HomeManager.instance.homeScreenPanel.DOLocalMoveX(0f,0.6f));
		b.Join(HomeManager.instance.mainTitle.DOLocalMoveX(0f,0.6f));
		b.AppendCallback(()=> {
		});
		sequence.Join(b);
		return sequence;
	}
	/// <summary>
	/// Opens the "more" panel. The close control starts collapsed in Y and invisible, and the
	/// content child starts one canvas height below. The content slides up while the menu buttons
	/// fade out and the backdrop fades to 0.3 alpha.
	/// </summary>
	public Sequence homeToMore(){
		HomeManager.instance.moreClose.localScale= new Vector3(1,0f,1f);
		HomeManager.instance.morePanel.gameObject.SetActive(true);
		// Child 1 is the sliding content and child 0 is a full image; moreToHome relies on the
		// same child order.
		HomeManager.instance.morePanel.GetChild(1).localPosition= new Vector3(0f,-HomeManager.instance.canvasSize.y,0f);
		HomeManager.instance.moreClose.GetComponent<Image>().DOFade(0, 0f);
		Sequence sequence= DOTween.Sequence();
		sequence.Join(HomeManager.instance.moreButton.GetComponent<CanvasGroup>().DOFade(0f,0.2f));
		sequence.Join(HomeManager.instance.levelSelectionButton.GetComponent<CanvasGroup>().DOFade(0f,0.2f));
		sequence.Join(HomeManager.instance.morePanel.GetComponent<Image>().DOFade(0.3f,0.4f));
		sequence.Join(HomeManager.instance.morePanel.GetChild(0).GetComponent<Image>().DOFade(1f,0.4f));
		// This is the camera height, as there is no aspect factor. It is used for the title's Z
		// push.
		float cameraOrthographicHeight= Camera.main.orthographicSize * 2 ;
		// With orthographicSize 5 the height is 10, so the title's local Z becomes 7.15.
		sequence.Join(HomeManager.instance.mainTitle.DOLocalMoveZ(cameraOrthographicHeight/2+2.15f,0.4f));
		sequence.Join(HomeManager.instance.morePanel.GetChild(1).GetComponent<CanvasGroup>().DOFade(1f,0.25f));
		sequence.Join(HomeManager.instance.morePanel.GetChild(1).DOLocalMoveY(0f,0.4f));
		if (!PlayerPrefManager.savePowerIsOn()) {
			sequence.Join(HomeManager.instance.particle.DOLocalMoveZ (3f, 0.6f));
		}
		Sequence b= DOTween.Sequence ();
		b.AppendInterval (0.5f);
		b.Append(HomeManager.instance.moreClose.GetComponent<Image>().DOFade(1,0.2f));
		b.Join(HomeManager.instance.moreClose.DOScaleY(1f,0.2f).SetEase(Ease.InSine));
		sequence.AppendCallback(()=> {
		});
		return sequence;
	}
	/// <summary>
	/// Closes the "more" panel. The title returns to Z 0, while the backdrop, image and content
	/// fade out and the content slides back down by the canvas height.
	/// </summary>
	public Sequence moreToHome(){
		Sequence sequence= DOTween.Sequence();
		sequence.Join(HomeManager.instance.mainTitle.DOLocalMoveZ(0,0.5f));
		sequence.Join(HomeManager.instance.morePanel.GetComponent<Image>().DOFade(0f,0.25f));
		sequence.Join(HomeManager.instance.morePanel.GetChild(0).GetComponent<Image>().DOFade(0f,1f));
		sequence.Join(HomeManager.instance.morePanel.GetChild(1).GetComponent<CanvasGroup>().DOFade(0f,0.25f));
		sequence.Join(HomeManager.instance.morePanel.GetChild(1).DOLocalMoveY(-HomeManager.instance.canvasSize.y,0.4f));
		if (!PlayerPrefManager.savePowerIsOn()) {
			sequence.Join(HomeManager.instance.particle.DOLocalMoveZ (-3f, 0.6f));
		}
		Sequence b= DOTween.Sequence ();
		b.AppendInterval (0.4f);
		// This callback fires 0.4s in. It restores input on the home panel and deactivates the
		// "more" panel, then the buttons and headphone text fade back in over 0.2s.
		b.AppendCallback(()=> {
		
			HomeManager.instance.homeScreenPanel.GetComponent<CanvasGroup>().blocksRaycasts=true;
			HomeManager.instance.morePanel.gameObject.SetActive(false);
		});
		b.Append(HomeManager.instance.moreButton.GetComponent<CanvasGroup>().DOFade(1,0.2f));
		b.Join(HomeManager.instance.moreButton.DOScaleY(1f,0.2f).SetEase(Ease.OutSine));
		b.Join(HomeManager.instance.levelSelectionButton.GetComponent<CanvasGroup>().DOFade(1,0.2f));
		b.Join(HomeManager.instance.levelSelectionButton.DOScaleY(1f,0.2f).SetEase(Ease.OutSine));
		b.Join(HomeManager.instance.headPhoneText.GetComponent<Text>().DOFade(1f,0.2f));
		sequence.Join(b);
		return sequence;
	}
	/// <summary>
	/// Covers the screen with the panel tinted in the theme's "game_gredient" colour and fades it
	/// out over 0.5s. Meanwhile the title scales up from zero and fades in, and the menu buttons
	/// and headphone text reappear.
	/// </summary>
	public Sequence gameToHome(){
		HomeManager.instance.mainTitle.localScale= Vector3.zero;
		HomeManager.instance.transitionPanel.gameObject.SetActive(true);
		HomeManager.instance.transitionPanel.GetComponent<Image>().color=DataManager.getCurrentThemeColorWithName("game_gredient");
		Sequence sequence= DOTween.Sequence();
		sequence.Join(HomeManager.instance.transitionPanel.GetComponent<Image>().DOFade(0,0.5f));
		Sequence b= DOTween.Sequence();
		b.AppendInterval(0.2f);
		b.Join(HomeManager.instance.mainTitle.DOScale(1f,0.5f));
		b.Join(HomeManager.instance.mainTitle.GetComponent<CanvasGroup>().DOFade(1f,0.7f));
		b.Append(HomeManager.instance.moreButton.GetComponent<CanvasGroup>().DOFade(1,0.2f));
		b.Join(HomeManager.instance.moreButton.DOScaleY(1f,0.2f).SetEase(Ease.OutSine));
		b.Join(HomeManager.instance.levelSelectionButton.GetComponent<CanvasGroup>().DOFade(1,0.2f));
		b.Join(HomeManager.instance.levelSelectionButton.DOScaleY(1f,0.2f).SetEase(Ease.OutSine));
		b.Join(HomeManager.instance.headPhoneText.GetComponent<Text>().DOFade(1f,0.2f));
		sequence.Join(b);
		return sequence;
	}
	/// <summary>
	/// Used after a book is finished. The home panel and title are snapped to the same off-left
	/// spots that homeTolevelSelection tweens them to, so levelSelectionToHome can slide them back.
	/// A themed panel shows the completion message before fading to reveal the level list.
	/// </summary>
	public Sequence gameToLevelSelectionForNextBook(bool newBook){
		HomeManager.instance.homeScreenPanel.gameObject.SetActive(false);

		float cameraOrthographicWidth= Camera.main.orthographicSize * 2 * Camera.main.aspect;
		// Only x changes; y and z are copied from the current position.
		HomeManager.instance.homeScreenPanel.transform.localPosition= new Vector3(-HomeManager.instance.homeScreenPanel.parent.GetComponent<RectTransform>().sizeDelta.x,HomeManager.instance.homeScreenPanel.transform.localPosition.y,HomeManager.instance.homeScreenPanel.transform.localPosition.z);
		HomeManager.instance.mainTitle.transform.localPosition= new Vector3(-(cameraOrthographicWidth/2+4.5f),HomeManager.instance.mainTitle.transform.localPosition.y,HomeManager.instance.mainTitle.transform.localPosition.z);

		HomeManager.instance.transitionPanel.gameObject.SetActive(true);
		HomeManager.instance.transitionPanel.GetComponent<Image>().color=DataManager.getCurrentThemeColorWithName("loadingBG");

		HomeManager.instance.levelSelectionPanel.gameObject.SetActive(true);

		// The list starts one index before the current book, and the callback at 158 later
		// animates it to PlayerPrefManager.getCurrentBookInt().
		HomeManager.instance.levelSelectionPanel.GetComponentInChildren<ScrollCont>().targetIndex=HomeManager.instance.currentBookInt-1;
		HomeManager.instance.levelSelectionPanel.GetComponentInChildren<ScrollCont>().scrolltoIndex();
		Text countLabel= HomeManager.instance.transitionPanel.GetChild(0).GetComponent<Text>();
		Text congratsLabel= HomeManager.instance.transitionPanel.GetChild(1).GetComponent<Text>();
		countLabel.color=DataManager.getCurrentThemeColorWithName("loadingText1");
		congratsLabel.color=DataManager.getCurrentThemeColorWithName("loadingText2");
		// The chapter name is looked up at getCurrentBookInt()-1, so the text reads as the quoted
		// translated name, then the translated "Completed", then a full stop.
		countLabel.text="'"+LanguageManager.currentLanguage[DataManager.chapterName[PlayerPrefManager.getCurrentBookInt()-1]]+"' "+ LanguageManager.currentLanguage["Completed"]+".";
		congratsLabel.text=LanguageManager.currentLanguage["CONGRATULATIONS!"];

		// The panel and label colours above were read before the theme is switched here, so they
		// keep the previous theme's colours while the home UI is restyled underneath.
		DataManager.setCurrentTheme();
		HomeManager.instance.setThemeColor();
		Sequence sequence = DOTween.Sequence ();
		// With a new book, the label fades out for 0.2s, its text is swapped, it fades back in for
		// 0.2s and is held for 1.5s, so the panel fade begins at 1.9s. Otherwise it begins at
		// 0.5s.
		if (newBook) {
			sequence.Join(countLabel.DOFade(0,0.2f));	
			sequence.AppendCallback(()=> {
				countLabel.text=LanguageManager.currentLanguage["New Book Unlocked"];
			});
			sequence.Append(countLabel.DOFade(1,0.2f));	
			sequence.AppendInterval(1.5f);
		}
		else {
			sequence.AppendInterval(0.5f);
		}

		Sequence c= DOTween.Sequence();
		c.AppendInterval(0.2f);
		c.AppendCallback(()=>{
			HomeManager.instance.levelSelectionPanel.GetComponentInChildren<ScrollCont>().animateToIndex(PlayerPrefManager.getCurrentBookInt());
		});
				// Sub-sequence c and both label fades join at this append's start, so the list
				// scroll is triggered 0.2s into the 1s panel fade.
				sequence.Append(HomeManager.instance.transitionPanel.GetComponent<Image>().DOFade(0,1f));
				sequence.Join(c);
				sequence.Join(countLabel.DOFade(0,0.3f));
				sequence.Join(congratsLabel.DOFade(0,0.3f));
		return sequence;

	}
	/// <summary>
	/// Same off-left placement as the next-book path, but the panel and both labels are black, so
	/// the labels do not show as it fades over 1s.
	/// </summary>
	public Sequence gameToLevelSelection(){
		HomeManager.instance.homeScreenPanel.gameObject.SetActive(false);

		float cameraOrthographicWidth= Camera.main.orthographicSize * 2 * Camera.main.aspect;
		HomeManager.instance.homeScreenPanel.transform.localPosition= new Vector3(-HomeManager.instance.homeScreenPanel.parent.GetComponent<RectTransform>().sizeDelta.x,HomeManager.instance.homeScreenPanel.transform.localPosition.y,HomeManager.instance.homeScreenPanel.transform.localPosition.z);
		HomeManager.instance.mainTitle.transform.localPosition= new Vector3(-(cameraOrthographicWidth/2+4.5f),HomeManager.instance.mainTitle.transform.localPosition.y,HomeManager.instance.mainTitle.transform.localPosition.z);

		HomeManager.instance.transitionPanel.gameObject.SetActive(true);
		HomeManager.instance.transitionPanel.GetComponent<Image>().color=Color.black;
		HomeManager.instance.transitionPanel.GetChild(0).GetComponent<Text>().color=Color.black;
		HomeManager.instance.transitionPanel.GetChild(1).GetComponent<Text>().color=Color.black;
		HomeManager.instance.levelSelectionPanel.gameObject.SetActive(true);
		ScrollCont cont = HomeManager.instance.levelSelectionPanel.GetComponentInChildren<ScrollCont>();
		cont.targetIndex=HomeManager.instance.currentBookInt;

		Sequence sequence=DOTween.Sequence();
		Sequence b= DOTween.Sequence();

		b.AppendInterval (0.5f);
		b.AppendCallback (() => {
			// Maps the scroll content's x to the particle's x. With x -1000 and width 2000 it
			// gives (-1000-1000)/2000*6+2 = -4, and y is fixed at -3.
			HomeManager.instance.particle.localPosition = new Vector2 ((cont.rect.localPosition.x - cont.rect.sizeDelta.x / 2) / cont.rect.sizeDelta.x * 6+2, -3f);
			// The level panel takes input again only 0.5s into the fade.
			HomeManager.instance.levelSelectionPanel.GetComponent<CanvasGroup> ().blocksRaycasts = true;
		});
				sequence.Append(HomeManager.instance.transitionPanel.GetComponent<Image>().DOFade(0,1f));
		sequence.Join(b);
		return sequence;
	}
}
