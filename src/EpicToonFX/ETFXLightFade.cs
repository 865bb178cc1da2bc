/*
 * Fades the Light on this GameObject linearly to zero over life seconds, then removes the Light if
 * killAfterLife is set.
 */
using UnityEngine;

namespace EpicToonFX
{
	public class ETFXLightFade : MonoBehaviour {
		[Header("Seconds to dim the light")] public float life = 0.2f;
		public bool killAfterLife = true;
		private Light li;
		private float initIntensity;

		// Use this for initialization
		void Start () {
			if (this.gameObject.GetComponent<Light>()) {
				li = this.gameObject.GetComponent<Light>();
				initIntensity = li.intensity;
			} else {
				print("No light object found on " + this.gameObject.name);
			}
		}
		
		// Update is called once per frame
		void Update () {
			if (this.gameObject.GetComponent<Light>()) {
				// Removes a fixed share of the starting intensity per second: intensity 2, life
				// 0.2 and frames of 0.05 s take 0.5 a frame, reaching 0 after 4 frames.
				li.intensity = li.intensity - (initIntensity * (Time.deltaTime / life));
				if (killAfterLife && li.intensity <= 0) {
					Destroy(this.gameObject.GetComponent<Light>());
				}
			}
		}
	}
}
