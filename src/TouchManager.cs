using UnityEngine;

/* 
 * TOUCH MANAGER
 * Controls the touches on the screen, and sends messages to the touches
 * that have been hitten.
 */
[RequireComponent(typeof(Camera))]
public class TouchManager : MonoBehaviour {
	/// <summary>
	/// Instance to this game object.
	/// </summary>
	public static TouchManager instance;
	/// <summary>
	/// Camera to search the raycast.
	/// </summary>
	private Camera interfaceCamera;
	/// <summary>
	/// Button being pressed.
	/// </summary>
	private Touchable buttonPressed;
	/// <summary>
	/// ID of the finger currently touching.
	/// </summary>
	private int fingerID;
	
	#region UNITY METHODS
	/// <summary>
	/// Last instance to wake becomes the static instance, so only one TouchManager should exist in
	/// a scene.
	/// </summary>
	private void Awake() {
		instance = this;
		interfaceCamera = GetComponent<Camera>();
	}

	/// <summary>
	/// Only one finger is tracked at a time; other touches are ignored until that finger lifts.
	/// </summary>
	private void Update() {
		// Looks for a touch if the button isn't already pressed.
		if(buttonPressed == null) {
			// Loops for every touch in the device.
			for(int i = 0; i < Input.touchCount; i++) {
				// Gets the ray.
				Ray ray = interfaceCamera.ScreenPointToRay(Input.touches[i].position);
				RaycastHit hit;
				// Fires a ray.
				if(Physics.Raycast(ray, out hit, 300, 1<<this.gameObject.layer)) {
					// Touches something. Searches for Touchable component.
					Touchable script = hit.collider.gameObject.GetComponent<Touchable>();
					
					// if it's an actually touchable, then it's active.
					if(script != null) {
						script.OnTouchDown(Input.touches[i].position);
						buttonPressed = script;
						fingerID = Input.touches[i].fingerId;
						// The first touch that hits a Touchable wins; the break stops later
						// fingers from replacing it.
						break;
					}
				}
			}
		} else {
			// Searches for the finger that actually touched the screen.
			bool found = false;
			
			for(int i = 0; i < Input.touchCount; i++) {
				if(fingerID == Input.touches[i].fingerId ){
					found = true;
					buttonPressed.OnTouchDrag(Input.touches[i].position);
					break;	
				}
			}
			
			// If the finger isn't in the list, then it has been raised.
			if(!found){
				buttonPressed.OnTouchUp();
				buttonPressed = null;
			}
		}
		
	}
	#endregion
	
	#region METHODS
	public Camera GetInterfaceCamera() {
		return interfaceCamera;
	}
	#endregion
}
