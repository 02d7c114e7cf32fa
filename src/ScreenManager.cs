/*
 * Holds the profile and sound managers, one chat icon per seat and a flag that the tests set
 * before the first frame.
 */
using UnityEngine;

namespace gartaren.eleven.ludo
{
public class ScreenManager : MonoBehaviour
{
		public ProfileHandler _profile;
		public SoundManager _sound;
		public GameObject[] chatIcons;
		public bool fakeMultiplayer = false;
}
}
