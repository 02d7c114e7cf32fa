/*
 * Rule enums; Team values 0 to 3 double as seat indices into every four-element array, and turns
 * advance through them modulo 4.
 */
namespace gartaren.eleven.ludo
{
public class GameRules
{
		public enum Team
		{
				Blue,
				Red,
				Green,
				Yellow
		}

		public enum TeamHandler
		{
				AI,
				Player,
				Player1,
				Player2,
				Player3,
				Player4
		}

		public enum TileStatus
		{
				Normal,
				Safe,
				Home
		}

		public enum GameMode
		{
				Singleplayer,
				LocalMultiplayer,
				OnlineMultiplayer
		}
}
}
