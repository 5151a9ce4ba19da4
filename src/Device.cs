using UnityEngine;

/// <summary>
/// What the scripts ask of the device: the screen's ratio and the network.
/// </summary>
public static class Device
{
	/// <summary>
	/// The screen's width over its height: 1.777 on 16:9, 1.333 on 4:3.
	/// </summary>
	public static float UIRange
	{
		get { return (float)Screen.width / Screen.height; }
	}

	public static bool IsConnected()
	{
		return Application.internetReachability != NetworkReachability.NotReachable;
	}
}
