/*
 * Passes a request to close the one-time offer to the result window.
 */
using UnityEngine;

public class OneTimeOfferController : MonoBehaviour {

	public TierButton buyButton;

	[System.NonSerialized]
	public ResultWindow resultWindow;

	void CloseOneTimeOffer()
	{
		resultWindow.CloseOneTimeOffer();
	}
}
