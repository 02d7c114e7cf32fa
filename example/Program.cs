using System;
using UnityEngine;

namespace gartaren.eleven.ludo
{
/// <summary>
/// The host's part: builds the scene, runs the engine's player loop, clicks the roll button of
/// the seat whose turn it is, plays the other online players' rolls and prints the screen.
/// Arguments: the mode, the player's team and the number of rolls.
/// </summary>
public static class Program
{
		public const float Frame = 0.1F;

		public static void Main (string[] args)
		{
				GameRules.GameMode mode = (GameRules.GameMode)Enum.Parse (typeof (GameRules.GameMode), args [0]);
				GameRules.Team team = (GameRules.Team)Enum.Parse (typeof (GameRules.Team), args [1]);
				GameManager game = Scene.Build (mode, team);
				game.greenIsFake = team != GameRules.Team.Green;
				game.yellowIsFake = team != GameRules.Team.Yellow;
				PlayerLoop.RunFrame (Frame);
				PrintBoard (game);
				Play (game, int.Parse (args [2]));
		}

		static void PrintBoard (GameManager game)
		{
				BoardManager board = game._board;
				Console.WriteLine (game.gameMode + " game, player " + game.PlayerTeam + ", board turned " + board.board.localRotation.eulerAngles.z);
				string safe = "safe tiles:", home = "home tiles:", corner = "corner tiles:";
				for (int i = 0; i < board.tiles.Length; i++) {
						if (board.tiles [i].tileProperty == GameRules.TileStatus.Safe)
								safe += " " + i;
						else if (board.tiles [i].tileProperty == GameRules.TileStatus.Home)
								home += " " + i;
						if (board.tiles [i].cornerTile.activeSelf)
								corner += " " + i;
				}
				Console.WriteLine (safe + "\n" + home + "\n" + corner);
				PieceManager[][] pieces = { board.bluePieces, board.redPieces, board.greenPieces, board.yellowPieces };
				string chat = "none";
				for (int i = 0; i < 4; i++) {
						Console.WriteLine ((GameRules.Team)i + " pieces: " + Array.FindAll (pieces [i], p => p != null).Length + ", " + (pieces [i] [0] == null ? "-" : pieces [i] [0].handler.ToString ()));
						if (game._screenManager.chatIcons [i].activeSelf)
								chat = ((GameRules.Team)i).ToString ();
				}
				Console.WriteLine ("chat icon: " + chat);
		}

		/// <summary>
		/// Runs frames until the given number of rolls has ended; a roll ends when the turn or the
		/// doubles count changes.
		/// </summary>
		static void Play (GameManager game, int rolls)
		{
				BoardManager board = game._board;
				GameRules.Team turn = game.CurrentTurn;
				int sixes = game.sixCounter;
				for (int frame = 0; rolls > 0 && frame < 1000 * rolls; frame++) {
						if (board.rollButton [(int)game.CurrentTurn].enabled)
								game.RollDice ();
						else if (game.IsOnlineMultiplayer () && !game.IsPlayerTurn () && !board.isRolling)
								board.AnimateDice ((int)game.CurrentTurn, false, UnityEngine.Random.Range (1, 7), UnityEngine.Random.Range (1, 7), game.EndTurn);
						PlayerLoop.RunFrame (Frame);
						if (game.CurrentTurn != turn || game.sixCounter != sixes) {
								Console.WriteLine (turn + " rolls " + board.rollSprite [(int)turn].sprite2D.name + " " + board.rollSpritex2 [(int)turn].sprite2D.name + ", next " + game.CurrentTurn);
								turn = game.CurrentTurn;
								sixes = game.sixCounter;
								rolls--;
						}
				}
		}
}
}
