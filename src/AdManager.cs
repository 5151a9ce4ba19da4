/*
 * Persistent singleton that loads and shows interstitial and rewarded-video ads through
 * MoPubUniversal, then returns control to the caller through the one-shot onAdClose callback.
 * Awake subscribes to the SDK events and requests the entry interstitial. After the first close,
 * every refill uses the in-game unit, and a repeating timer also keeps that unit loaded. Failed
 * loads are retried after five seconds or when connectivity returns. A finished video credits
 * ShopManager and releases its buy lock.
 */
using UnityEngine;
using System;

public class AdManager : MonoBehaviour
{
	public const string entryAdUnitId = "YOUR_ENTRY_AD_UNIT_ID";
	public const string inGameAdUnitId = "YOUR_IN_GAME_AD_UNIT_ID";
	public const string videoAdUnitId = "YOUR_VIDEO_AD_UNIT_ID";

	public static AdManager instance;

	[NonSerialized]
	public bool showEntry = true;
	private bool once = true;
	public float entryInterstitialDelay;
	public float inGameInterstitialDelay;
	private bool isInterstitialAdReady;
	private bool isVideoInterstitialAdReady;
	[NonSerialized]
	public bool showInGame;
	/// <summary>
	/// One-shot continuation: every path that invokes it also clears it, so a caller must set it
	/// again before each show.
	/// </summary>
	public static Action onAdClose;

	/// <summary>
	/// Unit used by ShowInterstitial and by retries: the entry unit until the first close, then the
	/// in-game unit.
	/// </summary>
	private string currentAdUnitId;

	private void Awake()
	{
		if (AdManager.instance != null)
		{
			// A duplicate returns before subscribing, so only the first instance receives SDK
			// events. Its OnDestroy removes handlers it never added, which leaves the first
			// instance's subscriptions intact.
			Destroy(base.gameObject);
			return;
		}

		NetworkChecker.RegisterConnectivityChangeHandler((bool connected) => {
			if(connected)
				RequestInterstitialAgain();
		});

		instance = this;
		MoPubUniversal.Init ();
		MoPubUniversal.InterstitialReceiveFailedEvent += InterstitialReceiveFailed;
		MoPubUniversal.InterstitialReceivedEvent += InterstitialAdReceived;
		MoPubUniversal.InterstitialClosedEvent += InterstitialAdClosed;

		MoPubUniversal.VideoInterstitialReceivedEvent += VideoAdReceived;
		MoPubUniversal.VideoInterstitialClosedEvent += VideoInterstitialAdClosed;

		MoPubUniversal.VideoAdFinishedEvent += VideoAdFinished;
		
		RequestEntryInterstitial();

		// Calls reqad after 10 s and then every 6 s, requesting the in-game unit whenever it is
		// not ready.
		InvokeRepeating("reqad", 10f, 6f);
		DontDestroyOnLoad(base.gameObject);
	}

	void reqad()
	{
		if (!MoPubUniversal.IsInterstitialReady (inGameAdUnitId)) {
			MoPubUniversal.RequestInterstitial (inGameAdUnitId);
		}
	}

	void LoadVideo()
	{
		MoPubUniversal.RequestVideoInterstitial (videoAdUnitId);
	}

	private void Start()
	{
		NetworkChecker.Init ();
		RatingAndroid.SetCallbackName(AdManager.instance.gameObject.name);
	}

	public void ButtonPressed(String option)
	{
		// Any answer except "Remind" stores the rated flag, so only "Remind" leaves it unset.
		if (!option.Equals("Remind")) {
			PlayerPrefs.SetInt (Global.PlayerPrefsName.rated, 1);
		}
	}

	private void OnDestroy()
	{
		MoPubUniversal.InterstitialReceiveFailedEvent -= InterstitialReceiveFailed;
		MoPubUniversal.VideoInterstitialReceivedEvent -= VideoAdReceived;
		MoPubUniversal.InterstitialClosedEvent -= InterstitialAdClosed;
		MoPubUniversal.VideoInterstitialClosedEvent -= VideoInterstitialAdClosed;
		MoPubUniversal.InterstitialReceivedEvent -= InterstitialAdReceived;
		MoPubUniversal.VideoAdFinishedEvent -= VideoAdFinished;
	}

	public void ShowEntryInterstitialAfterDelay()
	{
		ShowInterstitial ();
	}

	public void ShowInGameInterstitialAfterDelay()
	{
		ShowInterstitial ();
	}

	public void ShowInterstitial()
	{
		// The ad is skipped when the device is offline, ads are unavailable or the noAds pref is
		// set. The callback then runs at once so the caller's flow still continues.
		if (Device.IsConnected () && Global.adAvailable && PlayerPrefs.GetInt (Global.PlayerPrefsName.noAds, 0) == 0) {
			MoPubUniversal.ShowInterstitial (currentAdUnitId);
		} else if (onAdClose != null) {
			onAdClose ();	
			onAdClose = null;
		}
	}

	private void RequestEntryInterstitial()
	{
		currentAdUnitId = entryAdUnitId;
		MoPubUniversal.RequestInterstitial (entryAdUnitId);
	}

	private void RequestInGameInterstitial()
	{
		currentAdUnitId = inGameAdUnitId;
		MoPubUniversal.RequestInterstitial (inGameAdUnitId);
	}

	public bool IsInterstitialAdReady()
	{
		return isInterstitialAdReady;
	}

	private void InterstitialAdReceived()
	{
		isInterstitialAdReady = true;
	}

	private void InterstitialAdClosed()
	{
		isInterstitialAdReady = false;
		RequestInGameInterstitial();
		showInGame = false;
		// Only the first interstitial close loads a video, 3 s later. After that, video loads come
		// from the video close and finish handlers.
		if (once) {
			Invoke("LoadVideo", 3f);
			once = false;
		}

		if (onAdClose != null) {
			onAdClose ();	
			onAdClose = null;
		}
	}

	private void InterstitialReceiveFailed()
	{
		isInterstitialAdReady = false;
		// The retry uses currentAdUnitId as it stands after 5 s, so it follows any switch to the
		// in-game unit.
		Invoke ("RequestInterstitialAgain", 5f);
	}

	private void RequestInterstitialAgain()
	{
		MoPubUniversal.RequestInterstitial (currentAdUnitId);
	}

	private void VideoAdReceived()
	{
		if (MoPubUniversal.IsVideoInterstitialReady (videoAdUnitId)) {
		}
	}

	private void VideoInterstitialAdClosed()
	{
		MoPubUniversal.RequestVideoInterstitial (videoAdUnitId);
		ShopManager.buyLock = false;

		if (onAdClose != null) {
			onAdClose ();	
			onAdClose = null;
		}
	}

	/// <summary>
	/// The status string is not examined, so every finish event reaches VideoWatched and then
	/// queues the next video.
	/// </summary>
	private void VideoAdFinished(string status)
	{
		MoPubUniversal.RequestVideoInterstitial (videoAdUnitId);
		ShopManager.instace.VideoWatched ();
		ShopManager.buyLock = false;
	}

	public bool IsVideoReady()
	{
		return MoPubUniversal.IsVideoInterstitialReady (videoAdUnitId);
	}

	public void ShowVideoAd()
	{
		// The buy lock is released before the video is shown, as well as again when it closes or
		// finishes.
		ShopManager.buyLock = false;
		MoPubUniversal.ShowVideoInterstitial (videoAdUnitId);
	}

	private void VideoAgain()
	{
		MoPubUniversal.RequestVideoInterstitial (videoAdUnitId);
	}
}
