/*
 * Holds a popup's message and button text, and runs buttonAction, if one is set, when
 * ButtonPressed is called.
 */
using UnityEngine;
using System;

public class OneButtonPopup : MonoBehaviour {

    public Action buttonAction;

    public TextMesh popupText;
    public TextMesh buttonText;

  void ButtonPressed()
    {
        if (buttonAction != null)
        {
            buttonAction();
        }
    }
}
