using UnityEngine;

namespace gartaren.eleven.ludo
{
/// <summary>
/// This client's seat in the online room: player N is actor number N.
/// </summary>
public class PhotonManager : MonoBehaviour
{
		public bool IsPlayer1 ()
		{
				return PhotonNetwork.player.ID == 1;
		}

		public bool IsPlayer2 ()
		{
				return PhotonNetwork.player.ID == 2;
		}

		public bool IsPlayer3 ()
		{
				return PhotonNetwork.player.ID == 3;
		}

		public bool IsPlayer4 ()
		{
				return PhotonNetwork.player.ID == 4;
		}
}
}
