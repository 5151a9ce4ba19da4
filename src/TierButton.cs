/*
 * On release, invokes the named method on control and plays the button sound.
 */
using UnityEngine;

public class TierButton : Touchable {
	public MonoBehaviour control;
	public string methodToCall;
	
	public override void OnTouchUp() {
		control.Invoke(methodToCall, 0);
		TouchButtonSound.instance.Play ();
	}
}
