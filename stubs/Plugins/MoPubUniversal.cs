// Stand-in for the MoPub ad network plugin (MoPubUniversal). Ads are "received" at once while the
// network is reachable (else the request fails); showing one prints it and closes it.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class MoPubUniversal
{
    public static event Action InterstitialReceivedEvent;
    public static event Action InterstitialReceiveFailedEvent;
    public static event Action InterstitialClosedEvent;
    public static event Action VideoInterstitialReceivedEvent;
    public static event Action VideoInterstitialClosedEvent;
    public static event Action<string> VideoAdFinishedEvent;

    static readonly HashSet<string> interstitials = new HashSet<string>();
    static readonly HashSet<string> videos = new HashSet<string>();

    static bool Online()
    {
        return Application.internetReachability != NetworkReachability.NotReachable;
    }

    public static void Init()
    {
        Host.print("[MoPub] initialised");
    }

    public static void RequestInterstitial(string adUnitId)
    {
        if (!Online())
        {
            if (InterstitialReceiveFailedEvent != null) InterstitialReceiveFailedEvent();
            return;
        }
        interstitials.Add(adUnitId);
        if (InterstitialReceivedEvent != null) InterstitialReceivedEvent();
    }

    public static bool IsInterstitialReady(string adUnitId)
    {
        return interstitials.Contains(adUnitId);
    }

    public static void ShowInterstitial(string adUnitId)
    {
        if (!interstitials.Remove(adUnitId)) return;
        Host.print("[MoPub] interstitial " + adUnitId + " shown and closed");
        if (InterstitialClosedEvent != null) InterstitialClosedEvent();
    }

    public static void RequestVideoInterstitial(string adUnitId)
    {
        if (!Online()) return;
        videos.Add(adUnitId);
        if (VideoInterstitialReceivedEvent != null) VideoInterstitialReceivedEvent();
    }

    public static bool IsVideoInterstitialReady(string adUnitId)
    {
        return videos.Contains(adUnitId);
    }

    public static void ShowVideoInterstitial(string adUnitId)
    {
        if (!videos.Remove(adUnitId)) return;
        Host.print("[MoPub] rewarded video " + adUnitId + " watched to the end");
        // Every video shown here reports "completed", while a real rewarded video can be closed
        // before its end.
        if (VideoAdFinishedEvent != null) VideoAdFinishedEvent("completed");
        if (VideoInterstitialClosedEvent != null) VideoInterstitialClosedEvent();
    }
}
