/*
 * Turns an arrow toward a target in screen space and hides it when the two transforms are within
 * 20 units. The angle is computed every frame on the ground plane and offset by the main camera's
 * yaw.
 */
using UnityEngine;
using Gunplay.Game;
using Gunplay.Feature;
using Gunplay.Data;

namespace Gunplay.UI
{
	public class Navigation : MonoBehaviour 
	{
		private const float HIDING_NAVIGATION_DISTANCE = 20;
		/// <summary>
		/// The square of the distance, 400, passed to IsClosest_Fast.
		/// </summary>
		private const float HIDING_NAVIGATION_DISTANCE_DOUBLE = HIDING_NAVIGATION_DISTANCE * HIDING_NAVIGATION_DISTANCE;

		[SerializeField] private GameObject Arrow;

		private Transform Current;
		private Transform Target;

		public void SetNavigation (Transform pCurrent, Transform pTarget)
		{
			Current = pCurrent;
			Target = pTarget;
		}

		// Use this for initialization
		void Start ()
		{
			CalculateRotation ();
		}

		// Update is called once per frame
		void Update () 
		{
			CalculateRotation ();
		}

		private void CalculateRotation ()
		{
			if (Current == null || Target == null) {
				return;
			}

			if (Current.position.IsClosest_Fast (Target.position, HIDING_NAVIGATION_DISTANCE_DOUBLE)) {
				Arrow.SetActive (false);
			}
			else {
				Arrow.SetActive (true);

				float angle = GetAngle (Current.position, Target.position);
				float cameraAngle = Camera.main.transform.eulerAngles.y;

				// Adding the camera's y angle keeps the arrow correct as the camera turns.
				transform.rotation = Quaternion.Euler (new Vector3 (0f, 0f, angle + cameraAngle));
			}
		}

		private float GetAngle (Vector3 pCurrentPosition, Vector3 pTargetPosition)
		{
			Vector3 vectorFromTargetToCurrent = pTargetPosition - pCurrentPosition;
			float angle = Vector3.Angle (vectorFromTargetToCurrent, Vector3.right);

			// Vector3.Angle is unsigned, so the sign comes from z: with current at the origin, a
			// target at (0,0,5) gives +90 and one at (0,0,-5) gives -90.
			float sign = (pCurrentPosition.z > pTargetPosition.z) ? -1f : 1f;
			angle = angle * sign;

			return angle;
		}
	}
}
