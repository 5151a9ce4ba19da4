/*
 * Holds a popup's text meshes and runs the caller-assigned action for whichever button is pressed;
 * an unset action makes that press do nothing.
 */
using UnityEngine;

public class TwoButtonsPopup : MonoBehaviour {
    public System.Action leftAction;
    public System.Action rightAction;
    public TextMesh popupText;
    public TextMesh leftButtonText;
    public TextMesh rightButtonText;

    void LeftButton()
    {
        if (leftAction != null) leftAction();
    }

    void RightButton()
    {
        if (rightAction != null) rightAction();
    }
}
