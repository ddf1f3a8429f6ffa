/*
 * Runs a step-by-step hint. startHint dims the hint button, clears any selection, resets the level
 * and turns hint mode on. After 0.1 s it sets InputManager.clickAllow to true, and that setter
 * calls setNewStep. Each setNewStep reads the next move from the level's hintList, selects the
 * player on its first cell, marks its second cell and loops a tap animation there. Each hinted
 * move clears clickAllow, so the next step appears when it is set true again; the remaining
 * methods keep the hint button's label and icon in step with the stored hint state.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System;

public class HintManager : MonoBehaviour {
	/// <summary>
	/// Current hint step: [0] is the cell of the player to move and [1] its target cell, each read
	/// through DataManager.intArrayToVector2.
	/// </summary>
	public int[][] currentHintMove;
	[HideInInspector] public bool hintMode;
	public Text hintLable;
	public Sprite purchaseHintSprite;
	/// <summary>
	/// Looping tap animation built by tapAnimationLoop and killed by stopAnimation.
	/// </summary>
	private Sequence seq;


	public static HintManager instance;
	/// <summary>
	/// Index into the level's hintList of the next step to show; startHint resets it to 0.
	/// </summary>
	private int hintIndex;

	private void Awake () {
		if(instance == null)
			instance = GetComponent<HintManager>();
	}

	void Start() 
	{
		IAPManager.instance.setRate();
	}

	public void startHint () {
		UndoManager.instance.stopHighlightButton();

		CanvasGroup btnCanvasGrp = GameManagerScript.instance.hintButton.GetComponent<CanvasGroup>();
		btnCanvasGrp.blocksRaycasts = false;
		btnCanvasGrp.DOFade(0.25f, 0.2f);

		InputManager.instance.clearPath();
		GameManagerScript.instance.resetTheLevel();
		hintMode = true;
		hintIndex = 0;

		// The 0.1 s delay runs before clickAllow is set; because hintMode is already true, the
		// setter then shows the first step.
		Sequence seq = DOTween.Sequence();
		seq.AppendInterval(0.1f);
		seq.AppendCallback ( () => {
			InputManager.clickAllow = true;
		});
	}

	public void setNewStep () {
		stopAnimation();
		// Once every step has been shown, it returns without a new highlight or animation.
		if(hintIndex == GameManagerScript.instance.currentLevel.hintList.Count) {
			hintMode = true;

			return;
		}

		currentHintMove = GameManagerScript.instance.currentLevel.hintList[hintIndex];
		Tile tile1 = TileUtility.getTileForGridPosition (DataManager.intArrayToVector2 (currentHintMove [0]));
		Tile tile2 = TileUtility.getTileForGridPosition (DataManager.intArrayToVector2 (currentHintMove [1]));	
		// The player is found by the first tile's standing type, so that cell must hold a player.
		Player player = PlayerUtility.instance.getPlayer(tile1.standingPlayerType);

		//find paths for the player
		PathManager.FindTraversePath (player);
		TweenAnimations.instance.selectedAnimation(player);
		TileUtility.selectTile(tile2);
		tapAnimationLoop(tile2);

		// Advancing only after setup means the next call reads the following move.
		hintIndex++;
	}

	/// <summary>
	/// Outside hint mode this does nothing; otherwise it clears the path, selection animation,
	/// collider triggers and tile highlight for the player of the last step shown.
	/// </summary>
	public void clearHintMode () {
		if(!instance.hintMode)
			return;
		
		instance.hintMode = false;

		Tile tile1 = TileUtility.getTileForGridPosition (DataManager.intArrayToVector2 (currentHintMove [0]));
		Player player = PlayerUtility.instance.getPlayer(tile1.standingPlayerType);

		PathManager.clearPlayerPath(player);
		TweenAnimations.instance.deSelectAnimation(player);
		PathManager.clearPlayerPath(player);

		PathManager.clearBoxColliderTrigger(player, player.currentGridPosition);

		TileUtility.deselectTile();
	}
	public void UpdateHintCountText()
	{
		hintLable.transform.parent.gameObject.SetActive(true);
		int count = PlayerPrefManager.GetHintCount();
		// A positive count is shown centred; zero or less shows a "+" moved to (-3.4, -3.7).
		if(count > 0)
		{
			hintLable.text = count.ToString();
			hintLable.GetComponent<RectTransform>().localPosition = new Vector3(0f,0f,0f);
		}
		else
		{
			hintLable.text = "+";
			hintLable.GetComponent<RectTransform>().localPosition = new Vector3(-3.4f,-3.7f,0f);
		}
	}
	public void hintImageUpdate()
	{
		int flagValue = PlayerPrefManager.isHintAvailable();
		if(flagValue == 1) //0 : show remaining Hints, 1 : purchase more, 2 : Hints freely available
		{
			GameManagerScript.instance.hintButton.GetChild(0).GetChild(0).GetComponent<Image>().sprite = purchaseHintSprite ;
			hintLable.transform.parent.gameObject.SetActive(false);
		}
		else if(flagValue == 2)
			hintLable.transform.parent.gameObject.SetActive(false);
		else
		{
			UpdateHintCountText();
		}
	}

	/// <summary>
	/// Places the tap marker over the tile and returns an endless loop of 1.65 s per cycle: 0.2 s
	/// wait, 0.15 s inner fade-in, 0.25 s inner shrink with outer grow, 0.25 s outer fade, 0.8 s
	/// pause, then a sprite reset.
	/// </summary>
	public Sequence tapAnimationLoop (Tile tile) {
		seq = DOTween.Sequence();
		float y = 0.25f;

		if(tile.standingPlayerType != PlayerType.None) {
			Player tempPlayer = PlayerUtility.instance.getPlayer (tile.standingPlayerType);
			// Lifts the marker above a stack: a player carrying 2 stacked players gives (2 + 1) *
			// 0.56 + 0.02 = 1.70, against 0.25 on an empty tile.
			y = (tempPlayer.stackedPlayers.Count + 1) * 0.56f + 0.02f;
		}

		GameManagerScript.instance.tapAnimationObject.position = tile.transform.position + new Vector3 (0f, y, 0f);
		SpriteRenderer innerSprite = GameManagerScript.instance.tapAnimationObject.GetChild (0).GetComponent<SpriteRenderer> ();
		SpriteRenderer outerSprite = GameManagerScript.instance.tapAnimationObject.GetChild (1).GetComponent<SpriteRenderer> ();

		innerSprite.color = new Color (0f, 0f, 0f, 0f);
		innerSprite.transform.localScale = new Vector3(0.3895139f,0.3895139f,0.3895139f);
		outerSprite.transform.localScale = Vector3.zero;
		outerSprite.color = Color.white;

		GameManagerScript.instance.tapAnimationObject.gameObject.SetActive (true);

		seq.AppendInterval (0.2f);
		seq.Append (innerSprite.DOFade (0.75f, 0.15f));
		seq.Append (innerSprite.transform.DOScale (0f, 0.25f));
		seq.Join (outerSprite.transform.DOScale (1f, 0.25f));
		seq.Append (outerSprite.transform.DOScale (0.98f, 0.15f));
		seq.Join (outerSprite.DOFade (0f, 0.25f));
		seq.AppendInterval (0.8f);
		// Restores the start values so every loop looks like the first.
		seq.AppendCallback (() => {
			innerSprite.color = new Color (0f, 0f, 0f, 0f);
			innerSprite.transform.localScale = new Vector3(0.3895139f,0.3895139f,0.3895139f);
			outerSprite.transform.localScale = Vector3.zero;
			outerSprite.color = Color.white;
		});
		seq.SetLoops (-1);

		return seq;
	}

	public void stopAnimation () {
		// Killing without completing leaves the sprites mid-tween, so the marker object is hidden.
		seq.Kill(false);
		GameManagerScript.instance.tapAnimationObject.gameObject.SetActive (false);
	}
}
