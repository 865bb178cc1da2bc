/*
 * Spins the object each frame by rotateVector degrees per second, around its own axes or the world
 * axes according to rotateSpace.
 */
using UnityEngine;

namespace EpicToonFX
{
	public class ETFXRotation : MonoBehaviour {
		public enum spaceEnum {Local, World};
		[Header("Rotate axises by degrees per second")] public Vector3 rotateVector = Vector3.zero;
		public spaceEnum rotateSpace;
		
		// Use this for initialization
		void Start () {
			
		}
		
		// Update is called once per frame
		void Update () {
			if (rotateSpace == spaceEnum.Local) {
	          transform.Rotate(rotateVector * Time.deltaTime);
			}
			// The enum has only these two values, so exactly one branch runs each frame.
			if (rotateSpace == spaceEnum.World) {
	          transform.Rotate(rotateVector * Time.deltaTime, Space.World);
			}
		}
	}
}
