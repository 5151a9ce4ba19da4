using UnityEngine;

/// <summary>
/// A settings slider: the handle's place between minX and maxX is the value saved under key, 0 to 1
/// for the volumes and 0 to Global.maxLookSensitive for lookSensitive.
/// </summary>
public class Slider : MonoBehaviour {
	public string key;
	public Transform handle;
	public float minX;
	public float maxX;

	[System.NonSerialized]
	public bool dragging;

	void Start() {
		float value = PlayerPrefs.GetFloat(key, 0.5f * MaxValue());
		SetHandle(minX + value / MaxValue() * (maxX - minX));
	}

	void Update() {
		// Holds the handle on its track while the finger drags it.
		if (dragging) {
			SetHandle(handle.localPosition.x);
		}
	}

	public void SetNewValue() {
		dragging = false;
		SetHandle(handle.localPosition.x);
		float value = (handle.localPosition.x - minX) / (maxX - minX) * MaxValue();
		PlayerPrefs.SetFloat(key, value);
		if (key == Global.PlayerPrefsName.musicVolume) {
			MenuController.instance.SetMusicVolume(value);
		}
	}

	float MaxValue() {
		return key == Global.PlayerPrefsName.lookSensitive ? Global.maxLookSensitive : 1f;
	}

	void SetHandle(float x) {
		Vector3 pos = handle.localPosition;
		pos.x = Mathf.Clamp(x, minX, maxX);
		handle.localPosition = pos;
	}
}
