// Stand-in for the Google Mobile Ads plugin (GoogleMobileAds.Api, the classic API), used to run the
// game's scripts off the engine. An ad is loaded as soon as it is asked for; Show on a loaded ad counts
// as watched and closed at once (a video pays its reward first); a shown ad is no longer loaded.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public class AdRequest
    {
        AdRequest() { }

        public class Builder
        {
            public AdRequest Build() => new AdRequest();
        }
    }

    public class Reward : EventArgs
    {
        public string Type { get; set; }
        public double Amount { get; set; }
    }

    public interface IInAppPurchaseResult
    {
        string ProductId { get; }
        void FinishPurchase();
    }

    public interface IDefaultInAppPurchaseProcessor
    {
        void ProcessCompletedInAppPurchase(IInAppPurchaseResult result);
        bool IsValidPurchase(string sku);
        string AndroidPublicKey { get; }
    }

    public class InterstitialAd
    {
        bool loaded;
        IDefaultInAppPurchaseProcessor purchaseProcessor;

        public InterstitialAd(string adUnitId) { }

        public event EventHandler<EventArgs> OnAdClosed;

        public void SetInAppPurchaseProcessor(IDefaultInAppPurchaseProcessor processor) => purchaseProcessor = processor;
        public void LoadAd(AdRequest request) => loaded = true;
        public bool IsLoaded() => loaded;
        public void Destroy() => loaded = false;

        public void Show()
        {
            if (!loaded) return;
            loaded = false;
            OnAdClosed?.Invoke(this, EventArgs.Empty);
        }
    }

    public class RewardBasedVideoAd
    {
        static RewardBasedVideoAd instance;

        // Host setting: the reward a watched video pays.
        public static double StandInRewardAmount = 10;

        static RewardBasedVideoAd()
        {
            EngineLoop.Resetting += () => { instance = null; StandInRewardAmount = 10; };
        }

        public static RewardBasedVideoAd Instance => instance ??= new RewardBasedVideoAd();

        bool loaded;

        RewardBasedVideoAd() { }

        public event EventHandler<Reward> OnAdRewarded;
        public event EventHandler<EventArgs> OnAdClosed;

        public void LoadAd(AdRequest request, string adUnitId) => loaded = true;
        public bool IsLoaded() => loaded;

        public void Show()
        {
            if (!loaded) return;
            loaded = false;
            OnAdRewarded?.Invoke(this, new Reward { Type = "coins", Amount = StandInRewardAmount });
            OnAdClosed?.Invoke(this, EventArgs.Empty);
        }
    }
}
