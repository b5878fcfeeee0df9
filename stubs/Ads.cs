// Stand-ins for the ad plug-ins (AdMob, Unity Ads, Tnk, NAS): an ad loads at once and, when shown,
// takes the app to the background, plays to the end at once and comes back. Offer walls hold no
// points. Tnk callbacks go to the handler object named in the call, by SendMessage.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public static class MobileAds { public static void Initialize(string appId) { } }

    public class AdRequest
    {
        public class Builder { public AdRequest Build() { return new AdRequest(); } }
    }

    public class AdSize { public static readonly AdSize Banner = new AdSize(); }
    public enum AdPosition { Bottom }

    public class Reward : EventArgs { public string Type = "Reward"; public double Amount = 1; }
    public class AdFailedToLoadEventArgs : EventArgs { public string Message; }

    public class BannerView
    {
        public bool IsShown { get; private set; }
        public BannerView(string adUnitId, AdSize size, AdPosition position) { }
        public void LoadAd(AdRequest request) { IsShown = true; }
        public void Show() { IsShown = true; }
        public void Hide() { IsShown = false; }
    }

    public class InterstitialAd
    {
        bool loaded;
        public InterstitialAd(string adUnitId) { }
        public void LoadAd(AdRequest request) { loaded = true; }
        public bool IsLoaded() { return loaded; }
        public void Show()
        {
            if (!loaded) return;
            loaded = false;
            Console.WriteLine("[AdMob] interstitial shown");
            Engine.SendPause(true);
            Engine.SendPause(false);
        }
    }

    public class RewardBasedVideoAd
    {
        static RewardBasedVideoAd instance;
        static RewardBasedVideoAd() { Engine.StaticResets.Add(() => instance = null); }
        public static RewardBasedVideoAd Instance => instance ?? (instance = new RewardBasedVideoAd());

        bool loaded;
        public event EventHandler<EventArgs> OnAdLoaded, OnAdOpening, OnAdStarted, OnAdClosed;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<Reward> OnAdRewarded;

        /// <summary>
        /// Loads at once and raises OnAdLoaded inside this call. AdMob loads over the network,
        /// reports later and can raise OnAdFailedToLoad, which this stub never raises.
        /// </summary>
        public void LoadAd(AdRequest request, string adUnitId)
        {
            loaded = true;
            OnAdLoaded?.Invoke(this, EventArgs.Empty);
        }
        public bool IsLoaded() { return loaded; }
        /// <summary>
        /// Every event fires inside Show, in this order, and the reward is always granted. With
        /// AdMob the events come later as the user watches, and a video closed early earns no
        /// OnAdRewarded.
        /// </summary>
        public void Show()
        {
            if (!loaded) return;
            loaded = false;
            Console.WriteLine("[AdMob] rewarded video played to the end");
            Engine.SendPause(true);
            OnAdOpening?.Invoke(this, EventArgs.Empty);
            OnAdStarted?.Invoke(this, EventArgs.Empty);
            OnAdRewarded?.Invoke(this, new Reward());
            OnAdClosed?.Invoke(this, EventArgs.Empty);
            Engine.SendPause(false);
        }
    }
}

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }
    public class ShowOptions { public Action<ShowResult> resultCallback; }

    public static class Advertisement
    {
        static bool initialized;
        static Advertisement() { Engine.StaticResets.Add(() => initialized = false); }
        public static void Initialize(string gameId) { initialized = true; }
        public static bool IsReady() { return initialized; }
        public static void Show(string placementId, ShowOptions options)
        {
            Console.WriteLine("[UnityAds] " + placementId + " played to the end");
            Engine.SendPause(true);
            // Always reports Finished. Unity Ads reports Skipped or Failed when the video is
            // skipped or fails.
            options?.resultCallback?.Invoke(ShowResult.Finished);
            Engine.SendPause(false);
        }
    }
}

namespace TnkAd
{
    /// <summary>The base of a Tnk handler object: the plug-in calls these by SendMessage.</summary>
    public class EventHandler : MonoBehaviour
    {
        public virtual void onReturnQueryPoint(int point) { }
        public virtual void onLoad() { }
        public virtual void onVideoCompleted(bool skipped) { }
        public virtual void onShow() { }
        public virtual void onClose(int type) { }
    }

    public class Plugin
    {
        static Plugin instance;
        static Plugin() { Engine.StaticResets.Add(() => instance = null); }
        public static Plugin Instance => instance ?? (instance = new Plugin());

        readonly Dictionary<string, string> interstitialHandlers = new Dictionary<string, string>();

        static void Send(string handler, string method, object value = null)
        {
            Engine.FindActive(handler)?.SendMessage(method, value, SendMessageOptions.DontRequireReceiver);
        }

        public void initInstance() { }
        public void setUserName(string name) { }
        public void queryPublishState(string handler) { }
        public void prepareVideoAd(string placement, string handler) { }

        public void prepareInterstitialAd(string placement, string handler)
        {
            interstitialHandlers[placement] = handler;
            Send(handler, "onLoad");
        }

        public void showInterstitialAd(string placement)
        {
            if (!interstitialHandlers.TryGetValue(placement, out string handler)) return;
            Console.WriteLine("[Tnk] interstitial " + placement + " shown");
            Engine.SendPause(true);
            Send(handler, "onShow");
            Send(handler, "onClose", 0);
            Engine.SendPause(false);
        }

        public void showAdList()
        {
            Console.WriteLine("[Tnk] offer wall opened");
            Engine.SendPause(true);
            Engine.SendPause(false);
        }

        public void queryPoint(string handler) { Send(handler, "onReturnQueryPoint", 0); }
        public void purchaseItem(int cost, string itemName, string handler) { Console.WriteLine("[Tnk] purchase " + cost); }
    }
}

namespace Nas
{
    /// <summary>The base of the NAS handler object: the plug-in calls these.</summary>
    public class EventHandler : MonoBehaviour
    {
        public virtual void OnNASWallClose() { }
        public virtual void OnUserPointSuccess(int point, string unit) { }
        public virtual void OnUserPointError(int code) { }
        public virtual void OnPurchaseItemSuccess(string itemId, int purchaseCount, int point, string unit) { }
        public virtual void OnPurchaseItemNotEnoughPoint(string itemId, int purchaseCount) { }
        public virtual void OnPurchaseItemError(string itemId, int purchaseCount, int errorCode) { }
    }

    public class Plugin
    {
        static Plugin instance;
        static Plugin() { Engine.StaticResets.Add(() => instance = null); }
        public static Plugin Instance => instance ?? (instance = new Plugin());

        static EventHandler Handler => (EventHandler)UnityEngine.Object.FindObjectOfType(typeof(EventHandler));

        /// <summary>
        /// Always returns 0 points, and a purchase always answers not enough points.
        /// </summary>
        public void getUserPoint() { Handler?.OnUserPointSuccess(0, "gem"); }
        public void purchaseItem(string itemId, int count) { Handler?.OnPurchaseItemNotEnoughPoint(itemId, count); }
    }
}
