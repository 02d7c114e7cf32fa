/*
 * Builds the game's scene in code, with no art, and returns the GameManager before any component
 * has started. Every AddComponent queues its component for Start, so the caller must run one
 * PlayerLoop frame before GameManager.Start sets the team, starts the board and begins the first
 * turn. The four seats share one index order everywhere: 0 Blue, 1 Red, 2 Green, 3 Yellow, the
 * same as (int)GameRules.Team. Some arrays are shared between managers, so a value filled in
 * through one manager is seen by the other.
 */
using UnityEngine;
using GAF.Core;

namespace gartaren.eleven.ludo
{
/// <summary>
/// The engine's scene, built in code: the board, the four seats' panels and the tile and piece
/// prefabs, wired as the scene wires them. No art: blank sprites, the dice faces named 1..6.
/// </summary>
public static class Scene
{
		public static GameManager Build (GameRules.GameMode mode, GameRules.Team team)
		{
				// Clears the loop's pending Start, destroy and coroutine lists, so components and
				// routines left by an earlier Build do not run in this scene's first frame.
				PlayerLoop.LoadScene ();
				GameObject root = new GameObject ("UI Root");
				GameManager game = Add<GameManager> ("GameManager", root);
				BoardManager board = Add<BoardManager> ("BoardManager", root);
				ProfileHandler profile = Add<ProfileHandler> ("Profiles", root);
				ScreenManager screen = Add<ScreenManager> ("ScreenManager", root);
				game._board = board;
				game._screenManager = screen;
				game._photon = Add<PhotonManager> ("Photon", root);
				game._AI = Add<AIManager> ("AI", root);
				game._AI._gameManager = game;
				game.gameMode = mode;
				game.PlayerTeam = team;
				screen._profile = profile;
				screen._sound = Add<SoundManager> ("Sound", root);
				// DiceRoll calls PlayOneShot on this source, so it must be set before any roll
				// plays a sound.
				screen._sound.audioSource = screen._sound.gameObject.AddComponent<AudioSource> ();
				screen._sound.diceRollClip = new AudioClip ();

				board._gameManager = game;
				board._profile = profile;
				board.board = Child ("Board", root).transform;
				// Colours are in seat order, so teamColors[(int)team] is that team's colour;
				// regionColors is the same array instance, not a copy.
				board.teamColors = new Color[] { new Color (0, 0, 1), new Color (1, 0, 0), new Color (0, 1, 0), new Color (1, 1, 0) };
				board.regionColors = board.teamColors;
				board.teamIndicatorSprite = Add<UI2DSprite> ("TeamIndicator", root);
				board.turnIndicator = Child ("TurnIndicator", root);
				board.homeAnimation = Add<GAFMovieClip> ("HomeAnimation", root);
				board.diceFaces = new Sprite[6];
				// Face i is named i + 1, so a die showing value v uses diceFaces[v - 1]; a roll of
				// 4 shows diceFaces[3], named "4".
				for (int i = 0; i < 6; i++)
						board.diceFaces [i] = new Sprite { name = (i + 1).ToString () };

				// Tile prefab; the copies StartGame makes keep each child's active flag, so the
				// safe and corner markers stay hidden until SetSafeTile or SetCornerTile shows
				// them.
				GameObject tile = new GameObject ("Tile");
				TileManager tileManager = tile.AddComponent<TileManager> ();
				tileManager.tileSprite = tile.AddComponent<UI2DSprite> ();
				tileManager.tileLabel = Add<UILabel> ("Label", tile);
				tileManager.safeTileIndicator = Child ("Safe", tile);
				tileManager.safeTileIndicator.SetActive (false);
				tileManager.cornerTile = Child ("Corner", tile);
				tileManager.cornerTile.SetActive (false);
				board.tilePrefab = tile;

				GameObject piece = new GameObject ("Piece");
				PieceManager pieceManager = piece.AddComponent<PieceManager> ();
				pieceManager.pieceCollider = piece.AddComponent<Collider> ();
				pieceManager.pieceSprite = piece.AddComponent<UI2DSprite> ();
				board.piecePrefab = piece;

				board.regions = new GameObject[4];
				board.regionGrids = new UIGrid[4];
				board.regionBases = new UI2DSprite[4];
				board.regionWinnerIndicator = new GameObject[4];
				board.pieceParentGrids = new Transform[4];
				board.localTurnIndicators = new GameObject[4];
				// One array, two owners: the button stored through profile.rollButtons[i] further
				// down is also board.rollButton[i].
				board.rollButton = profile.rollButtons = new UIButton[4];
				board.rollSprite = new UI2DSprite[4];
				board.rollSpritex2 = new UI2DSprite[4];
				profile.playerProfileObjects = new GameObject[4];
				profile.playerDPs = new UI2DSprite[4];
				profile.diceObjects = new GameObject[4];
				profile.diceObjects2 = new GameObject[4];
				profile.diceAnims = new Animation[4];
				profile.diceAnims2 = new Animation[4];
				screen.chatIcons = new GameObject[4];
				for (int i = 0; i < 4; i++) {
						board.regionGrids [i] = Add<UIGrid> ("Region" + i, board.board.gameObject);
						board.regions [i] = board.regionGrids [i].gameObject;
						board.regionBases [i] = Add<UI2DSprite> ("Base" + i, board.board.gameObject);
						board.regionWinnerIndicator [i] = Child ("Winner" + i, board.board.gameObject);
						board.pieceParentGrids [i] = Child ("Pieces" + i, board.board.gameObject).transform;
						// Four empty slots per seat; the tests expect piece i of a team to be
						// parented to slot i.
						for (int j = 0; j < 4; j++)
								Child ("Slot" + j, board.pieceParentGrids [i].gameObject);

						GameObject panel = Child ("Profile" + i, root);
						// Panels go round the screen's corners: seat 0 at (-300, -250), seat 1 at
						// (-300, 250), seat 2 at (300, 250) and seat 3 at (300, -250).
						panel.transform.localPosition = new Vector3 (i < 2 ? -300 : 300, i == 0 || i == 3 ? -250 : 250, 0);
						profile.playerProfileObjects [i] = panel;
						board.localTurnIndicators [i] = Child ("LocalTurn", panel);
						screen.chatIcons [i] = Child ("Chat", panel);
						// The picture sprite sits three levels down, Profile/DPFrame/DPHolder/DP,
						// and only the innermost object carries a component.
						profile.playerDPs [i] = Add<UI2DSprite> ("DP", Child ("DPHolder", Child ("DPFrame", panel)));
						UIButton button = Add<UIButton> ("Roll", Child ("RollHolder", panel));
						profile.rollButtons [i] = button;
						// Both die sprites and both dice animations hang under the roll button,
						// each on its own child, since Add creates a new object for every
						// component.
						board.rollSprite [i] = Add<UI2DSprite> ("Die", button.gameObject);
						board.rollSpritex2 [i] = Add<UI2DSprite> ("Die2", button.gameObject);
						profile.diceAnims [i] = Add<Animation> ("Dice", button.gameObject);
						profile.diceAnims2 [i] = Add<Animation> ("Dice2", button.gameObject);
						profile.diceObjects [i] = profile.diceAnims [i].gameObject;
						profile.diceObjects2 [i] = profile.diceAnims2 [i].gameObject;
						// The dice objects start hidden; the tests expect seat 0's first die shown
						// while a roll plays and both hidden once it ends.
						profile.diceObjects [i].SetActive (false);
						profile.diceObjects2 [i].SetActive (false);
				}
				// No component has started yet; GameManager.Start runs on the caller's next
				// PlayerLoop.RunFrame.
				return game;
		}

		/// <summary>
		/// Setting the parent appends to the parent's child list, so children keep their order of
		/// creation and GetChild(0) is the first one made.
		/// </summary>
		static GameObject Child (string name, GameObject parent)
		{
				GameObject child = new GameObject (name);
				child.transform.parent = parent.transform;
				return child;
		}

		/// <summary>
		/// Each call makes a fresh child named after the argument, so two components added with the
		/// same parent never share an object.
		/// </summary>
		static T Add<T> (string name, GameObject parent) where T : Component, new()
		{
				return Child (name, parent).AddComponent<T> ();
		}
}
}
