using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using B = Build;

/// <summary>
/// Builds the Home scene in code: every object Home's code reads, with its fields wired, and the
/// objects kept across scene loads (the SoundManager prefab, IAPManager with AdManagerScript,
/// iCloudManager, PowerSaveController). Engine parts the code only colours or fills are blank.
/// </summary>
public static class HomeScene
{
	const float Width = 1920, Height = 1080;

	public static void Build()
	{
		// The engine starts behaviours in the order they were made, so the roots are made in the
		// start-up order Home needs: HomeManager.Start before LevelSelectionController.Start.
		GameObject camera = B.Make("Main Camera", null, typeof(Camera), typeof(GlitchEffect), typeof(CameraSettings));
		camera.tag = "MainCamera";
		camera.transform.position = new Vector3(0, 0, -10);
		var roots = new List<GameObject> { camera };
		// IAPManager and iCloudManager keep the first of themselves across loads and destroy later
		// copies; once kept, they are not made again. PowerSaveController sets up Home's power-save
		// button in its Start, then removes its own copy.
		if (IAPManager.instance == null) roots.Add(B.Make("IAPManager", null, typeof(IAPManager), typeof(AdManagerScript)));
		if (iCloudManager.instance == null) roots.Add(B.Make("iCloudManager", null, typeof(iCloudManager)));
		roots.Add(B.Make("PowerSaveController", null, typeof(PowerSaveController)));

		GameObject managers = B.Make("HomeManager", null, typeof(HomeManager), typeof(InfoPageController),
			typeof(HomeTweenAnimations), typeof(ScreenTransition), typeof(RateMyAppAdvanced));
		roots.Add(managers);
		HomeManager hm = managers.GetComponent<HomeManager>();
		InfoPageController info = managers.GetComponent<InfoPageController>();

		RectTransform canvas = B.UI("Canvas", null, Width, Height);
		roots.Add(canvas.gameObject);
		hm.gredeint = B.UI("gredeint", canvas, Width, Height, typeof(Image)).GetComponent<Image>();

		RectTransform home = hm.homeScreenPanel = Panel("homeScreenPanel", canvas, typeof(CanvasGroup));
		hm.levelSelectionButton = B.Button("levelSelectionButton", home, hm.levelSelectionButtonAction, typeof(CanvasGroup));
		hm.moreButton = B.Button("moreButton", home, hm.moreButtonAction, typeof(CanvasGroup));
		hm.headPhoneText = (RectTransform)B.Text("headPhoneText", home).transform;

		BuildLevelSelection(hm, canvas);
		BuildMorePanel(hm, info, canvas);
		BuildLanguagePanel(hm, canvas);
		BuildInfoPanel(hm, info, canvas);

		hm.LoadingPanel = Panel("LoadingPanel", canvas, typeof(Image));
		B.Text("loadingTitle", hm.LoadingPanel);
		B.Text("loadingCount", hm.LoadingPanel);
		hm.LoadingPanel.gameObject.SetActive(false);
		hm.transitionPanel = Panel("transitionPanel", canvas, typeof(Image));
		B.Text("transitionTitle", hm.transitionPanel);
		B.Text("transitionMessage", hm.transitionPanel);
		hm.transitionPanel.gameObject.SetActive(false);

		// The splash's clip is art; SplashClip sends its events.
		B.Make("splashAnimation", Panel("splash", canvas, typeof(Image)), typeof(SplaseScreenController), typeof(SplashClip));

		B.Text("toastText", B.UI("toast", canvas, 800, 150, typeof(CanvasGroup), typeof(ShowToast), typeof(ToastPrinter)));

		// World objects: the title (its first child moves at random after the title animation) and
		// the particle planes.
		hm.mainTitle = B.Make("mainTitle", null).transform;
		hm.mainTitle.position = new Vector3(0, 2, 0);
		Transform titleGroup = B.Make("titleGroup", hm.mainTitle, typeof(RandomMovement)).transform;
		B.Make("first", titleGroup, typeof(SpriteRenderer));
		B.Make("second", titleGroup, typeof(SpriteRenderer));
		GameObject title = B.Make("title", titleGroup);
		title.transform.localScale = Vector3.zero;
		title.SetActive(false);
		hm.particle = B.Make("particle", null).transform;
		hm.particleOne = B.Make("particleOne", null).transform;
		roots.AddRange(new[] { hm.mainTitle.gameObject, hm.particle.gameObject, hm.particleOne.gameObject });

		roots.Add(BuildBookCarousel(hm));
		roots.Add(B.Make("AndroidPageNavigation", null, typeof(AndroidPageNavigation)));

		// Prefabs: templates under a root that is never activated; their copies are.
		GameObject prefabs = B.Make("Prefabs", null);
		GameObject soundManager = B.Make("SoundManager", prefabs.transform, typeof(SoundManager));
		B.Make("music", soundManager.transform, typeof(AudioSource));
		hm.soundManager = soundManager;

		foreach (GameObject root in roots) root.SetActive(true);
	}

	/// <summary>A full-screen UI panel.</summary>
	static RectTransform Panel(string name, Transform parent, params System.Type[] components) => B.UI(name, parent, Width, Height, components);

	/// <summary>
	/// The level-selection panel: child 0 its background, the ScrollCont pager on the container with
	/// one page a book placed as the grid would place them, the back button and the chapter titles.
	/// </summary>
	static void BuildLevelSelection(HomeManager hm, RectTransform canvas)
	{
		RectTransform panel = hm.levelSelectionPanel = Panel("levelSelectionPanel", canvas, typeof(CanvasGroup));
		B.UI("levelSelectionBackground", panel, Width, Height, typeof(Image));
		RectTransform container = hm.container = Panel("container", panel, typeof(GridLayoutGroup), typeof(ScrollCont));
		GridLayoutGroup grid = container.GetComponent<GridLayoutGroup>();
		grid.cellSize = new Vector2(216, 384);
		grid.spacing = new Vector2(1600, 0);
		ScrollCont scroll = container.GetComponent<ScrollCont>();
		scroll.grid = grid;
		scroll.rect = container;
		int books = DataManager.levelsCount.Length;
		float step = grid.cellSize.x + grid.spacing.x;
		for (int book = 0; book < books; book++)
		{
			RectTransform page = B.UI("book" + (book + 1), container, grid.cellSize.x, grid.cellSize.y, typeof(CanvasGroup));
			page.localPosition = new Vector3(step * (book + 0.5f - books / 2), 0, 0);
			Transform levels = B.UI("levels", page, grid.cellSize.x, grid.cellSize.y);
			for (int level = 1; level <= DataManager.levelsCount[book]; level++)
			{
				RectTransform button = B.Button(level.ToString(), levels, null);
				RectTransform main = B.UI("Main", button, 60, 60, typeof(Image));
				B.UI("background", main, 60, 60, typeof(Image));
				B.UI("dots", main, 60, 60, typeof(Image));
				B.UI("lock", main, 30, 30, typeof(Image)).gameObject.SetActive(false);
				B.Text("label", main);
				B.UI("shade", button, 60, 60, typeof(Image));
			}
		}
		hm.levelSelectionBack = B.Button("levelSelectionBack", panel, hm.backButtonAction, typeof(CanvasGroup));
		hm.chapterTitle = (RectTransform)B.Text("chapterTitle", panel).transform;
		hm.chapterTitleTemp = (RectTransform)B.Text("chapterTitleTemp", panel).transform;
		hm.chapterTitle.localPosition = hm.chapterTitleTemp.localPosition = new Vector3(0, 750, 0);
		panel.gameObject.SetActive(false);
	}

	/// <summary>
	/// The settings panel: child 0 its background, child 1 the content with the toggles. The
	/// hapticButton field is the remove-ads button (HomeManager dims it once ads are removed and
	/// animates it on removeAdsButtonClicked); the haptic toggle is a button of its own.
	/// </summary>
	static void BuildMorePanel(HomeManager hm, InfoPageController info, RectTransform canvas)
	{
		RectTransform panel = hm.morePanel = Panel("morePanel", canvas, typeof(Image), typeof(CanvasGroup));
		B.UI("moreBackground", panel, Width, Height, typeof(Image));
		RectTransform content = Panel("moreContent", panel, typeof(CanvasGroup));
		hm.musicButton = B.Toggle("musicButton", content, null).GetComponent<Button>();
		hm.soundButton = B.Toggle("soundButton", content, null).GetComponent<Button>();
		hm.hapticButton = B.Toggle("removeAdsButton", content, hm.removeAdsButtonClicked, typeof(CanvasGroup));
		B.Toggle("hapticButton", content, hm.hapticButtonClicked);
		hm.powerSaveButton = B.Toggle("powerSaveButton", content, hm.powerSaveButtonClicked);
		hm.iCloudButton = B.Toggle("iCloudButton", content, hm.iCloudButtonClicked);
		hm.restoreButton = B.Button("restoreButton", content, hm.reStoreButtonClicked, typeof(CanvasGroup));
		hm.achievementButton = B.Button("achievementButton", content, hm.AchievmentButtonClicked);
		hm.infoButton = B.Button("infoButton", content, info.infoButtonClicked);
		hm.languageButton = B.Button("languageButton", content, hm.moreLanguageButtonClicked);
		hm.settingsLanguageText = B.Text("settingsLanguageText", hm.languageButton, "", typeof(CanvasGroup));
		hm.moreClose = B.Button("moreClose", content, hm.closeMorePanel);
		panel.gameObject.SetActive(false);
	}

	/// <summary>
	/// The language panel: child 0 holds one button a table of LanguageManager, named by its key,
	/// {Image, child 0 Image {child 0 Text}}; a background with a sprite is the unhighlighted state.
	/// </summary>
	static void BuildLanguagePanel(HomeManager hm, RectTransform canvas)
	{
		RectTransform panel = hm.languagePanel = Panel("languagePanel", canvas, typeof(CanvasGroup));
		CanvasGroup group = panel.GetComponent<CanvasGroup>();
		group.alpha = 0;
		group.blocksRaycasts = false;
		RectTransform list = Panel("languages", panel);
		hm.border = Resources.Load<Sprite>("border");
		foreach (string key in LanguageManager.languageDict.Keys)
		{
			RectTransform background = B.UI("background", B.Button(key, list, () => hm.languageButtonClicked(key)), 400, 100, typeof(Image));
			background.GetComponent<Image>().sprite = hm.border;
			B.Text("label", background, LanguageManager.languageDict[key]["Name"]);
		}
		hm.languagePanelCloseButton = B.Button("languagePanelCloseButton", panel, hm.languagePanelClose);
		panel.gameObject.SetActive(false);
	}

	/// <summary>The info page; the four team buttons are siblings 0-3, as ourTwitterPageOpen reads the index.</summary>
	static void BuildInfoPanel(HomeManager hm, InfoPageController info, RectTransform canvas)
	{
		RectTransform panel = hm.infoPanel = Panel("infoPanel", canvas, typeof(CanvasGroup));
		info.closeBut = B.Button("closeBut", panel, info.closeButton);
		RectTransform team = B.UI("team", panel, Width, 200);
		for (int i = 1; i <= 4; i++) B.Button("twitter" + i, team, info.ourTwitterPageOpen);
		B.Button("sfxFbButton", panel, info.sfxFbPageOpen);
		B.Button("twitterButton", panel, info.twitterButtonClicked);
		B.Button("fbButton", panel, info.fbButtonClicked);
		B.Button("talmeraButton", panel, info.talmeraButtonClicked);
		B.Button("moreGamesButton", panel, info.moreGamesClicked);
		B.Button("rateUsButton", panel, info.rateUsClicked);
		panel.gameObject.SetActive(false);
	}

	/// <summary>
	/// The 3D book carousel: LevelSelectionController's children are the books, each book's children
	/// its levels (LevelSelectionConnector, LineRenderer) whose child 0 is the tapped box. Its own
	/// Start lays it out and then deactivates this root.
	/// </summary>
	static GameObject BuildBookCarousel(HomeManager hm)
	{
		GameObject root = B.Make("LevelSelection3D", null);
		LevelSelectionController lsc = B.Make("books", root.transform, typeof(LevelSelectionController)).GetComponent<LevelSelectionController>();
		// Opened from the level-selection panel and closed from its own button, whose listeners
		// show the root and call enableGroup and disableGroup as the scene's buttons would.
		B.Button("booksButton", hm.levelSelectionPanel, () => { root.SetActive(true); lsc.enableGroup(hm.currentBookInt); });
		B.Button("booksCloseButton", B.UI("booksCanvas", root.transform, Width, Height), () => { lsc.disableGroup(-1); root.SetActive(false); });
		lsc.pageNavigation = B.Make("pageNavigation", root.transform).transform;
		lsc.animatingLines = B.Make("animatingLines", root.transform).transform;
		lsc.currentLevelBorder = Resources.Load<Material>("currentLevelBorder");
		B.Make("bookScroll", root.transform, typeof(ScrollController));
		for (int book = 0; book < DataManager.levelsCount.Length; book++)
		{
			B.Make("fill", B.Make("dot" + (book + 1), lsc.pageNavigation, typeof(MeshRenderer)).transform, typeof(MeshRenderer));
			Transform bookObject = B.Make("carouselBook" + (book + 1), lsc.transform).transform;
			Transform previous = null;
			for (int level = 1; level <= DataManager.levelsCount[book]; level++)
			{
				GameObject levelObject = B.Make(level.ToString(), bookObject, typeof(LevelSelectionConnector), typeof(LineRenderer));
				Vector3 place = new Vector3(((level - 1) % 3 - 1) * 1.5f, 3f - (level - 1) / 3 * 1.5f, 0);
				levelObject.transform.localPosition = place;
				levelObject.transform.localScale = new Vector3(0.35f, 0.35f, 0.35f);
				LevelSelectionConnector connector = levelObject.GetComponent<LevelSelectionConnector>();
				connector.position = place;
				connector.connectObjet = previous;
				previous = levelObject.transform;
				GameObject box = B.Make("levelParent", levelObject.transform, typeof(BoxCollider));
				box.tag = Constants.level_selection;
				box.GetComponent<BoxCollider>().size = new Vector3(3, 3, 1);
				B.Make("number", box.transform, typeof(TextMesh));
				foreach (string part in new[] { "background", "border", "fill", "Shadow", "lock" })
					B.Make(part, box.transform, typeof(MeshRenderer));
				box.transform.Find("lock").gameObject.SetActive(false);
			}
		}
		return root;
	}
}
