/*
 * Drags a handle sideways with the finger, flagging the slider while held and committing its value
 * on release.
 */
using UnityEngine;

public class SliderButton : Touchable {
	public Slider slider;
	
	public override void OnTouchDown(Vector2 touchPosition) {
		slider.dragging = true;
	}
	
	public override void OnTouchUp() {
		slider.SetNewValue();
	}

	public override void OnTouchDrag(Vector2 touchPosition) {
		// Screen pixels become world coordinates via the interface camera.
		Vector3 touch = TouchManager.instance.GetInterfaceCamera().ScreenToWorldPoint(touchPosition);
		transform.position = new Vector3(touch.x, transform.position.y, transform.position.z);
	}
}
