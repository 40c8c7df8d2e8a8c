/*
 * Keeps a camera behind and above the current bus, easing its yaw and height toward the bus. Start
 * finds the bus through Gameplay and sets the distance by vehicle; LateUpdate places the camera
 * after the bus has moved that frame.
 */
using UnityEngine;
namespace UnityStandardAssets.Utility
{
	public class SmoothFollow : MonoBehaviour
	{
		[SerializeField]
		private Transform target;
		[SerializeField]
		private float rotationDamping;
		[SerializeField]
		private float heightDamping;
		[SerializeField]
		private float distance = 10f;
		[SerializeField]
		private float height = 5f;
		private void Start()
		
		{
			// Follows the bus's first child, not its root.
			this.target=FindObjectOfType<Gameplay>().CurrentBus.transform.GetChild(0).transform;
			Gameplay gameplay=FindObjectOfType<Gameplay>();
		
				// Vehicles 0 and 1 sit 12.5 units back, larger ones 18.
				if(gameplay.currentVehicle<2)
				{
					this.distance=12.5f;
					this.height = 4.4f;
				}

				else
				{
					this.distance=18f;
					this.height = 4.4f;
				}


		
		}
		private void LateUpdate()
		{
			if (!this.target)
			{
				return;
			}
			float wantedRotationAngle = this.target.eulerAngles.y;
			float wantedHeight = this.target.position.y + this.height;
			float currentRotationAngle = transform.eulerAngles.y;
			float currentHeight = transform.position.y;
			// Damping times deltaTime is the lerp fraction: damping 3 at 60 fps closes 5% of the
			// gap per frame.
			currentRotationAngle = Mathf.LerpAngle(currentRotationAngle, wantedRotationAngle, this.rotationDamping * Time.deltaTime);
			currentHeight = Mathf.Lerp(currentHeight, wantedHeight, this.heightDamping * Time.deltaTime);
			Quaternion currentRotation = Quaternion.Euler(0f, currentRotationAngle, 0f);
			transform.position = this.target.position;
			// Steps back along the eased yaw only, so pitch and roll are ignored.
			transform.position -= currentRotation * Vector3.forward * this.distance;
			transform.position = new Vector3(transform.position.x, currentHeight, transform.position.z);
			transform.LookAt(this.target);
		}
	}
}
