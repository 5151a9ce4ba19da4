using UnityEngine;
using System;

/// <summary>
/// Persistent singleton made in the first scene. Buy plays a rewarded video for the video types and
/// asks the store for the paid ones; purchaseAction hears of each item granted. A video reward keeps
/// the time it was watched under the item's time key; a purchase sets the item's key to 1.
/// </summary>
public class ShopManager : MonoBehaviour
{
	/// <summary>
	/// The first eight follow the order of purchaseSprites.
	/// </summary>
	public enum PurchaseType
	{
		gun,
		gunVideo,
		grenade,
		grenadeVideo,
		hp,
		hpVideo,
		armor,
		armorVideo,
		all,
		none
	}

	public delegate void PurchaseAction(PurchaseType type);

	public static ShopManager instace;

	/// <summary>
	/// Set while a purchase or a restore is under way, so that a second one is ignored.
	/// </summary>
	public static bool buyLock;

	public PurchaseAction purchaseAction;

	public Sprite[] purchaseSprites;

	public string gunPrice;
	public string grenadePrice;
	public string hpPrice;
	public string armorPrice;
	public string allPrice;

	private PurchaseType videoType;

	void Awake()
	{
		instace = this;
		DontDestroyOnLoad(gameObject);
		Unibiller.onPurchaseComplete += PurchaseComplete;
		Unibiller.onPurchaseFailed += PurchaseFailed;
		Unibiller.onTransactionsRestored += TransactionsRestored;
	}

	void OnDestroy()
	{
		Unibiller.onPurchaseComplete -= PurchaseComplete;
		Unibiller.onPurchaseFailed -= PurchaseFailed;
		Unibiller.onTransactionsRestored -= TransactionsRestored;
	}

	public void Buy(PurchaseType type)
	{
		if (type == PurchaseType.none || buyLock)
		{
			return;
		}
		buyLock = true;
		if (TimeKey(type) != null)
		{
			videoType = type;
			AdManager.instance.ShowVideoAd();
		}
		else
		{
			Unibiller.initiatePurchase(type.ToString());
		}
	}

	/// <summary>
	/// AdManager calls this when the rewarded video has been watched to the end.
	/// </summary>
	public void VideoWatched()
	{
		PlayerPrefs.SetString(TimeKey(videoType), DateTime.Now.Ticks.ToString());
		if (purchaseAction != null)
		{
			purchaseAction(videoType);
		}
	}

	/// <summary>
	/// The store names the product by its PurchaseType. Any purchase also turns the ads off.
	/// </summary>
	void PurchaseComplete(string productId)
	{
		PurchaseType type = (PurchaseType)Enum.Parse(typeof(PurchaseType), productId);
		if (type == PurchaseType.all)
		{
			PlayerPrefs.SetInt(Global.PlayerPrefsName.buyAll, 1);
			PlayerPrefs.SetInt(Global.PlayerPrefsName.gun, 1);
			PlayerPrefs.SetInt(Global.PlayerPrefsName.grenade, 1);
			PlayerPrefs.SetInt(Global.PlayerPrefsName.health, 1);
			PlayerPrefs.SetInt(Global.PlayerPrefsName.armor, 1);
		}
		else
		{
			PlayerPrefs.SetInt(type == PurchaseType.gun ? Global.PlayerPrefsName.gun : type == PurchaseType.grenade ? Global.PlayerPrefsName.grenade : type == PurchaseType.hp ? Global.PlayerPrefsName.health : Global.PlayerPrefsName.armor, 1);
		}
		PlayerPrefs.SetInt(Global.PlayerPrefsName.noAds, 1);
		buyLock = false;
		if (purchaseAction != null)
		{
			purchaseAction(type);
		}
	}

	void PurchaseFailed(string productId)
	{
		buyLock = false;
	}

	void TransactionsRestored(bool success)
	{
		buyLock = false;
	}

	public string GetPrice(PurchaseType type)
	{
		switch (type)
		{
			case PurchaseType.gun:
				return gunPrice;
			case PurchaseType.grenade:
				return grenadePrice;
			case PurchaseType.hp:
				return hpPrice;
			case PurchaseType.armor:
				return armorPrice;
			case PurchaseType.all:
				return allPrice;
		}
		return string.Empty;
	}

	/// <summary>
	/// The time since a time that VideoWatched stored.
	/// </summary>
	public TimeSpan GetDeltaTime(string time)
	{
		return DateTime.Now - new DateTime(long.Parse(time));
	}

	/// <summary>
	/// The time key of a video type; null for the other types.
	/// </summary>
	static string TimeKey(PurchaseType type)
	{
		switch (type)
		{
			case PurchaseType.gunVideo:
				return Global.PlayerPrefsName.gunTime;
			case PurchaseType.grenadeVideo:
				return Global.PlayerPrefsName.grenadeTime;
			case PurchaseType.hpVideo:
				return Global.PlayerPrefsName.healthTime;
			case PurchaseType.armorVideo:
				return Global.PlayerPrefsName.armorTime;
		}
		return null;
	}
}
