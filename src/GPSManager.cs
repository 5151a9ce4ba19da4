/*
 * Persistent singleton that passes sign-in, sign-in checks and score reports for leaderBoardID to
 * GPSAndroid. Each new instance replaces instance.
 */
using UnityEngine;

public class GPSManager : MonoBehaviour
{
	public static GPSManager instance;
	public string leaderBoardID;

	private void Awake()
	{
		instance = this;
		DontDestroyOnLoad (gameObject);
	}

	private void Start()
	{
	}

	public void LogIn()
	{
		GPSAndroid.SignIn ();
	}

	public bool IsLoggedIn()
	{
		return GPSAndroid.IsSignedIn ();
	}

	public void OpenLeaderboards()
	{
		// The stored score is reported first, so the board includes it.
		SetScore (PlayerPrefs.GetInt (Global.PlayerPrefsName.score, 0));
		GPSAndroid.ShowLeaderboards ();
	}

	public void SetScore(long value)
	{
		GPSAndroid.ReportScore (leaderBoardID, value);
	}
}
