/*
 * On click, plays the button sound and asks Unibiller to restore earlier purchases.
 */
using UnityEngine;

public class RestoreButton : MonoBehaviour {
    public TextMesh Name;
    
	void Start () {
	
	}

    void OnMouseDown()
    {
        TouchButtonSound.instance.Play();
        Unibiller.restoreTransactions();
    }
}
