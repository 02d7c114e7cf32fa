/*
 * One board square, holding its label, its coloured sprite and two hidden children that mark a
 * safe square and a corner. SetSafeTile both shows the marker and sets the status to Safe. A
 * status assigned directly leaves the marker hidden, as the tests expect for tile 11.
 * SetCornerTile shows the corner art and turns it.
 */
using UnityEngine;

namespace gartaren.eleven.ludo
{
public class TileManager : MonoBehaviour
{
		public UILabel tileLabel;
		public GameObject safeTileIndicator;
		public UI2DSprite tileSprite;
		public GameObject cornerTile;

		public int depthOne;
		public int depthTwo;
		public int depthThree;
		public GameRules.TileStatus tileProperty;

		public void SetSafeTile ()
		{
				safeTileIndicator.SetActive (true);
				tileProperty = GameRules.TileStatus.Safe;
		}

		public void SetTileColor (Color color)
		{
				tileSprite.color = color;
		}

		/// <summary>
		/// Shows the corner art, turned by the given Euler angles.
		/// </summary>
		public void SetCornerTile (Vector3 flip)
		{
				cornerTile.SetActive (true);
				cornerTile.transform.localRotation = Quaternion.Euler (flip);
		}
}
}
