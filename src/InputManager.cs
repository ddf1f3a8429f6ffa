/*
 * Turns single-touch input into player selection, moves and stacking. Update follows one touch. A
 * hold of over 0.1 s on a player, or on an empty tile in the selected player's path, acts at once.
 * A stationary hold of over 0.2 s elsewhere hides the players until release. On release, click()
 * handles an ordinary tap unless the hold already acted. A move is recorded with UndoManager,
 * input is blocked through clickAllow and MovementManager performs it; in hint mode only the
 * hinted move is accepted and any other tap leaves hint mode.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class InputManager : MonoBehaviour {

	public PlayerType movingPlayerType  ;
	/// <summary>
	/// Type of the selected player, or PlayerType.None when nothing is selected; it is the key into
	/// LevelManager's playersDict.
	/// </summary>
	private PlayerType selectedPlayerType ;

	public static InputManager instance;

	/// <summary>
	/// Set when a touch begins with no hold action pending; the hold and long-press checks both
	/// require it.
	/// </summary>
	private bool newTouch = false;
	private bool longPressed = false;
	private float touchTime = 0f;
	/// <summary>
	/// Set once a hold has acted, so the release skips click() and the same touch cannot act twice.
	/// </summary>
	private bool playerSelect = false;
	/// <summary>
	/// Player or path tile under the touch when it began; both are cleared on release.
	/// </summary>
	private Player panPlayer;
	private Tile PanTile;

	/// <summary>
	/// Hide or show sequence for the long press; on release it is killed if it is still running.
	/// </summary>
	private Sequence playerSeq;

	private void Awake () {
		if(instance == null)
			instance = GetComponent<InputManager>();
	}

		
	/// <summary>
	/// Setting true resets the glitch timer and, in hint mode, shows the next hint step before the
	/// value is stored. Update reads the backing field directly, so polling never triggers these
	/// side effects.
	/// </summary>
	public static bool clickAllow {
		set{
			if(value) {
				if(GameManagerScript.instance != null)
					GameManagerScript.instance.resetGlitchTimer();
				if(HintManager.instance.hintMode) {
					HintManager.instance.setNewStep();
				}
			}
			_clickAllow = value;
		}
		get{ return _clickAllow; }
	}

	public static bool _clickAllow = true;

	void Start () {
		Input.multiTouchEnabled = false ;
	}
	void Update () {
		// Input is ignored while clicks are blocked, with other than one touch, or while the more
		// screen is shown.
		if(_clickAllow && Input.touchCount == 1 && !GameManagerScript.instance.moreScreenShown){
			Touch myTouch = Input.GetTouch(0);
			if(myTouch.phase == TouchPhase.Began)
			{
				if(!playerSelect){
					newTouch = true;
					touchTime = Time.time;
					panPlayer = null;
					RaycastHit hit;
					Ray ray = Camera.main.ScreenPointToRay (Input.mousePosition);
					// In hint mode the hit is ignored, so no hold target is picked and hint taps
					// reach click() on release.
					if (Physics.Raycast (ray, out hit, 100.0f) && !HintManager.instance.hintMode) {
						if(hit.transform.tag == "gameplayer") {
							panPlayer = hit.transform.gameObject.GetComponent<Player>();
						}
						else if(hit.transform.tag == "tile") {
							Tile tile = hit.transform.parent.gameObject.GetComponent<Tile>();
							// A tile becomes a hold target only when a player is selected and the
							// tile is empty and inside that player's path.
							if(selectedPlayerType != PlayerType.None && tile.standingPlayerType == PlayerType.None && PathManager.IsPositionPresentInPath (LevelManager.instance.playersDict [selectedPlayerType], tile.gridPosition) ){
								PanTile = hit.transform.parent.gameObject.GetComponent<Tile>();
							}
						}
					}
				}
			}
			else if(myTouch.phase == TouchPhase.Stationary || (myTouch.phase == TouchPhase.Moved && !HintManager.instance.hintMode)) {
				// A hold of over 0.1 s on a target acts like a tap at once; a moving touch also
				// counts, except in hint mode.
				if(newTouch && (panPlayer || PanTile) && !playerSelect && Time.time - touchTime > 0.1f) {
					if(panPlayer) {
						playerSelect = true;
						if(selectedPlayerType == PlayerType.None) {
							GameManagerScript.instance.resetGlitchTimer();
							selectedPlayerType = panPlayer.type;

							//find paths for the player
							PathManager.FindTraversePath (panPlayer);
							TweenAnimations.instance.selectedAnimation(panPlayer);
						}
						else {
							// Holding the selected player again deselects it.
							if(selectedPlayerType == panPlayer.type){
								Player player = LevelManager.instance.playersDict [selectedPlayerType];
								GameManagerScript.instance.resetGlitchTimer();
								TweenAnimations.instance.deSelectAnimation(player);
								PathManager.clearPlayerPath(player);

								PathManager.clearBoxColliderTrigger(player, player.currentGridPosition);

								selectedPlayerType = PlayerType.None;
								TileUtility.deselectTile ();
							}
							else {
								Player player = LevelManager.instance.playersDict [selectedPlayerType];
								// A player inside the selected player's path is stacked onto.
								// stackCount counts the mover plus its stack, so 2 stacked players
								// give 3.
								if(PathManager.IsPositionPresentInPath (player, panPlayer.currentGridPosition)) {
									TileUtility.selectTile (TileUtility.getTileForGridPosition (panPlayer.currentGridPosition));
									GameManagerScript.instance.resetGlitchTimer();

									PathManager.clearPlayerPath(player);

									Move m = new Move();
									m.startGridPosition = player.currentGridPosition;
									m.endGridPosition = panPlayer.currentGridPosition;
									m.stackCount = player.stackedPlayers.Count + 1 ;
									UndoManager.instance.addNewMove(m);

									clickAllow = false;
									MovementManager.instance.moveToStack(player, panPlayer);
									selectedPlayerType = PlayerType.None;
								}
								else
								{
									// Outside the path, selection switches to the held player.
									TweenAnimations.instance.deSelectAnimation(player);
									PathManager.clearPlayerPath(player);

									PathManager.clearBoxColliderTrigger(player, player.currentGridPosition);

									GameManagerScript.instance.resetGlitchTimer();
									selectedPlayerType = panPlayer.type;
									PathManager.FindTraversePath (panPlayer);
									TweenAnimations.instance.selectedAnimation(panPlayer);
								}
							}
						}
					}
					else if(PanTile){
						playerSelect = true;
						// PanTile is only set at touch start while a player is selected, so this
						// key is in use.
						Player player = LevelManager.instance.playersDict [selectedPlayerType];
						TileUtility.selectTile(PanTile);

						Move m = new Move();
						m.startGridPosition = player.currentGridPosition;
						m.endGridPosition = PanTile.gridPosition;

						// Recording happens before moveToGridPosition, so the start cell is the
						// player's position before it moves.
						UndoManager.instance.addNewMove(m);

						clickAllow = false;
						MovementManager.instance.moveToGridPosition(player, PanTile);

						PathManager.clearPlayerPath(player);
						selectedPlayerType = PlayerType.None;
					}
				}
				else if(myTouch.phase == TouchPhase.Stationary && !panPlayer && !PanTile && newTouch && Time.time - touchTime > 0.2f && !longPressed) {
					if(selectedPlayerType != PlayerType.None) {
						GameManagerScript.instance.resetGlitchTimer();
						Player player = LevelManager.instance.playersDict [selectedPlayerType];
						TweenAnimations.instance.deSelectAnimation(player);
						PathManager.clearPlayerPath(player);

						PathManager.clearBoxColliderTrigger(player, player.currentGridPosition);

						selectedPlayerType = PlayerType.None;
						TileUtility.deselectTile ();
					}
					playerSeq = TweenAnimations.instance.hidePlayers();
					GameManagerScript.instance.mainPanel.GetComponent<CanvasGroup>().blocksRaycasts = false;
					longPressed = true;
				}
			}
			else if(myTouch.phase == TouchPhase.Canceled || myTouch.phase == TouchPhase.Ended) {
				// Ending a long press stops an unfinished hide, shows the players again and
				// restores the main panel.
				if(longPressed){
					if(!playerSeq.IsComplete()) {playerSeq.Kill(false);}
					GameManagerScript.instance.resetGlitchTimer();
					playerSeq = TweenAnimations.instance.showPlayers();
					longPressed = false;
					GameManagerScript.instance.mainPanel.GetComponent<CanvasGroup>().blocksRaycasts = true;
				}
				touchTime = 0f;
				newTouch = false;
				// Only a touch whose hold did not act is treated as a tap.
				if(!playerSelect) {
					click();
				}
				playerSelect = false;
				panPlayer = null;
				PanTile = null;
			}
		}
	}

	/// <summary>
	/// Handles one tap at the touch position. In hint mode it accepts only the hinted move or
	/// leaves hint mode. Otherwise it selects or deselects, moves to an empty path tile, stacks, or
	/// clears the selection on a DeSelect object.
	/// </summary>
	private void click() {
		RaycastHit hit;
		Ray ray = Camera.main.ScreenPointToRay (Input.mousePosition);
		if(Input.GetMouseButtonUp(0) && !longPressed && !GameManagerScript.instance.moreScreenShown){
			if (Physics.Raycast (ray, out hit, 100.0f)) {
				if(HintManager.instance.hintMode){
					if(hit.transform.tag == "tile") {
						HintManager.instance.stopAnimation();
						GameManagerScript.instance.resetGlitchTimer();

						Tile tile = hit.transform.parent.gameObject.GetComponent<Tile>();
						Tile hintTile = TileUtility.getTileForGridPosition (DataManager.intArrayToVector2 (HintManager.instance.currentHintMove [0]));
						Player player = PlayerUtility.instance.getPlayer(hintTile.standingPlayerType);

						// The hinted move is taken only on its target cell while that cell is
						// empty. Any other tile leaves hint mode and restores the hint and undo
						// buttons.
						if(tile.gridPosition == DataManager.intArrayToVector2(HintManager.instance.currentHintMove[1]) && tile.standingPlayerType == PlayerType.None) {
							MovementManager.instance.moveToGridPosition(player, tile);
							PathManager.clearPlayerPath(player);

							Move m = new Move();
							m.startGridPosition = player.currentGridPosition;
							m.endGridPosition = tile.gridPosition;
							UndoManager.instance.addNewMove(m);

							// Blocking input here means the next hint step appears when clickAllow
							// is set true again.
							clickAllow = false;
							TweenAnimations.instance.tileDeselect();
						}
						else {
							HintManager.instance.clearHintMode();
							CanvasGroup btnCanvasGrp = GameManagerScript.instance.hintButton.GetComponent<CanvasGroup>();
							btnCanvasGrp.blocksRaycasts = true;
							btnCanvasGrp.DOFade(1f, 0.5f);

							GameManagerScript.instance.undoButton.GetComponent<Button>().interactable = true;
							GameManagerScript.instance.undoButton.GetComponent<CanvasGroup>().DOFade(1f, 0.2f);

						}
					}
					else if(hit.transform.tag == "gameplayer") {
						Player player = hit.transform.gameObject.GetComponent<Player>();
						Tile hintTile = TileUtility.getTileForGridPosition (DataManager.intArrayToVector2 (HintManager.instance.currentHintMove [0]));

						// Tapping the hinted player itself does nothing, so the hint keeps
						// running.
						if(hintTile.gridPosition != player.currentGridPosition)
						{
							HintManager.instance.stopAnimation();
							GameManagerScript.instance.resetGlitchTimer();
							// A player on the target cell gets the hinted player stacked onto it;
							// any other player ends hint mode.
							if(player.currentGridPosition == DataManager.intArrayToVector2(HintManager.instance.currentHintMove[1])) {
								Player movePlayer = PlayerUtility.instance.getPlayer(hintTile.standingPlayerType);
								MovementManager.instance.moveToStack(movePlayer, player);
								PathManager.clearPlayerPath(movePlayer);

								Move m = new Move();
								m.startGridPosition = movePlayer.currentGridPosition;
								m.endGridPosition = player.currentGridPosition;
								m.stackCount = movePlayer.stackedPlayers.Count + 1 ;
								UndoManager.instance.addNewMove(m);

								clickAllow = false;
								TweenAnimations.instance.tileDeselect();
							}
							else {
								HintManager.instance.clearHintMode();
								CanvasGroup btnCanvasGrp = GameManagerScript.instance.hintButton.GetComponent<CanvasGroup>();
								btnCanvasGrp.blocksRaycasts = true;
								btnCanvasGrp.DOFade(1f, 0.5f);

								GameManagerScript.instance.undoButton.GetComponent<Button>().interactable = true;
								GameManagerScript.instance.undoButton.GetComponent<CanvasGroup>().DOFade(1f, 0.2f);
							}
						}
					}
					// Returning keeps hint-mode taps out of the normal selection logic below.
					return;
				}
				if(hit.transform.tag == "tile") {
					Tile tile = hit.transform.parent.gameObject.GetComponent<Tile>();
					// Empty tiles matter only with a player selected: a tile in the path is moved
					// to, one outside drops the selection, and occupied tiles are ignored.
					if(selectedPlayerType != PlayerType.None && tile.standingPlayerType == PlayerType.None) {
						Player player = LevelManager.instance.playersDict [selectedPlayerType];
						if(PathManager.IsPositionPresentInPath (player, tile.gridPosition)) {
							TileUtility.selectTile(tile);
							Move m = new Move();
							m.startGridPosition = player.currentGridPosition;
							m.endGridPosition = tile.gridPosition;
							UndoManager.instance.addNewMove(m);
							clickAllow = false;
							MovementManager.instance.moveToGridPosition(player, tile);
							PathManager.clearPlayerPath(player);
							selectedPlayerType = PlayerType.None;
						}
						else
						{	
							GameManagerScript.instance.resetGlitchTimer();
							TweenAnimations.instance.deSelectAnimation(player);
							PathManager.clearPlayerPath(player);

							PathManager.clearBoxColliderTrigger(player, player.currentGridPosition);

							selectedPlayerType = PlayerType.None;
							TileUtility.deselectTile ();
						}
					}
				}
				else if(hit.transform.tag == "gameplayer") {
					Player player = hit.transform.gameObject.GetComponent<Player>();
					if(selectedPlayerType == PlayerType.None) {
						GameManagerScript.instance.resetGlitchTimer();
						selectedPlayerType = player.type;

						//find paths for the player
						PathManager.FindTraversePath (player);
						TweenAnimations.instance.selectedAnimation(player);
					}
					else{
						// Tapping the selected player again deselects it.
						if(selectedPlayerType == player.type){
							GameManagerScript.instance.resetGlitchTimer();
							TweenAnimations.instance.deSelectAnimation(player);
							PathManager.clearPlayerPath(player);

							PathManager.clearBoxColliderTrigger(player, player.currentGridPosition);

							selectedPlayerType = PlayerType.None;
							TileUtility.deselectTile ();
						}
						else {
							Player selectedPlayer = LevelManager.instance.playersDict [selectedPlayerType];
							// Another player inside the selected player's path is stacked onto;
							// outside it, selection moves to the tapped player.
							if(PathManager.IsPositionPresentInPath (selectedPlayer, player.currentGridPosition)) {
								TileUtility.selectTile (TileUtility.getTileForGridPosition (player.currentGridPosition));
								GameManagerScript.instance.resetGlitchTimer();
								PathManager.clearPlayerPath(selectedPlayer);
								Move m = new Move();
								m.startGridPosition = selectedPlayer.currentGridPosition;
								m.endGridPosition = player.currentGridPosition;
								m.stackCount = selectedPlayer.stackedPlayers.Count + 1;
								UndoManager.instance.addNewMove(m);
								clickAllow = false;
								MovementManager.instance.moveToStack(selectedPlayer, player);
								selectedPlayerType = PlayerType.None;
							}
							else
							{
								GameManagerScript.instance.resetGlitchTimer();
								PathManager.clearPlayerPath(selectedPlayer);
								TweenAnimations.instance.deSelectAnimation(selectedPlayer);

								PathManager.clearBoxColliderTrigger(selectedPlayer, selectedPlayer.currentGridPosition);

								selectedPlayerType = player.type;
								PathManager.FindTraversePath (player);
								TweenAnimations.instance.selectedAnimation(player);
								TileUtility.deselectTile ();
							}
						}
					}
				}
				else if(hit.transform.tag == "DeSelect") {
					clearPath();
				}
			}
		}
	}

	/// <summary>
	/// Drops any current selection and clears its path, animation, collider triggers and tile
	/// highlight; startHint calls it before resetting the level.
	/// </summary>
	public void clearPath() {
		if(selectedPlayerType != PlayerType.None) {
			GameManagerScript.instance.resetGlitchTimer();
			Player player = LevelManager.instance.playersDict [selectedPlayerType];
			selectedPlayerType = PlayerType.None;
			TweenAnimations.instance.deSelectAnimation(player);
			PathManager.clearPlayerPath(player);

			PathManager.clearBoxColliderTrigger(player, player.currentGridPosition);

			TileUtility.deselectTile ();
		}
	}
}
