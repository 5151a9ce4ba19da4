using UnityEngine;

/// <summary>
/// This persists across scene loads. H toggles cursor visibility and L toggles cursor lock.
/// </summary>
public class LockCursor : MonoBehaviour {

	// Use this for initialization
	void Start () {
        DontDestroyOnLoad(gameObject);
	}
	
	// Update is called once per frame
	void Update () {
        if (Input.GetKeyUp(KeyCode.H))
        {
            Screen.showCursor = !Screen.showCursor;
        }
        if (Input.GetKeyUp(KeyCode.L))
        {
            Screen.lockCursor = !Screen.lockCursor;
        }
	}
}
