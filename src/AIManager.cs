using UnityEngine;

namespace gartaren.eleven.ludo
{
public class AIManager : MonoBehaviour
{
		public GameManager _gameManager;

		/// <summary>
		/// The turn ends with no move and the next team plays.
		/// </summary>
		public void CallNoPossibleMoves ()
		{
				_gameManager.EndTurn ();
		}
}
}
