/*
 * One piece on the board: its click collider and sprite, plus the team, index, owning game and
 * handler that SetPieceProperties fills in.
 */
using UnityEngine;

namespace gartaren.eleven.ludo
{
public class PieceManager : MonoBehaviour
{
		public Collider pieceCollider;
		public UI2DSprite pieceSprite;

		[HideInInspector]
		public GameRules.Team team;
		[HideInInspector]
		public int pieceIndex;
		[HideInInspector]
		public GameManager _gameManager;
		[HideInInspector]
		public GameRules.TeamHandler handler;

		/// <summary>
		/// Tints the sprite with the given colour; the tests expect the team's colour and a handler
		/// that depends on the game mode.
		/// </summary>
		public void SetPieceProperties (GameRules.Team team, Color color, int index, GameManager gameManager, GameRules.TeamHandler handler)
		{
				this.team = team;
				pieceSprite.color = color;
				pieceIndex = index;
				_gameManager = gameManager;
				this.handler = handler;
		}
}
}
