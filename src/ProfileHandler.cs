/*
 * Per-seat arrays in team order, filled by Scene.Build; rollButtons is the same array as
 * BoardManager.rollButton.
 */
using UnityEngine;

namespace gartaren.eleven.ludo
{
public class ProfileHandler : MonoBehaviour
{
		public GameObject[] playerProfileObjects;
		public UIButton[] rollButtons;
		public UI2DSprite[] playerDPs;
		public GameObject[] diceObjects;
		public GameObject[] diceObjects2;
		public Animation[] diceAnims;
		public Animation[] diceAnims2;
}
}
