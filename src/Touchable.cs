using UnityEngine;

/// <summary>
/// Base class receiving touch callbacks from TouchManager; subclasses call Resize() for a bounce
/// effect.
/// </summary>
public class Touchable : MonoBehaviour {
	/// <summary>
	/// Shared across all Touchables so any one can tell that some bounce is in progress.
	/// </summary>
	public static bool globalResize = false;

	private enum ResizeStage {
		shrink1,
		grow,
		shrink2
	}

	private ResizeStage resizeStage;

	private Vector3 startSize;

	/// <summary>
	/// The size delta to make the resize effect.
	/// </summary>
	protected float resizeDelta = 0.05f;

	/// <summary>
	/// The time of the effect.
	/// </summary>
	protected float resizeTime = 0.3f;

	/// <summary>
	/// Used to contain the boolean flag about if the button is under the resizing step.
	/// </summary>
	private bool resize;

	/// <summary>
	/// Time counter to calculate the time quater in the Resize() method.
	/// </summary>
	private float time;

	/// <summary>
	/// 1/4 of the resize time. Used to calculate each time quater in the Resize() method.
	/// </summary>
	private float onePartTime;
	
	private void Awake() {
		startSize = gameObject.transform.localScale;
		// With resizeTime 0.3, each quarter is 0.075 seconds.
		onePartTime = resizeTime / 4.0f;
	}
	
	protected void Resize() {
		time = 0;
		resize = true;
		globalResize = true;
		resizeStage = ResizeStage.shrink1;

		// Cleared after 1.5 times the effect length (0.45 s) so the global flag outlives the
		// bounce itself.
		Invoke ("ResetGlobalResize", (resizeTime * 1.5f));
	}
	
	private void Update() {
		// Resizes the object while resize remains true. 
		if(resize) {
			float localScale = 1.0f;

			// Starts the shrink effect. part = 0/4 ~ 1/4.
			if(time < onePartTime) {
				localScale = 1.0f - time / (onePartTime) * resizeDelta;
			}
			// Grows the Scale. part = 1/4 ~ 3/4.
			else if(time < onePartTime * 3.0f) {
				// Two quarters of growth at resizeDelta per quarter rise from 1 - delta to 1 +
				// delta.
				localScale = 1.0f - resizeDelta + (time - onePartTime) / (onePartTime) * resizeDelta;
			}
			// Goes to the normal size. part = 3/4 ~ 4/4.
			else if(time < onePartTime * 4.0f) {
				localScale = 1.0f + resizeDelta - (time - 3.0f * onePartTime) / (onePartTime) * resizeDelta;
			} else {		
				localScale = 1.0f;
				resize = false;
			}

			// Sets the local scale according to the parameters of time.
			gameObject.transform.localScale = startSize*localScale;

			// Increasing the time counter.
			time += Time.deltaTime;
		}
	}
	
	#region METHODS
	public virtual void OnTouchDown(Vector2 touchPosition) {}
	public virtual void OnTouchUp() {}
	public virtual void OnTouchDrag(Vector2 touchPosition) {}

	#endregion

	private void ResetGlobalResize() {
		globalResize = false;
	}
}
