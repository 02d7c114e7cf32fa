/*
 * Plays the dice-roll clip through audioSource; both fields must be set first.
 */
using UnityEngine;

namespace gartaren.eleven.ludo
{
public class SoundManager : MonoBehaviour
{
		public AudioSource audioSource;
		public AudioClip diceRollClip;

		public void DiceRoll ()
		{
				audioSource.PlayOneShot (diceRollClip);
		}
}
}
