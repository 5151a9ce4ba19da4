// Stand-in for the Android rate-this-app dialog plugin (RatingAndroid). Showing it prints the question;
// the player's answer (Answer, stand-in API) goes to the named object's ButtonPressed, as the dialog
// sends it.
using UnityEngine;

public static class RatingAndroid
{
    static string callbackName;

    public static void SetCallbackName(string objectName)
    {
        callbackName = objectName;
    }

    public static void ShowRateDialog()
    {
        Host.print("[Rating] Do you like the game? Rate / Remind / Never");
    }

    public static void Answer(string option)
    {
        GameObject target = GameObject.Find(callbackName);
        if (target != null) target.SendMessage("ButtonPressed", option);
    }
}
