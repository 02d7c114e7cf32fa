using UnityEngine;

namespace gartaren.eleven.ludo
{
public class GameManager : MonoBehaviour
{
		public BoardManager _board;
		public ScreenManager _screenManager;
		public PhotonManager _photon;
		public AIManager _AI;

		public GameRules.GameMode gameMode;
		public bool isVs2 = false;
		public GameRules.Team PlayerTeam;
		public GameRules.Team CurrentTurn;

		public bool blueHasFinishedGame = false;
		public bool redHasFinishedGame = false;
		public bool greenHasFinishedGame = false;
		public bool yellowHasFinishedGame = false;
		public bool greenIsFake = false;
		public bool yellowIsFake = false;

		public bool isTweening = false;
		public bool isTweenPlaying = false;
		public bool isRollingx2 = false;
		public int sixCounter = 0;

		[HideInInspector]
		public int rollValue;
		[HideInInspector]
		public int rollValue2;

		void Start ()
		{
				_board.SetPlayerTeam (PlayerTeam);
				_board.StartGame ();
				StartTurn ();
		}

		public bool IsSingleplayer ()
		{
				return gameMode == GameRules.GameMode.Singleplayer;
		}

		public bool IsLocalMultiplayer ()
		{
				return gameMode == GameRules.GameMode.LocalMultiplayer;
		}

		public bool IsOnlineMultiplayer ()
		{
				return gameMode == GameRules.GameMode.OnlineMultiplayer;
		}

		public bool IsVs2 ()
		{
				return isVs2;
		}

		public bool IsBlueTurn ()
		{
				return CurrentTurn == GameRules.Team.Blue;
		}

		public bool IsRedTurn ()
		{
				return CurrentTurn == GameRules.Team.Red;
		}

		public bool IsGreenTurn ()
		{
				return CurrentTurn == GameRules.Team.Green;
		}

		public bool IsYellowTurn ()
		{
				return CurrentTurn == GameRules.Team.Yellow;
		}

		public bool IsPlayerTurn ()
		{
				return IsLocalMultiplayer () || CurrentTurn == PlayerTeam;
		}

		public bool IsDoubles ()
		{
				return rollValue == rollValue2;
		}

		/// <summary>
		/// The roll buttons' handler, and the computer's roll.
		/// </summary>
		public void RollDice ()
		{
				rollValue = Random.Range (1, 7);
				rollValue2 = Random.Range (1, 7);
				_board.DisableRollButtonChanges ();
				if (IsPlayerTurn ())
						_board.AnimateDice ((int)CurrentTurn, true, rollValue, rollValue2, null);
				else
						_board.AnimateDice ((int)CurrentTurn, false, rollValue, rollValue2, DiceRolled);
		}

		/// <summary>
		/// Doubles give the same team another roll, up to the third in a row, which ends the turn.
		/// </summary>
		public void DiceRolled ()
		{
				if (IsDoubles () && sixCounter < 2) {
						sixCounter++;
						StartTurn ();
				} else
						EndTurn ();
		}

		public void EndTurn ()
		{
				sixCounter = 0;
				CurrentTurn = (GameRules.Team)(((int)CurrentTurn + 1) % 4);
				StartTurn ();
		}

		/// <summary>
		/// A seat played on this device gets its roll once nothing moves; the computer's seat rolls
		/// at once; another online player's seat waits for that player's roll.
		/// </summary>
		void StartTurn ()
		{
				if (IsPlayerTurn ())
						_board.StartCoroutine ("WaitTillTweenComplete");
				else if (IsSingleplayer () || PhotonNetwork.isMasterClient && (IsGreenTurn () && greenIsFake || IsYellowTurn () && yellowIsFake))
						RollDice ();
		}
}
}
