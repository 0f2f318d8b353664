// Stand-in for the mobile-ads SDK (GoogleMobileAds.Api), compiled into the game beside the SDK's enums and
// interfaces in src/GoogleMobileAds. Initializing logs it. A load completes on the next frame. Showing a loaded
// banner logs it; showing a loaded interstitial or video logs it, raises its events on the next frame and unloads it
// until loaded again.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public static class MobileAds
    {
        public static void Initialize(string appId) => Debug.Log("MobileAds initialized");
    }

    public class AdSize
    {
        public AdSize(int width, int height) { }
    }

    public class AdRequest
    {
        public const string TestDeviceSimulator = "SIMULATOR";

        public class Builder
        {
            public Builder AddTestDevice(string deviceId) => this;
            public Builder AddKeyword(string keyword) => this;
            public Builder SetGender(Gender gender) => this;
            public Builder SetBirthday(DateTime birthday) => this;
            public Builder TagForChildDirectedTreatment(bool tag) => this;
            public Builder AddExtra(string key, string value) => this;
            public AdRequest Build() => new AdRequest();
        }
    }

    public class AdFailedToLoadEventArgs : EventArgs { }

    public class Reward : EventArgs { }

    public class CustomNativeEventArgs : EventArgs { }

    /// <summary>What every ad object of the stand-in shares: loading, showing and its events.</summary>
    public abstract class AdBase
    {
        bool loaded, destroyed;
        public event EventHandler<EventArgs> OnAdLoaded, OnAdOpening, OnAdClosed, OnAdLeavingApplication;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

        protected void Load() => Engine.Later(() =>
        {
            if (!destroyed)
            {
                loaded = true;
                OnAdLoaded?.Invoke(this, EventArgs.Empty);
            }
        });

        public bool IsLoaded() => loaded;

        public void Show()
        {
            if (!loaded || destroyed)
                return;
            Debug.Log(GetType().Name + " shown");
            if (this is BannerView || this is NativeExpressAdView)
                return;
            loaded = false;
            Engine.Later(() =>
            {
                OnAdOpening?.Invoke(this, EventArgs.Empty);
                Played();
                OnAdClosed?.Invoke(this, EventArgs.Empty);
            });
        }

        protected virtual void Played() { }

        public void Destroy() => destroyed = true;
    }

    public class BannerView : AdBase
    {
        public BannerView(string adUnitId, AdSize size, AdPosition position) { }
        public void LoadAd(AdRequest request) => Load();
    }

    public class NativeExpressAdView : AdBase
    {
        public NativeExpressAdView(string adUnitId, AdSize size, AdPosition position) { }
        public void LoadAd(AdRequest request) => Load();
        public void Hide() { }
    }

    public class InterstitialAd : AdBase
    {
        public InterstitialAd(string adUnitId) { }
        public void LoadAd(AdRequest request) => Load();
    }

    public class RewardBasedVideoAd : AdBase
    {
        static RewardBasedVideoAd instance;
        public static RewardBasedVideoAd Instance => instance ??= new RewardBasedVideoAd();
        public event EventHandler<EventArgs> OnAdStarted;
        public event EventHandler<Reward> OnAdRewarded;

        public void LoadAd(AdRequest request, string adUnitId) => Load();

        protected override void Played()
        {
            OnAdStarted?.Invoke(this, EventArgs.Empty);
            OnAdRewarded?.Invoke(this, new Reward());
        }
    }
}
