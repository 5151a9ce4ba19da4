using UnityEngine;
using System;

/// <summary>
/// Watches Application.internetReachability from a persistent object and tells the registered
/// handlers whether the device is connected each time it changes.
/// </summary>
public class NetworkChecker : MonoBehaviour
{
	private static NetworkChecker instance;
	private static Action<bool> handlers;

	private NetworkReachability reachability;

	/// <summary>
	/// Only the first call makes the watcher.
	/// </summary>
	public static void Init()
	{
		if (instance != null)
		{
			return;
		}
		GameObject go = new GameObject("NetworkChecker");
		DontDestroyOnLoad(go);
		instance = go.AddComponent<NetworkChecker>();
	}

	public static void RegisterConnectivityChangeHandler(Action<bool> handler)
	{
		handlers += handler;
	}

	void Awake()
	{
		reachability = Application.internetReachability;
	}

	void Update()
	{
		if (Application.internetReachability != reachability)
		{
			reachability = Application.internetReachability;
			if (handlers != null)
			{
				handlers(reachability != NetworkReachability.NotReachable);
			}
		}
	}
}
