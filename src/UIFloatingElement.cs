using UnityEngine;

public class UIFloatingElement : MonoBehaviour {
	public enum UIFloatSide {
		Left,
		Right
	}

	public enum UIFloatType {
		/// <summary>
		/// Will move towards the border.
		/// </summary>
		Relative,
		/// <summary>
		/// Will keep the proportional position in relation to the border.
		/// </summary>
		Proportional
	}

	public Camera cam;
	public UIFloatSide side;
	public UIFloatType type;
	/// <summary>
	/// Reference border limit (designed in).
	/// 16:9 = 1.777777
	/// 4:3 = 1.333333;
	/// </summary>
	private float designLimit = 1.333333f;

	private void Awake() {
		AdjustPosition();
	}

	public void AdjustPosition() {
		Vector3 newPos = transform.localPosition;

		if(cam == null) {
			cam = Camera.main;
		}

		if(type == UIFloatType.Relative) {
			float sideIndex = (side == UIFloatSide.Left ? -1 : 1);
			float range = Device.UIRange * sideIndex;

			// Shifts by the difference between the device range and the designed 4:3 edge, scaled
			// to world units by the camera size.
			newPos.x = transform.localPosition.x + (-designLimit * sideIndex + range) * cam.orthographicSize;
		} else {
			// Keeps the same fraction of the half width: x 1.0 at the 1.333 design edge becomes
			// 1.333 when Device.UIRange is 1.777.
			newPos.x = transform.localPosition.x / designLimit * Device.UIRange;
		}

		transform.localPosition = newPos;

		// Removes only this component once positioned, so the adjustment runs a single time.
		Destroy(this);
	}
}
