using UnityEngine;

/// <summary>
/// A button with two looks: activeObjects show while it is active and noActiveObjects while it is not.
/// A touch calls the method only while it is active.
/// </summary>
public class ActiveButton : TierButton {
	public GameObject[] activeObjects;
	public GameObject[] noActiveObjects;
	public TextMesh text;

	bool active = true;

	public void SetActive(bool value) {
		active = value;
		for (int i = 0; i < activeObjects.Length; i++) {
			activeObjects[i].SetActive(value);
		}
		for (int i = 0; i < noActiveObjects.Length; i++) {
			noActiveObjects[i].SetActive(!value);
		}
	}

	public bool IsActive() {
		return active;
	}

	public void SetText(string value) {
		text.text = value;
	}

	public override void OnTouchUp() {
		if (active) {
			base.OnTouchUp();
		}
	}
}
