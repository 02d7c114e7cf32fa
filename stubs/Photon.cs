// Stand-in for Photon's online rooms (the game server is not rebuilt): this client's actor number
// in the room, which the host sets, and whether it is the master client.
public class PhotonPlayer
{
		public int ID = 1;
}

public static class PhotonNetwork
{
		public static PhotonPlayer player = new PhotonPlayer ();

		public static bool isMasterClient { get { return player.ID == 1; } }
}
