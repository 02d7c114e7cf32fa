using UnityEngine;
using Xunit;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

namespace gartaren.eleven.ludo
{
public class BoardTests
{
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

				for (int i = 0; i < 4; i++)
						Assert.Equal (24, board.regions [i].transform.childCount);
				for (int i = 0; i < 96; i++) {
						Assert.Equal (string.Empty + i, board.tileObjects [i].name);
						Assert.Equal (string.Empty + i, board.tiles [i].tileLabel.text);
				}
				Assert.True (board.tiles [9].safeTileIndicator.activeSelf);
				Assert.Equal (GameRules.TileStatus.Safe, board.tiles [9].tileProperty);
				Assert.False (board.tiles [11].safeTileIndicator.activeSelf);
				Assert.Equal (GameRules.TileStatus.Safe, board.tiles [11].tileProperty);
				Assert.Equal (board.regionColors [3], board.tiles [11].tileSprite.color);
				Assert.False (board.tiles [4].safeTileIndicator.activeSelf);
				Assert.Equal (GameRules.TileStatus.Home, board.tiles [4].tileProperty);
				Assert.Equal (GameRules.TileStatus.Normal, board.tiles [5].tileProperty);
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
								Assert.Equal (team == 1 ? GameRules.TeamHandler.Player : GameRules.TeamHandler.AI, pieces [team] [i].handler);
						}
		}
}
}
