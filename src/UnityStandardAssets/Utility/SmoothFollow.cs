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
			this.target=FindObjectOfType<Gameplay>().CurrentBus.transform.GetChild(0).transform;
			Gameplay g=FindObjectOfType<Gameplay>();
		
				// Vehicle indices below 2 follow at 12.5 units and the rest at 18, overriding the
				// inspector distance and height.
				if(g.currentVehicle<2)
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
			float y = this.target.eulerAngles.y;
			float b = this.target.position.y + this.height;
			float num = base.transform.eulerAngles.y;
			float y2 = base.transform.position.y;
			num = Mathf.LerpAngle(num, y, this.rotationDamping * Time.deltaTime);
			y2 = Mathf.Lerp(y2, b, this.heightDamping * Time.deltaTime);
			Quaternion quaternion = Quaternion.Euler(0f, num, 0f);
			base.transform.position = this.target.position;
			// Offset uses only the damped yaw, so target pitch and roll never tilt the camera.
			base.transform.position -= quaternion * Vector3.forward * this.distance;
			// Height is replaced by the damped value, not the target's.
			base.transform.position = new Vector3(base.transform.position.x, y2, base.transform.position.z);
			base.transform.LookAt(this.target);
		}
	}
}
