/*
 * Checks the board and turn logic by building the scene, running PlayerLoop frames and reading the
 * managers' public state. PlayerLoop, Time and PhotonNetwork.player are static and shared by every
 * test, so parallel runs are turned off. Each test starts with Scene.Build, which clears the
 * loop's lists. Helpers run frames until a condition holds, and each test checks the expected
 * board layout, seat states, dice faces or turn order.
 */
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

namespace gartaren.eleven.ludo
{
public class BoardTests
{
		/// <summary>
		/// One frame runs every queued Start, including GameManager.Start, which sets the player's
		/// team, starts the board and begins Blue's turn.
		/// </summary>
		static GameManager Start (GameRules.GameMode mode, GameRules.Team team)
		{
				GameManager game = Scene.Build (mode, team);
				PlayerLoop.RunFrame (Program.Frame);
				return game;
		}

		[Fact]
		public void StartGameBuildsTheBoard ()
		{
				BoardManager board = Start (GameRules.GameMode.Singleplayer, GameRules.Team.Red)._board;

				// The board is expected to hold 96 tiles, 24 under each region, each named and
				// labelled with its overall index.
				for (int i = 0; i < 4; i++)
						Assert.Equal (24, board.regions [i].transform.childCount);
				for (int i = 0; i < 96; i++) {
						Assert.Equal (i.ToString (), board.tileObjects [i].name);
						Assert.Equal (i.ToString (), board.tiles [i].tileLabel.text);
				}
				Assert.True (board.tiles [9].safeTileIndicator.activeSelf);
				Assert.Equal (GameRules.TileStatus.Safe, board.tiles [9].tileProperty);
				Assert.False (board.tiles [11].safeTileIndicator.activeSelf);
				// Tile 11 counts as Safe but shows no marker and takes region 3's colour, while
				// tile 9 is Safe with its marker shown.
				Assert.Equal (GameRules.TileStatus.Safe, board.tiles [11].tileProperty);
				Assert.Equal (board.regionColors [3], board.tiles [11].tileSprite.color);
				Assert.False (board.tiles [4].safeTileIndicator.activeSelf);
				Assert.Equal (GameRules.TileStatus.Home, board.tiles [4].tileProperty);
				Assert.Equal (GameRules.TileStatus.Normal, board.tiles [5].tileProperty);
				// Only some tiles get corner art; tile 71's is turned (180, 180, 0), and tile 80
				// itself is turned -90 about z.
				Assert.True (board.tiles [71].cornerTile.activeSelf);
				Assert.Equal (new Vector3 (180, 180, 0), board.tiles [71].cornerTile.transform.localRotation.eulerAngles);
				Assert.False (board.tiles [70].cornerTile.activeSelf);
				Assert.Equal (new Vector3 (0, 0, -90), board.tiles [80].transform.localRotation.eulerAngles);

				PieceManager[][] pieces = { board.bluePieces, board.redPieces, board.greenPieces, board.yellowPieces };
				for (int team = 0; team < 4; team++)
						for (int i = 0; i < 4; i++) {
								Assert.Same (board.pieceParentGrids [team].GetChild (i), pieces [team] [i].transform.parent);
								Assert.Equal ((GameRules.Team)team, pieces [team] [i].team);
								Assert.Equal (board.teamColors [team], pieces [team] [i].pieceSprite.color);
								// Red is the player's team here, so only seat 1's pieces have the
								// Player handler and the other three seats' pieces have AI.
								Assert.Equal (team == 1 ? GameRules.TeamHandler.Player : GameRules.TeamHandler.AI, pieces [team] [i].handler);
						}
		}

		/// <summary>
		/// Gives up after 1000 frames, which is 100 engine seconds at 0.1 s a frame, then asserts
		/// the condition so that a stalled game fails the test.
		/// </summary>
		static void RunUntil (System.Func<bool> done)
		{
				for (int frame = 0; frame < 1000 && !done (); frame++)
						PlayerLoop.RunFrame (Program.Frame);
				Assert.True (done ());
		}

		/// <summary>
		/// The board turns 90 degrees per team index and the region bases turn the other way, so
		/// they end up at 360 minus that. Panels move round by the same count: for Red, panel 1
		/// lands where panel 0 started, at (-300, -250).
		/// </summary>
		[Theory]
		[InlineData (GameRules.Team.Blue, 0, 0, 0)]
		[InlineData (GameRules.Team.Red, 90, 270, 1)]
		[InlineData (GameRules.Team.Green, 180, 180, 2)]
		[InlineData (GameRules.Team.Yellow, 270, 90, 3)]
		public void BoardTurnsTowardThePlayersTeam (GameRules.Team team, float boardTurn, float baseTurn, int seats)
		{
				GameManager game = Scene.Build (GameRules.GameMode.Singleplayer, team);
				GameObject[] panels = game._screenManager._profile.playerProfileObjects;
				// Positions are read before the frame because the Start that runs during it moves
				// the panels.
				Vector3[] before = System.Array.ConvertAll (panels, p => p.transform.position);
				PlayerLoop.RunFrame (Program.Frame);

				Assert.Equal (boardTurn, game._board.board.localRotation.eulerAngles.z);
				for (int i = 0; i < 4; i++) {
						Assert.Equal (baseTurn, game._board.regionBases [i].transform.localRotation.eulerAngles.z);
						Assert.Equal (before [i], panels [(i + seats) % 4].transform.position);
				}
		}

		[Fact]
		public void TwoPlayerGameCentresThePanels ()
		{
				GameManager game = Scene.Build (GameRules.GameMode.Singleplayer, GameRules.Team.Red);
				// Set before the first frame so the value is in place when Start runs.
				game.isVs2 = true;
				PlayerLoop.RunFrame (Program.Frame);

				foreach (GameObject panel in game._screenManager._profile.playerProfileObjects)
						Assert.Equal (0, panel.transform.localPosition.x);
		}

		[Fact]
		public void LocalMultiplayerEnablesOnlyTheCurrentSeat ()
		{
				GameManager game = Start (GameRules.GameMode.LocalMultiplayer, GameRules.Team.Red);
				BoardManager board = game._board;
				// Moves the turn from Blue to Red. In local play the board stays unturned, and
				// only seat 1 gets an enabled button, full-alpha dice (0.5 for the others), its
				// turn indicator and clickable pieces.
				game.EndTurn ();

				Assert.Equal (0, board.board.localRotation.eulerAngles.z);
				PieceManager[][] pieces = { board.bluePieces, board.redPieces, board.greenPieces, board.yellowPieces };
				for (int seat = 0; seat < 4; seat++) {
						bool current = seat == 1;
						Assert.Equal (current, board.rollButton [seat].enabled);
						Assert.Equal (current ? 1F : 0.5F, board.rollSprite [seat].alpha);
						Assert.Equal (current ? 1F : 0.5F, board.rollSpritex2 [seat].alpha);
						Assert.Equal (current, board.localTurnIndicators [seat].activeSelf);
						foreach (PieceManager piece in pieces [seat]) {
								Assert.Equal (current, piece.pieceCollider.enabled);
								Assert.Equal (GameRules.TeamHandler.Player, piece.handler);
						}
				}
		}

		[Fact]
		public void OnlineHandlersComeFromTheActorAndASecondStartIsRefused ()
		{
				// Actor 3 is not the master client, because that needs ID 1. The finally block
				// restores ID 1 since the player object is shared by every test.
				PhotonNetwork.player.ID = 3;
				try {
						GameManager game = Start (GameRules.GameMode.OnlineMultiplayer, GameRules.Team.Green);
						BoardManager board = game._board;
						// A second StartGame is expected to add nothing: region 0 still holds
						// exactly 24 tiles.
						game._board.StartGame ();

						Assert.Equal (24, board.regions [0].transform.childCount);
						foreach (PieceManager[] pieces in new[] { board.bluePieces, board.redPieces, board.greenPieces, board.yellowPieces })
								Assert.All (pieces, piece => Assert.Equal (GameRules.TeamHandler.Player3, piece.handler));
						for (int i = 0; i < 4; i++)
								Assert.Equal (i == 2, game._screenManager.chatIcons [i].activeSelf);
				} finally {
						PhotonNetwork.player.ID = 1;
				}
		}

		/// <summary>
		/// A shown index of -1 matches no seat, so no icon may be active; with the flag on, only
		/// Yellow's seat 3 shows one.
		/// </summary>
		[Theory]
		[InlineData (true, 3)]
		[InlineData (false, -1)]
		public void SinglePlayerShowsTheChatIconOnlyInAFakeMultiplayerGame (bool fake, int shown)
		{
				GameManager game = Scene.Build (GameRules.GameMode.Singleplayer, GameRules.Team.Yellow);
				game._screenManager.fakeMultiplayer = fake;
				PlayerLoop.RunFrame (Program.Frame);

				for (int i = 0; i < 4; i++)
						Assert.Equal (i == shown, game._screenManager.chatIcons [i].activeSelf);
		}

		[Fact]
		public void FinishedTeamGetsNoPiecesAndStillRolls ()
		{
				GameManager game = Scene.Build (GameRules.GameMode.LocalMultiplayer, GameRules.Team.Blue);
				// Set before the first frame so the board sees it at start: Red gets null piece
				// slots, yet its button still enables when its turn comes.
				game.redHasFinishedGame = true;
				PlayerLoop.RunFrame (Program.Frame);
				game.EndTurn ();

				Assert.All (game._board.redPieces, piece => Assert.Null (piece));
				Assert.All (game._board.bluePieces, piece => Assert.NotNull (piece));
				Assert.True (game._board.rollButton [1].enabled);
		}

		[Fact]
		public void ResetGameClearsTheBoardForTheNextGame ()
		{
				// Resetting a scene whose Start never ran must not throw; the next Build clears
				// whatever that scene left queued.
				Scene.Build (GameRules.GameMode.Singleplayer, GameRules.Team.Red)._board.ResetGame ();

				GameManager game = Start (GameRules.GameMode.Singleplayer, GameRules.Team.Red);
				BoardManager board = game._board;
				GameObject[] panels = game._screenManager._profile.playerProfileObjects;
				Vector3[] placed = System.Array.ConvertAll (panels, p => p.transform.position);
				board.ResetGame ();
				// Destroy only queues objects, and they are detached at the end of the next
				// RunFrame, so the tiles are still counted until that frame runs.
				Assert.Equal (24, board.regions [0].transform.childCount);
				PlayerLoop.RunFrame (Program.Frame);

				for (int i = 0; i < 4; i++) {
						Assert.Equal (0, board.regions [i].transform.childCount);
						Assert.Equal (0, board.pieceParentGrids [i].GetChild (0).childCount);
						Assert.False (board.regionWinnerIndicator [i].activeSelf);
						Assert.False (board.rollButton [i].enabled);
				}
				// A restart rebuilds the tiles and leaves the panels where the first start put
				// them, so they are not moved twice.
				board.StartGame ();
				Assert.Equal (24, board.regions [3].transform.childCount);
				Assert.Equal (placed, System.Array.ConvertAll (panels, p => p.transform.position));
		}

		[Fact]
		public void PlayersRollShowsTheDiceAndTheComputersRollInTurn ()
		{
				GameManager game = Start (GameRules.GameMode.Singleplayer, GameRules.Team.Blue);
				BoardManager board = game._board;
				ProfileHandler profile = game._screenManager._profile;
				int die, die2;
				// Doubles give Blue another roll, so the loop rolls again until a non-double ends
				// the turn. The computer seats then roll in turn until Blue's button enables
				// again.
				do {
						Assert.True (board.rollButton [0].enabled);
						game.RollDice ();
						die = game.rollValue;
						die2 = game.rollValue2;
						Assert.True (profile.diceObjects [0].activeSelf);
						RunUntil (() => board.rollButton [0].enabled);
				} while (die == die2);

				// A die value v shows face v - 1, matching the names Scene gives the faces.
				Assert.Same (board.diceFaces [die - 1], board.rollSprite [0].sprite2D);
				Assert.Same (board.diceFaces [die2 - 1], board.rollSpritex2 [0].sprite2D);
				Assert.False (profile.diceObjects [0].activeSelf);
				Assert.False (profile.diceObjects2 [0].activeSelf);
				Assert.Equal (GameRules.Team.Blue, game.CurrentTurn);
				for (int seat = 1; seat < 4; seat++)
						Assert.NotNull (board.rollSprite [seat].sprite2D);
		}

		[Fact]
		public void DoublesRollAgainUntilTheThirdEndsTheTurn ()
		{
				GameManager game = Start (GameRules.GameMode.Singleplayer, GameRules.Team.Blue);
				BoardManager board = game._board;
				// Equal roll values make IsDoubles true. The first two rolls raise sixCounter to 1
				// and then 2 while the turn stays with Blue, and the third ends the turn.
				game.rollValue = game.rollValue2 = 4;
				for (int doubles = 1; doubles <= 2; doubles++) {
						board.AnimateDice (0, true, 4, 4, null);
						RunUntil (() => !board.isRolling);
						Assert.Equal (doubles, game.sixCounter);
						Assert.Equal (GameRules.Team.Blue, game.CurrentTurn);
				}
				board.AnimateDice (0, true, 4, 4, null);
				RunUntil (() => game.CurrentTurn != GameRules.Team.Blue);

				Assert.Equal (GameRules.Team.Red, game.CurrentTurn);
				// Once play passes to Red, Blue's dice are expected to be dimmed to half alpha.
				Assert.Equal (0.5F, board.rollSprite [0].alpha);
				Assert.Equal (0.5F, board.rollSpritex2 [0].alpha);
		}

		[Fact]
		public void RollFromElsewhereHandsOnToItsCallback ()
		{
				GameManager game = Start (GameRules.GameMode.Singleplayer, GameRules.Team.Blue);
				BoardManager board = game._board;
				Sprite[] shown = null;
				game.rollValue = 2;
				game.rollValue2 = 5;
				// The callback takes the place of DiceRolled. The test expects it to see the faces
				// for the values passed in, with 7 shown on face index 5 and 5 on face index 4,
				// not the game's rollValue of 2, and Blue to keep the turn.
				board.AnimateDice (0, false, 7, 5, () => shown = new[] { board.rollSprite [0].sprite2D, board.rollSpritex2 [0].sprite2D });
				RunUntil (() => shown != null);

				Assert.Equal (new[] { board.diceFaces [5], board.diceFaces [4] }, shown);
				Assert.Equal (GameRules.Team.Blue, game.CurrentTurn);
		}

		[Fact]
		public void FetchReturnsThePlayersAndTheCurrentTeamsPieces ()
		{
				// With Green as the player, running until Red's turn lets the test tell the
				// player's pieces apart from the current team's.
				GameManager game = Start (GameRules.GameMode.Singleplayer, GameRules.Team.Green);
				RunUntil (() => game.CurrentTurn == GameRules.Team.Red);

				// Both calls are expected to return the team's own array instance, not a copy.
				Assert.Same (game._board.greenPieces, game._board.FetchPieces ());
				Assert.Same (game._board.redPieces, game._board.FetchRoundPieces ());
		}

		[Fact]
		public void TeamIndicatorAndHomeAnimation ()
		{
				BoardManager board = Start (GameRules.GameMode.Singleplayer, GameRules.Team.Yellow)._board;
				// The team indicator takes the region colour of the player's seat, Yellow being 3,
				// and the home animation plays from frame 1.
				board.PlayReachedHomeAnimation ();

				Assert.Equal (board.regionColors [3], board.teamIndicatorSprite.color);
				Assert.Equal (1u, board.homeAnimation.frame);
				Assert.True (board.homeAnimation.playing);
		}
}
}
