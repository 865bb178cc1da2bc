/*
 * Multiplies the AudioSource pitch once at start by a random factor within randomPercent percent;
 * 10 gives 0.9 to 1.1.
 */
using UnityEngine;

namespace EpicToonFX
{
	public class ETFXPitchRandomizer : MonoBehaviour {
		public float randomPercent = 10;
		
		// Use this for initialization
		void Start () {
			transform.GetComponent<AudioSource>().pitch *= 1 + UnityEngine.Random.Range(-randomPercent / 100, randomPercent / 100);
		}
	}
}
