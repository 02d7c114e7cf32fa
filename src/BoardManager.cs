/*
 * Builds a 96-tile, four-region board and the pieces of up to four teams under NGUI parents, then
 * runs the dice and roll-button state during play. StartGame sets the order: Init allocates the
 * arrays, SpawnBoardElements colours the bases and creates each region's tiles (depths, safe
 * tiles, home tiles, corner tiles), SpawnPieces parents four pieces per team that has not
 * finished, and then either the roll buttons are enabled (local multiplayer) or the view is
 * rotated toward the player's team. AnimateDice runs a coroutine that plays the dice animation,
 * shows the rolled faces and hands control to the GameManager or to a callback. The isRolling,
 * gameStarted and isResetGame flags are shared between these steps, and ResetGame destroys tiles
 * and pieces so that a later StartGame can rebuild them.
 */
using UnityEngine;
using System.Collections;
using GAF.Core;

namespace gartaren.eleven.ludo
{
public class BoardManager : MonoBehaviour
{
		public GameManager _gameManager;
		public ProfileHandler _profile;
		public GameObject tilePrefab;
		public GameObject piecePrefab;
		public GameObject logPrefab;

		/// <summary>
		/// Filled by HandleRegions. A tile's index is region * 24 + its position in the region, so
		/// 0–23 is region 0, 24–47 region 1, 48–71 region 2 and 72–95 region 3; tileObjects and
		/// tileTransforms use the same indexing.
		/// </summary>
		[HideInInspector]
		public TileManager[] tiles;
		[HideInInspector]
		public GameObject[] tileObjects;
		[HideInInspector]
		public Transform[] tileTransforms;
		public Transform centerTile;
		/// <summary>
		/// One parent per region; HandleRegions adds the region's 24 tiles as children, and
		/// ResetGame destroys every child found here.
		/// </summary>
		public GameObject[] regions;
		public UIGrid[] regionGrids;
		/// <summary>
		/// Indexed in team order Blue 0, Red 1, Green 2, Yellow 3 and passed to each spawned piece;
		/// regionColors colours the bases, safe tiles, home tiles and the team indicator.
		/// </summary>
		public Color[] teamColors;
		public Color[] regionColors;
		public UI2DSprite[] regionBases;
		public Transform[] regionHomes;
		public UIGrid[] regionHomeGrids;
		public GameObject[] regionWinnerIndicator;
		public UILabel[] teamScores;

		public Transform freeRoam;

		public GameObject[] playerTurnIndicators;
		public ColorTweener[] playerTurnTweeners;
		public UI2DSprite[] playerTurnSprite;
		/// <summary>
		/// One parent per team in the same 0–3 order; each needs at least four children, because
		/// piece i is added under child i.
		/// </summary>
		public Transform[] pieceParentGrids;

		/// <summary>
		/// Each piece array has length 4 after Init. An entry stays null when that team's spawn is
		/// skipped because it has finished, which is why the loops that touch colliders check for
		/// null.
		/// </summary>
		[HideInInspector]
		public PieceManager[] bluePieces;
		[HideInInspector]
		public GameObject[] bluePieceObjects;
		[HideInInspector]
		public PieceManager[] redPieces;
		[HideInInspector]
		public GameObject[] redPieceObjects;
		[HideInInspector]
		public PieceManager[] greenPieces;
		[HideInInspector]
		public GameObject[] greenPieceObjects;
		[HideInInspector]
		public PieceManager[] yellowPieces;
		[HideInInspector]
		public GameObject[] yellowPieceObjects;

		/// <summary>
		/// Per-team UI arrays below (roll labels, buttons, both dice sprites) share the 0–3 team
		/// index used by EnableRolls and WaitWhileAnim.
		/// </summary>
		public UILabel[] rollValueLabel;
		public UI2DSprite turnIndicatorSprite;
		public GameObject logParent;
		public UIGrid logParentGrid;
		public UIButton[] rollButton;
		public UI2DSprite[] rollSprite;
		public UI2DSprite[] rollSpritex2;
		public UI2DSprite teamIndicatorSprite;

		public Transform board;
		public Transform centerSprite;
		/// <summary>
		/// Indexed by face value minus one, so WaitWhileAnim needs at least six entries.
		/// </summary>
		public Sprite[] diceFaces;

		public GameObject turnIndicator;
		public GameObject[] localTurnIndicators;

		/// <summary>
		/// Set by the first StartGame; online it blocks a second build, and offline it lets
		/// DisableRollButtonChanges reach the piece arrays once they exist.
		/// </summary>
		bool gameStarted = false;
		/// <summary>
		/// Set by ResetGame so that LocalizeBoard does not shift the profile objects a second time.
		/// </summary>
		bool isResetGame = false;

		Color colorWhite = Color.white;
		Color colorGrey = Color.grey;

		public GAFMovieClip homeAnimation;
		/// <summary>
		/// True while a dice animation runs in WaitWhileAnim; WaitTillTweenComplete polls it before
		/// enabling the next roll.
		/// </summary>
		public bool isRolling = false;
		public bool waitForRollToComplete = false;

		/// <summary>
		/// Used by EnableRolls for the turn indicator outside Vs2 games; Vs2 uses x = 116 at the
		/// same height instead.
		/// </summary>
		Vector3 turnIndicatorPosition = new Vector3 (0, -263.5F, 0);
		Vector3 animateTo = new Vector3 (-20F, 0, 0);
		Vector3 forward = new Vector3 (-10F, 0, 0);
		Vector3 backward = new Vector3 (10F, 0, 0);

		/// <summary>
		/// Entry point that builds the whole board. Init must run first because the spawn methods
		/// fill the arrays it allocates, and tiles are spawned before pieces.
		/// </summary>
		public void StartGame ()
		{
				// The early return happens only online; offline, every call reallocates and
				// respawns everything.
				if (gameStarted && _gameManager.IsOnlineMultiplayer ())
						return;
				gameStarted = true;

				Init ();
				SpawnBoardElements ();
				SpawnPieces ();
				// Local multiplayer keeps the default orientation and opens the first roll at
				// once; other modes rotate the view to the player's team.
				if (_gameManager.IsLocalMultiplayer ()) {
						EnableRollButtonChanges ();
				} else {
						LocalizeBoard ();
				}

				// Only the player's own chat icon is shown: the team maps to 0–3 in Blue, Red,
				// Green, Yellow order. If the team matches none of these, chatNumber stays -1 and
				// all four icons are hidden.
				if (_gameManager.IsOnlineMultiplayer () || _gameManager._screenManager.fakeMultiplayer) {
						int chatNumber = -1;
						if (_gameManager.PlayerTeam == GameRules.Team.Blue)
								chatNumber = 0;
						else if (_gameManager.PlayerTeam == GameRules.Team.Red)
								chatNumber = 1;
						else if (_gameManager.PlayerTeam == GameRules.Team.Green)
								chatNumber = 2;
						else if (_gameManager.PlayerTeam == GameRules.Team.Yellow)
								chatNumber = 3;

						for (int i = 0; i < 4; i++) {
								if (i == chatNumber)
										_gameManager._screenManager.chatIcons [i].SetActive (true);
								else 
										_gameManager._screenManager.chatIcons [i].SetActive (false);
						}
				} else
						for (int i = 0; i < 4; i++) 
								_gameManager._screenManager.chatIcons [i].SetActive (false);

		}

		/// <summary>
		/// Rotates the board so that the player's team region faces the same way each time,
		/// counter-rotating the region bases by the opposite angle (for example Red: board 90°,
		/// bases 270°, a sum of 360°). It also shifts the profile objects around the screen slots
		/// and repositions their roll buttons and pictures. Blue needs no rotation, so only the Vs2
		/// adjustment at the end applies to it.
		/// </summary>
		void LocalizeBoard ()
		{

				// Positions are copied before any object moves, so that each reassignment below
				// reads the original slot and not one that has already been overwritten.
				Vector2[] profilePositions = new Vector2[4];

				for (int i = 0; i < 4; i++)
						profilePositions [i] = _gameManager._screenManager._profile.playerProfileObjects [i].transform.position;

				if (_gameManager.PlayerTeam == GameRules.Team.Red) {
						board.localRotation = Quaternion.Euler (new Vector3 (0, 0, 90));
						for (int i = 0; i < 4; i++) {
								regionBases [i].transform.localRotation = Quaternion.Euler (new Vector3 (0, 0, 270));
						}
					
						// Profile k moves to the original slot of profile k-1 (wrapping 0 → slot
						// 3), a shift of one place for Red. On a reset game the objects still hold
						// the shifted places from the first start, and shifting again would move
						// them one slot further.
						if (!isResetGame) {
								_gameManager._screenManager._profile.playerProfileObjects [1].transform.position = profilePositions [0];
								_gameManager._screenManager._profile.playerProfileObjects [2].transform.position = profilePositions [1];
								_gameManager._screenManager._profile.playerProfileObjects [3].transform.position = profilePositions [2];
								_gameManager._screenManager._profile.playerProfileObjects [0].transform.position = profilePositions [3];
						}	
						// Each profile's roll button and picture move to opposite sides (x of ±40
						// or ±65) according to the slot that profile now occupies after the shift.
						_gameManager._screenManager._profile.rollButtons [1].transform.parent.localPosition = new Vector2 (40f, 0.8f);
						_gameManager._screenManager._profile.playerDPs [1].transform.parent.parent.localPosition = new Vector2 (-40f, 3.3f);

						_gameManager._screenManager._profile.rollButtons [2].transform.parent.localPosition = new Vector2 (65f, 0.8f);
						_gameManager._screenManager._profile.playerDPs [2].transform.parent.parent.localPosition = new Vector2 (-40f, 3.3f);

						_gameManager._screenManager._profile.rollButtons [3].transform.parent.localPosition = new Vector2 (-40f, 0.8f);
						_gameManager._screenManager._profile.playerDPs [3].transform.parent.parent.localPosition = new Vector2 (40f, 3.3f);

						_gameManager._screenManager._profile.rollButtons [0].transform.parent.localPosition = new Vector2 (-65f, 0.8f);
						_gameManager._screenManager._profile.playerDPs [0].transform.parent.parent.localPosition = new Vector2 (40f, 3.3f);



						// The safe-tile markers on these four tiles are counter-rotated so that
						// they read correctly on the rotated board; Green uses 35° and Yellow 18°
						// for the same tiles.
						tiles [11].safeTileIndicator.transform.localRotation = Quaternion.Euler (new Vector3 (0, 0, -19));
						tiles [32].safeTileIndicator.transform.localRotation = Quaternion.Euler (new Vector3 (0, 0, -19));
						tiles [42].safeTileIndicator.transform.localRotation = Quaternion.Euler (new Vector3 (0, 0, -19));
						tiles [57].safeTileIndicator.transform.localRotation = Quaternion.Euler (new Vector3 (0, 0, -19));
				}
				if (_gameManager.PlayerTeam == GameRules.Team.Green) {
						board.localRotation = Quaternion.Euler (new Vector3 (0, 0, 180));
						for (int i = 0; i < 4; i++) {
								regionBases [i].transform.localRotation = Quaternion.Euler (new Vector3 (0, 0, 180));
						}
						if (!isResetGame) {
								// Green shifts each profile by two slots, so profile 2 takes slot
								// 0 and profile 0 takes slot 2.
								_gameManager._screenManager._profile.playerProfileObjects [2].transform.position = profilePositions [0];
								_gameManager._screenManager._profile.playerProfileObjects [3].transform.position = profilePositions [1];
								_gameManager._screenManager._profile.playerProfileObjects [0].transform.position = profilePositions [2];
								_gameManager._screenManager._profile.playerProfileObjects [1].transform.position = profilePositions [3];
						}

						_gameManager._screenManager._profile.rollButtons [2].transform.parent.localPosition = new Vector2 (65f, 0.8f);
						_gameManager._screenManager._profile.playerDPs [2].transform.parent.parent.localPosition = new Vector2 (-40f, 3.3f);

						_gameManager._screenManager._profile.rollButtons [3].transform.parent.localPosition = new Vector2 (65f, 0.8f);
						_gameManager._screenManager._profile.playerDPs [3].transform.parent.parent.localPosition = new Vector2 (-40f, 3.3f);

						_gameManager._screenManager._profile.rollButtons [0].transform.parent.localPosition = new Vector2 (-65f, 0.8f);
						_gameManager._screenManager._profile.playerDPs [0].transform.parent.parent.localPosition = new Vector2 (40f, 3.3f);

						_gameManager._screenManager._profile.rollButtons [1].transform.parent.localPosition = new Vector2 (-65f, 0.8f);
						_gameManager._screenManager._profile.playerDPs [1].transform.parent.parent.localPosition = new Vector2 (40f, 3.3f);

						tiles [11].safeTileIndicator.transform.localRotation = Quaternion.Euler (new Vector3 (0, 0, 35));
						tiles [32].safeTileIndicator.transform.localRotation = Quaternion.Euler (new Vector3 (0, 0, 35));
						tiles [42].safeTileIndicator.transform.localRotation = Quaternion.Euler (new Vector3 (0, 0, 35));
						tiles [57].safeTileIndicator.transform.localRotation = Quaternion.Euler (new Vector3 (0, 0, 35));
				}
				if (_gameManager.PlayerTeam == GameRules.Team.Yellow) {
						board.localRotation = Quaternion.Euler (new Vector3 (0, 0, 270));
						for (int i = 0; i < 4; i++) {
								regionBases [i].transform.localRotation = Quaternion.Euler (new Vector3 (0, 0, 90));
						}
						if (!isResetGame) {
								// Yellow shifts each profile by three slots, so profile 3 takes
								// slot 0 and profile 0 takes slot 1.
								_gameManager._screenManager._profile.playerProfileObjects [3].transform.position = profilePositions [0];
								_gameManager._screenManager._profile.playerProfileObjects [0].transform.position = profilePositions [1];
								_gameManager._screenManager._profile.playerProfileObjects [1].transform.position = profilePositions [2];
								_gameManager._screenManager._profile.playerProfileObjects [2].transform.position = profilePositions [3];
						}

						_gameManager._screenManager._profile.rollButtons [3].transform.parent.localPosition = new Vector2 (65f, 0.8f);
						_gameManager._screenManager._profile.playerDPs [3].transform.parent.parent.localPosition = new Vector2 (-40f, 3.3f);

						_gameManager._screenManager._profile.rollButtons [0].transform.parent.localPosition = new Vector2 (40f, 0.8f);
						_gameManager._screenManager._profile.playerDPs [0].transform.parent.parent.localPosition = new Vector2 (-40f, 3.3f);

						_gameManager._screenManager._profile.rollButtons [1].transform.parent.localPosition = new Vector2 (-65f, 0.8f);
						_gameManager._screenManager._profile.playerDPs [1].transform.parent.parent.localPosition = new Vector2 (40f, 3.3f);

						_gameManager._screenManager._profile.rollButtons [2].transform.parent.localPosition = new Vector2 (-40f, 0.8f);
						_gameManager._screenManager._profile.playerDPs [2].transform.parent.parent.localPosition = new Vector2 (40f, 3.3f);

						tiles [11].safeTileIndicator.transform.localRotation = Quaternion.Euler (new Vector3 (0, 0, 18));
						tiles [32].safeTileIndicator.transform.localRotation = Quaternion.Euler (new Vector3 (0, 0, 18));
						tiles [42].safeTileIndicator.transform.localRotation = Quaternion.Euler (new Vector3 (0, 0, 18));
						tiles [57].safeTileIndicator.transform.localRotation = Quaternion.Euler (new Vector3 (0, 0, 18));
				}
				// For two-player games, every profile object is centred horizontally (x = 0, y
				// kept), and the turn indicator moves to the Vs2 position.
				if (_gameManager.IsVs2 ()) {
						turnIndicator.transform.localPosition = new Vector3 (116F, -268F, 0F);
						_gameManager._screenManager._profile.playerProfileObjects [1].transform.localPosition = new Vector3 (0, _gameManager._screenManager._profile.playerProfileObjects [1].transform.localPosition.y, 0);
						_gameManager._screenManager._profile.playerProfileObjects [2].transform.localPosition = new Vector3 (0, _gameManager._screenManager._profile.playerProfileObjects [2].transform.localPosition.y, 0);
						_gameManager._screenManager._profile.playerProfileObjects [3].transform.localPosition = new Vector3 (0, _gameManager._screenManager._profile.playerProfileObjects [3].transform.localPosition.y, 0);
						_gameManager._screenManager._profile.playerProfileObjects [0].transform.localPosition = new Vector3 (0, _gameManager._screenManager._profile.playerProfileObjects [0].transform.localPosition.y, 0);
				}
		}

		/// <summary>
		/// Allocates fresh, all-null arrays: 96 tiles (4 regions × 24) and 4 pieces per team. This
		/// also drops any references left over from an earlier game.
		/// </summary>
		private void Init ()
		{
				tiles = new TileManager[96];
				tileObjects = new GameObject[96];
				tileTransforms = new Transform[96];
				bluePieces = new PieceManager[4];
				redPieces = new PieceManager[4];
				greenPieces = new PieceManager[4];
				yellowPieces = new PieceManager[4];
				bluePieceObjects = new GameObject[4];
				redPieceObjects = new GameObject[4];
				greenPieceObjects = new GameObject[4];
				yellowPieceObjects = new GameObject[4];
		}

		private void SpawnBoardElements ()
		{
				// Bases are coloured first; the tiles are then built region by region.
				SpawnBases ();
				SpawnRegions ();

		}

		/// <summary>
		/// All four regions must exist before the corner calls, because the corner tiles span every
		/// region (47 in region 1, 69 and 71 in region 2, 72 and 88 in region 3).
		/// </summary>
		private void SpawnRegions ()
		{
						for (int i = 0; i < 4; i++)
								HandleRegions (i);
						tiles [0].SetCornerTile (new Vector3 (0, 0, 0));
						tiles [47].SetCornerTile (new Vector3 (180, 0, 0));
						tiles [31].SetCornerTile (new Vector3 (0, 0, 180));
						tiles [69].SetCornerTile (new Vector3 (180, 0, 0));
						tiles [71].SetCornerTile (new Vector3 (180, 180, 0));
						tiles [72].SetCornerTile (new Vector3 (180, 0, 0));
						tiles [88].SetCornerTile (new Vector3 (0, 0, 180));
						tiles [2].SetCornerTile (new Vector3 (0, 180, 0));
		}

		/// <summary>
		/// Creates a region's 24 tiles, names and labels them with their global index, then gives
		/// each a depth triple that depends on the player's team. After that it applies the team's
		/// own override, marks safe tiles, marks home tiles, and finally enables the grid so that
		/// it lays the new children out.
		/// </summary>
		private void HandleRegions (int regionIndex)
		{

				GameObject regionObject = regions [regionIndex];
				UIGrid regionGrid = regionGrids [regionIndex];

				Quaternion turnLeft = Quaternion.Euler (new Vector3 (0, 0, 90));
				Quaternion turnRight = Quaternion.Euler (new Vector3 (0, 0, -90));

				for (int i = 0; i < 24; i++) {
						// Global index: for example, region 2 at position 5 gives 2 * 24 + 5 = 53.
						int tIndex = regionIndex * 24 + i;
						tileObjects [tIndex] = NGUITools.AddChild (regionObject, tilePrefab);
						tiles [tIndex] = tileObjects [tIndex].GetComponent<TileManager> ();
						tileTransforms [tIndex] = tileObjects [tIndex].transform;
						tiles [tIndex].tileLabel.text = tIndex.ToString ();
						tileObjects [tIndex].name = tIndex.ToString ();

						// Tiles in regions 1 and 3 turn +90° and −90°; regions 0 and 2 keep the
						// prefab rotation.
						if (regionIndex == 1)
								tileTransforms [tIndex].localRotation = turnLeft;
						else if (regionIndex == 3)
								tileTransforms [tIndex].localRotation = turnRight;
				}

				// Blue: depth rises by 8 per position, so position 3 gets 30/31/32 and position 23
				// gets 190/191/192.
				if (_gameManager.PlayerTeam == GameRules.Team.Blue) {
						for (int i = 0; i < 24; i++) {
								int index = regionIndex * 24 + i;
								int jump = 8 * i;
								tiles [index].depthOne = 6 + jump;
								tiles [index].depthTwo = 7 + jump;
								tiles [index].depthThree = 8 + jump;
						}
				} else if (_gameManager.PlayerTeam == GameRules.Team.Red) {
						for (int i = 0; i < 24; i++) {
								// Red walks the region backwards. Depth comes from the global
								// index modulo 8: index 24 (24 % 8 = 0) gets jump 80 and so
								// 86/87/88, while index 31 (31 % 8 = 7) gets jump 10 and so
								// 16/17/18.
								int index = regionIndex * 24 + (24 - 1) - i;
								int jump = 10 * (8 - index % 8);
								tiles [index].depthOne = 6 + jump;
								tiles [index].depthTwo = 7 + jump;
								tiles [index].depthThree = 8 + jump;
						}
				} else if (_gameManager.PlayerTeam == GameRules.Team.Green) {
						// Green reverses the Blue order: the first tile of the region (i = 23)
						// gets jump 184 and so 190, and the last gets 6. Each index is still set
						// once, so the loop direction does not change the result.
						for (int i = 24 - 1; i >= 0; i--) {
								int index = regionIndex * 24 + (24 - 1) - i;
								int jump = 8 * i;
								tiles [index].depthOne = 6 + jump;
								tiles [index].depthTwo = 7 + jump;
								tiles [index].depthThree = 8 + jump;
						}
				} else {
						// Reached for Yellow and for any other team value. The jump is 10 * (index
						// % 8), so index 0 gets 6/7/8 and index 7 gets 76/77/78.
						for (int i = 0; i < 24; i++) {
								int index = regionIndex * 24 + i;
								int jump = 10 * (index % 8);
								tiles [index].depthOne = 6 + jump;
								tiles [index].depthTwo = 7 + jump;
								tiles [index].depthThree = 8 + jump;
						}
				}

				// Only the player's own region gets this override: six tiles receive 350–367 in
				// steps of three. These values are above every value produced by the loops above
				// (at most 192).
				if (regionIndex == 0 && _gameManager.PlayerTeam == GameRules.Team.Blue) {
						tiles [1].depthOne = 350;
						tiles [1].depthTwo = 351;
						tiles [1].depthThree = 352;
						tiles [4].depthOne = 353;
						tiles [4].depthTwo = 354;
						tiles [4].depthThree = 355;
						tiles [7].depthOne = 356;
						tiles [7].depthTwo = 357;
						tiles [7].depthThree = 358;
						tiles [10].depthOne = 359;
						tiles [10].depthTwo = 360;
						tiles [10].depthThree = 361;
						tiles [13].depthOne = 362;
						tiles [13].depthTwo = 363;
						tiles [13].depthThree = 364;
						tiles [16].depthOne = 365;
						tiles [16].depthTwo = 366;
						tiles [16].depthThree = 367;
				} else if (regionIndex == 1 && _gameManager.PlayerTeam == GameRules.Team.Red) {
						tiles [29].depthOne = 350;
						tiles [29].depthTwo = 351;
						tiles [29].depthThree = 352;
						tiles [28].depthOne = 353;
						tiles [28].depthTwo = 354;
						tiles [28].depthThree = 355;
						tiles [27].depthOne = 356;
						tiles [27].depthTwo = 357;
						tiles [27].depthThree = 358;
						tiles [26].depthOne = 359;
						tiles [26].depthTwo = 360;
						tiles [26].depthThree = 361;
						tiles [25].depthOne = 362;
						tiles [25].depthTwo = 363;
						tiles [25].depthThree = 364;
						tiles [24].depthOne = 365;
						tiles [24].depthTwo = 366;
						tiles [24].depthThree = 367;
				} else if (regionIndex == 2 && _gameManager.PlayerTeam == GameRules.Team.Green) {
						tiles [52].depthOne = 350;
						tiles [52].depthTwo = 351;
						tiles [52].depthThree = 352;
						tiles [49].depthOne = 353;
						tiles [49].depthTwo = 354;
						tiles [49].depthThree = 355;
						tiles [46].depthOne = 356;
						tiles [46].depthTwo = 357;
						tiles [46].depthThree = 358;
						tiles [43].depthOne = 359;
						tiles [43].depthTwo = 360;
						tiles [43].depthThree = 361;
						tiles [40].depthOne = 362;
						tiles [40].depthTwo = 363;
						tiles [40].depthThree = 364;
						tiles [37].depthOne = 365;
						tiles [37].depthTwo = 366;
						tiles [37].depthThree = 367;
				} else if (regionIndex == 3 && _gameManager.PlayerTeam == GameRules.Team.Yellow) {
						tiles [60].depthOne = 350;
						tiles [60].depthTwo = 351;
						tiles [60].depthThree = 352;
						tiles [61].depthOne = 353;
						tiles [61].depthTwo = 354;
						tiles [61].depthThree = 355;
						tiles [62].depthOne = 356;
						tiles [62].depthTwo = 357;
						tiles [62].depthThree = 358;
						tiles [63].depthOne = 359;
						tiles [63].depthTwo = 360;
						tiles [63].depthThree = 361;
						tiles [64].depthOne = 362;
						tiles [64].depthTwo = 363;
						tiles [64].depthThree = 364;
						tiles [65].depthOne = 365;
						tiles [65].depthTwo = 366;
						tiles [65].depthThree = 367;
				}

				// Safe tiles are set before home tiles, so a tile that both methods touch ends up
				// with Home status and a hidden marker.
				SetSafeTiles (regionIndex);
				SetHomeTiles (regionIndex);
				regionGrid.enabled = true;

		}

		/// <summary>
		/// Each call touches only tiles of its own region, which HandleRegions has just created.
		/// Two tiles get SetSafeTile, and a third is coloured with the previous region's colour
		/// (region 0 uses colour 3) and marked Safe.
		/// </summary>
		void SetSafeTiles (int regionIndex)
		{
				if (regionIndex == 0) {
						tiles [9].SetSafeTile ();
						tiles [22].SetSafeTile ();
						tiles [11].SetTileColor (regionColors [3]);
						tiles [11].tileProperty = GameRules.TileStatus.Safe;
				} else if (regionIndex == 1) {
						tiles [28].SetSafeTile ();
						tiles [32].SetSafeTile ();
						tiles [44].SetTileColor (regionColors [0]);
						tiles [44].tileProperty = GameRules.TileStatus.Safe;
				} else if (regionIndex == 2) {
						tiles [62].SetSafeTile ();
						tiles [49].SetSafeTile ();
						tiles [60].SetTileColor (regionColors [1]);
						tiles [60].tileProperty = GameRules.TileStatus.Safe;
				} else if (regionIndex == 3) {
						tiles [91].SetSafeTile ();
						tiles [87].SetSafeTile ();
						tiles [75].SetTileColor (regionColors [2]);
						tiles [75].tileProperty = GameRules.TileStatus.Safe;
				}
		}

		/// <summary>
		/// Marks seven tiles per region as Home: they are made safe, given a region colour and have
		/// the safe marker hidden. Region 0 uses 1, 4, …, 19; region 1 uses 33–39; region 2 uses
		/// 52, 55, …, 70; region 3 uses 80–86.
		/// </summary>
		void SetHomeTiles (int regionIndex)
		{
				if (regionIndex == 0) {
						for (int i = 0; i < 7; i++) {
								tiles [i * 3 + 1].SetSafeTile ();
								tiles [i * 3 + 1].SetTileColor (regionColors [3]);
								tiles [i * 3 + 1].safeTileIndicator.SetActive (false);
								tiles [i * 3 + 1].tileProperty = GameRules.TileStatus.Home;
						}
				} else if (regionIndex == 1) {
						for (int i = 33; i < 40; i++) {
								tiles [i].SetSafeTile ();
								tiles [i].SetTileColor (regionColors [0]);
								tiles [i].safeTileIndicator.SetActive (false);
								tiles [i].tileProperty = GameRules.TileStatus.Home;
						}
				} else if (regionIndex == 2) {
						for (int i = 52; i < 71; i += 3) {
								tiles [i].SetSafeTile ();
								tiles [i].SetTileColor (regionColors [1]);
								tiles [i].safeTileIndicator.SetActive (false);
								tiles [i].tileProperty = GameRules.TileStatus.Home;
						}
				} else if (regionIndex == 3) {
						for (int i = 80; i < 87; i++) {
								tiles [i].SetSafeTile ();
								tiles [i].SetTileColor (regionColors [2]);
								tiles [i].safeTileIndicator.SetActive (false);
								tiles [i].tileProperty = GameRules.TileStatus.Home;
						}
				}
		}

		/// <summary>
		/// Colours the four base sprites with regionColors in index order, without rotating them;
		/// LocalizeBoard handles rotation.
		/// </summary>
		private void SpawnBases ()
		{
				for (int i = 0; i < 4; i++) {
						regionBases [i].color = regionColors [i];
				}
		}

		/// <summary>
		/// Each team spawns independently; a finished team leaves null entries in its array.
		/// </summary>
		private void SpawnPieces ()
		{
				SpawnBluePieces ();
				SpawnRedPieces ();
				SpawnGreenPieces ();
				SpawnYellowPieces ();
		}

		/// <summary>
		/// The four spawn methods share one pattern. The default is AI; in singleplayer only the
		/// player's own team becomes Player. Online, the handler depends only on which Photon
		/// player the local client is, not on the team, and local multiplayer gives every team
		/// Player.
		/// </summary>
		void SpawnBluePieces ()
		{
				if (_gameManager.blueHasFinishedGame)
						return;

				GameRules.TeamHandler Handler = GameRules.TeamHandler.AI;
				if (_gameManager.IsSingleplayer ()) {
						if (_gameManager.PlayerTeam == GameRules.Team.Blue) {
								Handler = GameRules.TeamHandler.Player;
						}
				} else if (_gameManager.IsOnlineMultiplayer ()) {
						if (_gameManager._photon.IsPlayer1 ())
								Handler = GameRules.TeamHandler.Player1;
						else if (_gameManager._photon.IsPlayer2 ())
								Handler = GameRules.TeamHandler.Player2;
						else if (_gameManager._photon.IsPlayer3 ())
								Handler = GameRules.TeamHandler.Player3;
						else if (_gameManager._photon.IsPlayer4 ())
								Handler = GameRules.TeamHandler.Player4;
				} else if (_gameManager.IsLocalMultiplayer ()) {
						Handler = GameRules.TeamHandler.Player;
				}
			

				// Piece i is added under child i of this team's parent grid and then receives the
				// team, its colour, slot number, GameManager and handler.
				for (int i = 0; i < 4; i++) {
						bluePieceObjects [i] = NGUITools.AddChild (pieceParentGrids [0].GetChild (i).gameObject, piecePrefab);

						bluePieces [i] = bluePieceObjects [i].GetComponent<PieceManager> ();
						bluePieces [i].SetPieceProperties (GameRules.Team.Blue, teamColors [0], i, _gameManager, Handler);
				}
		}

		void SpawnRedPieces ()
		{
				if (_gameManager.redHasFinishedGame)
						return;

				GameRules.TeamHandler Handler = GameRules.TeamHandler.AI;
				if (_gameManager.IsSingleplayer ()) {
						if (_gameManager.PlayerTeam == GameRules.Team.Red) {
								Handler = GameRules.TeamHandler.Player;
						}
				} else if (_gameManager.IsOnlineMultiplayer ()) {
						if (_gameManager._photon.IsPlayer1 ())
								Handler = GameRules.TeamHandler.Player1;
						else if (_gameManager._photon.IsPlayer2 ())
								Handler = GameRules.TeamHandler.Player2;
						else if (_gameManager._photon.IsPlayer3 ())
								Handler = GameRules.TeamHandler.Player3;
						else if (_gameManager._photon.IsPlayer4 ())
								Handler = GameRules.TeamHandler.Player4;
				} else if (_gameManager.IsLocalMultiplayer ()) {
						Handler = GameRules.TeamHandler.Player;
				}
			

				for (int i = 0; i < 4; i++) {
						redPieceObjects [i] = NGUITools.AddChild (pieceParentGrids [1].GetChild (i).gameObject, piecePrefab);
						redPieces [i] = redPieceObjects [i].GetComponent<PieceManager> ();
						redPieces [i].SetPieceProperties (GameRules.Team.Red, teamColors [1], i, _gameManager, Handler);
						// Red, Green and Yellow pieces start with their colliders off; Blue pieces
						// keep the prefab's setting.
						redPieces [i].pieceCollider.enabled = false;
				}
		}

		void SpawnGreenPieces ()
		{
				if (_gameManager.greenHasFinishedGame)
						return;

				GameRules.TeamHandler Handler = GameRules.TeamHandler.AI;
				if (_gameManager.IsSingleplayer ()) {
						if (_gameManager.PlayerTeam == GameRules.Team.Green) {
								Handler = GameRules.TeamHandler.Player;
						}
				} else if (_gameManager.IsOnlineMultiplayer ()) {
						if (_gameManager._photon.IsPlayer1 ())
								Handler = GameRules.TeamHandler.Player1;
						else if (_gameManager._photon.IsPlayer2 ())
								Handler = GameRules.TeamHandler.Player2;
						else if (_gameManager._photon.IsPlayer3 ())
								Handler = GameRules.TeamHandler.Player3;
						else if (_gameManager._photon.IsPlayer4 ())
								Handler = GameRules.TeamHandler.Player4;
				} else if (_gameManager.IsLocalMultiplayer ()) {
						Handler = GameRules.TeamHandler.Player;
				}
			

				for (int i = 0; i < 4; i++) {
						greenPieceObjects [i] = NGUITools.AddChild (pieceParentGrids [2].GetChild (i).gameObject, piecePrefab);
						greenPieces [i] = greenPieceObjects [i].GetComponent<PieceManager> ();
						greenPieces [i].SetPieceProperties (GameRules.Team.Green, teamColors [2], i, _gameManager, Handler);
						greenPieces [i].pieceCollider.enabled = false;
				}
		}

		void SpawnYellowPieces ()
		{
				if (_gameManager.yellowHasFinishedGame)
						return;

				GameRules.TeamHandler Handler = GameRules.TeamHandler.AI;
				if (_gameManager.IsSingleplayer ()) {
						if (_gameManager.PlayerTeam == GameRules.Team.Yellow) {
								Handler = GameRules.TeamHandler.Player;
						}
				} else if (_gameManager.IsOnlineMultiplayer ()) {
						if (_gameManager._photon.IsPlayer1 ())
								Handler = GameRules.TeamHandler.Player1;
						else if (_gameManager._photon.IsPlayer2 ())
								Handler = GameRules.TeamHandler.Player2;
						else if (_gameManager._photon.IsPlayer3 ())
								Handler = GameRules.TeamHandler.Player3;
						else if (_gameManager._photon.IsPlayer4 ())
								Handler = GameRules.TeamHandler.Player4;
				} else if (_gameManager.IsLocalMultiplayer ()) {
						Handler = GameRules.TeamHandler.Player;
				}

				for (int i = 0; i < 4; i++) {
						yellowPieceObjects [i] = NGUITools.AddChild (pieceParentGrids [3].GetChild (i).gameObject, piecePrefab);
						yellowPieces [i] = yellowPieceObjects [i].GetComponent<PieceManager> ();
						yellowPieces [i].SetPieceProperties (GameRules.Team.Yellow, teamColors [3], i, _gameManager, Handler);
						yellowPieces [i].pieceCollider.enabled = false;
				}
		}

		/// <summary>
		/// Turns off every roll button and, offline once a game has started, every piece collider.
		/// Online, colliders are left to the networked turn logic.
		/// </summary>
		public void DisableRollButtonChanges ()
		{
				// Clears both enabled and tweenTarget on all four buttons, so that no button
				// reacts until EnableRolls re-enables exactly one of them.
				for (int i = 0; i < 4; i++) {
						rollButton [i].enabled = false;
						rollButton [i].tweenTarget = null;
						// gameStarted guards the piece arrays, which are still unallocated before
						// the first Init.
						if (!_gameManager.IsOnlineMultiplayer () && gameStarted) {
								if (bluePieces [i] != null)
										bluePieces [i].pieceCollider.enabled = false;
								if (redPieces [i] != null)
										redPieces [i].pieceCollider.enabled = false;
								if (greenPieces [i] != null)
										greenPieces [i].pieceCollider.enabled = false;
								if (yellowPieces [i] != null)
										yellowPieces [i].pieceCollider.enabled = false;
						}
				}
				// The player turn indicator is hidden here; EnableRolls shows it again only on the
				// player's turn outside local multiplayer.
				turnIndicator.SetActive (false);
		}

		/// <summary>
		/// Halves the opacity of both dice sprites for every team; EnableRolls then restores full
		/// opacity for the active team only.
		/// </summary>
		public void DimDice ()
		{
				for (int i = 0; i < 4; i++) {
						rollSprite [i].alpha = 0.5f;
						rollSpritex2 [i].alpha = 0.5f;
				}
		}

		/// <summary>
		/// Polls every 0.2 s until no tween is running or playing and no dice animation is active,
		/// and only then opens the next roll.
		/// </summary>
		IEnumerator WaitTillTweenComplete ()
		{
				while (_gameManager.isTweening || isRolling || _gameManager.isTweenPlaying) {
						yield return new WaitForSeconds (.2f);
				}
				EnableRolls ();
		}

		/// <summary>
		/// Resets everything first and then enables the roll button of the team whose turn it is,
		/// provided it is the player's turn or a local multiplayer game. Outside online play it
		/// also enables that team's piece colliders.
		/// </summary>
		void EnableRolls ()
		{
				int index = -1;
				DisableRollButtonChanges ();
				DimDice ();

				PieceManager[] pieces = null;
				// The team order Blue, Red, Green, Yellow sets both the piece array and the index
				// 0–3 into the roll arrays.
				if (_gameManager.IsBlueTurn () && (_gameManager.IsPlayerTurn () || _gameManager.IsLocalMultiplayer ())) {
						pieces = bluePieces;
						index = 0;	
				} else if (_gameManager.IsRedTurn () && (_gameManager.IsPlayerTurn () || _gameManager.IsLocalMultiplayer ())) {
						pieces = redPieces;
						index = 1;	
				} else if (_gameManager.IsGreenTurn () && (_gameManager.IsPlayerTurn () || _gameManager.IsLocalMultiplayer ())) {
						pieces = greenPieces;
						index = 2;	
				} else if (_gameManager.IsYellowTurn () && (_gameManager.IsPlayerTurn () || _gameManager.IsLocalMultiplayer ())) {
						pieces = yellowPieces;
						index = 3;	
				} 

				// The chosen button gets full opacity on both dice sprites, undoing the DimDice
				// call above.
				rollButton [index].enabled = true;
				rollButton [index].tweenTarget = null;
				rollSprite [index].color = Color.white;
				rollSprite [index].alpha = 1;
				rollSpritex2 [index].alpha = 1;

				// In local multiplayer the per-seat indicators are used instead, through
				// TurnIndicatorChange below.
				if (!_gameManager.IsLocalMultiplayer () && _gameManager.IsPlayerTurn ()) {
						turnIndicator.SetActive (true);

						if (_gameManager.IsVs2 ())
								turnIndicator.transform.localPosition = new Vector3 (116F, -263.5F, 0F);
						else
								turnIndicator.transform.localPosition = turnIndicatorPosition;
				}
				// Online, colliders are left untouched here; null entries (finished teams) are
				// skipped.
				if (!_gameManager.IsOnlineMultiplayer () && pieces != null) {
						for (int i = 0; i < 4; i++) {
								if (pieces [i] != null)
										pieces [i].pieceCollider.enabled = true;
						}
				}

				// The final else covers Yellow and any other turn value, so index 3 is selected.
				if (_gameManager.IsLocalMultiplayer ()) {
						if (_gameManager.IsBlueTurn ())
								TurnIndicatorChange (0);
						else if (_gameManager.IsRedTurn ())
								TurnIndicatorChange (1);
						else if (_gameManager.IsGreenTurn ())
								TurnIndicatorChange (2);
						else
								TurnIndicatorChange (3);

				}
		}
	
		public void EnableRollButtonChanges ()
		{
				EnableRolls ();
		}

		/// <summary>
		/// Tears down the board so that StartGame can rebuild it. Tiles and pieces are destroyed,
		/// the rolls are locked and the winner indicators are hidden; the profile objects are not
		/// touched.
		/// </summary>
		public void ResetGame ()
		{
				isResetGame = true;
				for (int i = 0; i < 4; i++) {

						// The count is read once and the children are read by index. Unity's
						// Destroy takes effect at the end of the frame, so the indices stay valid
						// during the loop.
						int childCount = regions [i].transform.childCount;

						for (int j = 0; j < childCount; j++) {
								Destroy (regions [i].transform.GetChild (j).gameObject);
						}

						// The null checks skip pieces of teams that finished and were never
						// spawned.
						if (bluePieces.Length == 4 && bluePieces [i] != null)
								Destroy (bluePieces [i].gameObject);
						if (redPieces.Length == 4 && redPieces [i] != null)
								Destroy (redPieces [i].gameObject);
						if (greenPieces.Length == 4 && greenPieces [i] != null)
								Destroy (greenPieces [i].gameObject);
						if (yellowPieces.Length == 4 && yellowPieces [i] != null)
								Destroy (yellowPieces [i].gameObject);
				}

				DisableRollButtonChanges ();

				for (int i = 0; i < 4; i++) {
						regionWinnerIndicator [i].SetActive (false);
				}

		}

		public void PlayReachedHomeAnimation ()
		{
				// Restarts the GAF clip from frame 1 each time, even if it is already playing.
				homeAnimation.gotoAndPlay (1);
		}

		/// <summary>
		/// Shows only the indicator at the given index (0–3) and snaps its x to 0, keeping its y;
		/// all others are hidden.
		/// </summary>
		public void TurnIndicatorChange (int index)
		{
				for (int i = 0; i < 4; i++) {
						if (i == index) {
								localTurnIndicators [i].SetActive (true);
								Transform trans = localTurnIndicators [i].transform;
								trans.localPosition = new Vector3 (0, trans.localPosition.y, 0);
						} else
								localTurnIndicators [i].SetActive (false);
				}
		}

		/// <summary>
		/// Returns the player's team array and falls back to Blue if the team matches none. Entries
		/// may be null for a finished team.
		/// </summary>
		public PieceManager[] FetchPieces ()
		{
				if (_gameManager.PlayerTeam == GameRules.Team.Blue)
						return bluePieces;
				else if (_gameManager.PlayerTeam == GameRules.Team.Red)
						return redPieces;
				else if (_gameManager.PlayerTeam == GameRules.Team.Green)
						return greenPieces;
				else if (_gameManager.PlayerTeam == GameRules.Team.Yellow)
						return yellowPieces;
				return bluePieces;
		
		}

		/// <summary>
		/// Same lookup as FetchPieces, but keyed on the team whose turn it is.
		/// </summary>
		public PieceManager[] FetchRoundPieces ()
		{
				if (_gameManager.CurrentTurn == GameRules.Team.Blue)
						return bluePieces;
				else if (_gameManager.CurrentTurn == GameRules.Team.Red)
						return redPieces;
				else if (_gameManager.CurrentTurn == GameRules.Team.Green)
						return greenPieces;
				else if (_gameManager.CurrentTurn == GameRules.Team.Yellow)
						return yellowPieces;
				return bluePieces;
		
		}

		/// <summary>
		/// Colours the team indicator with regionColors in Blue 0 to Yellow 3 order; any other
		/// value leaves the colour unchanged.
		/// </summary>
		public void SetPlayerTeam (GameRules.Team team)
		{
				if (team == GameRules.Team.Blue) {
						teamIndicatorSprite.color = regionColors [0];
				} else if (team == GameRules.Team.Red) {
						teamIndicatorSprite.color = regionColors [1];
				} else if (team == GameRules.Team.Green) {
						teamIndicatorSprite.color = regionColors [2];
				} else if (team == GameRules.Team.Yellow) {
						teamIndicatorSprite.color = regionColors [3];
				}
		}

		/// <summary>
		/// Returns at once; the result arrives later through GameManager.DiceRolled or the
		/// callback, depending on isLocal.
		/// </summary>
		public void AnimateDice (int index, bool isLocal, int rollNumber, int rollNumber2, OnQueueJobComplete callback)
		{
				StartCoroutine (WaitWhileAnim (index, isLocal, rollNumber, rollNumber2, callback));
		}

		/// <summary>
		/// index selects the team's dice and sprites (0–3). rollNumber and rollNumber2 are the two
		/// face values, and callback is used only when isLocal is false.
		/// </summary>
		IEnumerator WaitWhileAnim (int index, bool isLocal, int rollNumber, int rollNumber2, OnQueueJobComplete callback)
		{
				isRolling = true;
				waitForRollToComplete = true;
				// For simulated opponents (fake multiplayer on a non-player turn, or the online
				// master client on a fake Green or Yellow turn), a 1 s pause comes before clearing
				// waitForRollToComplete and another 1 s before the roll, 2 s in all. Other turns
				// roll at once.
				if (((_gameManager._screenManager.fakeMultiplayer && !_gameManager.IsPlayerTurn ())
				    || (_gameManager.IsOnlineMultiplayer () && PhotonNetwork.isMasterClient &&
				    (_gameManager.IsGreenTurn () && _gameManager.greenIsFake || _gameManager.IsYellowTurn () && _gameManager.yellowIsFake))))
						yield return new WaitForSeconds (1F);

				waitForRollToComplete = false;

				if (((_gameManager._screenManager.fakeMultiplayer && !_gameManager.IsPlayerTurn ())
				    || (_gameManager.IsOnlineMultiplayer () && PhotonNetwork.isMasterClient &&
				    (_gameManager.IsGreenTurn () && _gameManager.greenIsFake || _gameManager.IsYellowTurn () && _gameManager.yellowIsFake))))
						yield return new WaitForSeconds (1F);

				// Both dice objects are shown and both animations start; only the first animation
				// is polled below.
				_gameManager._screenManager._sound.DiceRoll ();
				_profile.diceObjects [index].SetActive (true);
				_profile.diceObjects2 [index].SetActive (true);
				_profile.diceAnims [index].Play ();
				_profile.diceAnims2 [index].Play ();

				isRolling = true;
				// Polls every 0.1 s until the first dice animation ends and no GameManager tween
				// is running.
				while (_profile.diceAnims [index].isPlaying || _gameManager.isTweening) {
						yield return new WaitForSeconds (.1f);
				}

				_profile.diceObjects [index].SetActive (false);
				_profile.diceObjects2 [index].SetActive (false);
			
				// A roll of 7 shows the same face as 6 (index 5). Other values map to index value
				// − 1, so a roll of 3 shows diceFaces[2].
				if (rollNumber == 7)
						rollSprite [index].sprite2D = diceFaces [5];
				else
						rollSprite [index].sprite2D = diceFaces [rollNumber - 1];
				
				// The second die has no 7 case, so rollNumber2 must be between 1 and 6.
				rollSpritex2 [index].sprite2D = diceFaces [rollNumber2 - 1];

				yield return new WaitForSeconds (.1f);

				// Clearing isRolling here lets WaitTillTweenComplete proceed.
				isRolling = false;

				// A doubled roll adds a 0.3 s pause and then clears the GameManager flag.
				if (_gameManager.isRollingx2) {
						yield return new WaitForSeconds (.3f);
						_gameManager.isRollingx2 = false;
				}

				if (isLocal) {
						// A local roll with sixCounter at 2 and a double on the dice dims the dice
						// and reports no possible moves, but only online or on the player's turn;
						// otherwise in that case nothing follows. Every other local roll goes to
						// DiceRolled.
						if (_gameManager.sixCounter == 2 && _gameManager.IsDoubles ()) {
								if (_gameManager.IsOnlineMultiplayer () || _gameManager.IsPlayerTurn ()) {
										DimDice ();
										_gameManager._AI.CallNoPossibleMoves ();
								}
						} else
								_gameManager.DiceRolled ();
				} else {
						// A remote roll only displays the result, then signals the queued job
						// through the callback, which is skipped when null.
						if (callback != null)
								callback.Invoke ();
				}

		}
}
}
