using UnityEngine;

/// <summary>
/// Asks for a rating once a game has been played, until the player gives an answer other than
/// "Remind" (see AdManager.ButtonPressed).
/// </summary>
public static class RatingManager
{
	public static void TryShowing()
	{
		if (PlayerPrefs.GetInt(Global.PlayerPrefsName.rated, 0) == 0 && Global.gameCount > 0)
		{
			RatingAndroid.ShowRateDialog();
		}
	}
}
